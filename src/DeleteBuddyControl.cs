/*
 * Confirmation dialog for removing a buddy, filled directly from the UserInfo passed to Startup
 * with no server fetch. Yes sends RequestModifyBuddy with 2 as its second argument behind the wait
 * overlay, and on success the friend list drops that user by ID.
 */
using UnityEngine;

public class DeleteBuddyControl : DCAnimateClose {
	
	public UITexture userPicture;
	public UILabel levelLabel;
	public UILabel descLabel;
	public UILabel nameLabel;
	public UILabel chipLabel;
	public UILabel buddyLabel;
	public UILabel gradeLabel;
	public UILabel rankLabel;
	
	UserInfo uInfo;
	
	public override void Startup (object arg) {
		uInfo = arg as UserInfo;
		base.Startup();
		
		// A cached picture is used at once; on a miss it is loaded from userPicUrl and assigned
		// when ready.
		Texture tex = UserInfoCache.GetUserPicture( uInfo.userID );
		if ( tex == null ) {
			ServerControl.Instance.LoadImageCoroutine(uInfo.userPicUrl, uInfo.userID,
			delegate( Texture tex2 ){	
				userPicture.mainTexture = tex2;
			});
		} else {
			userPicture.mainTexture = tex;
		}
		
		levelLabel.text = uInfo.userLevel.ToString();
		descLabel.text = string.Format(Localization.Get("1000300"), uInfo.userName );
		nameLabel.text = uInfo.userName;
		
		// Chips use N0 grouping; for example, 2500000 shows as "2,500,000" under an English
		// culture.
		chipLabel.text = string.Format("{0} : {1}", Localization.Get("1000153"), uInfo.userChips.ToString("N0"));
		buddyLabel.text = string.Format("{0} : {1}", Localization.Get("1000154"), uInfo.userBuddyCount);
		gradeLabel.text = string.Format("{0} : {1}", Localization.Get("1000014"), uInfo.GetGradeString());
		rankLabel.text = string.Format("{0} : {1}", Localization.Get("1000187"), uInfo.rank_all);
	}

	public void ButtonActYes () {
		GameObjectProvider.Instance.StartupObject("waitMessage",null);
		ServerControl.Instance.RequestModifyBuddy(uInfo.userID, 2, delegate(bool success){
			GameObjectProvider.Instance.QuitObject("waitMessage");
			
			if(success){
				FriendListControl script = GameObjectProvider.Instance.GetObject("friendList").GetComponent<FriendListControl>();
				script.DeleteBuddy(uInfo.userID);
			}
		});
	}
	

}
