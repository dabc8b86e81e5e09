/*
 * Fills the player's profile panel from ServerControl.Instance.playerInfo. On enable it draws the
 * cached info at once, shows the "waitMessage" object and asks the server for fresh user info.
 * DataReceive then stores the reply as the shared playerInfo and redraws. A null reply leaves the
 * cached view in place. Labels combine localized captions with stats, ratios and ranks, and the
 * item tab depends on whether the player holds any items.
 */
using System.Linq;
using UnityEngine;

public class MyProfileControl : MonoBehaviour
{
	public UITexture userPicture;
	public UISprite iconSlotSprite;
	public GameObject xpGauge;
	public DCTabSelect itemTabSelect;
	public UILabel titleLable;
	public UILabel gradeLabel;
	public UILabel buddyLable;
	public UILabel xpLabel;
	public UILabel gaugeLabel;
	public UILabel chipLabel;
	public UILabel goldLabel;
	public UILabel totalGameLabel;
	public UILabel winRateLabel;
	public UILabel tieLabel;
	public UILabel pairLabel;
	public UILabel winStreakLabel;
	public UILabel rankAllTimeLabel;
	public UILabel rankWeeklyLabel;
	public UILabel rankTodayLabel;
	public UILabel userLevelLabel;
	public UILabel itemLabel;

	private void OnEnable()
	{
		this.LoadData();
	}
	
	private void LoadData()
	{
		// Drawing before the request shows the cached profile while the server call is pending.
		this.InitEntity();
		GameObjectProvider.Instance.StartupObject("waitMessage", null);
		ServerControl.Instance.GetUserInfo(this.DataReceive, ServerControl.Instance.playerInfo.userID);
	}
	
	private void DataReceive(UserInfo data)
	{
		GameObjectProvider.Instance.QuitObject("waitMessage");
		if (data == null)
		{
			return;
		}
		// Replaces the shared player info, so other users of ServerControl see the fresh values
		// too.
		ServerControl.Instance.playerInfo = data;
		this.InitEntity();
	}
	
	/// <summary>
	/// Returns without drawing if no player info is held yet.
	/// </summary>
	public void InitEntity()
	{
		UserInfo playerInfo = ServerControl.Instance.playerInfo;
		if (playerInfo == null)
		{
			return;
		}
		// Uses the cached picture when there is one, and otherwise loads it from the user's
		// picture URL and sets it when the callback delivers the texture.
		Texture image = UserInfoCache.GetUserPicture(playerInfo.userID);
		if (image == null)
		{
			ServerControl.Instance.LoadImageCoroutine(playerInfo.userPicUrl, playerInfo.userID, delegate(Texture tex)
			{
				this.userPicture.mainTexture = tex;
			});
		}
		else
		{
			this.userPicture.mainTexture = image;
		}
		this.iconSlotSprite.color = ServerControl.Instance.GetGradeColor(playerInfo.userGrade);
		// The gauge's x scale is the experience fraction, for example 30 of 120 gives 0.25, and a
		// total of 0 gives 0 instead of dividing by zero.
		this.xpGauge.transform.localScale = new Vector3(((playerInfo.totalExperience != 0L) ? ((float)playerInfo.userExperience / (float)playerInfo.totalExperience) : 0f), 1f, 1f);
		this.gaugeLabel.text = string.Format("{0}/{1}", playerInfo.userExperience, playerInfo.totalExperience);
		this.userLevelLabel.text = playerInfo.userLevel.ToString();
		this.titleLable.text = string.Format("{0} {1}      {2}", Localization.Get("1000011"), playerInfo.userLevel, playerInfo.userName);
		this.xpLabel.text = string.Format("{0} : {1}/{2}", Localization.Get("1000181"), playerInfo.userExperience, playerInfo.totalExperience);
		this.gradeLabel.text = string.Format("{0} : {1}", Localization.Get("1000014"), playerInfo.GetGradeString());
		this.buddyLable.text = string.Format("{0} : {1}", Localization.Get("1000154"), playerInfo.userBuddyCount);
		// "N0" prints whole numbers with group separators, for example 1234567 becomes C1,234,567
		// in an English culture.
		this.chipLabel.text = string.Format("C{0}", playerInfo.userChips.ToString("N0"));
		this.goldLabel.text = string.Format("G{0}", playerInfo.userGold.ToString("N0"));
		this.totalGameLabel.text = string.Format("{0} : {1}", Localization.Get("1000182"), playerInfo.totalGameCount);
		// The rates use percent format on the count divided by total games, and they read 0 when
		// no games were played.
		this.winRateLabel.text = string.Format("{0} : {1:P}", Localization.Get("1000183"), (playerInfo.totalGameCount != 0) ? ((float)playerInfo.winCount / (float)playerInfo.totalGameCount) : 0f);
		this.tieLabel.text = string.Format("{0} : {1} ({2:P})", Localization.Get("1000184"), playerInfo.tieCount, (playerInfo.totalGameCount != 0) ? ((float)playerInfo.tieCount / (float)playerInfo.totalGameCount) : 0f);
		this.pairLabel.text = string.Format("{0} : {1} ({2:P})", Localization.Get("1000185"), playerInfo.pairCount, (playerInfo.totalGameCount != 0) ? ((float)playerInfo.pairCount / (float)playerInfo.totalGameCount) : 0f);
		this.winStreakLabel.text = string.Format("{0} : {1}", Localization.Get("1000186"), playerInfo.winningStreak);
		this.rankAllTimeLabel.text = string.Format("{0} : {1}", Localization.Get("1000131"), playerInfo.rank_all);
		this.rankWeeklyLabel.text = string.Format("{0} : {1}", Localization.Get("1000132"), playerInfo.rank_week);
		this.rankTodayLabel.text = string.Format("{0} : {1}", Localization.Get("1000133"), playerInfo.rank_today);
		// Joins all item codes into one string with no separator, and an empty result selects item
		// tab 0 and otherwise tab 1.
		string text = playerInfo.itemList.Aggregate(string.Empty, (string current, Baccarat.MessageSet.ItemSimpleInfo item) => current + item.itemCode);
		this.itemTabSelect.tabSelect(string.IsNullOrEmpty(text) ? 0 : 1);
		this.itemLabel.text = text;
	}
	
	public void ButtonActGameItemList()
	{
		GameObjectProvider.Instance.StartupObject("gameItemList", null);
	}
}
