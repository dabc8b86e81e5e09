/*
 * Shows an invite dialogue. Startup stores the invite data and fills the message and picture,
 * using the cached picture or loading it by URL. The send button passes the same data to
 * InviteListControl.
 */
using UnityEngine;

public class InviteDialogueControl : DCAnimateClose {

	public UITexture userPicture;
	public UILabel inviteString_Lable;
	
	
	InviteListData inviteData;
	
	public override void Startup (object arg) {
		// An arg that isn't InviteListData leaves inviteData null.
		inviteData = arg as InviteListData;
		UpdateDialogue();
	}	
	
	void UpdateDialogue() {
		inviteString_Lable.text = string.Format("{0}\n{1}",
		                                        Localization.Get("inviteMessage"),
		                                        string.IsNullOrEmpty(inviteData.userName) ?
		                                        "<no name>" : inviteData.userName);
		
		Texture image = UserInfoCache.GetUserPicture(inviteData.facebookID);
		if(image == null)
		{
			ServerControl.Instance.LoadImageCoroutine(inviteData.userPicture, inviteData.facebookID, delegate(Texture tex){
				userPicture.mainTexture = tex;
			});
		}
		else
		{
			userPicture.mainTexture = image;
		}				
	}
	
	public void buttonAct_sendInvite() {
		InviteListControl.Instance.SendInviteMessage(inviteData);
	}	
}
