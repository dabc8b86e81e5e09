/*
 * Dialog for a gift post that carries chips, gold or an item (giftType 1, 2 or 3). Startup fetches
 * the sender's user info. DataReceive stores it, fills the picture, tabs and labels, and hides the
 * accept-and-send button when uInfo.isSendChip is set. ButtonActYes confirms the post.
 * ButtonActYesAndSend confirms it and then sends chips back; that step reads uInfo, so it relies
 * on DataReceive having run.
 */
using UnityEngine;

public class ConfirmItemDlg : DCAnimateClose {
	
	public UITexture userPicture;
	public UILabel levelLabel;
	public UILabel descLabel;
	public UILabel nameLabel;
	public UILabel itemLabel;
	public UILabel itemNameLable;
	public DCTabSelect itemTab;
	public DCTabSelect dlgBadgeTab;
	public GameObject	acceptAndSendBtn;
	
	PostListData postInfo;
	private UserInfo uInfo;
	
	public override void Startup (object arg) {
		postInfo = arg as PostListData;
		base.Startup();
		
		
		GameObjectProvider.Instance.StartupObject("waitMessage",null);
		ServerControl.Instance.GetUserInfo(DataReceive,postInfo.targetUser);
	}
	
	void DataReceive (UserInfo data) {
		GameObjectProvider.Instance.QuitObject("waitMessage");
		uInfo = data;
		
		Texture tex = UserInfoCache.GetUserPicture( postInfo.targetUser );
		if ( tex == null ) {
			ServerControl.Instance.LoadImageCoroutine(postInfo.postPicture, postInfo.targetUser,
			delegate( Texture tex2 ){	
				userPicture.mainTexture = tex2;
			});
		} else {
			userPicture.mainTexture = tex;
		}
		
		// Tabs are zero-based while giftType starts at 1, so giftType 3 selects tab 2.
		itemTab.tabSelect( postInfo.giftType-1 );
		dlgBadgeTab.tabSelect( postInfo.giftType-1 );
		if(postInfo.giftType == 3){
			itemLabel.text = postInfo.giftValue;
		}
		
		string giveItemText = string.Empty;
		
		// Any giftType other than 1 to 3 leaves the text empty.
		switch (postInfo.giftType) {
		case 1:
			giveItemText = postInfo.giftValue + "Chips";
			break;
			
		case 2:
			giveItemText = postInfo.giftValue + "Gold";
			break;
			
		case 3:
			// For items, the numeric suffix of giftValue plus 1000 gives the localization key; if
			// GetPostFixOfNumberedString returns 39, the key looked up is "1039".
			giveItemText = Localization.Get((DCUtility.GetPostFixOfNumberedString(postInfo.giftValue)+1000).ToString());
			break;
		}
		itemNameLable.text = giveItemText;
		
		levelLabel.text = postInfo.level.ToString();
		// The description template gets the sender name as {0} and the gift text as {1}.
		descLabel.text = string.Format(Localization.Get("1000148"),postInfo.fromName, giveItemText);
		nameLabel.text = postInfo.fromName;
		
		acceptAndSendBtn.SetActive( !uInfo.isSendChip );
	}

	public void ButtonActYes () {
		GameObjectProvider.Instance.StartupObject("waitMessage",null);
		ServerControl.Instance.RequestConfirmMessage(postInfo.postID, delegate(bool success){
			GameObjectProvider.Instance.QuitObject("waitMessage");
			
			if(success){
				MessageListControl script = GameObjectProvider.Instance.GetObject("messageList").GetComponent<MessageListControl>();
				script.DataUpdate();
			}
		});
	}
	
	public void ButtonActYesAndSend () {
		GameObjectProvider.Instance.StartupObject("waitMessage",null);
		// The wait overlay stays up across both requests. It closes only after the chip send
		// replies, or right away if the confirm fails.
		ServerControl.Instance.RequestConfirmMessage(postInfo.postID, delegate(bool success){
			if(success){
				ServerControl.Instance.SendUserChipMessage(postInfo.targetUser, uInfo.isFBFriend, delegate(bool sendSuccess) {
					GameObjectProvider.Instance.QuitObject("waitMessage");
					// The list reloads whatever the send result was, since the post was already
					// confirmed.
					MessageListControl script = GameObjectProvider.Instance.GetObject("messageList").GetComponent<MessageListControl>();
					script.DataUpdate();
				});
			} else {
				GameObjectProvider.Instance.QuitObject("waitMessage");
			}
		});
	}
	

}
