/*
 * Lists the contents of a gift box. InitEntity writes the header labels, shows a wait overlay and
 * requests the box info. ReceiveData adds one item-slot prefab under the grid for each box detail.
 * It then lays out the grid and resets the scroll view so the new slots start at the top.
 */
using UnityEngine;
using Baccarat.MessageSet;

public class GiftBoxControl : DCAnimateClose {
	
	public UIGrid itemEntityAnchor;
	public UILabel giftBoxIconLabel;
	public UILabel giftBoxNameLabel;
	public UIScrollView scrollPanel;

	public void InitEntity(string img, string name )
	{
		giftBoxIconLabel.text = img;
		giftBoxNameLabel.text = name;

		GameObjectProvider.Instance.StartupObject("waitMessage");
		ServerControl.Instance.GetGiftBoxInfo( ReceiveData );
	}

	void ReceiveData( Res_GiftBoxInfo data )
	{
		GameObjectProvider.Instance.QuitObject("waitMessage");
		// A null reply leaves the header labels with no item slots.
		if( data == null )
			return;

		foreach( var detail in data.boxDetails )
		{
			ItemSlotEntity itemEntity = GameObjectProvider.Instance.InstancePrefabNGUI("item-slot", null, null, itemEntityAnchor.gameObject ).GetComponent<ItemSlotEntity>();
			itemEntity.InitEntity(detail.itemType, detail.itemCode, detail.itemName, detail.itemValue);
		}

		// The grid is enabled before Reposition so it lays out the children just added.
		itemEntityAnchor.enabled = true;
		itemEntityAnchor.transform.GetComponent<UIGrid>().Reposition();
		scrollPanel.ResetPosition();
	}

	#region NGUI BUTTON
	public void ButtonActEnterRoom()
	{
		GameControl.Instance.EventState("ROOM_SELECT");	
	}
	#endregion
}
