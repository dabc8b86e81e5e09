/*
 * Table bonus box dialog with a closed and an opened stage. InitEntity stores the box ID and icon
 * and fills the closed-box view from a dictionary. ButtonActOpenMSG asks the server to open that
 * box; on a reply it switches the button tab and passes the first reward to OpenBox. OpenBox shows
 * the opened box and a reward icon or label chosen by gift type, and ButtonActGetIt removes the
 * dialog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Core;
using Baccarat;
using Baccarat.MessageSet;

public class TableBonusGetControl : MonoBehaviour {
	#region INSPECTOR PROPERTY
	public UISprite itemIconSprite;
	public UISprite itemOpenIconSprite;
	public UISprite itmeOpenBoxSprite;
	public UILabel itemNameLabel;
	public UILabel itemDescLabel;
	public UILabel itemTimeLabel;
	public UILabel itemPriceLabel;
	public UILabel itemCostLabel;
	public UILabel itemCountLabel;
	public UILabel itemOpenIconNameLabel;
	public UILabel itemOpenIconLabel;
	
	public DCTabSelect itemSelect;
	public DCTabSelect buttonSelect;
	public DCTabSelect boxSelect;
	#endregion
	
	long boxID;
	string boxIcon;
	
	public void InitEntity(long boxID, Dictionary<string, object> items) {
		// A null dictionary leaves every label, tab and the stored boxID as they were.
		if (items == null) {
			return;
		}
		
		boxSelect.tabSelect(0);
		buttonSelect.tabSelect(0);
		
		this.boxID = boxID;
		
		// Every key read below must be present, because the dictionary indexer throws
		// KeyNotFoundException for a missing key; Convert.ToString turns a null value into an
		// empty string.
		this.boxIcon = Convert.ToString(items["boxIcon"]);
		itemIconSprite.spriteName = Convert.ToString(items["boxIcon"]);
		itemIconSprite.MakePixelPerfect();
		
		itemNameLabel.text = Localization.Get(Convert.ToString(items["boxName"]));
		itemDescLabel.text = Convert.ToString(items["boxDescription"]);
		
		itemTimeLabel.text = string.Format("{0} {1}",  Localization.Get("1000330"), Convert.ToString(items["boxTime"]));
		itemPriceLabel.text = string.Format("{0} {1}",  Localization.Get("1000331"), Convert.ToString(items["boxPrice"]));
		itemCountLabel.text = string.Format("{0} {1}",  Localization.Get("1000121"), Convert.ToString(items["boxItemCount"]));
	}
	
	void OpenBox(int type, string value, string desc) {
		boxSelect.tabSelect(1);
		
		// The opened sprite name is the stored icon plus "_open", so icon "box1" needs a sprite
		// named "box1_open".
		itmeOpenBoxSprite.spriteName = this.boxIcon + "_open";
		itmeOpenBoxSprite.MakePixelPerfect();
		Debug.Log("Gift Type : " + type);
		switch (type) {
		case (int)MessageEnum.GiftType.GIFT_TYPE_CHIP0:
			itemOpenIconSprite.spriteName = "img-chips-03";
			itemOpenIconSprite.MakePixelPerfect();
			itemSelect.tabSelect(0);
			break;
		case (int)MessageEnum.GiftType.GIFT_TYPE_GOLD0:
			itemOpenIconSprite.spriteName = "img-gold-01";
			itemOpenIconSprite.MakePixelPerfect();
			itemSelect.tabSelect(0);
			break;
		// Medals show their value as text on the second item tab, and the other listed types set a
		// sprite on the first tab. An unlisted type changes neither, but the description is still
		// set below.
		case (int)MessageEnum.GiftType.GIFT_TYPE_MEMDAL:
			itemOpenIconLabel.text = value;
			itemSelect.tabSelect(1);
			break;
		case (int)MessageEnum.GiftType.GIFT_TYPE_CHIP2:
			itemOpenIconSprite.spriteName = "icon-expPoint";
			itemOpenIconSprite.MakePixelPerfect();
			itemSelect.tabSelect(0);
			break;
		case (int)MessageEnum.GiftType.GIFT_TYPE_CHIP3:
			itemOpenIconSprite.spriteName = "icon-vipPoint";
			itemOpenIconSprite.MakePixelPerfect();
			itemSelect.tabSelect(0);
			break;
		}
		
		itemOpenIconNameLabel.text = desc;
	}
	
	public void ButtonActOpenMSG() {
		GameObjectProvider.Instance.StartupObject("waitMessage");
		ServerControl.Instance.RequestOpenTableBox(this.boxID, (int)Res_OpenTableBox.OpenType.OPEN_COST_TYPE, (msg) => {
			GameObjectProvider.Instance.QuitObject("waitMessage");
			// A null reply leaves the closed box showing, and the wait message is dismissed either
			// way.
			if (msg == null) { return; }
			
			buttonSelect.tabSelect(1);
			// Only the first reward is shown, so the reply must carry at least one.
			OpenBox(msg.rewardDetails[0].itemType, msg.rewardDetails[0].itemValue, msg.rewardDetails[0].itemDesc);
		});
	}
	
	public void ButtonActGetIt() {
		GameObjectProvider.Instance.KillObject(gameObject);
	}
}
