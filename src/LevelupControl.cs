/*
 * Shows the level-up reward popup. Startup copies the server's level-up values into the labels,
 * writes the new level and experience into the shared player info, and refreshes the displays.
 * Collect and Share each send a reward request, with code 2 or 3, and destroy the popup when the
 * reply arrives, whatever its success.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class LevelupControl : DCAnimateClose
{
	public UILabel levelLabel;
	public UILabel chipLabel;
	public UILabel goldLabel;
	public UILabel vipLabel;
	
	public override void Startup(object arg)
	{
		// The sound plays even when no data is passed.
		DCUtility.SoundPop(gameObject, "Levelup");
		
		base.Startup();
		
		if(arg == null) return;
		
		// All six keys must be present, or the dictionary lookup throws.
		Dictionary<string, object> data = arg as Dictionary<string, object>;
		
		int newLevel = Convert.ToInt32(data["gameLevel"]);
		long chipGift = Convert.ToInt64(data["giftChip"]);
		long goldGift = Convert.ToInt64(data["giftGold"]);
		long gameExperience = Convert.ToInt64(data["gameExperience"]);
		long totalLevelPoint = Convert.ToInt64(data["totalLevelPoint"]);
		int vipPoint = Convert.ToInt32(data["giftVipPoint"]);
		
		levelLabel.text = newLevel.ToString();
		chipLabel.text = string.Format("x{0}", DCUtility.IntToSimple(chipGift, true));
		goldLabel.text = string.Format("x{0}", DCUtility.IntToSimple(goldGift, true));
		vipLabel.text = string.Format("x{0}", DCUtility.IntToSimple(vipPoint, true));
		
		// Only level and experience are written to the player info here; the gift amounts are only
		// displayed.
		ServerControl.Instance.playerInfo.userLevel = newLevel;
		ServerControl.Instance.playerInfo.userExperience = gameExperience;
		ServerControl.Instance.playerInfo.totalExperience = totalLevelPoint;
		
		ServerControl.Instance.RefreshAllDisplay();
		ServerControl.Instance.PlayerChipsUpdate();
		ServerControl.Instance.PlayerLevelUpdate();
	}
	
	void PlayerInfoUpdate(int gameLevel)
	{	
	}
	
	public void ButtonActCollect()
	{
		GameObjectProvider.Instance.StartupObject("waitMessage", null);
		
		// The wait message covers the request, and the callback closes the popup whatever its
		// success.
		ServerControl.Instance.RequestLevelUpReward(2, (success) => {
			GameObjectProvider.Instance.QuitObject("waitMessage");
			GameObjectProvider.Instance.KillObject(gameObject);
		});
	}
	
	public void ButtonActShare()
	{
		GameObjectProvider.Instance.StartupObject("waitMessage", null);
		
		ServerControl.Instance.RequestLevelUpReward(3, (success) => {
			GameObjectProvider.Instance.QuitObject("waitMessage");
			GameObjectProvider.Instance.KillObject(gameObject);
		});
	}
}
