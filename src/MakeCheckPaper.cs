/*
 * Check-management screen. On each enable it resets to the first tab, shows placeholder labels,
 * opens a wait message and requests the check list. DataReceive stores the list, closes the wait
 * message and fills up to three count/value label pairs. Slot taps arrive by SendMessage at
 * CheckSlotSelected and set startSelect. The action buttons open the make, exchange or send
 * dialogs with the same checkData object, and those dialogs call Refresh after changing it.
 */
using UnityEngine;
using Baccarat.MessageSet;

public class MakeCheckPaper : MonoBehaviour {
	
	public	DCButtonColorSelect	checkButtonColorSelect;
	public DCTabSelect			checkButtonSelect;
	public	UILabel				checkDescLabel;
	public	UILabel				userChipsLabel;
	public	UILabel[]			checkCountLabel;
	public	UILabel[]			checkChipsLabel;
	
	public	CheckSlotEntity[]	checkSlot;
	
	public	int					startSelect;
	
	private Res_CheckList		checkData;
	
	void OnEnable()
	{
		UpdateEntity();
	}
	
	public	void	UpdateEntity()
	{
		// Each enable resets the selection to the first check type.
		this.startSelect	=	0;
		InitDisplay();
		
		GameObjectProvider.Instance.StartupObject("waitMessage", null);
		ServerControl.Instance.GetCheckList(DataReceive);
	}
	
	void	InitDisplay()
	{
		this.checkButtonColorSelect.tabSelect(0);
		this.checkButtonSelect.tabSelect(0);
		
		this.userChipsLabel.text	=	string.Format("C{0}",ServerControl.Instance.playerInfo.userChips.ToString("N0"));
		
		
		foreach(CheckSlotEntity item in this.checkSlot)
		{
			item.InitEntity(1,1);
		}
		
		// This loop is fixed at three, so checkCountLabel and checkChipsLabel need at least three
		// entries.
		for(int i = 0; i < 3; ++i)
		{
			this.checkCountLabel[i].text	=	string.Format("{0}/[ffee00]{1}[-]",0,0);
			this.checkChipsLabel[i].text	=	string.Format("C{0}",0);	
		}
	}
	
	void	DataReceive(Res_CheckList data)
	{
		GameObjectProvider.Instance.QuitObject("waitMessage");
		if(data == null)
			return;
		
		this.checkData	=	data;
		
		// The tabs reselect startSelect rather than 0, so a redraw through Refresh keeps the
		// current tab.
		this.checkButtonColorSelect.tabSelect(this.startSelect);
		this.checkButtonSelect.tabSelect(this.startSelect);
		
		this.userChipsLabel.text	=
			string.Format("C{0}",ServerControl.Instance.playerInfo.userChips.ToString("N0"));
		
		
		foreach(CheckSlotEntity item in this.checkSlot)
		{
			item.InitEntity(1,1);
		}
		
		for(int i = 0; i < data.checkDetails.Count; ++i)
		{
			// Entries past index 2 have no labels and are skipped.
			if(i > 2)
				continue;
			
			this.checkCountLabel[i].text	=	string.Format("{0}/[ffee00]{1}[-]",
				data.checkDetails[i].checkCount,
				data.checkDetails[i].checkPaperCount);
			this.checkChipsLabel[i].text	=	string.Format("C{0}",data.checkDetails[i].itemValue.ToString("N0"));	
		}
	}
	
	
	void	CheckSlotSelected(string serial)
	{
		switch(serial)
		{
			// An unrecognised serial leaves startSelect unchanged, but the tabs are still
			// reselected.
			case "check1" : this.startSelect = 0;	break;
			case "check2" : this.startSelect = 1;	break;
			case "check3" : this.startSelect = 2;	break;
		}
		
		this.checkButtonColorSelect.tabSelect(this.startSelect);
		this.checkButtonSelect.tabSelect(this.startSelect);
	}
	
	public	void	ButtonActMakeCheck()
	{
		if(this.startSelect < 0)
			return;
		
		// This relies on DataReceive having stored checkData. With paper on hand the make dialog
		// opens; with none, a buy dialog opens for the paper item.
		if(checkData.checkDetails[this.startSelect].checkPaperCount > 0)
		{
			MakeCheckDlg	temp	=	GameObjectProvider.Instance.InstancePrefabNGUI("makeCheckDlg",null,null,null).GetComponent<MakeCheckDlg>();
			temp.InitEntity(this.startSelect,checkData);
		}
		else
		{
			GameItemData	item	=	new GameItemData();
			
			item.buyType	=	checkData.checkDetails[this.startSelect].buyItemType;
			item.buyCost	=	checkData.checkDetails[this.startSelect].buyItemPrice;
			// The item ID comes from DCUtility's mapping of the check's itemCode.
			item.itemID		=	DCUtility.GetCheckItemSelected(checkData.checkDetails[this.startSelect].itemCode);
			item.buyUnit	=	checkData.checkDetails[this.startSelect].buyItemCount;
			
			GameObjectProvider.Instance.InstancePrefabNGUI("buyItemDlg",item,null,null);
		}
	}
	
	public	void	ButtonActExchangeCheck()
	{
		if(this.startSelect < 0)
			return;
		
		ExchangeCheckDlg	temp	=	GameObjectProvider.Instance.InstancePrefabNGUI("exchangeCheckDlg",null,null,null).GetComponent<ExchangeCheckDlg>();
		temp.InitEntity(this.startSelect,checkData);
	}
	
	public	void	ButtonActSendCheck()
	{
		if(this.startSelect < 0)
			return;
		
		SendCheckDlg	temp	=	GameObjectProvider.Instance.InstancePrefabNGUI("sendCheckDlg",null,null,null).GetComponent<SendCheckDlg>();
		temp.InitEntity(this.startSelect,checkData);
	}
	
	public	void	Refresh(string id,int count)
	{
		// The item id is mapped to a checkDetails index, the paper count is overwritten, and the
		// screen redraws through DataReceive, which also closes any wait message.
		int index	=	DCUtility.GetNumberToCheckItem(id);
		checkData.checkDetails[index].checkPaperCount	=	count;
		
		DataReceive(this.checkData);
		return;
	}
	
	public	void	Refresh()
	{
		DataReceive(this.checkData);
		return;
	}
}
