/*
 * Shows a text message post with its sender's picture, level and name, and offers confirm or
 * delete. Each button sends a server request for the post ID behind the wait overlay and reloads
 * the message list only when the request succeeds.
 */
using UnityEngine;

public class ConfirmMessageControl : DCAnimateClose {
	
	public UITexture userPicture;
	public UILabel levelLabel;
	public UILabel descLabel;
	public UILabel nameLable;
	public UILabel messageLabel;
	
	
	PostListData postInfo;
	string message;
	
	public override void Startup (object arg) {
		postInfo = arg as PostListData;
		base.Startup();
		
		// A cached picture is shown immediately; otherwise it is downloaded from postPicture and
		// set in the callback.
		Texture tex = UserInfoCache.GetUserPicture( postInfo.targetUser );
		if ( tex == null ) {
			ServerControl.Instance.LoadImageCoroutine(postInfo.postPicture, postInfo.targetUser,
			delegate( Texture tex2 ){	
				userPicture.mainTexture = tex2;
			});
		} else {
			userPicture.mainTexture = tex;
		}

		levelLabel.text = postInfo.level.ToString();
		// The description is a fixed localized string, while the post body goes to messageLabel.
		descLabel.text = Localization.Get("1000163");
		messageLabel.text = postInfo.message;
		nameLable.text = postInfo.fromName;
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
	
	public void ButtonActDelete () {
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
