/*
 * Buddy-request dialog. Startup takes a UserInfo and a callback and fills the picture and labels
 * from the UserInfo. ButtonActYes sends a buddy offer for that user behind a wait message and
 * calls the stored callback only when the request succeeds.
 */
using System;
using UnityEngine;
using Baccarat;

public class RequestBuddyControl : DCAnimateClose {
	public UITexture userPicture;
	public UILabel levelLabel;
	public UILabel descLabel;
	public UILabel nameLabel;
	public UILabel chipLabel;
	public UILabel buddyLabel;
	public UILabel gradeLabel;
	public UILabel rankLabel;
	
	UserInfo uInfo;
	Action dataReceive;
	
	
	public override void Startup(object arg, Action receive) {
		uInfo = arg as UserInfo;
		
		base.Startup();
		
		
		Texture tex = UserInfoCache.GetUserPicture(uInfo.userID);
		if (tex == null) {
			// With no cached picture, the texture loads from the user's picture URL and is applied
			// in the callback, so the labels below may be filled before the picture appears.
			ServerControl.Instance.LoadImageCoroutine(uInfo.userPicUrl, uInfo.userID, (texTemp) => {
				userPicture.mainTexture = texTemp;
			});
		}
		else {
			userPicture.mainTexture = tex;
		}

		levelLabel.text = uInfo.userLevel.ToString();
		descLabel.text = string.Format(Localization.Get("1000191"), uInfo.userName);
		
		nameLabel.text = uInfo.userName;
		// Chips use the N0 format, for example 1234567 as 1,234,567 under an English culture.
		chipLabel.text = string.Format("{0} : {1}", Localization.Get("1000153"), uInfo.userChips.ToString("N0")); 
		buddyLabel.text = string.Format("{0} : {1}", Localization.Get("1000154"), uInfo.userBuddyCount); 
		gradeLabel.text = string.Format("{0} : {1}", Localization.Get("1000014"), uInfo.GetGradeString()); 
		
		rankLabel.text = string.Format("{0} : {1}", Localization.Get("1000187"), uInfo.rank_all); 
		this.dataReceive = receive;
	}
	
	public void ButtonActYes() {
		GameObjectProvider.Instance.StartupObject("waitMessage");
		// The wait message closes on every reply, successful or not.
		ServerControl.Instance.RequestModifyBuddy(uInfo.userID, (int)Baccarat.MessageSet.EnumRequestBuddyType.REQUEST_BUDDY_OFFER, (success) => {
			GameObjectProvider.Instance.QuitObject("waitMessage");
			if (success && this.dataReceive != null) {
				this.dataReceive();
			}
		});
	}
}
