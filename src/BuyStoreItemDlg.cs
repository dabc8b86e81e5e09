/*
 * Shows a purchase popup for the item currently selected in the store and sends the purchase
 * request. Each time it is enabled, it reads the selection from the ItemStoreControl on the object
 * named itemStore and fills in the labels. The buy button asks ServerControl for the item. A
 * non-null reply updates the player's balances and rebuilds the store.
 */
using UnityEngine;

public class BuyStoreItemDlg : MonoBehaviour
{
	public UILabel cost;
	public UILabel price;
	public UILabel Count;
	
	public UISprite itemImg;
	public UISprite goldOrChip;
	/// <summary>
	/// This is a copy of the selected store entry, refreshed on every enable, and the other methods
	/// read from it.
	/// </summary>
	Baccarat.MessageSet.ItemStore itemData;
	
	void OnEnable()
	{
		itemData = GameObject.Find("itemStore").GetComponent<ItemStoreControl>().GetSelectItemInfo();
		InitPopup();
	}
	
	public void InitPopup()
	{
		string myTypeValue;
		// Type 1 is priced in chips, 2 in gold and 0 is free. Type 0 leaves cost and goldOrChip
		// unchanged, and any other type sets no price text.
		if( itemData.buyItemType==1 )
		{
			// The chip balance is capped for display, so 150000 chips shows as 99K+ before the
			// slash and the shortened price.
			myTypeValue=(ServerControl.Instance.playerInfo.userChips>99000)?"99K+":DCUtility.IntToSimple(ServerControl.Instance.playerInfo.userChips,false);
			cost.text=string.Format("{0}/{1}",myTypeValue,DCUtility.IntToSimple(itemData.buyItemPrice,true));
			goldOrChip.spriteName="img-chips-03";
			price.text=string.Format("Cx{0}",DCUtility.IntToSimple(itemData.buyItemPrice,true));
		}
		else if(itemData.buyItemType==2)
		{
			// Gold caps at 99, so a balance of 120 shows as 99+, while 40 gold with a price of 5
			// reads 40/5.
			myTypeValue=(ServerControl.Instance.playerInfo.userGold>99)?"99+":ServerControl.Instance.playerInfo.userGold.ToString();
			cost.text=string.Format("{0}/{1}",myTypeValue,itemData.buyItemPrice);
			goldOrChip.spriteName="img-gold-01";
			price.text=string.Format("Gx{0}",itemData.buyItemPrice);
		}
		else if(itemData.buyItemType==0)
		{
			price.text=string.Format("FREE");
		}
		
		Debug.Log("itemData.itemID:"+itemData.itemName);
		itemImg.spriteName=itemData.itemImage;
		Count.text=string.Format("x{0}",itemData.buyItemCount);
	}
	
	private long GetTypeToValue(int type)
	{
		if( itemData.buyItemType==1 )
			return ServerControl.Instance.playerInfo.userChips;
		else
			return ServerControl.Instance.playerInfo.userGold;
	}
	
	//// button act ////
	public void ButtonActBuyItem()
	{
		Debug.Log("=========> ButtonActBuyItem <=========");
		GameObjectProvider.Instance.StartupObject("waitMessage", null);
		// The reply is handled later by DataReceive.
		ServerControl.Instance.BuyStoreItemData(itemData.itemCode,DataReceive);
	}
	
	private void DataReceive(Baccarat.MessageSet.Res_StoreItemBuy data)
	{
		// A null reply leaves balances and the store untouched.
		if(data!=null)
		{
			// The server's balances are stored first, then the displays are refreshed and the
			// store grid is destroyed and rebuilt.
			ServerControl.Instance.playerInfo.userGold=data.userGold;
			ServerControl.Instance.playerInfo.userChips=data.userChip;
			ServerControl.Instance.RefreshAllDisplay();
			GameObject.Find("itemStore").GetComponent<ItemStoreControl>().AfterBuyPopup();
			GameObject.Find("itemStore").GetComponent<ItemStoreControl>().gridItemDestroy();
			GameObject.Find("itemStore").GetComponent<ItemStoreControl>().InitStore();
		}
	}
	
}
