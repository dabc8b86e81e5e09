/*
 * Acts as the scene-wide hub that owns the sub-managers, keeps the login credentials and drives a
 * chained login. A Facebook login leads to an HTTP social sign-in, then a login, a profile fetch
 * and finally a game socket connection, with each success handler issuing the next request and
 * firing its static event. The Timeline ticked in Update advances the timer, miscellaneous, HTTP
 * and socket managers once they are added to it. RunningLevel records how far the chain has got,
 * and the Tried flags with TimeOutCount drive socket reconnection. The game request methods open
 * the socket lazily before sending.
 */
using Baccarat.Common;
using Baccarat.MessageSet;
using UnityEngine;

namespace Baccarat.Manager
{
	/// <summary>
	/// 大抵の事はこなせる無芸大食型万能マネージャ。
	/// </summary>
	public sealed class MasterManager : MonoBehaviour
	{

		#region DCAction
		
		/// <summary>
		/// Static hooks let other code react without holding a MasterManager reference; each is
		/// fired by the matching On... handler below.
		/// </summary>
		public static DCAction OnFBLoginSuccessEvent;
		public static DCAction OnFBLoginCancelEvent;
		public static DCAction OnFBLoginFailedEvent;
		
		public static DCAction OnSocialSigninSuccessEvent;
		public static DCAction OnSocialSigninFailedEvent;
	
		public static DCAction OnLoginSuccessEvent;
		public static DCAction OnLoginFailedEvent;
		
		public static DCAction OnMyProfileSuccessEvent;
		public static DCAction OnMyProfileFailedEvent;
		
		public static DCAction OnSocketLoginSuccessEvent;
	
		public static DCAction OnCreateRoomSuccessEvent;
		
		public static DCAction OnOutRoomSuccessEvent;
		
		#endregion

		#region Singleton Pattern
		
		/// <summary>
		/// コンストラクタを隠して new を不可にする措置。 
		/// </summary>
		private MasterManager() { }
			
		/// <summary>
		/// シーン上から探索して返す事で Singleton 性を確保する。
		/// </summary>
		/// <returns>MasterManagerのインスタンス</returns>
		private static MasterManager instance = null;
		/// <summary>
		/// Returns null outside play mode. Otherwise it reuses the cached instance, then falls back
		/// to the first MasterManager found in the loaded scene. Only if neither exists does it
		/// build a new GameObject carrying this component plus an AudioSource. The constructor is
		/// private because components must come from AddComponent, not new.
		/// </summary>
		public static MasterManager GetInstance()
		{
			if (Application.isPlaying == false) {
				DCUtility.LogError("You can create instance of MasterManager only when playing!");
				return null;
			}

			if (instance == null) {
				instance = FindObjectOfType(typeof(MasterManager)) as MasterManager;
			}
			
			if (instance == null) {
				GameObject obj = new GameObject("MasterManager");
				instance = obj.AddComponent(typeof(MasterManager)) as MasterManager;
				obj.AddComponent(typeof(AudioSource));			// 念の為にオブジェクト生成時に AudioSource コンポーネントを追加
				DCUtility.Log("MasterManager Instance Generate.");
			}
			
			return instance;
		}
		#endregion


		#region Properties	
		// MasterManager表
		
		public FacebookManager facebookManager { get; private set; }
		
		public HttpManager httpManager { get; private set; }
		
		public GameSocketManager gameSocketManager { get; private set; }
		
		public MiscellaneousManager miscellaneousManager { get; private set; }
		
		public TimerManager timerManager { get; private set; }
		
		public Timeline timeline { get; private set; }
		
		public string FID { get; private set; }
		
		public string SID { get; private set; }
		
		public long UID { get; private set; }
		
		public string accessToken { get; private set; }
		
		public string Cookie { get; private set; }

		public string RequestCode { get; private set; }
		
		public string webViewUrl{ get; private set; }
		
		public string UserName { get; private set; }
		
		public string UserImageUrl { get; private set; }

		public long bizUserId { get; set; }
		
		public string checkCode { get; set; }
	
		public RunningLevelType RunningLevel { get; private set; }
		
		public string WebSocketAddress{ get; private set; }
		
		//data
		public bool IsCanvasLoginTried { get; set; }
		/// <summary>
		/// HttpLogin sets IsCanvasLoginTried when it starts, and IsSocketLoginTried is set only
		/// after a socket login succeeds. Update reads both flags to decide whether a lost socket
		/// should be reconnected.
		/// </summary>
		public bool IsSocketLoginTried { get; set; }
		/// <summary>
		/// Set from outside this class; Update consumes it once and shows the dualAccess2 prefab.
		/// </summary>
		public bool IsDualLoginTried { get; set; }
		
		
		/// <summary>
		/// Counts recent socket reconnect attempts; discountTime makes it decay over time.
		/// </summary>
		private int timeOutCount;
		private float discountTime;
		public int TimeOutCount
		{
			get{
				return timeOutCount;
			}
			// Every assignment, including the ++ and -- in Update, restarts the 10-second window.
			// The count therefore drops by one only after 10 seconds pass with no change. For
			// example, three quick reconnects leave it at 3, and it returns to 0 about 30 seconds
			// later.
			set{
				discountTime = 10f;
				timeOutCount = value;
			}
		}
		
		#endregion
		

		#region Mono Methods

		/// <summary>MonoBehaviourで呼ばれる初期化処理1</summary>
		void Awake()
		{
			ServerControl.Instance.SendLoginLogToServer(1, 1);
		}

		/// <summary>
		/// MonoBehaviourで呼ばれる初期化処理2
		/// </summary>
		void Start()
		{
			ServerControl.Instance.SendLoginLogToServer(2, 1);
			// facebookManager must exist before DoInit. httpManager and gameSocketManager stay
			// null here; HttpLogin and the socket methods create them, so anything that uses them
			// has to wait until the login chain reaches those steps.
			facebookManager = new FacebookManager(this);
			
			RunningLevel = RunningLevelType.LogOff;
			IsCanvasLoginTried = false;
			IsSocketLoginTried = false;
			
			timerManager = new TimerManager(this);
			miscellaneousManager = new MiscellaneousManager(this);
						
			timeline = new Timeline();
		
			facebookManager.DoInit();
			
			// Only these two are ticked from the start; the heartbeat in miscellaneousManager
			// stays idle until StartHeartBeat.
			timeline.Add(timerManager);
			timeline.Add(miscellaneousManager);
			
			// Keeps this object, with its sockets and login state, alive across scene loads.
			DontDestroyOnLoad(this.gameObject);
		}
		
		/// <summary>
		/// MonoBehaviourのメソッドで、フレーム毎に呼ばれる。
		/// </summary>
		void Update()
		{
			timeline.Update(Time.deltaTime);
			
			// Both flags set with no socket means a socket that had logged in has since been lost,
			// because SocketDisconnected nulls the field. Each such frame counts one attempt and
			// reconnects. GameSocketLogin assigns the field at once, so this runs once per loss
			// rather than every frame. Example: counts 1, 2 and 3 each reconnect, but on the
			// fourth loss before decay the count of 4 exceeds 3. The count and flags then reset,
			// and loginFailed is shown instead.
			if (IsCanvasLoginTried == true && IsSocketLoginTried == true && gameSocketManager == null) {
				TimeOutCount++;
				
				if (TimeOutCount > 3) {
					 TimeOutCount = 0;
					 IsCanvasLoginTried = false;
					 IsSocketLoginTried = false;
						
					if (GameObjectProvider.Instance.GetObject("loginFailed").activeSelf == false) {
						GameObjectProvider.Instance.StartupObject("loginFailed");
					}
				} else {
					GameSocketLogin();//only socketLogin
				}
			}
			
			// Cleared before use, so the prefab is instantiated once per setting of the flag.
			if (IsDualLoginTried == true) {
				IsDualLoginTried = false;
				GameObjectProvider.Instance.InstancePrefabNGUI("dualAccess2");
			}
			
			// The decrement goes through the setter, which restarts discountTime at 10.
			if (TimeOutCount > 0) {
				discountTime -= Time.deltaTime;
				if (discountTime <= 0) {
					TimeOutCount--;
					DCUtility.Log(TimeOutCount +" : "+ discountTime);
				}
			}
		}
		
		/// <summary>
		/// MonoBehaviourのメソッドで、オブジェクトが破棄される時に呼ばれる。
		/// </summary>
		void OnDestroy()
		{
			// Closes and detaches any game socket when this object is destroyed.
			SocketDisconnected();
		}
		
		#endregion

		
		#region Controller Methods
		
		/// <summary>
		/// ビルド設定に応じてログの表示/非表示を切り替える。
		/// </summary>
		/// <param name="str">精査するログ文字列。</param>
		/// <returns>精査したログ文字列。</returns>
		public string Log(string str)
		{
			// Blanks the text in no-logging builds; callers pass the result straight to
			// DCUtility.Log.
			if (Baccarat.Support.BuildConfig.LoggingMode == Baccarat.Support.BuildConfig.LoggingSetting.NonLogging) {
				str = string.Empty;
			}
			return str;
		}
		
		public void ReSign()
		{
			// Resets login state locally and calls DoInit again, without sending the signout
			// request that Logout sends.
			OnLogoutSuccess();
		}
		
		public void FBLogout()
		{
			facebookManager.Logout();
		}
		
		public void Logout()
		{
			// Clearing both flags keeps Update from treating the socket state as a loss to
			// reconnect. The heartbeat is stopped before the signout request goes out. The switch
			// to the LOGIN state happens only in the response callback, and httpManager must
			// already exist from HttpLogin.
			IsCanvasLoginTried = false;
			IsSocketLoginTried = false;
			
			miscellaneousManager.StopHeartBeat();
			
			httpManager.RequestHtml(Req_Signout.TargetUrl, string.Empty,
				delegate(string response) {
					GameControl.Instance.EventState("LOGIN");
				}, true
			);
		}
		
		public void FBLogin()
		{
			DCUtility.Log("MasterManager.FBLogin() ok");
			facebookManager.Login();
		}
		
		public void OnFBLoginSuccess(string userFID, string accessToken)
		{
			// Stored for HttpLogin, which passes both values to the social login request.
			FID = userFID;
			this.accessToken = accessToken;
			RunningLevel = RunningLevelType.FBLoginOK;
			OnFBLoginSuccessEvent.DoAction();
			
			HttpLogin ();//only httpLogin
		}

		public void OnFBLoginFailed()
		{
			RunningLevel = RunningLevelType.LogOff;
			IsCanvasLoginTried = false;
			DCUtility.Log(Log("FBLogin Failed"));
			OnFBLoginFailedEvent.DoAction();
		}

		public void OnFBLoginCancel()
		{
			RunningLevel = RunningLevelType.LogOff;
			IsCanvasLoginTried = false;
			DCUtility.Log(Log("FBLogin Canceled"));

			
			OnFBLoginCancelEvent.DoAction();
		}

		public void RequestInviteFriend(string id, string name)
		{
			facebookManager.RequestInviteFriend(id, name);
		}

		/// <summary>
		/// The IsCanvasLoginTried guard stops repeated calls from starting a second attempt, and
		/// every failure handler clears it to allow a retry. An earlier HttpManager is taken off
		/// the timeline before a fresh one replaces it, so only one is ticked.
		/// </summary>
		public void HttpLogin() {//only httpLogin
			
			if (!IsCanvasLoginTried) {
				IsCanvasLoginTried = true;
				if (httpManager != null)
					timeline.Remove(httpManager);
				httpManager = new HttpManager(this, "https://game-server.example");
				timeline.Add(httpManager);
				httpManager.RequestSocialLogin(FID, accessToken);
			}
		}
		
		public void OnSocialSignInSuccess(string token, string secureId, string socketAddress, string eventMobileImageUrl)
		{
			Debug.Log ("OnSocialSignInSuccess ____"+ eventMobileImageUrl);
			
			// Values are stored before validation, so on failure they keep whatever partial data
			// arrived. Token, secure ID and socket address are all passed to every socket Connect,
			// which is why they are checked; the web view URL is not checked.
			RequestCode = token;
			SID = secureId;
			WebSocketAddress = socketAddress;
			webViewUrl = eventMobileImageUrl;
			
			if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(SID) || string.IsNullOrEmpty(WebSocketAddress)) {
				RunningLevel = RunningLevelType.LogOff;
				IsCanvasLoginTried = false;
				DCUtility.Log(Log("SocialSignin information missing_by MasterMG"));
				OnSocialSigninFailedEvent.DoAction();
				return;
			}
			
			RunningLevel = RunningLevelType.SocialLoginOK;
			
			OnSocialSigninSuccessEvent.DoAction();
			
			httpManager.RequestLogin();
		}

		public void OnSocialSignInFailed() {
			RunningLevel = RunningLevelType.LogOff;
			IsCanvasLoginTried = false;
			OnSocialSigninFailedEvent.DoAction();
		}
		
		public void OnLoginSuccess(string cookie) {
			RunningLevel = RunningLevelType.LoginOK;
			Cookie = cookie;

			// The heartbeat starts only here, after httpManager exists, because its pings go
			// through it.
			miscellaneousManager.StartHeartBeat();
			
			OnLoginSuccessEvent.DoAction();

			httpManager.RequestMyProfile();
		}

		public void OnLoginFailed() {
			RunningLevel = RunningLevelType.LogOff;
			IsCanvasLoginTried = false;
			OnLoginFailedEvent.DoAction();
		}

		public void OnUserProfileSuccess(long userID)
		{
			RunningLevel = RunningLevelType.MyProfileOK;
			DCUtility.Log("userID = " + userID);
			UID = userID;
			
			OnMyProfileSuccessEvent.DoAction();
			
			GameSocketLogin();//only socketLogin
		}

		public void OnUserProfileFailed()
		{
			DCUtility.Log(Log("User Profile Failed_by MasterMG"));
			RunningLevel = RunningLevelType.LogOff;
			IsCanvasLoginTried = false;
			OnMyProfileFailedEvent.DoAction();
		}

		public void OnLogoutSuccess()
		{
			DCUtility.Log(Log("Logout Successed_by MasterMG"));
			RunningLevel = RunningLevelType.LogOff;
			IsCanvasLoginTried = false;
			facebookManager.DoInit();
		}

		public void OnSessionDisconnected()
		{
			DCUtility.Log(Log("Session Disconnected_by MasterMG"));
		}

		#region GameSocket
		public void GameSocketLogin()
		{
			DCUtility.Log("SocketConnected _ by MasterMG");
			
			// Any existing socket is closed and detached first, so only one GameSocketManager is
			// ticked and Connect always starts on a fresh instance.
			SocketDisconnected();
			gameSocketManager = new GameSocketManager(this, false);
			timeline.Add(gameSocketManager);
			gameSocketManager.Connect(WebSocketAddress, RequestCode, SID, Cookie, OnGameSocketLoginSuccess);
		}

		public void OnGameSocketLoginSuccess()
		{
			RunningLevel = RunningLevelType.GSLoginOK;
			DCUtility.Log(Log("GameSocketLogin Success_by MasterMG"));
			
			// Setting this flag arms the reconnect check in Update.
			IsSocketLoginTried = true;
			OnSocketLoginSuccessEvent.DoAction();
		}
		
		public void OnGameSocketDisconnected()
		{
			DCUtility.Log("OnGameSocketDisconnected _ by MasterMG");
			SocketDisconnected();
		}
		
		private void SocketDisconnected()
		{
			DCUtility.Log("SocketDisconnected _ by MasterMG");
			// Clears stored event data before closing, then detaches the socket from the timeline.
			// Because the field is nulled either way, a repeated call only logs.
			if (gameSocketManager != null) {
				gameSocketManager.RemoveAllLastEventData();
				gameSocketManager.Close();
				timeline.Remove(gameSocketManager);
			}
			gameSocketManager = null;
		}
		
		#endregion

		public void OnCreateRoomSuccess(Res_CreateRoom res_CreateRoom)
		{
			RunningLevel = RunningLevelType.AdmissionOK;
			
			OnCreateRoomSuccessEvent.DoAction();
		}

		public void OnOutRoomSuccess()
		{
			// Leaving a room drops RunningLevel from AdmissionOK back to GSLoginOK.
			RunningLevel = RunningLevelType.GSLoginOK;
			
			OnOutRoomSuccessEvent.DoAction();
		}

		#region ServerMessage
		
		/// <summary>バカラゲーム初期化要求 送信</summary>
		public void RequestGameInit()
		{
			// Goes over HTTP rather than the socket, so it needs the httpManager made by
			// HttpLogin.
			httpManager.RequestInitSocket();
		}
		

		/// <summary>バカラフォアグラウンドゲーム テーブル指定ジョイン要求 送信</summary>
		/// <param name="tID">テーブルID</param>
		public void RequestForgroundGameJoin(string tID, System.Action<Res_Join> dataReceive)
		{
			// Every socket request below follows this pattern. The send is wrapped in a handler;
			// if there is no socket, a new GameSocketManager is created, ticked and connected with
			// that handler in the slot GameSocketLogin uses for OnGameSocketLoginSuccess. On this
			// path RunningLevel and IsSocketLoginTried are not updated. If a socket exists, the
			// send runs at once.
			WebSocketManager.CallbackHandler callback = delegate() {
				gameSocketManager.RequestForgroundGameJoin(tID, dataReceive);
			};
			
			if (gameSocketManager == null) {
				gameSocketManager = new GameSocketManager(this, false);
				timeline.Add(gameSocketManager);
				gameSocketManager.Connect(WebSocketAddress, RequestCode, SID, Cookie, callback);
			} else {
				callback();
			}
		}
		
		/// <summary>バカラゲーム テーブル指定ジョイン要求 送信</summary>
		/// <param name="tID">テーブルID</param>
		/// <param name="unlock">ロック解除確認応答</param>
		public void RequestGameJoin(string tID, bool unlock, System.Action<Res_Join> dataReceive)
		{
			WebSocketManager.CallbackHandler callback = delegate() {
				gameSocketManager.RequestGameJoin(tID, unlock, dataReceive);
			};
			
			if (gameSocketManager == null) {
				gameSocketManager = new GameSocketManager(this, false);
				timeline.Add(gameSocketManager);
				gameSocketManager.Connect(WebSocketAddress, RequestCode, SID, Cookie, callback);
			} else {
				callback();
			}
		}
		
		/// <summary>バカラゲーム 入席要求 送信</summary>
		public void RequestGameSit(System.Action<bool> dataReceive)
		{			
			WebSocketManager.CallbackHandler callback = delegate() {
				gameSocketManager.RequestGameSit(dataReceive);
			};
			
			if (gameSocketManager == null) {
				gameSocketManager = new GameSocketManager(this, false);
				timeline.Add(gameSocketManager);
				gameSocketManager.Connect(WebSocketAddress, RequestCode, SID, Cookie, callback);
			} else {
				callback();
			}
		}
		
		/// <summary>バカラゲーム スタート要求 送信</summary>
		public void RequestGameStart()
		{
			DCUtility.Log("RequestGameStart <---------------------------------");

			WebSocketManager.CallbackHandler callback = delegate() {
				gameSocketManager.RequestGameStart();
			};
			
			if (gameSocketManager == null) {
				gameSocketManager = new GameSocketManager(this, false);
				timeline.Add(gameSocketManager);
				gameSocketManager.Connect(WebSocketAddress, RequestCode, SID, Cookie, callback);
			} else {
				callback();
			}
		}
		
		/// <summary>バカラゲーム アウト要求 送信</summary>
		public void RequestGameOut()
		{
			// Returns without opening a socket when no table is selected.
			if (string.IsNullOrEmpty(ServerControl.Instance.selectedTable.tableID)) {
				return;
			}
			
			WebSocketManager.CallbackHandler callback = delegate() {
				gameSocketManager.RequestGameOut();
			};
			
			if (gameSocketManager == null) {
				gameSocketManager = new GameSocketManager(this, false);
				timeline.Add(gameSocketManager);
				gameSocketManager.Connect(WebSocketAddress, RequestCode, SID, Cookie, callback);
			} else {
				callback();
			}
		}
		
		/// <summary>猶予ＯＵＴ送信</summary>
		public void RequestGameOutShop(System.Action<bool> dataReceive)
		{
			WebSocketManager.CallbackHandler callback = delegate() {
				gameSocketManager.RequestGameOutShop(dataReceive);
			};
			
			if (gameSocketManager == null) {
				gameSocketManager = new GameSocketManager(this, false);
				timeline.Add(gameSocketManager);
				gameSocketManager.Connect(WebSocketAddress, RequestCode, SID, Cookie, callback);
			} else {
				callback();
			}
		}
		
		/// <summary>バカラゲーム ベット要求 送信</summary>
		public void RequestGameBet(BettingType betting, int chairNum, long chips, System.Action<Res_Bet> dataReceive)
		{
			WebSocketManager.CallbackHandler callback = delegate() {
				gameSocketManager.RequestGameBet(betting, chairNum, chips, dataReceive);
			};
			
			if (gameSocketManager == null) {
				gameSocketManager = new GameSocketManager(this, false);
				timeline.Add(gameSocketManager);
				gameSocketManager.Connect(WebSocketAddress, RequestCode, SID, Cookie, callback);
			} else {
				callback();
			}
		}
		
		/// <summary>Chip配置クリア送信</summary>
		public void RequestGameBetClear(bool isOut, System.Action<string> dataReceive)
		{
			WebSocketManager.CallbackHandler callback = delegate() {
				gameSocketManager.RequestGameBetClear(isOut, dataReceive);
			};
			
			if (gameSocketManager == null) {
				gameSocketManager = new GameSocketManager(this, false);
				timeline.Add(gameSocketManager);
				gameSocketManager.Connect(WebSocketAddress, RequestCode, SID, Cookie, callback);
			} else {
				callback();
			}
		}
		
		/// <summary>バカラゲーム 準備OK要求 送信</summary>
		public void RequestGameReady()
		{
			WebSocketManager.CallbackHandler callback = delegate() {
				gameSocketManager.RequestGameReady();
			};
			
			if (gameSocketManager == null) {
				gameSocketManager = new GameSocketManager(this, false);
				timeline.Add(gameSocketManager);
				gameSocketManager.Connect(WebSocketAddress, RequestCode, SID, Cookie, callback);
			} else {
				callback();
			}
		}
		
		/// <summary>バカラゲーム スタンド要求</summary>
		public void RequestGameStand()
		{
			WebSocketManager.CallbackHandler callback = delegate() {
				gameSocketManager.RequestGameStand();
			};
			
			if (gameSocketManager == null) {
				gameSocketManager = new GameSocketManager(this, false);
				timeline.Add(gameSocketManager);
				gameSocketManager.Connect(WebSocketAddress, RequestCode, SID, Cookie, callback);
			} else {
				callback();
			}
		}
		
		/// <summary>バカラゲーム Chat送信要求 送信</summary>
		public void RequestGameChat(string msg, System.Action<ChattingData> dataReceive)
		{
			WebSocketManager.CallbackHandler callback = delegate() {
				gameSocketManager.RequestGameChat(msg, dataReceive);
			};
			
			if (gameSocketManager == null) {
				gameSocketManager = new GameSocketManager(this, false);
				timeline.Add(gameSocketManager);
				gameSocketManager.Connect(WebSocketAddress, RequestCode, SID, Cookie, callback);
			} else {
				callback();
			}
		}
		
		public void RequestPlayerStatus()
		{
			WebSocketManager.CallbackHandler callback = delegate() {
				gameSocketManager.RequestPlayerStatus();
			};
			
			if (gameSocketManager == null) {
				gameSocketManager = new GameSocketManager(this, false);
				timeline.Add(gameSocketManager);
				gameSocketManager.Connect(WebSocketAddress, RequestCode, SID, Cookie, callback);
			} else {
				callback();
			}
		}
		
		#endregion
		
		
		
		#endregion
		
		#region SubClasses
		
		/// <summary>
		/// Values rise in login order from LogOff (100) to AdmissionOK (600), so progress can be
		/// compared numerically even though LogOff is declared last.
		/// </summary>
		public enum RunningLevelType
		{
			FBLoginOK = 150,				// FBへのログインが成功
			SocialLoginOK = 200,			// FBを使わない新規ログインへの成功
			LoginOK = 300,					// ログイン成功		
			MyProfileOK = 400,				// 自分のプロフィール取得
			GSLoginOK = 500,				// ゲームサーバにログイン成功
			AdmissionOK = 600,				// 入室成功
			
			LogOff = 100,					// ログアウト状態
		}
	
		#endregion
	}
	
}
