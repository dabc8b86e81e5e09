/*
 * Holds the client's lobby and table state (player profile, selected table, notices, invite and
 * message lists) as a scene-wide singleton and feeds it to the UI controls. Start looks up the
 * display controls through GameObjectProvider and subscribes to GameSocketManager events;
 * OnDisable removes those subscriptions. Most request methods follow one pattern: when GameControl
 * reports a server connection they build a request stamped with masterManager's request code, SID
 * and the current date, post its JSON through httpManager, and on success update the shared lists
 * or playerInfo before answering through the caller's callback. Offline they answer at once from
 * local data. Notices are stored as small JSON strings and capped at 15 entries.
 */
using UnityEngine;
using System;

using System.Collections;
using System.Collections.Generic;

using ICSharpCode.SharpZipLib.Zip;
using Facebook;

using Baccarat;
using Baccarat.Manager;
using Baccarat.MessageSet;
using Baccarat.Support;


public partial class ServerControl : MonoBehaviour
{	
	/// <summary>
	/// Set in Awake, so other scripts can reach this component as soon as their own Start runs.
	/// </summary>
	public static ServerControl Instance;
	public MasterManager masterManager;


	//////////////////////////////
	// Information Values
	//////////////////////////////
	
	public UserInfo playerInfo = null;
	/// <summary>
	/// Shared lists and arrays below are filled by the request methods and read by the UI; several
	/// methods clear and refill the same list instance rather than replacing it, so holders of a
	/// reference see the new contents.
	/// </summary>
	public List<RoomListData> roomListData = null;
	public RankListData[] rankListData = null;
	public List<UserInfo> buddyListData = null;
	public List<InviteListData> inviteListData;
	public List<PostListData> postListData;
	public List<TableListData> currentTableListData;
	public List<string> noticeData;
	/// <summary>
	/// selectedTable is replaced with an empty TableListData in InitSelectTable; its userList is
	/// indexed by seat, with PlayerSeat.SELF as the local player's seat.
	/// </summary>
	public RoomListData selectedRoom = null;
	public TableListData selectedTable = null;
	public ItemData[] itemData = null;
    public ItemData[] luckyboxItem = null;
	public ContentData[] contentData = null;
	public List<CardData> cardData;
	/// <summary>
	/// Recreated by InitSelectTable; RebetChips reads its bettingChips array for seats 0 to 4.
	/// </summary>
	public SocketToGameData socketToGameData = null;

	public List<ChattingData> chattingDataList;
	public int chattingMaxLine;

	public UserScoreboardData userScoreboardData = null;
	public ScoreboardData[] currentScoreboard;
	public List<EmoticonSetData> emoticonSetData;
	public List<EmoticonData> emoticonData;
	public List<AchievementData> achievementData;
	public List<GameItemData> gameItemData;
	public List<JackpotRecordData> jackpotList;
	int luckyRewardCount = 0;
	public int dailySendChip = 0;

	/// <summary>
	/// Indexed by grade and seat position in GetGradeColor and GetPositionColor, with index 0 used
	/// as the fallback colour.
	/// </summary>
	public Color[] gradeColor;
	public Color[] positionColor;

	public ResultData resultData;

	/// <summary>
	/// Static events, shared by every instance, that other components subscribe to.
	/// </summary>
	public static DCAction<SocketToGameData> OnSockerDataUpdateEvent;
	public static DCAction<int> OnEnterGameEvent;

	public BonusChipsControl gameBonusControl;
	MyProfileControl myProfileControl;
	TopMainControl topLobbyControl;
	BettingPlaceControl userBettingControl;
	GameTableControl gameTableControl;
    ScoreHistoryControl scoreHistoryControl;
	ChipDrawControl chipControl;
	public BettingControl bettingControl;

	/// <summary>
	/// Raised by AddNotification with the whole noticeData list after each new entry.
	/// </summary>
	public static DCAction<List<string>> OnNoticeDataEvent;
	
	string currentSortType = string.Empty;
	string purchaseKey;
	
	public bool isReconnect;
	string luckyBoxKey;
	bool isEnterGame = false;

	public int testGameLevel;
	public int rebetLevel;

	bool isGameOut;
	public bool isGameStarting;
	public bool isReturnGame;
	int roundsInBack;
	public string uniqueCode;

	///////////////
	// INITIALIZE
	//////////////
	void Awake() 
	{
		// Awake runs before any Start in the scene, so the singleton is in place before other
		// components' Start methods use it.
		Instance = this;
	}
	
	/// <summary>
	/// Resolves the display controls by their registered names and hooks the socket events; the
	/// handlers added here are removed one for one in OnDisable.
	/// </summary>
	void Start () 
	{
		// Builds the device code from the fixed prefix GLOBAL_ followed by the first 25 characters
		// of the device identifier.
		uniqueCode = "GLOBAL_" + SystemInfo.deviceUniqueIdentifier.ToString().Substring(0, 25);

		myProfileControl = GameObjectProvider.Instance.GetObject("myProfile").GetComponent<MyProfileControl>();
		topLobbyControl = GameObjectProvider.Instance.GetObject("topMain").GetComponent<TopMainControl>();

		userBettingControl = GameObjectProvider.Instance.GetObject("bettingPlace").GetComponent<BettingPlaceControl>();
		gameTableControl = GameObjectProvider.Instance.GetObject("gameTable").GetComponent<GameTableControl>();

        scoreHistoryControl = GameObjectProvider.Instance.GetObject("scoreHistory").GetComponent<ScoreHistoryControl>();
		bettingControl = GameObjectProvider.Instance.GetObject("bettingBar").GetComponent<BettingControl>();
		chipControl = GameObjectProvider.Instance.GetObject("chipDraw").GetComponent<ChipDrawControl>();

		// Each += here has a matching -= in OnDisable, so the static socket events do not keep
		// calling into a disabled component.
		GameSocketManager.OnStartSuccessEvent.OnAction += StartSuccess;
		GameSocketManager.OnBettingSuccessEvent.OnAction += BettingSuccess;
		GameSocketManager.OnBetCompletSuccessEvent.OnAction += BettingComplete;
		GameSocketManager.OnPlayGameLevelEvent.OnAction += PlayGameLevel;
	}

	void OnDisable() 
	{
		GameSocketManager.OnStartSuccessEvent.OnAction -= StartSuccess;
		GameSocketManager.OnBettingSuccessEvent.OnAction -= BettingSuccess;
		GameSocketManager.OnBetCompletSuccessEvent.OnAction -= BettingComplete;
		GameSocketManager.OnPlayGameLevelEvent.OnAction -= PlayGameLevel;
	}

	/// <summary>
	/// Out-of-range grades fall back to the first colour; for example grade 7 with a five-colour
	/// array returns gradeColor[0].
	/// </summary>
	public Color GetGradeColor(int grade)
	{
		if (grade < 0 || grade >= gradeColor.Length) {
			return gradeColor[0];		
		}
		return gradeColor[grade];
	}

	public Color GetPositionColor(int pos)
	{
		if (pos < 0 || pos >= positionColor.Length) {
			return positionColor[0];		
		}
		return positionColor[pos];
	}



	/// <summary>
	/// Replays a previous bet only when CheckRebetUse passes, by starting the coroutine named
	/// RebetDelay with the bet as its argument; otherwise it only logs.
	/// </summary>
	public void SetRebetSocketData(BettingChip rebet)
	{
		if (CheckRebetUse(rebet))
		{
		    Debug.Log(rebet.bankerChips + "," + rebet.playerChips);
		    StartCoroutine("RebetDelay", rebet);
		}
		Debug.Log("_____________________________>>>>> SetRebetSocketData");

		return;
	}

	/// <summary>
	/// True only when the bet has a positive total and the local seat holds at least that many
	/// chips; for example a 300 chip total with 500 chips passes, while 0 or 600 chips required
	/// fails.
	/// </summary>
	public bool CheckRebetUse(BettingChip rebet)
	{
	    if (rebet.GetTotalBettingChips() > 0
	        && selectedTable.userList[(int)PlayerSeat.SELF].userChips >= rebet.GetTotalBettingChips())
	    {
	        return true;
	    }
	    return false;
	}


	/////////////////
	// DIALOGUE
	/////////////////	
	public void ShowErrorMsg(string titleCode, string title, string msg)
	{
		// The titleCode argument is not passed on; the dialogue is created from the messagePop
		// prefab and shows only the title and message.
		MsgDialogue dialogue = GameObjectProvider.Instance.InstancePrefabNGUI( "messagePop" ).GetComponent<MsgDialogue>();
		dialogue.startup( title, msg );
	}

	public void ShowErrorMsgGoLobby(string titleCode, string title, string msg)
	{
		UnityEngine.Debug.Log("ShowErrorMsgGoLobby");
		// Uses the messagePop2 prefab and MsgLobbyDialogue, the variant named for returning to the
		// lobby.
		MsgLobbyDialogue dialogue = GameObjectProvider.Instance.InstancePrefabNGUI( "messagePop2" ).GetComponent<MsgLobbyDialogue>();
		dialogue.startup( title, msg );
	}

	public void ShowUpdateMsg(string msg, string url)
	{
	    UpdateDlgControl dialogue = GameObjectProvider.Instance.InstancePrefabNGUI("updateDialogue").GetComponent<UpdateDlgControl>();
	    dialogue.InitMsg(msg, url);
	}


	public bool GetGameDataBettingChips(int pos)
	{
		return socketToGameData.GetSumBetting(pos);
	}


	/// <summary>
	/// Coroutine: waits five seconds, then asks masterManager to start the game.
	/// </summary>
	IEnumerator WaitForFiveSecAndStart()
	{
		yield return new WaitForSeconds (5.0f);
		masterManager.RequestGameStart ();
	}


	/// <summary>
	/// Resets per-table state before a table is entered: a fresh table record, an emptied chat
	/// list, fresh socket game data, and the chat indicator switched off.
	/// </summary>
	public void InitSelectTable()
	{
		selectedTable = new TableListData();
		chattingDataList.Clear();
		socketToGameData = new SocketToGameData();
		GameTopControl gameTop = GameObjectProvider.Instance.GetObject("gameTop").GetComponent<GameTopControl>();
		gameTop.OffChattingMark();
	}



	/// <summary>
	/// Coroutine that refreshes the lobby profile and top bar after the given delay in seconds.
	/// </summary>
	IEnumerator WaitForSecAndUpdate(float sec)
	{
		yield return new WaitForSeconds (sec);
		RefreshAllDisplay();
	}

	public void AllGameUserChipsUpdate()
	{
		gameTableControl.AllUserGameChipsUpdate();
	}

	public void GameUserChipsUpdate(int place)
	{
		gameTableControl.UserGameChipsUpdate(place);
	}

	public void PlayerChipsUpdate()
	{
		gameTableControl.PlayerChipsUpdate();
	}

	/// <summary>
	/// Redraws the profile panel and the top lobby bar from current data; request methods call it
	/// after changing playerInfo.
	/// </summary>
	public void RefreshAllDisplay()
	{
		myProfileControl.InitEntity();
		topLobbyControl.UpdateData(false);
	}

	/// <summary>
	/// Copies playerInfo's level onto the local seat only when that seat is occupied by the same
	/// user ID as playerInfo, then updates the seat's level display.
	/// </summary>
	public void PlayerLevelUpdate()
	{
		if (selectedTable.userList[(int)PlayerSeat.SELF] == null)
			return;

		if (!String.IsNullOrEmpty(selectedTable.userList[(int)PlayerSeat.SELF].userID)
		    && selectedTable.userList[(int)PlayerSeat.SELF].userID == playerInfo.userID)
		{
			selectedTable.userList[(int)PlayerSeat.SELF].userLevel = playerInfo.userLevel;
			gameTableControl.userEntity[(int)PlayerSeat.SELF].SetLevelUpdate(playerInfo.userLevel);
		}
	}

	void AllGameUserUpdate()
	{
		gameTableControl.NotFoundPlayerUpdate();
		scoreHistoryControl.userListTable.UpdateUserTable();
	}

	/// <summary>
	/// Numeric overload: converts the ID to its decimal string and uses the string path.
	/// </summary>
	public void UserChipsUpdate(long id, long amount)
	{
		UserChipsUpdate(Convert.ToString(id), amount);
	}

	/// <summary>
	/// Updates one seated user's chips, then pushes the change through SocketToGameDataUpdate.
	/// </summary>
	public void UserChipsUpdate(string id, long amount)
	{
		// GetUserPlace returns a negative seat for a user not at the table, in which case nothing
		// changes.
		if (selectedTable.GetUserPlace(id) < 0) 
			return;

		selectedTable.userList[selectedTable.GetUserPlace(id)].userChips = amount;

		SocketToGameDataUpdate();
	}

	/// <summary>
	/// Rebuilds the chips drawn on the table from socketToGameData after RemoveNotOwner has run.
	/// </summary>
	public void RebetChips()
	{
		chipControl.RemoveNotOwner();
		// Five seats, and for each seat one AddChip call per bet type (player, banker, tie, player
		// pair, banker pair), each with false as the last argument.
		for (int i = 0; i < 5; i ++)
		{
			chipControl.AddChip(i, BettingType.Player, 
				socketToGameData.bettingChips[i].userID, 
				socketToGameData.bettingChips[i].playerChips,
				false);
			chipControl.AddChip(i, BettingType.Banker, 
				socketToGameData.bettingChips[i].userID, 
				socketToGameData.bettingChips[i].bankerChips,
				false);
			chipControl.AddChip(i, BettingType.Tie, 
				socketToGameData.bettingChips[i].userID, 
				socketToGameData.bettingChips[i].tieChips,
				false);
			chipControl.AddChip(i, BettingType.PlayerPair, 
				socketToGameData.bettingChips[i].userID, 
				socketToGameData.bettingChips[i].playerPairChips,
				false);
			chipControl.AddChip(i, BettingType.BankerPair, 
				socketToGameData.bettingChips[i].userID, 
				socketToGameData.bettingChips[i].bankerPairChips,
				false);
		}
	}

	

	
	//////////////////////
	/// Socket Processing
	//////////////////////

	public void GetPlayerInfo(Action<UserInfo> dataReceive)
	{
	    // Answers synchronously with the cached profile, which may still be null if it has not
	    // been loaded.
	    dataReceive(playerInfo);
	}

	/// <summary>
	/// String overload: Convert.ToInt64 throws FormatException for non-numeric text and turns a
	/// null string into 0.
	/// </summary>
	public void GetUserInfo(Action<UserInfo> dataReceive, string targetUserID)
	{
		GetUserInfo(dataReceive, Convert.ToInt64(targetUserID));
	}

	/// <summary>
	/// Fetches another user's profile; the callback receives a filled UserInfo on success, or null
	/// on server failure (after an error dialogue) or immediately when offline.
	/// </summary>
	public void GetUserInfo(Action<UserInfo> dataReceive, long targetUserID)
	{
		UnityEngine.Debug.Log("targetUserID:" + targetUserID);

		if (GameControl.Instance.isConnectServer)
		{
			// Sending
			Req_UserProfile request = new Req_UserProfile();
			request.clientStatus = Req_UserProfile.ReqCode;
			request.requestCode = masterManager.RequestCode;
			request.userId = masterManager.SID;
			request.requestDate = Helper.NowDate();
			request.targetUser = targetUserID;

			// The callback runs later when the HTTP response arrives, so dataReceive is called
			// asynchronously in the online case.
			masterManager.httpManager.RequestHtml(Req_UserProfile.TargetUrl, request.WriteToJson(), new HttpManager.HttpRequestCallback( delegate(string response){
				Res_UserProfile entity = new Res_UserProfile();
				entity.ReadFromJson(response);

				if (entity.serverStatus == Res_UserProfile.ResCodeSuccess )
				{		
					UnityEngine.Debug.Log(masterManager.Log("UserInfo Success"));
					
					UserInfo info = new UserInfo();
					info.userPicUrl = entity.userImage;
					info.facebookUrl = entity.facebookUrl;
					info.rank_all = entity.allRanking;
					info.rank_week = entity.weeklyRanking;
					info.rank_today = entity.todayRanking;
					info.userLevel = entity.userLevel;
					info.userChips = entity.userChip;
					info.userGold = entity.userGold;
					info.userExperience = entity.userExperience;
					info.totalExperience = entity.totalExperience;
					info.totalGameCount = entity.gameCount;
					info.winCount = entity.winCount;
					// The numeric user ID from the response is stored as a string, matching the
					// string IDs used by the table's userList.
					info.userID = entity.userId.ToString();
					info.userName = entity.userName;
					info.isFriend = entity.isFriend;
					// The server sends flags as integers; only the value 1 counts as true here and
					// for isSendChip below.
					info.isFBFriend = (entity.isFacebookFriend == 1) ? true : false;
					info.isOnline = entity.isOnline;
					info.userGrade = entity.userGrade;
					info.userBuddyCount = entity.userBuddyCount;

					info.tieCount = entity.tieCount;
					info.pairCount = entity.pairCount;
					info.winningStreak = entity.winningStreak;
					info.isSendChip = (entity.isSendChip == 1) ? true : false;
					info.tableID = entity.tableId;
					info.itemList = entity.itemDetails;

					dataReceive(info); 
					return;
				}
				
				// Failure path: logs the status, shows the server's description and message, then
				// tells the caller there is no profile.
				UnityEngine.Debug.Log("UserInfo Failed - " + entity.serverStatus + ":" + entity.statusDesc);
				ShowErrorMsg(entity.serverStatus, entity.statusDesc, entity.message);
				dataReceive(null);
			}));
		}
		else
		{
			dataReceive(null);
		}
	}


	/// <summary>
	/// Gives the caller the current notice list after tidying it; the list itself is shared, not
	/// copied.
	/// </summary>
	public void GetNoticeString(Action<List<string>> dataReceive)
	{
		// When connected, noticeData has already been filled from socket traffic, so it is only
		// filtered here.
		if (GameControl.Instance.isConnectServer)
		{
			// Already there is in update notice data by socket.

			for (int i=0; i<noticeData.Count; i++)
			{
				// Each notice is a JSON object string with type and value keys, parsed back to
				// read its type.
				Dictionary<string, object> item = (Dictionary<string, object>)MiniJSON.Json.Deserialize(noticeData[i]);
				if (item["type"].ToString() == "CHAT")
				{
					// Removes CHAT entries; stepping the index back keeps the element that slides
					// into position i from being skipped.
					noticeData.RemoveAt(i);
					i--;
				}
			}
			// Keeps only the newest 15 notices by dropping from the front; for example 18 entries
			// lose the first 3.
			while (noticeData.Count > 15)
			{
				noticeData.RemoveAt(0);
            }

		}
		else
		{
			// Offline: replaces the list with six generated NOTICE entries numbered 0 to 5.
			noticeData.Clear();
			for (int i=0; i<6; i++)
			{
				noticeData.Add("{\"type\":\"NOTICE\", \"value\":\"Server maintenance" + i + "min\"}");
			}
		}

		dataReceive(noticeData);
	}

	
	/////////////////
	// Notification
	/////////////////		
	public void ProgNotification(Dictionary<string, object> items)
	{
		// Dispatches a server notification by its noticeType string; the payload keys read depend
		// on the type.
		string noticeType = Convert.ToString(items["noticeType"]);

		Debug.Log("Notification_server : " + noticeType);

		switch (noticeType)
		{
			// ACHIVEMENT notices, and any unlisted type, are accepted without action.
			case "ACHIVEMENT":
				break;
			case "LEVELUP":
				GameObjectProvider.Instance.InstancePrefabNGUI("levelupDlg", items["message"]);
				gameBonusControl.LevelupUpdate();
				break;
			case "TABLE_EVENT":
				// TABLE_EVENT opens the table bonus dialogue, passing the notification's request
				// code and its message dictionary.
				TableBonusGetControl control = GameObjectProvider.Instance.InstancePrefabNGUI("tableBonusGet").GetComponent<TableBonusGetControl>();
				Dictionary<string, object> result = items["message"] as Dictionary<string, object>;
				long requestCode = Convert.ToInt64(items["requestCode"]);
				control.InitEntity(requestCode, result);
				break;
			// JACKPOT and ADMIN share one path: the description text is added to the notice list.
			case "JACKPOT":
			case "ADMIN":
				string msg = Convert.ToString(items["description"]);
				AddNotification(noticeType, msg);
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Plays the notice sound, appends the notice as a JSON string, trims the list to 15 newest
	/// entries and raises OnNoticeDataEvent with it.
	/// </summary>
	public void AddNotification(string type, string msg)
	{
		DCUtility.SoundPop("Notice");

		// Stored in the same type/value JSON form that GetNoticeString parses.
		noticeData.Add(MiniJSON.Json.Serialize(new Dictionary<string, object> { { "type", type }, { "value", msg } }));
		while (noticeData.Count > 15)
		{
			noticeData.RemoveAt(0);
		}

		OnNoticeDataEvent.DoAction(noticeData);
		Debug.Log("AddNotification ______");
	}

	/// <summary>
	/// Loads the first page of the invite list, clearing inviteListData and refilling it; the
	/// callback also gets the page count, or 0 on failure.
	/// </summary>
	public void GetInviteListData(Action<List<InviteListData>, int> dataReceive, int entityPerPage) {
		if (GameControl.Instance.isConnectServer)
		{
			// Sending
			Req_InviteFriendList request = new Req_InviteFriendList();
			request.clientStatus = Req_InviteFriendList.ReqCode;
			request.requestCode = masterManager.RequestCode;
			request.userId = masterManager.SID;
			request.requestDate = Helper.NowDate();
			// Always page 1; later pages come from GetNextInviteListData, which appends to the
			// same list.
			request.pageNumber = 1;
			request.pagePerUser = entityPerPage;

			masterManager.httpManager.RequestHtml(Req_InviteFriendList.TargetUrl, request.WriteToJson(), new HttpManager.HttpRequestCallback( delegate(string response){
				Res_InviteFriendList entity = new Res_InviteFriendList();
				entity.ReadFromJson(response);

				if (entity.serverStatus == Res_InviteFriendList.ResCodeSuccess )
				{		
					UnityEngine.Debug.Log(masterManager.Log("InviteList Success"));
					inviteListData.Clear();
					foreach (Res_InviteFriendList.InviteDetailInfo item in entity.inviteDetails)
					{
						InviteListData newData = new InviteListData();
						newData.userName = item.userName;
						newData.userPicture = item.userImage;
						newData.facebookID = item.userProviderId;
						inviteListData.Add(newData);
					}

					dataReceive(inviteListData, entity.pageCount); 
				}
				else
				{
					UnityEngine.Debug.Log("InviteList Failed - " + entity.serverStatus + ":" + entity.statusDesc);
						
					// On failure the list is emptied too, so the caller sees an empty first page.
					inviteListData.Clear();
					dataReceive(inviteListData, 0);
				}
			}));
		}
		else
		{
			// Offline: returns the existing list with its element count in the page-count
			// position.
			dataReceive(inviteListData, inviteListData.Count);
		}
	}
	
	/// <summary>
	/// Appends one more page to inviteListData without clearing it; on failure the callback gets
	/// null and the list is left as it was.
	/// </summary>
	public void GetNextInviteListData(Action<List<InviteListData>> dataReceive, int pageNum, int entityPerPage) {
		if (GameControl.Instance.isConnectServer)
		{
			// Sending
			Req_InviteFriendList request = new Req_InviteFriendList();
			request.clientStatus = Req_InviteFriendList.ReqCode;
			request.requestCode = masterManager.RequestCode;
			request.userId = masterManager.SID;
			request.requestDate = Helper.NowDate();
			request.pageNumber = pageNum;
			request.pagePerUser = entityPerPage;

			masterManager.httpManager.RequestHtml(Req_InviteFriendList.TargetUrl, request.WriteToJson(), new HttpManager.HttpRequestCallback( delegate(string response){
				Res_InviteFriendList entity = new Res_InviteFriendList();
				entity.ReadFromJson(response);

				if (entity.serverStatus == Res_InviteFriendList.ResCodeSuccess )
				{		
					UnityEngine.Debug.Log(masterManager.Log("InviteList Success"));

					foreach (Res_InviteFriendList.InviteDetailInfo item in entity.inviteDetails)
					{
						InviteListData newData = new InviteListData();
						newData.userName = item.userName;
						newData.userPicture = item.userImage;
						newData.facebookID = item.userProviderId;
						inviteListData.Add(newData);
					}

					dataReceive(inviteListData); 
				}
				else
				{
					UnityEngine.Debug.Log("InviteList Failed - " + entity.serverStatus + ":" + entity.statusDesc);
						
					dataReceive(null);
				}
			}));
		}
		else
		{
			dataReceive(inviteListData);
		}
	}

	/// <summary>
	/// Sends an invite for a social ID; on success updates the player's chips, refreshes the
	/// display, returns the gift amount and opens the invitePrize popup.
	/// </summary>
	public void RequestInviteFriend(string friendID, Action<int> dataReceive)
	{				
		
		if (GameControl.Instance.isConnectServer)
		{
			// Sending
			Req_InviteFriendResult request = new Req_InviteFriendResult();
			request.clientStatus = Req_InviteFriendResult.ReqCode;
			request.requestCode = masterManager.RequestCode;
			request.userId = masterManager.SID;
			request.requestDate = Helper.NowDate();
			request.friendSocialId = friendID;

			masterManager.httpManager.RequestHtml(Req_InviteFriendResult.TargetUrl, request.WriteToJson(), new HttpManager.HttpRequestCallback( delegate(string response){
				Res_InviteFriendResult entity = new Res_InviteFriendResult();
				entity.ReadFromJson(response);

				if (entity.serverStatus == Res_InviteFriendResult.ResCodeSuccess )
				{		
					UnityEngine.Debug.Log(masterManager.Log("RequestInviteFriend Success"));
						
					// The chip total is taken from the server response rather than added locally.
					playerInfo.userChips = entity.userChip;
					RefreshAllDisplay();
					dataReceive(entity.giftChip); 
					GameObjectProvider.Instance.InstancePrefabNGUI("invitePrize", entity.giftChip);
				}
				else
				{		
					UnityEngine.Debug.Log("RequestInviteFriend Failed - "+ entity.serverStatus + ":" + entity.statusDesc);

					ShowErrorMsg(entity.serverStatus, entity.statusDesc, entity.message);
					// Failure reports a gift of 0 after the error dialogue.
					dataReceive(0);
				}
			}));
		}
		else
		{
			// Offline: reports a gift of 5000 without any request.
			dataReceive(5000);
		}
	}
	
	/// <summary>
	/// First page of the message list for a message type; clears postListData and refills it,
	/// returning the page count, or 0 with an empty list on failure.
	/// </summary>
	public void GetPostListData(Action<List<PostListData>, int> dataReceive, int type, int entityPerPage) {
		if (GameControl.Instance.isConnectServer)
		{
			// Sending
			Req_MessageList request = new Req_MessageList();
			request.clientStatus = Req_MessageList.ReqCode;
			request.requestCode = masterManager.RequestCode;
			request.userId = masterManager.SID;
			request.requestDate = Helper.NowDate();
			// Maps the caller's type to the server code as type*100+100; for example type 0 sends
			// 100 and type 2 sends 300.
			request.messageType = type*100 + 100;
			request.pageNumber = 1;
			request.pagePerUser = entityPerPage;

			masterManager.httpManager.RequestHtml(Req_MessageList.TargetUrl, request.WriteToJson(), new HttpManager.HttpRequestCallback( delegate(string response){
				Res_MessageList entity = new Res_MessageList();
				entity.ReadFromJson(response);

				if (entity.serverStatus == Res_MessageList.ResCodeSuccess )
				{		
					UnityEngine.Debug.Log(masterManager.Log("Message Success"));
					
					postListData.Clear();
					foreach (Res_MessageList.MessageDetailInfo item in entity.messageDetails)
					{
						PostListData newData = new PostListData();
						newData.postID	= item.id;
						newData.targetUser = item.targetUser;
						newData.level		= item.userLevel;
						newData.fromName	= item.userName;
						newData.message	= item.userComment;
						newData.postPicture  = item.userImage;
						newData.isAccept	= item.isAccept == 1 ? true : false;
						newData.isRead	= item.isRead == 1 ? true : false;
						newData.isSendChip	= item.isSendChip == 1 ? true : false;
						newData.sendDate	= item.sendDate;
						newData.requestType = item.requestType;
						newData.giftType = item.giftType;
						newData.giftValue = item.giftValue;

						postListData.Add(newData);
					}

					dataReceive(postListData, entity.pageCount); 
				}
				else
				{
					UnityEngine.Debug.Log("Message Failed - " + entity.serverStatus + ":" + entity.statusDesc);
						
					postListData.Clear();
					dataReceive(postListData, 0);
				}
			}));
		}
		else
		{
			// Offline: returns the current list and its count.
			dataReceive(postListData, postListData.Count); 
		}
	}
	
	/// <summary>
	/// Appends a further page of messages to postListData; on failure the list is kept and the
	/// callback gets null.
	/// </summary>
	public void GetNextPostListData(Action<List<PostListData>> dataReceive, int type, int pageNum, int entityPerPage) {
		if (GameControl.Instance.isConnectServer)
		{
			// Sending
			Req_MessageList request = new Req_MessageList();
			request.clientStatus = Req_MessageList.ReqCode;
			request.requestCode = masterManager.RequestCode;
			request.userId = masterManager.SID;
			request.requestDate = Helper.NowDate();
			request.messageType = type*100 + 100;
			request.pageNumber = pageNum;
			request.pagePerUser = entityPerPage;

			masterManager.httpManager.RequestHtml(Req_MessageList.TargetUrl, request.WriteToJson(), new HttpManager.HttpRequestCallback( delegate(string response){
				Res_MessageList entity = new Res_MessageList();
				entity.ReadFromJson(response);

				if (entity.serverStatus == Res_MessageList.ResCodeSuccess )
				{		
					UnityEngine.Debug.Log(masterManager.Log("Message Success"));


					foreach (Res_MessageList.MessageDetailInfo item in entity.messageDetails)
					{
						PostListData newData = new PostListData();
						newData.postID	= item.id;
						newData.targetUser = item.targetUser;
						newData.level		= item.userLevel;
						newData.fromName	= item.userName;
						newData.message	= item.userComment;
						newData.postPicture  = item.userImage;
						newData.isAccept	= item.isAccept == 1 ? true : false;
						newData.isRead	= item.isRead == 1 ? true : false;
						newData.isSendChip	= item.isSendChip == 1 ? true : false;
						newData.sendDate	= item.sendDate;
						newData.requestType = item.requestType;
						newData.giftType = item.giftType;
						newData.giftValue = item.giftValue;

						postListData.Add(newData);
					}
					dataReceive(postListData); 
				}
				else
				{
					UnityEngine.Debug.Log("Message Failed - " + entity.serverStatus + ":" + entity.statusDesc);
						
					dataReceive(null);
				}
			}));
		}
		else
		{
			dataReceive(postListData);
		}
	}

	/// <summary>
	/// String overload: the target ID must parse as a 64-bit integer.
	/// </summary>
	public void SendPostMessage(string targetID, string message, Action<bool> dataReceive)
	{
		SendPostMessage(Convert.ToInt64(targetID), message, dataReceive);
	}
	
	/// <summary>
	/// Sends a text message to a user; the callback gets true on success, false after an error
	/// dialogue, and true offline.
	/// </summary>
	public void SendPostMessage(long targetID, string message, Action<bool> dataReceive)
	{			
		if (GameControl.Instance.isConnectServer)
		{
			// Sending
			Req_SendMessage request = new Req_SendMessage();
			request.clientStatus = Req_SendMessage.ReqCode;
			request.requestCode = masterManager.RequestCode;
			// This request sets securedUserId, not userId, for the session value.
			request.securedUserId = masterManager.SID;
			request.requestDate = Helper.NowDate();
			request.targetUser = targetID;
			request.messageDesc = message;

			masterManager.httpManager.RequestHtml(Req_SendMessage.TargetUrl, request.WriteToJson(), new HttpManager.HttpRequestCallback( delegate(string response){
				Res_SendMessage entity = new Res_SendMessage();
				entity.ReadFromJson(response);

				if (entity.serverStatus == Res_SendMessage.ResCodeSuccess )
				{		
					dataReceive(true); 
				}
				else
				{		
					UnityEngine.Debug.Log("ConfirmMessage Failed - " + entity.serverStatus + ":" + entity.statusDesc);

					ShowErrorMsg(entity.serverStatus, entity.statusDesc, entity.message);
					dataReceive(false);
				}
			}));
		}
		else
		{
			dataReceive(true);
		}
	}	
	

	/// <summary>
	/// Claims a message reward of the given type through the confirm-message request; on success it
	/// stores the new chip and gold totals, refreshes the lobby and table chip displays, and hands
	/// back the full response.
	/// </summary>
	public void RequestOpenTableBox(long messageID, int type, Action<Res_ConfirmMessage> dataReceive)
	{				
		if (GameControl.Instance.isConnectServer)
		{
			// Sending
			Req_ConfirmMessage request = new Req_ConfirmMessage();
			request.clientStatus = Req_ConfirmMessage.ReqCode;
			request.requestCode = masterManager.RequestCode;
			request.securedUserId = masterManager.SID;
			request.requestDate = Helper.NowDate();
			request.id = messageID;
			// The caller chooses the reward type here, while RequestConfirmMessage always sends 1.
			request.rewardType = type;

			masterManager.httpManager.RequestHtml(Req_ConfirmMessage.TargetUrl, request.WriteToJson(), new HttpManager.HttpRequestCallback( delegate(string response){
				Res_ConfirmMessage entity = new Res_ConfirmMessage();
				entity.ReadFromJson(response);

				if (entity.serverStatus == Res_ConfirmMessage.ResCodeSuccess )
				{		
					UnityEngine.Debug.Log("RequestOpenTableBox Success");

		    		playerInfo.userChips = entity.userChip;
		    		playerInfo.userGold = entity.userGold;

			    	RefreshAllDisplay();
					// Beyond RequestConfirmMessage, also refreshes the player's chip display on
					// the game table.
					PlayerChipsUpdate();
					dataReceive(entity); 
				}
				else
				{		
					UnityEngine.Debug.Log("RequestOpenTableBox Failed - " + entity.serverStatus + ":" + entity.statusDesc);

					ShowErrorMsg(entity.serverStatus, entity.statusDesc, entity.message);
					dataReceive(null);
				}
			}));
		}
		else
		{
			dataReceive(null);
		}
	}


	/// <summary>
	/// Confirms a message with reward type 1, stores the returned chip and gold totals and
	/// refreshes the lobby; the callback only learns success or failure.
	/// </summary>
	public void RequestConfirmMessage(long messageID, Action<bool> dataReceive)
	{				
		if (GameControl.Instance.isConnectServer)
		{
			// Sending
			Req_ConfirmMessage request = new Req_ConfirmMessage();
			request.clientStatus = Req_ConfirmMessage.ReqCode;
			request.requestCode = masterManager.RequestCode;
			request.securedUserId = masterManager.SID;
			request.requestDate = Helper.NowDate();
			request.id = messageID;
			request.rewardType = 1;

			masterManager.httpManager.RequestHtml(Req_ConfirmMessage.TargetUrl, request.WriteToJson(), new HttpManager.HttpRequestCallback( delegate(string response){
				Res_ConfirmMessage entity = new Res_ConfirmMessage();
				entity.ReadFromJson(response);

				if (entity.serverStatus == Res_ConfirmMessage.ResCodeSuccess )
				{		
		    		playerInfo.userChips = entity.userChip;
		    		playerInfo.userGold = entity.userGold;
			    	RefreshAllDisplay();
					dataReceive(true); 
				}
				else
				{		
					UnityEngine.Debug.Log("ConfirmMessage Failed - " + entity.serverStatus + ":" + entity.statusDesc);

					ShowErrorMsg(entity.serverStatus, entity.statusDesc, entity.message);
					dataReceive(false);
				}
			}));
		}
		else
		{
			// Offline: reports success without changing playerInfo.
			dataReceive(true);
		}
	}




}
