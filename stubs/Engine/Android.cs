// Stand-in for the Android Native plug-in (UnionAssets.FLE; a device stand-in): push registration succeeds with an id, dialogs print.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnionAssets.FLE
{
	public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T _instance;

		public static T instance
		{
			get
			{
				if (_instance == null)
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				return _instance;
			}
		}
	}

	public class GoogleCloudMessageService : SA_Singleton<GoogleCloudMessageService>
	{
		public const string DeviceRegistrationId = "stand-in-gcm-registration-id";

		readonly Dictionary<string, Action> listeners = new Dictionary<string, Action>();
		bool registering;

		public string registrationId { get; private set; }

		// As the device does, the answer comes later: on the next frame.
		public void RgisterDevice()
		{
			registering = true;
		}

		public void addEventListener(string eventName, Action handler)
		{
			Action current;
			listeners.TryGetValue(eventName, out current);
			listeners[eventName] = current + handler;
		}

		void Update()
		{
			if (!registering)
				return;
			registering = false;
			registrationId = DeviceRegistrationId;
			Action handler;
			if (listeners.TryGetValue("cloud_message_service_registration_recived", out handler) && handler != null)
				handler();
		}
	}
}

public class AndroidMessage
{
	public static void Create(string title, string message)
	{
		Console.WriteLine("[" + title + "] " + message);
	}
}
