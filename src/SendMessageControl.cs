/*
 * Message dialog for another user. Startup reads a UserInfo and shows the user's picture, level
 * and a localized prompt. ButtonActYes posts the typed text to that user behind a wait message and
 * destroys the dialog when the reply arrives, whatever its result.
 */
using UnityEngine;
using Baccarat;

public class SendMessageControl : DCAnimateClose {
	public UITexture userPicture;
	public UILabel levelLabel;
	public UILabel descLabel;
	public UIInput messageInput;
	
	UserInfo uInfo;
	string message;

	public override void Startup(object arg) {
		uInfo = arg as UserInfo;

		base.Startup();
		
		Texture tex = UserInfoCache.GetUserPicture(uInfo.userID);
		if (tex == null) {
			ServerControl.Instance.LoadImageCoroutine(uInfo.userPicUrl, uInfo.userID, (texTemp) => {
				userPicture.mainTexture = texTemp;
			});
		}
		else {
			userPicture.mainTexture = tex;
		}
		
		levelLabel.text = uInfo.userLevel.ToString();
		descLabel.text = string.Format(Localization.Get("1000194"), uInfo.userName);
	}
	
	public void ButtonActYes() {
		// Empty input sends nothing and leaves the dialog open.
		if (string.IsNullOrEmpty(messageInput.value)) {
			return;
		}
		
		GameObjectProvider.Instance.StartupObject("waitMessage");
		ServerControl.Instance.SendPostMessage(uInfo.userID, messageInput.value, (success) => {
			GameObjectProvider.Instance.QuitObject("waitMessage");
			GameObjectProvider.Instance.KillObject(gameObject);
		});
	}
}
