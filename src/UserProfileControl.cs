/*
 * Profile popup for one user. Startup takes an object whose string form is the user ID and returns
 * before base.Startup when that ID is empty. Otherwise it shows a wait overlay, resets every label
 * and hides the action buttons through InitInfoDisplay, then requests the user's info. DataReceive
 * stores the reply in pInfo and fills the picture, experience gauge, statistics and ranks. It also
 * shows or enables the action buttons from the friend and online fields, and the button handlers
 * read the same pInfo.
 */
using UnityEngine;
using Baccarat.MessageSet;


public class UserProfileControl : DCObject{

	public UITexture	userPicture;
	public UISprite	iconSlotSprite;
	public UIGrid sortButtonGrid;
	public UIButton sendChipBtn;

	public GameObject xpGauge;
	public GameObject faceBookBtn;
	public GameObject requestBuddyBtn;
	public GameObject sendMsgBtn;
	public GameObject sendCheckBtn;
	public GameObject moveBuddyBtn;

	public UILabel	titleLable;
	public UILabel  gradeLabel;
	public UILabel  buddyLable;
	public UILabel  xpLabel;
	public UILabel  gaugeLabel;
	public UILabel  chipLabel;
	public UILabel  goldLabel;
	public UILabel	totalGameLabel;
	public UILabel	winRateLabel;
	public UILabel	tieLabel;
	public UILabel 	pairLabel;
	public UILabel	winStreakLabel;
	public UILabel	rankAllTimeLabel;
	public UILabel	rankWeeklyLabel;
	public UILabel	rankTodayLabel;

	public UILabel	userLevel;
	public UILabel	itemLabel;

	/// <summary>
	/// Last reply from GetUserInfo, possibly null; every button handler reads it.
	/// </summary>
	UserInfo pInfo;



	public override void Startup(object userInfo)
	{
		// Any object works as long as its ToString result is the user ID.
		string userID = userInfo.ToString();
		Debug.Log("Startup : " + this.gameObject.name + " - " + userID);
		if( string.IsNullOrEmpty(userID) )
			return;

		base.Startup();
		Debug.Log("Startup1 : " + this.gameObject.name);

		GameObjectProvider.Instance.StartupObject("waitMessage");
		// Placeholders are drawn before the request so the labels show defaults rather than
		// earlier data while the reply is pending.
		InitInfoDisplay();
		ServerControl.Instance.GetUserInfo(DataReceive, userID);
	}


	void DataReceive( UserInfo data )
	{
		GameObjectProvider.Instance.QuitObject("waitMessage");
		pInfo = data;
		// A null reply keeps the placeholders and leaves the action buttons hidden.
		if( pInfo == null )
			return;

		// A cached picture is used at once; otherwise the picture is loaded from userPicUrl and
		// applied when the callback runs, with the default picture shown until then.
		Texture tumb = UserInfoCache.GetUserPicture (pInfo.userID);
		if (tumb == null) 
		{
			ServerControl.Instance.LoadImageCoroutine(pInfo.userPicUrl, pInfo.userID, delegate(Texture tex) {            
				userPicture.mainTexture = tex;
			});	
		} 
		else 
		{
			userPicture.mainTexture = tumb;	
		}

		iconSlotSprite.color = ServerControl.Instance.GetGradeColor(pInfo.userGrade); 


		// The gauge scales along x by the fraction of experience earned; for example 250 of 1000
		// gives 0.25.
		xpGauge.transform.localScale = new Vector3( (float)pInfo.userExperience/(float)pInfo.totalExperience, 1f, 1f );
		gaugeLabel.text = string.Format("{0}/{1}", pInfo.userExperience, pInfo.totalExperience); 
		userLevel.text = pInfo.userLevel.ToString();
		titleLable.text = string.Format("{0} {1}      {2}", Localization.Get("1000011"), pInfo.userLevel, pInfo.userName);
		xpLabel.text = string.Format("{0} : {1}/{2}", Localization.Get("1000181"), pInfo.userExperience, pInfo.totalExperience );
		gradeLabel.text = string.Format("{0} : {1}", Localization.Get("1000014"), pInfo.GetGradeString() );
		buddyLable.text = string.Format("{0} : {1}", Localization.Get("1000154"), pInfo.userBuddyCount );
		// N0 adds group separators and drops decimals; for example 1234567 chips shows as
		// C1,234,567 under an English culture.
		chipLabel.text = string.Format("C{0}", pInfo.userChips.ToString("N0") );
		goldLabel.text = string.Format("G{0}", pInfo.userGold.ToString("N0") );
		totalGameLabel.text = string.Format("{0} : {1}", Localization.Get("1000182"), pInfo.totalGameCount );

		// Ratios are guarded against zero games and formatted with P; for example 30 wins in 120
		// games gives 0.25, shown as about 25.00%.
		winRateLabel.text = string.Format("{0} : {1:P}", Localization.Get("1000183"), ( pInfo.totalGameCount == 0 ? 0 : (float)pInfo.winCount/(float)pInfo.totalGameCount) );
		tieLabel.text = string.Format("{0} : {1} ({2:P})", Localization.Get("1000184"), pInfo.tieCount,( pInfo.totalGameCount == 0 ? 0 : (float)pInfo.tieCount/(float)pInfo.totalGameCount) );
		pairLabel.text = string.Format("{0} : {1} ({2:P})", Localization.Get("1000185"), pInfo.pairCount,( pInfo.totalGameCount == 0 ? 0 : (float)pInfo.pairCount/(float)pInfo.totalGameCount) );
		winStreakLabel.text = string.Format("{0} : {1}", Localization.Get("1000186"), pInfo.winningStreak );
		rankAllTimeLabel.text = string.Format("{0} : {1}", Localization.Get("1000187"), pInfo.rank_all );
		rankWeeklyLabel.text = string.Format("{0} : {1}", Localization.Get("1000188"), pInfo.rank_week );
		rankTodayLabel.text = string.Format("{0} : {1}", Localization.Get("1000189"), pInfo.rank_today );

		sendChipBtn.gameObject.SetActive(true);
		sendMsgBtn.SetActive( true );
		faceBookBtn.SetActive( true );

		// isFriend 0 shows the buddy request button; isFriend 3 shows the check button and enables
		// chip sending only when no chip has been sent yet.
		requestBuddyBtn.SetActive( pInfo.isFriend == 0 );
		sendChipBtn.isEnabled = ( pInfo.isFriend == 3 && !pInfo.isSendChip );
		sendCheckBtn.SetActive( pInfo.isFriend == 3 );
		// moveBuddy is shown only for isOnline 2 with isFriend 3, and in the GameMain state it is
		// hidden whatever those fields say.
		if( pInfo.isOnline == 2 && pInfo.isFriend == 3 )
			moveBuddyBtn.SetActive(true);
		if( GameControl.Instance.GameState == GameState.GameMain )
			moveBuddyBtn.SetActive(false);

		// Enabling and repositioning the grid lays out again the buttons just shown or hidden.
		sortButtonGrid.enabled = true;
		sortButtonGrid.Reposition();


		string itemStr = string.Empty;
		// Item codes are joined in list order with no separator.
		foreach( ItemSimpleInfo item in pInfo.itemList )
		{
			itemStr += item.itemCode;
		}
		itemLabel.text = itemStr;
	}

	/// <summary>
	/// Resets the view to placeholders: the default picture from Resources, an empty gauge, level
	/// 1, zero statistics, no items and every action button hidden.
	/// </summary>
	void InitInfoDisplay()
	{
		userPicture.mainTexture = Resources.Load("userPic-default", typeof(Texture)) as Texture;

		xpGauge.transform.localScale = new Vector3( 0f, 1f, 1f );
		gaugeLabel.text = string.Format("{0}/{1}", 0, 0); 
		userLevel.text = "1";
		titleLable.text = string.Format("{0} {1}      {2}", Localization.Get("1000011"), 1, "User Name");

		xpLabel.text = string.Format("{0} : {1}/{2}", Localization.Get("1000181"), 0, 0);
		gradeLabel.text = string.Format("{0} : {1}", Localization.Get("1000014"), "-" );
		buddyLable.text = string.Format("{0} : {1}", Localization.Get("1000154"), 0 );
		chipLabel.text = string.Format("C{0}", 0 );
		goldLabel.text = string.Format("G{0}", 0 );
		totalGameLabel.text = string.Format("{0} : {1}", Localization.Get("1000182"), 0 );
		// This placeholder shows a count and a percentage, while DataReceive writes only the
		// percentage for the win rate.
		winRateLabel.text = string.Format("{0} : {1} ({2:P})", Localization.Get("1000183"), 0, 0 );
		tieLabel.text = string.Format("{0} : {1} ({2:P})", Localization.Get("1000184"), 0,0 );
		pairLabel.text = string.Format("{0} : {1} ({2:P})", Localization.Get("1000185"), 0,0 );
		winStreakLabel.text = string.Format("{0} : {1}", Localization.Get("1000186"), 0 );
		rankAllTimeLabel.text = string.Format("{0} : {1}", Localization.Get("1000187"), 0 );
		rankWeeklyLabel.text = string.Format("{0} : {1}", Localization.Get("1000188"),0 );
		rankTodayLabel.text = string.Format("{0} : {1}", Localization.Get("1000189"),0 );

		itemLabel.text = string.Empty;

		faceBookBtn.SetActive( false );
		requestBuddyBtn.SetActive( false );
		sendCheckBtn.SetActive( false );
		moveBuddyBtn.SetActive( false );
		sendChipBtn.gameObject.SetActive(false);
		sendMsgBtn.SetActive( false );
		
	}




#region NGUI button act


	public void ButtonActFacebook()
	{
		// An empty or null facebookUrl makes the button do nothing.
		if( string.IsNullOrEmpty(pInfo.facebookUrl) )
			return;

		Application.OpenURL( pInfo.facebookUrl );
	}

	public void ButtonActRequestBuddy()
	{
		// The delegate given to the requestBuddy popup hides the request button and lays out the
		// button grid again.
		GameObjectProvider.Instance.InstancePrefabNGUI("requestBuddy", pInfo, delegate() {
			requestBuddyBtn.SetActive( false );
			sortButtonGrid.enabled = true;
			sortButtonGrid.Reposition();
		}, null);
	}

	public void ButtonActSendMessage()
	{
		GameObjectProvider.Instance.InstancePrefabNGUI("sendMessage", pInfo, null, null);
	}

	public void ButtonActSendChip()
	{
		GameObjectProvider.Instance.StartupObject("waitMessage");
		// On success the chip button is disabled, and while the friend list is the current state,
		// that list's entry for this user is updated as well.
		ServerControl.Instance.SendUserChipMessage( pInfo.userID, pInfo.isFBFriend, delegate(bool success) {
			GameObjectProvider.Instance.QuitObject("waitMessage");
			if(success)
			{
				sendChipBtn.isEnabled = false;
				
				if(GameControl.Instance.GameState == GameState.FriendList)
				{
					FriendListControl friendList = GameObjectProvider.Instance.GetObject("friendList").GetComponent<FriendListControl>();
					friendList.UpdateUserSendChip(pInfo.userID);
				}
			}
		});
	}

	public void ButtonActSendCheck()
	{
		GameObjectProvider.Instance.StartupObject("waitMessage");
		// The overlay closes first, whatever the reply, and then the send-check dialog opens with
		// the fetched list.
		ServerControl.Instance.GetCheckList(delegate(Res_CheckList checkData) {
			GameObjectProvider.Instance.QuitObject("waitMessage");
			SendCheckDlg preGui = GameObjectProvider.Instance.InstancePrefabNGUI("sendCheckDlg", null, null, null).GetComponent<SendCheckDlg>();
			preGui.InitEntity(0, checkData);
		});
	}

	public void ButtonActMoveBuddy()
	{
		// Passes pInfo to the moveBuddy popup.
		GameObjectProvider.Instance.InstancePrefabNGUI("moveBuddy", pInfo, null, null);
	}

	public void ButtonActGameItemList()
	{

	}




	#endregion


}
