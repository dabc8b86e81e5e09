/*
 * Purchase confirmation dialog for one store item, paid in chips when buyType is 1 and in gold for
 * any other buyType. Startup receives the item, picks the cost tab and writes the balance and cost
 * labels. ButtonActBuyItem later checks the balance against the cost, shows the wait overlay and
 * sends the buy request; on a non-null reply it refreshes whichever list holds that item. itemData
 * is set in Startup and read by every later call, so Startup must run first.
 */
using UnityEngine;

public class BuyItemDlg : DCAnimateClose {
	
	public UILabel costNumLabel;
	public UILabel costNumLabelInButton;
	public UILabel itemLable;
	public UILabel itemAmountLable;
	public DCTabSelect costTab;
	
	private GameItemData itemData;
	
	public override void Startup (object arg) {
		itemData = arg as GameItemData;
		
		string value;
		if(itemData.buyType == 1) {
			costTab.tabSelect(0);
			// Balances above 99000 chips show as "99K+" so the "balance/cost" label stays short;
			// for example, 150000 chips with a cost of 5000 gives "99K+/" followed by the
			// shortened cost.
			value = ServerControl.Instance.playerInfo.userChips>99000? "99K+" : DCUtility.IntToSimple(ServerControl.Instance.playerInfo.userChips,false);
			costNumLabel.text = string.Format("{0}/{1}", value, DCUtility.IntToSimple(itemData.buyCost,true));
			costNumLabelInButton.text = string.Format("Cx{0}", DCUtility.IntToSimple(itemData.buyCost,true));
		}else{
			costTab.tabSelect(1);
			// Gold is capped the same way at 99: 120 gold shows "99+", and 40 gold shows "40".
			value = ServerControl.Instance.playerInfo.userGold>99? "99+" : ServerControl.Instance.playerInfo.userGold.ToString();
			costNumLabel.text = string.Format("{0}/{1}", value, itemData.buyCost);
			costNumLabelInButton.text = string.Format("Gx{0}", itemData.buyCost);
		}
		
		Debug.Log("itemData.itemIconImg:"+itemData.itemIconImg);
		itemLable.text = itemData.itemID;
		itemAmountLable.text = string.Format("x{0}", itemData.buyUnit);
    }
	
	long GetTypeToValue(int type) {
		if(itemData.buyType == 1) {
			return ServerControl.Instance.playerInfo.userChips;
		}
		
		return ServerControl.Instance.playerInfo.userGold;
	}

	
	public void ButtonActBuyItem () {
		// The raw balance is compared, so the 99K+ and 99+ caps affect only the display; when the
		// balance is short, the not-enough dialog opens instead and no request is sent.
		if(GetTypeToValue(itemData.buyType) >= itemData.buyCost){
			GameObjectProvider.Instance.StartupObject("waitMessage",null);
			ServerControl.Instance.GetItemBuy(itemData.itemID, delegate(Baccarat.MessageSet.Res_ItemBuySell data){
				GameObjectProvider.Instance.QuitObject("waitMessage");
					
				// The wait overlay is already closed above, so a null reply simply ends with
				// nothing updated.
				if(data == null){
					return;
				}
				
				// These three item IDs update the makeCheckPaper object with the new count; every
				// other item is stored through SetGameItemData and the game item list is redrawn.
				if (itemData.itemID == "I_1000039" || itemData.itemID == "I_1000040" || itemData.itemID == "I_1000041") {
					MakeCheckPaper script = GameObjectProvider.Instance.GetObject("makeCheckPaper").GetComponent<MakeCheckPaper>();
					script.Refresh(itemData.itemID, data.itemCount);
				} else {
					ServerControl.Instance.SetGameItemData(itemData.itemID, data.itemCount);
					GameItemListControl script = GameObjectProvider.Instance.GetObject("gameItemList").GetComponent<GameItemListControl>();
					script.Refresh();
				}
			});
		}else{
			GameObjectProvider.Instance.InstancePrefabNGUI("notEnoughDlg",null,null);
		}
	}
}
