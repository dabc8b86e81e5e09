/*
 * On startup, uses the selected room's event image value as the sprite name at native pixel size;
 * the button switches the game to the SHOP state.
 */
using UnityEngine;

public class NoAdmittanceControl : DCAnimateClose {

	public UISprite giftBoxSprite;

	public override void Startup () 
	{
		base.Startup();
		giftBoxSprite.spriteName = ServerControl.Instance.selectedRoom.eventMobileImageUrl;
		giftBoxSprite.MakePixelPerfect();
	}

	#region NGUI BUTTON
	public void ButtonActBuyItem()
	{
		GameControl.Instance.EventState("SHOP");
	}
	#endregion



}
