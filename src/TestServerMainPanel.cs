/*
 * A Unity test panel that steps through the login sequence and lets a tester send single server
 * requests by hand. Start subscribes handlers to FacebookManager and MasterManager events, and
 * OnDestroy removes the same handlers. When Facebook init reports OK, the login button appears;
 * clicking it passes fixed literal strings to MasterManager's login entry point. Later progress
 * events update the label. Socket login success turns on two groups of OnGUI buttons. Each HTTP
 * button builds a request with the same header fields, sends it through httpManager.RequestHtml
 * and logs only when the reply holds the success code. Each websocket button calls one
 * MasterManager game method.
 */
using UnityEngine;
using System;

using Baccarat.Manager;
using Baccarat.MessageSet;
using Baccarat.Support;


public class TestServerMainPanel : MonoBehaviour {
	private MasterManager masterManager;
	private string loginProgress;
	/// <summary>
	/// Drawn by OnGUI on every GUI pass; Start sets it to empty, so nothing shows until it is
	/// assigned.
	/// </summary>
	private string infoLabel;
	/// <summary>
	/// Set only through LogWebSocket and drawn by OnGUI just below infoLabel.
	/// </summary>
	private string webSocketLabel;
	
	private	bool isFacebookLoginButton;
	/// <summary>
	/// Gates the HTTP request button group in OnGUI; only OnSocketLoginSuccess sets it to true.
	/// </summary>
	private	bool isInformationButton;
	/// <summary>
	/// Gates the websocket button group; it is set by OnSocketLoginSuccess and again by
	/// OnOutRoomSuccess.
	/// </summary>
	private	bool isWebsocketButton;

	/// <summary>
	/// Must be assigned in the inspector: LogProgress writes to it, so a null here throws in every
	/// progress handler.
	/// </summary>
	public UILabel progressLabel;
	/// <summary>
	/// Kept hidden from Start until OnFBInitOK shows it, and hidden again once it is clicked.
	/// </summary>
	public UIButton facebookLoginButton;
	
	public string facebookToken;
	
	/// <summary>
	/// Carries the lucky box count between the two lucky box buttons. It starts at 0, is filled by
	/// a successful "Get luckbox" reply and is sent back by "Get luckboxReward".
	/// </summary>
	private int luckyRewardCount;
	/// <summary>
	/// State is reset and the login button hidden before the handlers are attached, so an event
	/// that fires right after subscription finds the fields ready.
	/// </summary>
	void Start () {
		loginProgress = "Initialize...";
		infoLabel = string.Empty;
		webSocketLabel = string.Empty;
		
		// Fetched once here and used by every button and by the login click; OnGUI and the event
		// handlers rely on Start having run first.
		masterManager = MasterManager.GetInstance();
		
		isFacebookLoginButton = false;
		isInformationButton = false;
		isWebsocketButton = false;
		
		//Activate by InstallStatus
		facebookLoginButton.gameObject.SetActive(false);

		// The events are reached through the type name, so they outlive this component; each +=
		// here has a matching -= in OnDestroy.
		FacebookManager.OnAutoLoginEvent.OnAction += OnAutoLogin;
		FacebookManager.OnFBInitOKEvent.OnAction += OnFBInitOK;
		
		MasterManager.OnFBLoginSuccessEvent.OnAction += OnFBLoginSuccess;
		MasterManager.OnFBLoginFailedEvent.OnAction += OnFBLoginFailed;
		MasterManager.OnSocialSigninSuccessEvent.OnAction += OnSocialSigninSuccess;
		
		MasterManager.OnLoginSuccessEvent.OnAction += OnLoginSuccess;
		MasterManager.OnMyProfileSuccessEvent.OnAction += OnMyProfileSuccess;
		MasterManager.OnSocketLoginSuccessEvent.OnAction += OnSocketLoginSuccess;
		
		MasterManager.OnCreateRoomSuccessEvent.OnAction += OnCreateRoomSuccess;
		MasterManager.OnOutRoomSuccessEvent.OnAction += OnOutRoomSuccess;
	}
	
	/// <summary>
	/// Detaches exactly the nine handlers added in Start. Otherwise the events would keep calling
	/// into a destroyed panel whose labels and button are gone.
	/// </summary>
	void OnDestroy()
	{
		FacebookManager.OnAutoLoginEvent.OnAction -= OnAutoLogin;
		FacebookManager.OnFBInitOKEvent.OnAction -= OnFBInitOK;
		
		MasterManager.OnFBLoginSuccessEvent.OnAction -= OnFBLoginSuccess;
		MasterManager.OnFBLoginFailedEvent.OnAction -= OnFBLoginFailed;
		MasterManager.OnSocialSigninSuccessEvent.OnAction -= OnSocialSigninSuccess;
		
		MasterManager.OnLoginSuccessEvent.OnAction -= OnLoginSuccess;
		MasterManager.OnMyProfileSuccessEvent.OnAction -= OnMyProfileSuccess;
		MasterManager.OnSocketLoginSuccessEvent.OnAction -= OnSocketLoginSuccess;
		
		MasterManager.OnCreateRoomSuccessEvent.OnAction -= OnCreateRoomSuccess;
		MasterManager.OnOutRoomSuccessEvent.OnAction -= OnOutRoomSuccess;
	}

	/// <summary>
	/// Immediate-mode GUI: GUI.Button returns true only on the pass that handles the click, so each
	/// click sends exactly one request. The two labels are always drawn; the button groups appear
	/// only after socket login.
	/// </summary>
	void OnGUI()
	{
		GUI.Label(new Rect(10, 30, 200, 20), infoLabel);
		GUI.Label(new Rect(10, 50, 200, 20), webSocketLabel);
		
		if(isInformationButton)
		{
			if(GUI.Button(new Rect(10, 40, 100, 30), "Get UserProfile"))
			{
				// Every HTTP button fills the same header: clientStatus from the request type's
				// ReqCode, requestCode from the manager, the SID as the user id and the current
				// date.
				Req_UserProfile data = new Req_UserProfile();
				data.clientStatus = Req_UserProfile.ReqCode;
				data.requestCode = masterManager.RequestCode;
				data.targetUser = 13;
				data.userId = masterManager.SID;
				data.requestDate = Helper.NowDate();
				
				// The callback receives the raw reply JSON and parses it into the matching
				// response type. It logs only when serverStatus equals the success code, and any
				// other status passes silently. The trailing true is passed by every button here.
				masterManager.httpManager.RequestHtml(Req_UserProfile.TargetUrl, data.WriteToJson(),
					delegate(string json) {
					Res_UserProfile res = new Res_UserProfile();
					res.ReadFromJson(json);
					
					if(res.serverStatus == Res_RoomList.ResCodeSuccess)
						Debug.Log("Get Information Success");
				}, true);
				
				
			}
			
			//----------------------Lobby----------------
			if(GUI.Button(new Rect(10, 70, 100, 30), "Get Roomlist"))
			{
				Req_RoomList data = new Req_RoomList();
				data.clientStatus = Req_RoomList.ReqCode;
				data.requestCode = masterManager.RequestCode;
				data.userId = masterManager.SID;
				data.requestDate = Helper.NowDate();

				// Asks for page 1 using the literal sort key the server expects for this list.
				data.gameSortType = "UserGrade_ASC";
				data.pageNumber = 1;
				
				
				masterManager.httpManager.RequestHtml(Req_RoomList.TargetUrl, data.WriteToJson(), delegate(string json) {
					Res_RoomList res = new Res_RoomList();
					res.ReadFromJson(json);
					
					if(res.serverStatus == Res_RoomList.ResCodeSuccess)
						Debug.Log("Get Information Success");
				}, true);
			}
			
			if(GUI.Button(new Rect(10, 100, 100, 30), "Get RankingList"))
			{
				Req_RankingList data = new Req_RankingList();
				data.clientStatus = Req_RankingList.ReqCode;
				data.requestCode = masterManager.RequestCode;
				data.userId = masterManager.SID;
				data.requestDate = Helper.NowDate();
				
				// Literal query values: period type 1, page 1 and six entries per page.
				data.periodType = 1;
				data.pageNumber = 1;
				data.pagePerUser = 6;
				
				
				masterManager.httpManager.RequestHtml(Req_RankingList.TargetUrl, data.WriteToJson(), delegate(string json) {
					Res_RankingList res = new Res_RankingList();
					res.ReadFromJson(json);
					
					if(res.serverStatus == Res_RankingList.ResCodeSuccess)
						Debug.Log("Get Information Success");
				}, true);
			}
			
			//--------------------Event--------------------
			if(GUI.Button(new Rect(10, 130, 100, 30), "Get buddylist"))
			{
				Req_BuddyList data = new Req_BuddyList();
				data.clientStatus = Req_BuddyList.ReqCode;
				data.requestCode = masterManager.RequestCode;
				data.userId = masterManager.SID;
				data.requestDate = Helper.NowDate();
				
				// Same paging as the ranking request: page 1 with six entries per page.
				data.pageNumber = 1;
				data.pagePerUser = 6;
				
				masterManager.httpManager.RequestHtml(Req_BuddyList.TargetUrl, data.WriteToJson(), delegate(string json) {
					Res_BuddyList res = new Res_BuddyList();
					res.ReadFromJson(json);
					
					if(res.serverStatus == Res_BuddyList.ResCodeSuccess)
						Debug.Log("Get Information Success");
				}, true);
			}
			
			if(GUI.Button(new Rect(10, 160, 100, 30), "Get invitefriendlist"))
			{
				Req_InviteFriendList data = new Req_InviteFriendList();
				data.clientStatus = Req_InviteFriendList.ReqCode;
				data.requestCode = masterManager.RequestCode;
				data.userId = masterManager.SID;
				data.requestDate = Helper.NowDate();
				
				data.pageNumber = 1;
				data.pagePerUser = 6;
				
				masterManager.httpManager.RequestHtml(Req_InviteFriendList.TargetUrl, data.WriteToJson(), delegate(string json) {
					Res_InviteFriendList res = new Res_InviteFriendList();
					res.ReadFromJson(json);
					
					if(res.serverStatus == Res_InviteFriendList.ResCodeSuccess)
						Debug.Log("Get Information Success");
				}, true);
			}
			
			//-----------------Message---------------------
			
			if(GUI.Button(new Rect(10, 190, 100, 30), "Get Messagelist"))
			{
				// Sends only the common header fields, with no paging or filter values.
				Req_MessageList data = new Req_MessageList();
				data.clientStatus = Req_MessageList.ReqCode;
				data.requestCode = masterManager.RequestCode;
				data.userId = masterManager.SID;
				data.requestDate = Helper.NowDate();

				
				masterManager.httpManager.RequestHtml(Req_MessageList.TargetUrl, data.WriteToJson(), delegate(string json) {
					Res_MessageList res = new Res_MessageList();
					res.ReadFromJson(json);
					
					if(res.serverStatus == Res_MessageList.ResCodeSuccess)
						Debug.Log("Get Information Success");
				}, true);
			}
			
			//--------------------Shop-------------------
			
			if(GUI.Button(new Rect(10, 220, 100, 30), "Get TableList"))
			{
				Req_TableList data = new Req_TableList();
				data.clientStatus = Req_TableList.ReqCode;
				data.requestCode = masterManager.RequestCode;
				data.userId = masterManager.SID;
				data.requestDate = Helper.NowDate();
				
				// Table list uses its own sort key and sets rowCount instead of pagePerUser.
				data.gameSortType = "Bet_ASC";
				data.pageNumber = 1;
				data.rowCount = 6;
				
				masterManager.httpManager.RequestHtml(Req_TableList.TargetUrl, data.WriteToJson(), delegate(string json) {
					Res_TableList res = new Res_TableList();
					res.ReadFromJson(json);
					
					if(res.serverStatus == Res_TableList.ResCodeSuccess)
						Debug.Log("Get Information Success");
				}, true);
			}
			
			//------------------- PURCHASE -------------------
			
			if(GUI.Button(new Rect(10, 250, 100, 30), "Get Scoreinfo"))
			{
				Req_ScoreInfo data = new Req_ScoreInfo();
				data.clientStatus = Req_ScoreInfo.ReqCode;
				data.requestCode = masterManager.RequestCode;
				data.userId = masterManager.SID;
				data.requestDate = Helper.NowDate();
				
				// Requests score info for score type 1.
				data.scoreType = 1;
				
				
				masterManager.httpManager.RequestHtml(Req_ScoreInfo.TargetUrl, data.WriteToJson(), delegate(string json) {
					Res_ScoreInfo res = new Res_ScoreInfo();
					res.ReadFromJson(json);
					
					if(res.serverStatus == Res_ScoreInfo.ResCodeSuccess)
						Debug.Log("Get Information Success");
				}, true);

			}
			
			if(GUI.Button(new Rect(10, 280, 100, 30), "Get noticeinfo"))
			{
				Req_NoticeInfo data = new Req_NoticeInfo();
				data.clientStatus = Req_NoticeInfo.ReqCode;
				data.requestCode = masterManager.RequestCode;
				data.userId = masterManager.SID;
				data.requestDate = Helper.NowDate();
				
			
				masterManager.httpManager.RequestHtml(Req_NoticeInfo.TargetUrl, data.WriteToJson(), delegate(string json) {
					Res_NoticeInfo res = new Res_NoticeInfo();
					res.ReadFromJson(json);
					
					if(res.serverStatus == Res_NoticeInfo.ResCodeSuccess)
						Debug.Log("Get Information Success");
				}, true);
			}
			// Second button column, at x = 120.
			if(GUI.Button(new Rect(120, 10, 100, 30), "Get invateReward"))
			{
				Req_InviteFriendResult data = new Req_InviteFriendResult();
				data.clientStatus = Req_InviteFriendResult.ReqCode;
				data.requestCode = masterManager.RequestCode;
				data.userId = masterManager.SID;
				data.requestDate = Helper.NowDate();
				
				
				masterManager.httpManager.RequestHtml(Req_InviteFriendResult.TargetUrl, data.WriteToJson(), delegate(string json) {
					Res_InviteFriendResult res = new Res_InviteFriendResult();
					res.ReadFromJson(json);
					
					if(res.serverStatus == Res_InviteFriendResult.ResCodeSuccess)
						Debug.Log("Get Information Success");
				}, true);
			}
			
			if(GUI.Button(new Rect(120, 40, 100, 30), "Get luckbox"))
			{
				// Its callback stores the reply's rewardCount so the next button can send it back.
				Req_LuckyBoxInfo data = new Req_LuckyBoxInfo();
				data.clientStatus = Req_LuckyBoxInfo.ReqCode;
				data.requestCode = masterManager.RequestCode;
				data.userId = masterManager.SID;
				data.requestDate = Helper.NowDate();
				
				
				masterManager.httpManager.RequestHtml(Req_LuckyBoxInfo.TargetUrl, data.WriteToJson(), delegate(string json) {
					Res_LuckyBoxInfo res = new Res_LuckyBoxInfo();
					res.ReadFromJson(json);
					
					if(res.serverStatus == Res_LuckyBoxInfo.ResCodeSuccess){
						luckyRewardCount = res.rewardCount;
						Debug.Log("Get Information Success");
					}
				}, true);
			}
			
			if(GUI.Button(new Rect(120, 70, 100, 30), "Get luckboxReward"))
			{
				Req_ReceiveLuckyBox data = new Req_ReceiveLuckyBox();
				data.clientStatus = Req_ReceiveLuckyBox.ReqCode;
				data.requestCode = masterManager.RequestCode;
				data.userId = masterManager.SID;
				data.requestDate = Helper.NowDate();
				
				// Sends whatever count is held now. It is 0 if "Get luckbox" has not succeeded
				// yet, and it is replaced by the reply's count after each successful receive.
				data.rewardCount = luckyRewardCount;
				
				
				masterManager.httpManager.RequestHtml(Req_ReceiveLuckyBox.TargetUrl, data.WriteToJson(), delegate(string json) {
					Res_ReceiveLuckyBox res = new Res_ReceiveLuckyBox();
					res.ReadFromJson(json);
					
					if(res.serverStatus == Res_ReceiveLuckyBox.ResCodeSuccess){
						luckyRewardCount = res.rewardCount;
						Debug.Log("Get Information Success");
					}
				}, true);
			}
			
			
				
			if(GUI.Button(new Rect(120, 100, 100, 30), "Get purchaseList"))
			{
				// The purchase and score requests put the SID into securedUserId rather than
				// userId.
				Req_PurchaseItemList data = new Req_PurchaseItemList();
				data.clientStatus = Req_PurchaseItemList.ReqCode;
				data.requestCode = masterManager.RequestCode;
				data.securedUserId = masterManager.SID;
				data.requestDate = Helper.NowDate();
				
				// Asks for the list with item flag 2.
				data.itemFlag = 2;
				
				
				masterManager.httpManager.RequestHtml(Req_PurchaseItemList.TargetUrl, data.WriteToJson(), delegate(string json) {
					Res_PurchaseItemList res = new Res_PurchaseItemList();
					res.ReadFromJson(json);
					
					if(res.serverStatus == Res_PurchaseItemList.ResCodeSuccess)
						Debug.Log("Get purchaseList Success");
				}, true);
			}
			
			if(GUI.Button(new Rect(120, 130, 100, 30), "Get scorelist"))
			{
				// Like the other securedUserId requests, this one sends only the common header
				// fields.
				Req_ScoreList data = new Req_ScoreList();
				data.clientStatus = Req_ScoreList.ReqCode;
				data.requestCode = masterManager.RequestCode;
				data.securedUserId = masterManager.SID;
				data.requestDate = Helper.NowDate();
				
				
				masterManager.httpManager.RequestHtml(Req_ScoreList.TargetUrl, data.WriteToJson(), delegate(string json) {
					Res_ScoreList res = new Res_ScoreList();
					res.ReadFromJson(json);
					
					if(res.serverStatus == Res_ScoreList.ResCodeSuccess)
						Debug.Log("Get purchaseList Success");
				}, true);

			}
			
			if(GUI.Button(new Rect(120, 160, 100, 30), "Get scoreadd"))
			{
				// Sends only the header fields; no score amount is set on the request.
				Req_ScoreAdd data = new Req_ScoreAdd();
				data.clientStatus = Req_ScoreAdd.ReqCode;
				data.requestCode = masterManager.RequestCode;
				data.securedUserId = masterManager.SID;
				data.requestDate = Helper.NowDate();
				
				
				masterManager.httpManager.RequestHtml(Req_ScoreAdd.TargetUrl, data.WriteToJson(), delegate(string json) {
					Res_ScoreAdd res = new Res_ScoreAdd();
					res.ReadFromJson(json);
					
					if(res.serverStatus == Res_ScoreAdd.ResCodeSuccess)
						Debug.Log("Get purchaseList Success");
				}, true);
				
			}
		}
	
		// Third column, at x = 230. Each button makes one MasterManager game call, and any
		// callback passed is empty, so results are not handled here.
		if(isWebsocketButton)
		{
			if(GUI.Button(new Rect(230, 40, 100, 30), "Websocket - init"))
			{
				masterManager.RequestGameInit();
			}
			if(GUI.Button(new Rect(230, 70, 100, 30), "join"))
			{
			}
			if(GUI.Button(new Rect(230, 100, 100, 30), "sit"))
			{
				masterManager.RequestGameSit(delegate(bool success) {});
			}
			if(GUI.Button(new Rect(230, 130, 100, 30), "start"))
			{
				masterManager.RequestGameStart();
			}
			if(GUI.Button(new Rect(230, 160, 100, 30), "out"))
			{
				masterManager.RequestGameOut();
			}
			if(GUI.Button(new Rect(230, 190, 100, 30), "bet"))
			{
				// Places a bet of 1000 on Banker, with 0 as the second argument.
				masterManager.RequestGameBet(BettingType.Banker, 0, 1000, delegate(Res_Bet data) {});
			}
			if(GUI.Button(new Rect(230, 220, 100, 30), "betClear"))
			{
				// Passes false as the first argument; the string result is ignored.
				masterManager.RequestGameBetClear(false, delegate(string str) {});
			}
			if(GUI.Button(new Rect(230, 250, 100, 30), "ready"))
			{
				masterManager.RequestGameReady();
			}
			if(GUI.Button(new Rect(230, 280, 100, 30), "stand"))
			{
				masterManager.RequestGameStand();
			}
		}
	}
	
	/// <summary>
	/// Runs when Facebook init reports OK and turns the hidden login button into the panel's login
	/// trigger.
	/// </summary>
	public void OnFBInitOK()
	{
		Debug.Log(LogProgress("FB Init OK"));
		facebookLoginButton.gameObject.SetActive(true);
		// Clearing first means a repeated init event still leaves a single handler, so one click
		// gives one login call.
		facebookLoginButton.onClick.Clear();
		facebookLoginButton.onClick.Add(new EventDelegate(delegate() {
			// The button hides itself before logging in, so it can't start a second login while
			// the first runs.
			facebookLoginButton.gameObject.SetActive(false);

				// Passes fixed literal strings as the user id and second argument, so every run
				// logs in as the same test user.
				masterManager.OnFBLoginSuccess("TEST_FACEBOOK_USER_ID", "cc");
		}));
	}
	
	//----------------- Facebook & SignIn -------------------------------		
	public void OnAutoLogin()
	{
		Debug.Log(LogProgress("Login.."));
	}
	
	public void OnFBLoginSuccess()
	{
		Debug.Log(LogProgress("FBLogin Success"));
	}
	
	public void OnFBLoginFailed()
	{
		Debug.Log(LogProgress("FBLogin Failed"));
	}
	
	public void OnSocialSigninSuccess()
	{
		Debug.Log(LogProgress("SocialSignin Success"));
	}
	
	public void OnLoginSuccess()
	{
		Debug.Log(LogProgress("Login Success"));
	}
	public void OnMyProfileSuccess()
	{
		Debug.Log(LogProgress("User profile loaded.."));
	}
	
	/// <summary>
	/// Logs the step and turns on both button groups. Every button request uses the SID, so the
	/// buttons appear only at this point.
	/// </summary>
	public void OnSocketLoginSuccess()
	{
		Debug.Log(LogProgress("SocketLogin Success"));
		isInformationButton = true;
		isWebsocketButton = true;
	}
	
	/// <summary>
	/// Reports room events through the websocket label rather than the progress label; it changes
	/// no flags.
	/// </summary>
	public void OnCreateRoomSuccess()
	{
		Debug.Log(LogWebSocket("CreateRoom Success"));
	}
	public void OnOutRoomSuccess()
	{
		// Shows the result and sets the websocket group on, which leaves it visible after leaving
		// a room.
		Debug.Log(LogWebSocket("OutRoom Success"));
		isWebsocketButton = true;
	}
	
	
	/// <summary>
	/// Returns its argument so a caller can update the label and log the same text in one
	/// expression, as Debug.Log(LogProgress(...)).
	/// </summary>
	private string LogProgress(string msg)
	{
		progressLabel.text = msg;
		return msg;
	}
	
	/// <summary>
	/// Only stores the text, and OnGUI shows it on its next pass, unlike LogProgress, which writes
	/// straight to the label component.
	/// </summary>
	private string LogWebSocket(string msg)
	{
		webSocketLabel = msg;
		return msg;
	}
}
