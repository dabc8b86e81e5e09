// Stand-in for UnityEngine (Unity engine), plain: only the members the client calls. Time, Debug, attributes and small types.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static double last;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }
		/// <summary>
		/// Equals time in this stub, unlike Unity, where it restarts from zero when a scene loads.
		/// </summary>
		public static float timeSinceLevelLoad { get { return time; } }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

		internal static void Advance()
		{
			double now = clock.Elapsed.TotalSeconds;
			deltaTime = (float)(now - last);
			last = now;
			time += deltaTime;
			frameCount++;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public static class GUI
	{
		public static bool Button(Rect position, string text) { return Engine.guiClicks.Remove(text); }
		public static void Label(Rect position, string text) { }
	}

	public enum RuntimePlatform { WindowsPlayer, Android, IPhonePlayer }

	public static class Application
	{
		/// <summary>
		/// Always Android in this stub; Unity reports the platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		/// <summary>
		/// Only logs the address in this stub; Unity opens it with the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		/// <summary>
		/// Loads nothing and is done at once in this stub, unlike Unity, which loads the scene in
		/// the background.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name) { return new AsyncOperation { isDone = true }; }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Headless"; } }
		public static string deviceUniqueIdentifier
		{
			get { return BitConverter.ToString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).Replace("-", "").ToLowerInvariant(); }
		}
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	// A straight line from (0, 0) to (1, 1).
	[Serializable]
	public class AnimationCurve
	{
		public float Evaluate(float time) { return time; }
	}

	// No clips are played. The entry state's animation events (functions a view lists) are sent when it is enabled.
	public class Animator : Behaviour
	{
		public string[] events = new string[0];

		/// <summary>
		/// Does nothing in this stub; Unity sets the named trigger parameter.
		/// </summary>
		public void SetTrigger(string name) { }

		void OnEnable()
		{
			foreach (string e in events) gameObject.SendMessage(e, null, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class AudioSource : Behaviour { }

	// Legacy animation: clips are not played here; Play sends the clip's animation events (a view lists them as
	// "clip/function").
	// Animation.PlayQueued 의 대기 방식
	public enum QueueMode
	{
		PlayNow,
	}

	public class Animation : Behaviour
	{
		public string[] events = new string[0];

		public bool Play(string animation)
		{
			foreach (string e in events)
				if (e.StartsWith(animation + "/")) gameObject.SendMessage(e.Substring(animation.Length + 1), null, SendMessageOptions.DontRequireReceiver);
			return true;
		}

		public void PlayQueued(string animation, QueueMode queue) { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}
}
