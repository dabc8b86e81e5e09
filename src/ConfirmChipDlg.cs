/*
 * Shows a received chip post with the sender's picture, level, name and a localized description,
 * all taken from the PostListData passed to Startup.
 */
using UnityEngine;

public class ConfirmChipDlg : DCObject {
	
	public UITexture userPicture;
	public UILabel levelLabel;
	public UILabel descLabel;
	public UILabel nameLabel;
	
	
	PostListData postInfo;
	
	
	public override void Startup (object arg) {
		postInfo = arg as PostListData;
		base.Startup();
		
		// On a cache miss, the picture is fetched from postPicture and assigned when the callback
		// runs.
		Texture tex = UserInfoCache.GetUserPicture(postInfo.targetUser);
		if(tex == null){
			ServerControl.Instance.LoadImageCoroutine(postInfo.postPicture, postInfo.targetUser,
			delegate( Texture resultTexture ){	
				userPicture.mainTexture = resultTexture;
			});	
		}else{
			userPicture.mainTexture = tex;
		}
		
		levelLabel.text = postInfo.level.ToString();
		descLabel.text = string.Format(Localization.Get("1000148"),postInfo.fromName);
		nameLabel.text = postInfo.fromName;
	}

	public void ButtonActYes () {
	}

}
