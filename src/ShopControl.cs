/*
 * Drives a shop screen that lists purchasable items by tab (currentSelectedTab) and payment type
 * (currentPayType), fetches them from the server and fills a pool of item slots. Enabling the
 * component resets both selectors to 1 and calls RequestItemList, which shows a wait overlay until
 * DataRecieve gets the result and rebuilds the slots for the current tab. Tab and payment buttons
 * change the selectors, restyle the layout and request the list again. Buying goes through the
 * billing PurchaseHandler for ItemData entries, or through server MOL requests built from the
 * serial or PIN inputs.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Tar;
using ICSharpCode.SharpZipLib.BZip2;
using System.Linq;

public class ShopControl : MonoBehaviour {
	public DCButtonColorSelect tabTitleSelect;
	public DCTabSelect tabInappSelect;
	public UISprite mainSize;
	public UISprite detailSize;
	public UISprite[] sideButton;
	public UIPanel mainScroll;
	public UIPanel detailScroll;
	public UIInput serialInput;
	public UIInput pin1Input;
	public UIInput pin2Input;
	public List<ItemEntity> itemSlot;
	public float slotDistance;
	public GameObject scrollPanelAnchor;


	public static ShopControl Instance;
	public ItemDetailEntity detailEntity;
	public UIScrollView scrollViewPanel;
	public UIScrollView detailScrollView;

	/// <summary>
	/// Both selectors start at 1. The Chips tab is 1 and Golds is 2. Payment types run from 1 to 6
	/// and match side buttons 0 to 5.
	/// </summary>
	int currentSelectedTab = 1;
	int currentPayType = 1;

	ItemData[] itemDataArray;
	ItemData currentSelectedItem;

	/// <summary>
	/// Style 0 gives the tallest main list, style 1 is shorter, and style 2 also shrinks the detail
	/// panel. Each case also sets the matching inapp tab. Afterwards both scroll views are reset
	/// and the side highlight returns to button 0. All three code inputs are cleared, so switching
	/// payment type drops any typed serial or PIN.
	/// </summary>
	void ChangeStyle(int type)
	{
		switch(type)
		{
			case 0:
				tabInappSelect.tabSelect(0);
				mainSize.height = 635;
				mainScroll.baseClipRegion = new Vector4(0, 52.6f, mainScroll.baseClipRegion.z, 596);
				detailSize.height = 524;
				detailScroll.baseClipRegion = new Vector4(0, 16, detailScroll.baseClipRegion.z, 407);
				
				break;
			case 1:
				tabInappSelect.tabSelect(1);
				mainSize.height = 524;
				mainScroll.baseClipRegion = new Vector4(0, -7, mainScroll.baseClipRegion.z, 480);
				detailSize.height = 524;
				detailScroll.baseClipRegion = new Vector4(0, 16, detailScroll.baseClipRegion.z, 407);
				break;
			case 2:
				tabInappSelect.tabSelect(2);
				mainSize.height = 476;
				mainScroll.baseClipRegion = new Vector4(0, -28, mainScroll.baseClipRegion.z, 448);
				detailSize.height = 476;
				detailScroll.baseClipRegion = new Vector4(0, -12, detailScroll.baseClipRegion.z, 376);
				break;
		}

		scrollViewPanel.ResetPosition();
		detailScrollView.ResetPosition();

		SideSelect(0);
		serialInput.value = string.Empty;
		pin1Input.value = string.Empty;
		pin2Input.value = string.Empty;

	}
	
	void OnEnable()
	{
		DataUpdate ();
	}
	
	/// <summary>
	/// Every slot object is destroyed on disable, so the next OnEnable rebuilds the list from
	/// scratch.
	/// </summary>
	void OnDisable()
	{	
		foreach(ItemEntity item in itemSlot)
		{
			Destroy(item.gameObject);
		}
		itemSlot.Clear();
	}
	
	void Awake()
	{
		Instance = this;
	}
	
	/// <summary>
	/// This writes straight into the selected ItemData, which the slots and detail view hold too,
	/// so the change is seen wherever that object is displayed.
	/// </summary>
	public void SetCurrentSelectItemState(int state)
	{
		currentSelectedItem.state = state;
	}
	
	/// <summary>
	/// This resets the view to the Chips tab and payment type 1 before the fresh request.
	/// RequestItemList reads those fields, so they must be set first.
	/// </summary>
	public void DataUpdate(string searchQuery = null)
	{
		itemDataArray = null;
		currentSelectedTab = 1;
		currentPayType = 1;

		sideButton[0].gameObject.SetActive(true);
		
		tabTitleSelect.tabSelect(0);
		ChangeStyle(0);
		detailEntity.InitDisplay();
		
		RequestItemList();
	}

	/// <summary>
	/// The chosen side button gets full alpha and every other one gets 0.5.
	/// </summary>
	void SideSelect(int select)
	{
		for(int i=0 ; i<sideButton.Length ; i++){
			if(select == i){
				sideButton[i].alpha = 1;
			}
			else{
				sideButton[i].alpha = 0.5f;
			}
		}
	}
	
	/// <summary>
	/// This closes the wait overlay opened by RequestItemList. On null data the method returns
	/// early and the slots already on screen stay as they are.
	/// </summary>
	void DataRecieve(ItemData[] data)
	{
		GameObjectProvider.Instance.QuitObject("waitMessage");
		
		itemDataArray = data;
		
		if(itemDataArray == null){
			return;
		}
		Debug.Log("itemDataArray:"+itemDataArray.Length);
		UpdatePage();
		
	}
	
	void UpdatePage()
	{
		UpdataTab(currentSelectedTab);
	}
	
	/// <summary>
	/// Only MainUI items of the given tab are kept, sorted by slotIndex. The slot list is then
	/// grown or trimmed to match. For example, with 2 slots and 4 items, slots are created at y =
	/// -2*slotDistance and -3*slotDistance. With 5 slots and 3 items, the loop removes index 3
	/// twice.
	/// </summary>
	void UpdataTab(int tabNum)
	{
		Debug.Log("tabNum:"+tabNum);
		var tabArray = from data in itemDataArray orderby data.slotIndex
			where data.tabIndex == tabNum && data.windowIndex == ItemData.PaymentUIIndex.MainUI
				select data;
		
		ItemData[] tabItemArray = tabArray.ToArray();
		int slotCount = Mathf.Max(itemSlot.Count,tabItemArray.Length) ;
		int itemslotCount = itemSlot.Count;

		for(int i = 0 ; i < slotCount ; i++){
			if( i >= itemslotCount){
				GameObject gitem = GameObjectProvider.Instance.InstancePrefabNGUI("itemSlot",new Vector3(0,-(i)*slotDistance,0),Quaternion.identity,null,null,scrollPanelAnchor);
				itemSlot.Add(gitem.GetComponent<ItemEntity>());
			}

			if(i>=tabItemArray.Length){
				// Removal always targets index tabItemArray.Length, because each RemoveAt shifts
				// the next surplus slot into that position.
				Destroy(itemSlot[tabItemArray.Length].gameObject,0.0001f);
				itemSlot.RemoveAt(tabItemArray.Length);
			}else{
				itemSlot[i].InitData(tabItemArray[i]); 
			}
		}
		Debug.Log("tabItemArray:"+tabItemArray.Length);
		// When the tab has items, the first one is selected. If the tab is empty, the current
		// selection is left unchanged.
		if(tabItemArray.Length > 0){
			SelectSlot(tabItemArray[0]);
		}
		
		scrollViewPanel.ResetPosition();
	}
	
	/// <summary>
	/// This highlights the slot whose itemData is the same object as currentSelectedItem. If no
	/// slot matches, it falls back to the first slot.
	/// </summary>
	public void SelectSlot()
	{
		bool slotfound = false;
		
		foreach(ItemEntity slot in itemSlot){
			slotfound |= (slot.itemData == currentSelectedItem);
			slot.SelectItem((slot.itemData == currentSelectedItem));
		}
		
		if(!slotfound){
			currentSelectedItem = itemSlot[0].itemData;
			itemSlot[0].SelectItem(true);
		}
	}
	
	/// <summary>
	/// The detail panel is filled before the slots are highlighted.
	/// </summary>
	public void SelectSlot(ItemData selectedItem)
	{
		currentSelectedItem = selectedItem;
		detailEntity.InitData(currentSelectedItem);
		
		SelectSlot();
	}
	
	void RequestItemList()
	{
		GameObjectProvider.Instance.StartupObject("waitMessage");
		// DataRecieve is the callback, and it closes the overlay opened just above.
		ServerControl.Instance.GetItemData(currentSelectedTab,currentPayType,DataRecieve);
	}

	/// <summary>
	/// In the editor no purchase is made. Result codes -1 and 0 set the item state to 0, and -2
	/// sets it to -1, which makes ButtonBuyNow take the consume path next time.
	/// </summary>
	void BuyItemSelect(ItemData itemData)
	{
		if(Application.isEditor) {
		} else if(BillingManager.isInited) {
			PurchaseHandler purchase = PurchaseHandler.NewPurchaseHandler(
				itemData.itemID,
				delegate(int resultCode) {
					switch(resultCode) {
					case -1:
						itemData.state = 0;
						break;
					case -2:
						itemData.state = -1;
						break;
					case 0:
						itemData.state = 0;
						break;
					}
				}
			);
			purchase.PurchaseItem();
		}else{
			AndroidMessage.Create("Billing manager Error","Connet internet and Reopen this app");
		}
	}

	void ReteyGetBucksItem(ItemData itemData)
	{
		if(BillingManager.isInited) {
			PurchaseHandler purchase = PurchaseHandler.NewPurchaseHandler(
				itemData.itemID,
				delegate(int resultCode) {
					switch(resultCode) {
			case -2:
				itemData.state = -1;
				break;
			case 0:
				itemData.state = 0;
				break;
					}
				}
				);
			
			// This calls ConsumeItem rather than PurchaseItem for the same itemID. Result code -2
			// keeps the state at -1, and 0 clears it.
			purchase.ConsumeItem();

		}else{
			AndroidMessage.Create("Billing manager Error","Connet internet and Reopen this app");
		}
	}

	
	
	public void ButtonTabChips()
	{
		tabTitleSelect.tabSelect(0);
		currentSelectedTab = 1;
		
		RequestItemList();
	}
	
	public void ButtonTabGolds()
	{
		tabTitleSelect.tabSelect(1);
		currentSelectedTab = 2;
		RequestItemList();
	}
	
	public void ButtonActTabAndroid()
	{
		ChangeStyle(0);
		SideSelect(0);
		currentPayType = 1;
		RequestItemList();
	}
	
	public void ButtonActTabOneTwocall()
	{
		ChangeStyle(1);
		SideSelect(1);
		currentPayType = 2;
		RequestItemList();
	}
	
	public void ButtonActTruemoney()
	{
		ChangeStyle(1);
		SideSelect(2);
		currentPayType = 3;
		RequestItemList();
	}
	
	public void ButtonActDtac()
	{
		ChangeStyle(1);
		SideSelect(3);
		currentPayType = 4;
		RequestItemList();
	}
	
	public void ButtonActMolpoint()
	{
		ChangeStyle(2);
		SideSelect(4);
		currentPayType = 5;
		RequestItemList();
	}
	
	public void ButtonActZest()
	{
		ChangeStyle(2);
		SideSelect(5);
		currentPayType = 6;
		RequestItemList();
	}
	
	/// <summary>
	/// A negative state marks an item left at -1 by the purchase callbacks.
	/// </summary>
	public void ButtonBuyNow()
	{
		if(currentSelectedItem.state < 0){
			ReteyGetBucksItem(currentSelectedItem);
		}else{
			BuyItemSelect(currentSelectedItem);
		}
	}
	
	/// <summary>
	/// For payment type 2 the serial is sent as the first code argument. For the other types it is
	/// sent as the second. Tab 2 sends "MOL_G" and any other tab sends "MOL_C".
	/// </summary>
	public void ButtonActBuyOneLine()
	{
		if(string.IsNullOrEmpty(serialInput.value)){
			return;
		}
		
		if(currentPayType == 2){
			GameObjectProvider.Instance.StartupObject("waitMessage");
			ServerControl.Instance.GetMOLPurchaseItem((currentSelectedTab == 2)?"MOL_G":"MOL_C",currentPayType,serialInput.value,string.Empty,delegate(bool success){
				GameObjectProvider.Instance.QuitObject("waitMessage");
				if(success){
				}
				else{
				}
			});
		}
		else{
			GameObjectProvider.Instance.StartupObject("waitMessage");
			ServerControl.Instance.GetMOLPurchaseItem((currentSelectedTab == 2)?"MOL_G":"MOL_C",currentPayType,string.Empty,serialInput.value,delegate(bool success){
				GameObjectProvider.Instance.QuitObject("waitMessage");
				if(success){
				}
				else{
				}
			});
		}
	}
	
	/// <summary>
	/// Both PIN fields must be non-empty. They are sent in order as the two code arguments.
	/// </summary>
	public void ButtonActBuyTwoLine()
	{
		if(string.IsNullOrEmpty(pin1Input.value) || string.IsNullOrEmpty(pin2Input.value)){
			return;
		}		

		GameObjectProvider.Instance.StartupObject("waitMessage");
		ServerControl.Instance.GetMOLPurchaseItem((currentSelectedTab == 2)?"MOL_G":"MOL_C",currentPayType,pin1Input.value,pin2Input.value,delegate(bool success){
			GameObjectProvider.Instance.QuitObject("waitMessage");
			if(success){
			}
			else{
			}
		});
	}
	
	void BuyConfirm(int msg)
	{
	}
	
}
