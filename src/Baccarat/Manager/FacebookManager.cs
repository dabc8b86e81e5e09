/*
 * Wraps Facebook SDK initialisation, login, logout and friend invites, and reports each outcome to
 * MasterManager and to static DCAction events. DoInit starts the SDK except on the Windows
 * standalone player. OnInitComplete then runs a login requested earlier, reports an existing
 * session as an auto-login, or fires the init-OK event. Login and OnLoginComplete share isLogining
 * so that only one SDK login dialog is pending at a time. Invite results are parsed from the
 * callback JSON and raised with a sender ID built from the manager's SID.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using Facebook;

namespace Baccarat.Manager
{
    public sealed class FacebookManager : AbstractManager
    {
        /// <summary>
        /// Static, so subscribers receive these events from whichever FacebookManager instance
        /// raises them.
        /// </summary>
        public static DCAction OnAutoLoginEvent;
        public static DCAction OnFBInitOKEvent; 
        public static DCAction<string> OnInviteSuccessEvent;  
        public static DCAction OnLogoutEvent;  
         
        /// <summary>
        /// Set when Login runs before the SDK is initialised; OnInitComplete reads it to perform
        /// the deferred login.
        /// </summary>
        private bool isLoginRequested;
        /// <summary>
        /// True while an FB.Login dialog is pending; every branch of OnLoginComplete clears it.
        /// </summary>
        private bool isLogining;

        public FacebookManager( MasterManager masterManager ) : base( masterManager )
        {
            this.isLoginRequested = false;
            this.isLogining = false;

            // Replaces the process-wide .NET certificate callback: a server certificate is
            // accepted only when no SSL policy errors were reported.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = (sender, cert, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
            
            Facebook.AndroidFacebook.OnLogoutEvent.OnAction += OnLogoutComplete;
        }

        public void DoInit()
        {
            // On the Windows standalone player the SDK is not initialised; only
            // SendLoginLogToServer(3, 0) is sent, while a completed init sends (3, 1).
            if (Application.platform != RuntimePlatform.WindowsPlayer)
            {
                // When the SDK is already initialised, the callback is invoked directly, so a
                // repeated DoInit goes through the same branching.
                if (!FB.IsInitialized)
                {
                    FB.Init(OnInitComplete);
                }
                else
                {
                    this.OnInitComplete();
                }
            }
            else
            {
                ServerControl.Instance.SendLoginLogToServer(3, 0);
            }
        }

        private void OnInitComplete()
        {
            ServerControl.Instance.SendLoginLogToServer(3, 1);

            // A pending Login request takes priority over an existing session; Login itself then
            // reports that session or opens the dialog.
            if (this.isLoginRequested)
            {
                this.Login();
            }
            else if (FB.IsLoggedIn)
            {
                DCUtility.Log(this.masterManager.Log("Autologin Process"));

                this.masterManager.OnFBLoginSuccess( FB.UserId, FB.AccessToken );
                OnAutoLoginEvent.DoAction();
            }
            else
            {
                DCUtility.Log(this.masterManager.Log("Init OK"));

                OnFBInitOKEvent.DoAction();
            }
        }

        /// <summary>
        /// Once the SDK is initialised there are three outcomes: an existing session is reported at
        /// once, otherwise one login dialog is opened, and a call made while a dialog is pending is
        /// logged and dropped. Before init, the request is only recorded.
        /// </summary>
        public void Login()
        {
            DCUtility.Log("Login : " + FB.IsInitialized + "," + FB.IsLoggedIn + "," + this.isLogining);

            if (FB.IsInitialized)
            {
                if (FB.IsLoggedIn)
                {
                    this.masterManager.OnFBLoginSuccess(FB.UserId, FB.AccessToken);
                }
                else if (!this.isLogining)
                {
                    this.isLogining = true;

                    // The permissions go as one comma-separated string; the result arrives in
                    // OnLoginComplete.
                    FB.Login("email, publish_actions, public_profile, user_friends", this.OnLoginComplete);
                }
                else
                {
                    DCUtility.LogError("Blocking Duplicate Login Process");
                }
            }
            else
            {
                this.isLoginRequested = true;
            }
        }

        public void Logout()
        {
            FB.Logout();
        }
    
        /// <summary>
        /// An SDK error is checked first; no error and no session counts as a user cancel. Clearing
        /// isLogining in each branch lets Login open a new dialog afterwards.
        /// </summary>
        private void OnLoginComplete(FBResult result)
        {
            if(result.Error != null)
            {
                DCUtility.Log("Error occured." + result.Error);

                this.isLogining = false;

                this.masterManager.OnFBLoginFailed();
            }
            else if (!FB.IsLoggedIn)
            {
                DCUtility.Log("User Canceled");

                this.isLogining = false;

                this.masterManager.OnFBLoginCancel();
            }
            else
            {
                this.isLogining = false;

                this.masterManager.OnFBLoginSuccess( FB.UserId, FB.AccessToken );
            }
        }

        private void OnLogoutComplete()
        {
        }
        
        #region 친구에게 보내기
        /// <summary>
        /// Returns the entries of the "to" array of a JSON object as strings, with non-string
        /// entries becoming null; e.g. {"to":["1","2"]} gives ["1","2"]. Any exception, such as
        /// from invalid JSON, a non-object root or a missing "to" key, is swallowed and the empty
        /// list is returned.
        /// </summary>
        public List<string> ParseFriendAddList(string json)
        {
            List<string> friendAddList = new List<string>();

            try
            {
                Dictionary<string, object> dic = (Dictionary<string, object>)Json.Deserialize(json);

                List<object> tempList = dic["to"] as List<object>;

                if (tempList != null)
                {
                    for (int i = 0, imax = tempList.Count; i < imax; i++)
                    {
                        friendAddList.Add(tempList[i] as string);
                    }
                }
            }
            catch { }

            return friendAddList;
        }

        public void RequestInviteFriend(string id, string name)
        {
            string[] ids = new string[]{ id };

            // Sends the request to the one given ID, with the name placed after a newline in the
            // message; the response goes to appRequestCallback.
            FB.AppRequest("inviteMessage\n" + name,
                          ids, null, null, null, "{\"challenge_score\":}", "Invite friend",
                          appRequestCallback);
        }
        
        private void appRequestCallback(FBResult result)
        {
            Debug.Log("appRequestCallback");

            if (result != null)
            {
                if (!string.IsNullOrEmpty(result.Error))
                {
                    DCUtility.LogError("OnActionShared: Error: " + result.Error);
                }
                else if (!string.IsNullOrEmpty(result.Text))
                {
                    DCUtility.Log("result.Text : " + result.Text);

                    var responseData = Json.Deserialize(result.Text) as Dictionary<string,object>;
                    List<object> tempList = responseData.ContainsKey("to") ? responseData["to"] as List<object> : null;

                    // Only the first recipient is used: the event payload is SID followed directly
                    // by that recipient ID as a string.
                    if (tempList != null && tempList.Count > 0)
                    {
                        string sendUserID = this.masterManager.SID + System.Convert.ToString(tempList[0]);

                        OnInviteSuccessEvent.DoAction(sendUserID);        
                    }
                }
            }
        }
        #endregion
    }
}
