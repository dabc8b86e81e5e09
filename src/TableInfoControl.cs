/*
 * Fills a table-detail popup for the table stored in ServerControl's selectedTable and handles its
 * join and gift-box buttons. On enable it blanks every field, raises the wait indicator and
 * requests the details. DataReceive then fills the summary labels and places each reported user
 * into one of five seat slots by chair number. Slots with no user stay hidden.
 */
using UnityEngine;
using Baccarat.MessageSet;

public class TableInfoControl : DCAnimateClose 
{
	public UISprite	giftBoxSprite;
	public UILabel	levelLabel;
	public UILabel	minBetLabel;
	public UILabel	maxBetLabel;
	public UILabel	userCountLabel;
	public UILabel	scoreLabel;

	public UILabel	roundCountLabel;
	public UILabel	bankerCountLabel;
	public UILabel	playerCountLabel;
	public UILabel	bPairCountLabel;
	public UILabel	pPairCountLabel;
	public UILabel	tieCountLabel;

	/// <summary>
	/// friendItem and sitButtonObj are indexed by seat, 0 to 4, and each must have at least five
	/// entries.
	/// </summary>
	public FriendEntity[]	friendItem;
	public GameObject[] sitButtonObj;

	private TableListData tableData;
	void OnEnable ()
	{
		InitDisplay();
		GameObjectProvider.Instance.StartupObject("waitMessage");
		ServerControl.Instance.GetTableDeatil(ServerControl.Instance.selectedTable.tableID, DataReceive);
	}

	void DataReceive (Res_TableDetail tableDetail)
	{
		// The wait indicator is cleared before the null check, so a failed request still removes
		// it. The fields keep the blank values set by InitDisplay.
		GameObjectProvider.Instance.QuitObject("waitMessage");
		if(tableDetail == null)return;
			
		//--------------------- Information -------------------------

		giftBoxSprite.gameObject.SetActive(true);
		// The selected room's eventMobileImageUrl value is used as the sprite name. The same value
		// is passed to the gift-box popup.
		giftBoxSprite.spriteName = ServerControl.Instance.selectedRoom.eventMobileImageUrl;

		scoreLabel.text = ServerControl.Instance.GetScoreboard (tableDetail.tableDetails.scorePattern,10,5,1);
		levelLabel.text = tableDetail.tableDetails.minUserLevel.ToString();
		minBetLabel.text = DCUtility.IntToSimple (tableDetail.tableDetails.minBettingChip,true);
		maxBetLabel.text = DCUtility.IntToSimple (tableDetail.tableDetails.maxBettingChip,true);
		userCountLabel.text = tableDetail.tableUser.ToString();
		roundCountLabel.text = tableDetail.tableDetails.roundCount.ToString();
		bankerCountLabel.text = tableDetail.scoreDetails.bankerCount.ToString();
		playerCountLabel.text = tableDetail.scoreDetails.playerCount.ToString();
		tieCountLabel.text = tableDetail.scoreDetails.tieCount.ToString();
		bPairCountLabel.text = tableDetail.scoreDetails.bPairCount.ToString();
		pPairCountLabel.text = tableDetail.scoreDetails.pPairCount.ToString();
		//-------------------- Seat ----------------------------
		UserInfo[] memberList = new UserInfo[5];
		// chairNumber is 1-based and must be 1 to 5 to fit the five-slot array. For example,
		// chairNumber 3 fills slot 2. If two users report the same chair, the later one overwrites
		// the earlier one.
		for(int i=0;i<tableDetail.userDetails.Count;i++)
		{
			int seatIndex = tableDetail.userDetails[i].chairNumber-1;
			memberList[seatIndex] = new UserInfo();
			memberList[seatIndex].userID = tableDetail.userDetails[i].userId.ToString();
			memberList[seatIndex].userName = tableDetail.userDetails[i].userName;
			memberList[seatIndex].userPicUrl = tableDetail.userDetails[i].userImage;
			memberList[seatIndex].userLevel = tableDetail.userDetails[i].userLevel;
			memberList[seatIndex].userChips = tableDetail.userDetails[i].userChip;
		}
		for(int i=0;i<5;i++)
		{
			// Sit buttons are turned off for every seat, occupied or not.
			sitButtonObj[i].SetActive(false);
			if(memberList[i] == null)
			{
				friendItem[i].gameObject.SetActive(false);
				continue;
			}
			// The false argument and the seat index are passed to FriendEntity as they are.
			friendItem[i].SetProfile(memberList[i],false,i);
		}
	}
	
	//--------------------- Initialization ------------------------
	void InitDisplay ()
	{
		giftBoxSprite.gameObject.SetActive(false);
		scoreLabel.text = string.Empty;
		levelLabel.text = string.Empty;
		minBetLabel.text = string.Empty;
		maxBetLabel.text = string.Empty;
		userCountLabel.text = string.Empty;
		roundCountLabel.text = string.Empty;
		bankerCountLabel.text = string.Empty;
		playerCountLabel.text = string.Empty;
		tieCountLabel.text = string.Empty;
		bPairCountLabel.text = string.Empty;
		pPairCountLabel.text = string.Empty;
		for (int i = 0; i < 5; i++) {
			sitButtonObj [i].SetActive (false);
			friendItem [i].gameObject.SetActive(false);
		}
	}

	//----------------------- button Action ----------------------
	public void buttonAct_join ()
	{
		// A null response leaves the popup as it is. Any other response switches the game into its
		// quick-start state.
		ServerControl.Instance.SocketGameJoin(ServerControl.Instance.selectedTable.tableID,false,data =>{
			if(data == null)return;
			GameControl.Instance.EventState ("QUICKSTART");
		});
	}

	public void buttonAct_sit1 ()
	{
		// Each sit button maps to a zero-based seat, so button N passes N-1.
		SitJoin(0);
	}

	public void buttonAct_sit2 ()
	{
		SitJoin(1);
	}

	public void buttonAct_sit3 ()
	{
		SitJoin(2);
	}

	public void buttonAct_sit4 ()
	{
		SitJoin(3);
	}

	public void buttonAct_sit5 ()
	{
		SitJoin(4);
	}

	public void ButtonActGiftBox ()
	{
		DCUtility.SoundPop("OKButton");
		// The gift popup is created before its GiftBoxControl is looked up and initialised, so the
		// prefab must carry that component.
		GameObject	obj = GameObjectProvider.Instance.InstancePrefabNGUI("presentBoxPopup");
		GiftBoxControl	gift = obj.GetComponent<GiftBoxControl>();
		gift.InitEntity(ServerControl.Instance.selectedRoom.eventMobileImageUrl, "Gift Box");
	}

	void SitJoin (int seatNum)
	{
	}
}
