/*
 * Dialog for a buddy request post: it shows the requesting user's profile and lets the player
 * accept or refuse. Startup stores the post, shows the wait overlay and asks the server for the
 * target user's info; DataReceive fills the picture and labels when the reply arrives. Accept
 * sends a confirm request and refuse sends a delete request for the same post ID, and on success
 * either one tells the message list to reload.
 */
using UnityEngine;

public class ConfirmBuddyDlg : DCAnimateClose {
	
	public UITexture userPicture;
	public UILabel levelLabel;
	public UILabel descLabel;
	public UILabel nameLabel;
	public UILabel chipLabel;
	public UILabel buddyLabel;
	public UILabel gradeLabel;
	public UILabel rankLabel;
	
	private PostListData postInfo;
	
	public override void Startup (object arg) {
		postInfo = arg as PostListData;

		base.Startup();
		

		
		GameObjectProvider.Instance.StartupObject("waitMessage",null);
		ServerControl.Instance.GetUserInfo(DataReceive,postInfo.targetUser);
	}
	
	void DataReceive (UserInfo data) {
		GameObjectProvider.Instance.QuitObject("waitMessage");

		// A cached texture is used when present; otherwise the picture loads asynchronously from
		// userPicUrl and is assigned in the callback, so the labels below are filled before the
		// picture appears.
		Texture tex = UserInfoCache.GetUserPicture( data.userID );
		if ( tex == null ) {
			ServerControl.Instance.LoadImageCoroutine(data.userPicUrl, data.userID,
			delegate( Texture tex2 ){	
				userPicture.mainTexture = tex2;
			});
		} else {
			userPicture.mainTexture = tex;
		}
		
		levelLabel.text = data.userLevel.ToString();
		// The localized template receives the user name as its {0} argument.
		descLabel.text = string.Format(Localization.Get("1000151"),data.userName);
		nameLabel.text = data.userName;
		
		// N0 formats the chip count with group separators and no decimals; for example, 1234567
		// becomes "1,234,567" under an English culture.
		chipLabel.text = string.Format("{0} {1}", Localization.Get("1000209"), data.userChips.ToString("N0"));
		buddyLabel.text = string.Format("{0} : {1}", Localization.Get("1000154"), data.userBuddyCount);
		gradeLabel.text = string.Format("{0} : {1}", Localization.Get("1000014"), data.GetGradeString());
		rankLabel.text = string.Format("{0} : {1}", Localization.Get("1000187"), data.rank_all);
	}
	
	public void ButtonActYes () {
		GameObjectProvider.Instance.StartupObject("waitMessage",null);
		ServerControl.Instance.RequestConfirmMessage(postInfo.postID, delegate(bool success){
			GameObjectProvider.Instance.QuitObject("waitMessage");
			
			// On failure the dialog only removes the wait overlay and leaves the list as it is.
			if(success){
				MessageListControl script = GameObjectProvider.Instance.GetObject("messageList").GetComponent<MessageListControl>();
				script.DataUpdate();
			}
		});
	}
	
	public void ButtonActRefusal () {
		GameObjectProvider.Instance.StartupObject("waitMessage",null);
		ServerControl.Instance.RequestDeleteMessage(postInfo.postID, delegate(bool success){
			GameObjectProvider.Instance.QuitObject("waitMessage");
			
			if(success){
				MessageListControl script = GameObjectProvider.Instance.GetObject("messageList").GetComponent<MessageListControl>();
				script.DataUpdate();
			}
		});
	}
	

}
