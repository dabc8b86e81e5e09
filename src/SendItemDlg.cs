/*
 * Gift-sending dialog. InitEntity takes a gift type, a value and the receiving user, loads that
 * user's picture, and picks the item tabs and item name by gift type. ButtonActYes sends a chip
 * message to that user behind a wait message.
 */
using UnityEngine;
using Baccarat;
using Core;
using Baccarat.MessageSet;

public class SendItemDlg : DCAnimateClose {
	public UITexture userPicture;
	public UILabel levelLabel;
	public UILabel descLabel;
	public UILabel nameLabel;
	public UILabel itemLabel;
	public UILabel itemNameLable;
	
	public DCTabSelect itemTab;
	public DCTabSelect dlgBadgeTab;
	
	UserInfo uInfo;

	public override void Startup() {
		base.Startup();
	}
	
	public void InitEntity(int itemType, string itemValue, UserInfo data) {
		uInfo = data;
		
		Texture tex = UserInfoCache.GetUserPicture(uInfo.userID);
		if (tex == null) {
			ServerControl.Instance.LoadImageCoroutine(uInfo.userPicUrl, uInfo.userID, (texTemp) => {
				userPicture.mainTexture = texTemp;
			});
		}
		else {
			userPicture.mainTexture = tex;
		}

		// Tab index is the gift type minus one, so type 1 selects tab 0 on both tab sets.
		itemTab.tabSelect(itemType - 1);
		dlgBadgeTab.tabSelect(itemType - 1);
		
		if (itemType == (int)MessageEnum.GiftType.GIFT_TYPE_MEMDAL) {
			itemLabel.text = itemValue;
		}
		
		// Any gift type without a case below leaves the name empty.
		string itemName = string.Empty;
		switch(itemType) {
		case (int)MessageEnum.GiftType.GIFT_TYPE_CHIP0:
			itemName = itemValue + "Chips";
			break;
		case (int)MessageEnum.GiftType.GIFT_TYPE_GOLD0:
			itemName = itemValue + "Gold";
			break;
		case (int)MessageEnum.GiftType.GIFT_TYPE_MEMDAL:
			// A medal name is a localization key. The key is the number GetPostFixOfNumberedString
			// returns for the value, plus 1000; a result of 5 looks up key 1005.
			itemName = Localization.Get((DCUtility.GetPostFixOfNumberedString(itemValue) + 1000).ToString());
			break;
		}
		
		itemNameLable.text = itemName;

		levelLabel.text = uInfo.userLevel.ToString();
		descLabel.text = string.Format(Localization.Get("1000148"), uInfo.userName, itemName);
		nameLabel.text = uInfo.userName;
	}
	
	public void ButtonActYes() {
		GameObjectProvider.Instance.StartupObject("waitMessage");
		ServerControl.Instance.SendUserChipMessage(uInfo.userID, uInfo.isFBFriend, (sendSuccess) => {
			GameObjectProvider.Instance.QuitObject("waitMessage");
		});
	}
}
