/*
 * Dialog for exchanging one check type. InitEntity keeps the shared Res_CheckList and the index
 * into checkDetails, then fills the sprites and labels from that entry. ButtonActOK shows a wait
 * message and calls the server exchange. On a non-null reply it writes the new check count back
 * into the shared data and refreshes the makeCheckPaper screen.
 */
using UnityEngine;
using Baccarat.MessageSet;

public class ExchangeCheckDlg : MonoBehaviour {
	
	public	string[]	checkSpriteName;
	public	string[]	checkSpriteIconName;
	public	UISprite	checkSprite;
	public	UISprite	checkSpriteIcon;
	public	UILabel		checkLabel;
	public	UILabel		chipLabel;
	public	UILabel		feeLabel;
	public	UILabel		needPaperLabel;
	
	private string			checkID;
	private int				selectType;
	private Res_CheckList	checkData;
	
	public	void	InitEntity(int checkType,Res_CheckList data)
	{
		// When data is null nothing is stored, so checkID stays null for ButtonActOK.
		if(data == null)
			return;
		
		Debug.Log("checkType:" + checkType);
		
		checkData	=	data;
		selectType	=	checkType;
		// checkType indexes checkDetails and both sprite-name arrays, so all three must be long
		// enough to hold it.
		checkID		=	data.checkDetails[checkType].itemCode;
		
		checkSprite.spriteName			=	checkSpriteName[checkType];
		checkSpriteIcon.spriteName		=	checkSpriteIconName[checkType];
		checkLabel.text					=	string.Format("{0}/[ffee00]{1}[-]",
							data.checkDetails[checkType].checkCount,
							data.checkDetails[checkType].checkPaperCount);
		chipLabel.text					=	string.Format("{0} {1}",
							Localization.Get("1000209"),
							data.checkDetails[checkType].itemValue.ToString("N0"));
		feeLabel.text					=	string.Format("{0} {1}%",
							Localization.Get("1000210"),
							data.checkDetails[checkType].exchangeFee);
		needPaperLabel.text				=	string.Format("{0} {1} ",
							Localization.Get("1000211"),
							data.checkDetails[checkType].needPaper);
	}
	
	public	void	ButtonActOK()
	{
		GameObjectProvider.Instance.StartupObject("waitMessage", null);
		
		ServerControl.Instance.ExchangeUserCheck(checkID,(Res_ExchangeCheck data) =>
		{
			// The wait message is closed before the null check, so a failed call still removes it.
			GameObjectProvider.Instance.QuitObject("waitMessage");
			if(data == null)
				return;
			
			// This writes into the same object MakeCheckPaper passed in, so its Refresh redraws
			// with the new count.
			this.checkData.checkDetails[this.selectType].checkCount	=	data.checkCount;
			
			MakeCheckPaper	temp	=	GameObjectProvider.Instance.GetObject("makeCheckPaper").
				GetComponent<MakeCheckPaper>();
			temp.Refresh();
		});
	}
}
