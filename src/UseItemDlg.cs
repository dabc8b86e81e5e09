/*
 * Item-use dialog. Startup shows a GameItemData's icon, name and remaining uses, and
 * ButtonActUseItem asks the server to use the item. On success it refreshes the item list, fetches
 * the player's info again, replaces the stored player info, and redraws the profile and the top
 * bar.
 */
using UnityEngine;

public class UseItemDlg : DCAnimateClose {
	public UISprite itemIcon;
	public UILabel itemNameLabel;
	public UILabel itemNumLabel;

	GameItemData itemData;

	public override void Startup(object arg) {
		itemData = arg as GameItemData;
		// A non-item argument hides the dialog without running the base startup.
		if (itemData == null) {
			gameObject.SetActive(false);
			return;
		}
		
		base.Startup();
		
		itemIcon.spriteName = itemData.itemIconImg;
		itemNameLabel.text = itemData.itemName;
		
		// The use count shows as "x" plus the count, capped at "x99+" above 99 and blank at zero
		// or below. For example, 5 gives "x5" and 120 gives "x99+".
		itemNumLabel.text = (itemData.useTime <= 0)? string.Empty : (itemData.useTime > 99)? "x99+" : "x" + itemData.useTime;
	}

	public void ButtonActUseItem() {
		GameObjectProvider.Instance.StartupObject("waitMessage");
		ServerControl.Instance.GetItemUse(itemData.itemID, (success) => {
			GameObjectProvider.Instance.QuitObject("waitMessage");
			
			if (success) {
				GameItemListControl gameItemList =  GameObjectProvider.Instance.GetObject("gameItemList").GetComponent<GameItemListControl>();
				gameItemList.Refresh();
				
				// A second wait message covers the player-info fetch, which runs only after a
				// successful use.
				GameObjectProvider.Instance.StartupObject("waitMessage");
				ServerControl.Instance.GetUserInfo((infoData) => {
					GameObjectProvider.Instance.QuitObject("waitMessage");
					ServerControl.Instance.playerInfo = infoData;
					
					MyProfileControl myProfile = GameObjectProvider.Instance.GetObject("myProfile").GetComponent<MyProfileControl>();
					myProfile.InitEntity();
					
					GameTopControl gameTop = GameObjectProvider.Instance.GetObject("gameTop").GetComponent<GameTopControl>();
					gameTop.UpdateItemDisplay();
				}, ServerControl.Instance.playerInfo.userID);
			}
		});
	}
}
