/*
 * Sends requests to the game server as Unity coroutines and delivers each accepted response to its
 * callback later, from Update, not inside the coroutine. RequestHtml and RequestForm pick the
 * plain or secure base URL and start SendData (JSON body) or SendFormData (form body) on the
 * master manager. Those coroutines log, check elapsed time and, for SendData, the server status,
 * copy any SET-COOKIE header into the shared cookie, and enqueue the callback with the response
 * text. Update takes one queued pair per call and runs it, or reports a lost session when the body
 * is an HTML page. The sign-in, login, profile, logout and init helpers wrap this with typed
 * messages, and a successful social sign-in rewrites both base URLs.
 */
using System;
using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Baccarat.Support;
using Baccarat.Common;
using Baccarat.MessageSet;

namespace Baccarat.Manager
{
    public class HttpManager : AbstractManager, IUpdatable
    {	
		/// <summary>
		/// In seconds. It is checked only after the response has arrived: a round trip of 20000 ms
		/// or more is discarded, but the request is not aborted early.
		/// </summary>
		public const float Timeout = 20f;

		public string baseUrl { get; private set; }
		public string secureBaseUrl { get; private set; }
		private string startingUrl;
		/// <summary>
		/// Filled by the coroutines and drained by Update one entry per call, so callbacks run in
		/// arrival order.
		/// </summary>
		private Queue<CallBackMessagePair> messagePair;
		/// <summary>
		/// Starts empty and is sent as the Cookie header on every request. It is replaced by the
		/// latest SET-COOKIE value and handed to OnLoginSuccess.
		/// </summary>
		private string cookie;

		public HttpManager(MasterManager masterManager, string startingUrl) : base(masterManager)
		{
			this.startingUrl = startingUrl;
			// Falls back to the default address when the environment variable is unset.
			baseUrl = Environment.GetEnvironmentVariable("BACCARAT_SERVER_URL") ?? "http://baccarat.example/";
			secureBaseUrl = baseUrl.Replace("http://", "https://");
			secureBaseUrl = secureBaseUrl.Replace(":9000", ":8443");
			this.messagePair = new Queue<CallBackMessagePair>();
			cookie = string.Empty;
		}

		IEnumerator SendData(string targetUrl, string postData, HttpRequestCallback requestCallback)
		{
			Encoding enc = new UTF8Encoding();
			Dictionary<string, string> heads = new Dictionary<string, string>();
			heads.Add("Content-Type", "Application/json");
			heads.Add("Cookie", cookie);
			
			DCUtility.Log(masterManager.Log(this.GetType().Name + "\tSEND\t\t" + targetUrl));

			DateTime startTime = DateTime.Now;
			WWW www;
			// A null body makes WWW issue a GET; a byte body makes it a POST.
			if (string.IsNullOrEmpty(postData))
			{
				www = new WWW(targetUrl, null, heads);
			}
			else
			{
				// Counts UTF-8 bytes, not characters: "é" is one char but two bytes.
				heads.Add("Content-Length", enc.GetByteCount(postData).ToString());
				www = new WWW(targetUrl, enc.GetBytes(postData), heads);
			}
			yield return www;

			if (www.isDone && www.error == null)
			{
				// Measured from before the WWW was created to after it completed, so it includes
				// connection time.
				long elaspedTime = (long)(DateTime.Now - startTime).TotalMilliseconds;
				DCUtility.Log(masterManager.Log(this.GetType().Name + "\tRECV\t" + elaspedTime + " ms\t" + www.text));

                string serverStatus = string.Empty;
                // Only bodies starting with "{" are parsed. Anything else leaves serverStatus
                // empty and falls through to the normal branch.
                if (www.text.StartsWith("{"))
                {
                    Dictionary<string, object> items = (Dictionary<string, object>)MiniJSON.Json.Deserialize(www.text);
                    // The indexer throws if the key is absent. Appending string.Empty turns a
                    // numeric or null value into a string, with null becoming "".
                    serverStatus = items["serverStatus"] + string.Empty;
                }
                
                // A slow response is dropped: no cookie update, no callback. The wait indicator
                // closes and the login-failed screen is shown.
                if (elaspedTime >= Timeout * 1000)
                {
                    GameObjectProvider.Instance.QuitObject("waitMessage");
                    
                    Debug.LogWarning(masterManager.Log("Timeouted message. this message ignored."));
					// The activeSelf check keeps the login-failed object from being started a
					// second time.
					if (GameObjectProvider.Instance.GetObject("loginFailed").activeSelf == false)
                    {
						GameObjectProvider.Instance.StartupObject("loginFailed", null);
                    }
                }
                else if (serverStatus == "AAS0011")
                {
                    // Handled like a timeout: the response is dropped and the login-failed screen
                    // is shown.
                    GameObjectProvider.Instance.QuitObject("waitMessage");
                    
                    Debug.LogWarning(masterManager.Log("This section has been broken."));
					if (GameObjectProvider.Instance.GetObject("loginFailed").activeSelf == false)
                    {
						GameObjectProvider.Instance.StartupObject("loginFailed", null);
                    }
                }
                else if (serverStatus == "SSS0000")
                {
                    // Shows a localized error instead of queuing the callback.
                    GameObjectProvider.Instance.QuitObject("waitMessage");

                    Debug.LogWarning(masterManager.Log(Localization.Get("1000306")));
                    ServerControl.Instance.ShowErrorMsg(serverStatus, serverStatus, Localization.Get("1000306"));
                }
                else
                {
                    // The key is compared case-sensitively against "SET-COOKIE". If several
                    // headers match, the last one wins.
                    foreach (KeyValuePair<string, string> header in www.responseHeaders)
                    {
                        if (header.Key == "SET-COOKIE")
                        {
                            cookie = header.Value;
                        }
                    }

				    // Queued rather than invoked, so the callback runs from Update.
				    messagePair.Enqueue(new CallBackMessagePair(requestCallback, www.text));
                }
			}
			else if (www.error == "necessary data rewind wasn't possible")
			{
				// Matched by exact error text. Unlike the general error branch, the wait indicator
				// is not closed here.
				Debug.LogWarning("Error on http - Dual access");
				GameObjectProvider.Instance.InstancePrefabNGUI("dualAccess");
			}
			else
			{
				// Any other transport error closes the wait indicator and shows the login-failed
				// screen once.
				Debug.LogWarning(masterManager.Log("Error on http - " + www.error));

                GameObjectProvider.Instance.QuitObject("waitMessage");

				if (GameObjectProvider.Instance.GetObject("loginFailed").activeSelf == false)
                {
					GameObjectProvider.Instance.StartupObject("loginFailed", null);
                }
			}
		}

		/// <summary>
		/// Form-encoded counterpart of SendData. It does no serverStatus check, a timeout only
		/// logs, and no error path closes the wait indicator.
		/// </summary>
		IEnumerator SendFormData(string targetUrl, string postData, HttpRequestCallback requestCallback)
		{
			Encoding enc = new UTF8Encoding();
			Dictionary<string, string> heads = new Dictionary<string, string>();
			heads.Add("Content-Type", "application/x-www-form-urlencoded");
			heads.Add("Cookie", cookie);

			Debug.Log(masterManager.Log(this.GetType().Name + "\tSENDFORM\t\t" + targetUrl));
			
			DateTime startTime = DateTime.Now;
			WWW www;
			if (string.IsNullOrEmpty(postData))
			{
				www = new WWW(targetUrl, null, heads);
			}
			else
			{
				heads.Add("Content-Length", enc.GetByteCount(postData).ToString());
				www = new WWW(targetUrl, enc.GetBytes(postData), heads);
			}
			yield return www;

			if (www.isDone && www.error == null)
			{
				long elaspedTime = (long)(DateTime.Now - startTime).TotalMilliseconds;
				Debug.Log(masterManager.Log(this.GetType().Name + "\tRECV\t" + elaspedTime + " ms\t" + www.text));
                
                // The response is dropped without any UI change, so the callback never runs.
                if (elaspedTime >= Timeout * 1000)
                {
					Debug.LogWarning(masterManager.Log("Timeouted message. this message ignored."));
                }
                else
                {
                    foreach (KeyValuePair<string, string> header in www.responseHeaders)
                    {
                        if (header.Key == "SET-COOKIE")
                        {
                            cookie = header.Value;
                        }
                    }

				    messagePair.Enqueue(new CallBackMessagePair(requestCallback, www.text));
                }
			}
			else
			{
				// Same exact-text match as in SendData.
				if (www.error == "necessary data rewind wasn't possible")
				{
					GameObjectProvider.Instance.InstancePrefabNGUI("dualAccess");
				}
				else
				{
					Debug.LogWarning(masterManager.Log("Error on http - " + www.error));
					
	                if (GameObjectProvider.Instance.GetObject("loginFailed").activeSelf == false)
	                {
						GameObjectProvider.Instance.StartupObject("loginFailed", null);
	                }
				}
			}
		}

	    /// <summary>
	    /// additionUrl is appended as is. Both base URLs end with "/" wherever they are set in this
	    /// class.
	    /// </summary>
	    public void RequestHtml(string additionUrl, string postData, HttpRequestCallback requestCallback, bool isSecure = false)
		{
			string targetUrl;

			if (!isSecure)
			{
				targetUrl = baseUrl + additionUrl;
			}
			else
			{
				targetUrl = secureBaseUrl + additionUrl;
			}

			// Started on the master manager, which is why StopAllHtml can cancel it there.
			masterManager.StartCoroutine(SendData(targetUrl, postData, requestCallback));
		}

		public void RequestForm(string additionUrl, string postData, HttpRequestCallback requestCallback, bool isSecure = false)
		{
			string targetUrl;
			
			if (!isSecure)
			{
				targetUrl = baseUrl + additionUrl;
			}
			else
			{
				targetUrl = secureBaseUrl + additionUrl;
			}
			
			masterManager.StartCoroutine(SendFormData(targetUrl, postData, requestCallback));
		}

		public void StopAllHtml()
		{
			// Stops every coroutine on the master manager, not just the HTTP ones. A request
			// already in flight then never queues its callback.
			masterManager.StopAllCoroutines();
		}

		public void RequestSocialLogin(string userFacebookId, string accessToken)
		{
		   	// clientVersion drops the first two characters of BuildConfig.ClientVersion, so a
		   	// shorter string throws.
		   	Req_SocialSignin request = new Req_SocialSignin
			{ 
				deviceId = masterManager.miscellaneousManager.RegistrationKey,
				clientPlatform = BuildConfig.ClientPlatform,
				deviceName = SystemInfo.deviceModel,
				socialId = userFacebookId,
				socialToken = accessToken,
				clientVersion = BuildConfig.ClientVersion.Substring(2),
				socialPlatform = BuildConfig.SocialPlatform,
                appCode = BuildConfig.AppCode
			};
			
			RequestHtml(Req_SocialSignin.TargetUrl, request.WriteToJson(), (json) => {
				Res_SocialSignin response = new Res_SocialSignin();
				response.ReadFromJson(json);

                Debug.Log("__________URL : " + response.eventMobileImageUrl);
				Debug.Log("__________URL : " + response.eventMobileImageUrl);
				
				if (response.serverStatus == Res_SocialSignin.ResCodeSuccess)
				{
					baseUrl = response.httpUrl + "/";
					baseUrl = baseUrl.Replace("https://", "http://");
					baseUrl = baseUrl.Replace(":8443", ":9000");
					secureBaseUrl = baseUrl.Replace("http://", "https://");
					secureBaseUrl = secureBaseUrl.Replace(":9000", ":8443");
					
					// The values returned here come from the sign-in response and are passed on to
					// the master manager.
					masterManager.OnSocialSignInSuccess(response.requestCode, response.securedUserId, response.websocketUrl, response.eventMobileImageUrl);
				}
				else
				{
					if (response.serverStatus == Res_SocialSignin.ResCodeFailed)
					{
						Debug.Log(masterManager.Log("Signin Failed"));
					}
					else if (response.serverStatus == Res_SocialSignin.ResCodeSocialFailed)
					{
						Debug.Log(masterManager.Log("SocialSignin Failed"));
					}
					else if (response.serverStatus == Res_SocialSignin.ResCodeVersionFailed)
					{
						Debug.Log(masterManager.Log("ClientVersion Failed"));
					}
					else if (response.serverStatus == Res_SocialSignin.ResCodeNeedUpdate)
					{
						Debug.Log(masterManager.Log("Need Update. Login Stopped"));
						ServerControl.Instance.ShowUpdateMsg(response.message, response.httpUrl);
						
						// Needing an update returns early, so OnSocialSignInFailed is not called.
						return;
					}
					else if (response.serverStatus == Res_SocialSignin.ResCodeServerMove)
					{
						Debug.Log(masterManager.Log("Server Move. Login Stopped"));
					}
					else if (response.serverStatus == Res_SocialSignin.ResCodeMaintenance)
					{
						Debug.Log(masterManager.Log("Maintenance is processing"));
						GameObjectProvider.Instance.InstancePrefabNGUI("serverMainternance", response.maintanenceRemainTime);
						
						// Maintenance also returns early after showing the remaining time,
						// skipping OnSocialSignInFailed.
						return;
					}
					else
					{
						Debug.Log(masterManager.Log("SocialSignin Failed - " + response.serverStatus));
					}
					
					// Reached for every other failure code, including unknown ones.
					masterManager.OnSocialSignInFailed();
				}
			}, true);
		}

		/// <summary>
		/// Sends SID as the user name and RequestCode as the password, as a form over the secure
		/// URL.
		/// </summary>
		public void RequestLogin()
		{		
			Req_signin request = new Req_signin
			{ 
				userName = masterManager.SID,
				password = masterManager.RequestCode
			};
			
			RequestForm(Req_signin.TargetUrl, request.WriteToForm(), (response) => {
				Res_signin result = new Res_signin();
				result.ReadFromJson(response);

				if (result.serverStatus == Res_signin.ResCodeSuccess)
				{
					Debug.Log(masterManager.Log("Login Success"));
					// The cookie already holds this response's SET-COOKIE value, because
					// SendFormData copies headers before it enqueues the callback.
					masterManager.OnLoginSuccess(cookie);
				}
				else
				{
					if (result.serverStatus == Res_signin.ResCodeFailed)
					{
						Debug.Log(masterManager.Log("Login Failed"));
					}
					else if (result.serverStatus == Res_signin.ResCodeDestroyedSession)
					{
						Debug.Log(masterManager.Log("Destroyed Session"));
					}
					else if (result.serverStatus == Res_signin.ResCodeHTTPDestroyedSession)
					{
						Debug.Log(masterManager.Log("HTTP Destroyed Session"));
					}
					else
					{
						Debug.Log(masterManager.Log("Login out - " + result.serverStatus));
					}

					// Every non-success status ends here after its log line.
					masterManager.OnLoginFailed();
				}
			}, true);
		}

		public void RequestMyProfile()
		{
			Req_UserProfile request = new Req_UserProfile
			{ 
				clientStatus = Req_UserProfile.ReqCode,
				requestCode = masterManager.RequestCode,
				userId = masterManager.SID,
				requestDate = Helper.NowDate()
			};
			
			// The request carries the current date from Helper.NowDate along with the SID and
			// request code.
			RequestHtml(Req_UserProfile.TargetUrl, request.WriteToJson(), (response) => {
				Res_UserProfile result = new Res_UserProfile();
				result.ReadFromJson(response);
				
				if (result.serverStatus == Res_UserProfile.ResCodeSuccess)
				{
					Debug.Log(masterManager.Log("Profile Success"));

					UserInfo player = new UserInfo();
					player.userPicUrl = result.userImage;
					player.rank_all = result.allRanking;
					player.rank_week = result.weeklyRanking;
					player.rank_today = result.todayRanking;
					player.userLevel = result.userLevel;
					player.userChips = result.userChip;
					player.userGold = result.userGold;
					player.userExperience = result.userExperience;
					player.totalExperience = result.totalExperience;
					player.totalGameCount = result.gameCount;
					player.winCount = result.winCount;
					player.userID = result.userId.ToString();
					player.userName = result.userName;
					player.isFriend = result.isFriend;
					// The server sends 1 for true; any other value maps to false.
					player.isFBFriend = (result.isFacebookFriend == 1) ? true:false;
					player.userGrade = result.userGrade;
					player.userBuddyCount = result.userBuddyCount;
					player.tieCount = result.tieCount;
					player.pairCount = result.pairCount;
					player.winningStreak = result.winningStreak;
					player.facebookUrl = result.facebookUrl;
					player.isSendChip = result.isSendChip == 1 ? true : false;
					player.isOnline = result.isOnline;
					player.itemList = result.itemDetails;
					
					// The profile is stored only when ServerControl exists. OnUserProfileSuccess
					// is called either way.
					if (ServerControl.Instance != null)
					{
						ServerControl.Instance.playerInfo = player;
					}
					
					masterManager.OnUserProfileSuccess(result.userId);
				}
				else
				{
					Debug.Log(masterManager.Log("Profile Failed - " + result.serverStatus));
					masterManager.OnUserProfileFailed();
				}
			}, true);
		}

		public void RequestLogout()
		{
			// A null body sends a GET to "signout" on the secure URL. The callback ignores the
			// response text.
			RequestForm("signout", null, (response) => {

				Debug.Log("log out!");
				masterManager.OnLogoutSuccess();
			}, true);
		}

		public void RequestInitSocket()
		{
			// Uses the plain URL. The callback only logs.
			RequestHtml("initgame", null, (response) => {
				Debug.Log("init game!");
			});
		}

		/// <summary>
		/// At most one queued response is handled per call, so a burst of replies is spread over
		/// several updates.
		/// </summary>
		public void Update(float dt)
		{
			if (this.messagePair.Count > 0)
			{
				CallBackMessagePair messagePair = this.messagePair.Dequeue();
				if (messagePair != null)
				{
					// if blocking happened to session, just logout it.
					if (messagePair.JsonMessage.Contains("<!DOCTYPE html>"))
					{
						// An HTML page in place of JSON is treated as a blocked session. The
						// callback is skipped and the session is reported disconnected.
						masterManager.OnSessionDisconnected();
					}
					else
					{
						messagePair.Run();
					}
				}			
			}
		}
		
		/// <summary>
		/// Receives the raw response text, usually JSON, to be parsed by the caller.
		/// </summary>
		public delegate void HttpRequestCallback(string response);
		/// <summary>
		/// Pairs a callback with its response text so the callback can be run later, from Update.
		/// </summary>
		private class CallBackMessagePair
		{
			private HttpRequestCallback callback;
			public string JsonMessage { get; private set; }

			public CallBackMessagePair(HttpRequestCallback callback, string message)
			{
				this.callback = callback;
				this.JsonMessage = message;
			}

			public void Run()
			{
				// A null callback is skipped, so the response text is simply discarded.
				if (callback != null)
				{
					callback.Invoke(JsonMessage);
				}
			}
		}

    }
}
