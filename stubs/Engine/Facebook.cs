// Stand-in for the Facebook SDK for Unity (sign-in service), plain: signs in as BACCARAT_FB_USER_ID (a default id when unset).
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook;

public delegate void InitDelegate();
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public string Error { get; private set; }
	public string Text { get; private set; }

	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}
}

public static class FB
{
	public const string DefaultUserId = "100000000000001";

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }
	public static string AccessToken { get; private set; }

	public static void Init(InitDelegate onInitComplete)
	{
		IsInitialized = true;
		if (onInitComplete != null)
			onInitComplete();
	}

	/// <summary>
	/// Nothing is shown and no network is used: the callback runs before Login returns and never
	/// carries an error, while the real SDK answers later, after its login dialog, and can fail or
	/// be cancelled.
	/// </summary>
	public static void Login(string scope, FacebookDelegate callback)
	{
		string id = Environment.GetEnvironmentVariable("BACCARAT_FB_USER_ID");
		UserId = string.IsNullOrEmpty(id) ? DefaultUserId : id;
		AccessToken = "stand-in-token-" + UserId;
		IsLoggedIn = true;
		if (callback != null)
			callback(new FBResult("{\"user_id\":\"" + UserId + "\",\"access_token\":\"" + AccessToken + "\"}"));
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		UserId = string.Empty;
		AccessToken = string.Empty;
		AndroidFacebook.OnLogoutEvent.DoAction();
	}

	// Every request is sent: the answer names the given ids.
	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		var ids = new List<object>(to ?? new string[0]);
		if (callback != null)
			callback(new FBResult(MiniJSON.Json.Serialize(new Dictionary<string, object> { { "to", ids } })));
	}

	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }
	}
}

namespace Facebook
{
	public interface IFacebook
	{
	}

	public class IOSFacebook : MonoBehaviour, IFacebook
	{
	}

	public class AndroidFacebook
	{
		public static DCAction OnLogoutEvent;
	}

	public enum IfNotExist
	{
		AddNew,
		ReturnNull
	}

	public static class FBComponentFactory
	{
		public static T GetComponent<T>(IfNotExist ifNotExist) where T : MonoBehaviour
		{
			GameObject go = GameObject.Find("UnityFacebookSDKPlugin");
			if (go == null)
				go = new GameObject("UnityFacebookSDKPlugin");
			T component = go.GetComponent<T>();
			if (component == null && ifNotExist == IfNotExist.AddNew)
				component = go.AddComponent<T>();
			return component;
		}
	}
}
