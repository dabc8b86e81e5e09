/*
 * One entry in an invite list. SetProfile shows the entry and fills its name and picture, loading
 * the picture when it isn't cached, and hides the entry when the data is null. HideProfile
 * restores the default picture and hides it. Tapping the entry plays a sound and asks the master
 * manager to invite that friend by ID and name.
 */
using UnityEngine;

public class InviteEntitiy : MonoBehaviour {

	private InviteListData inviteData;
	
	public UITexture userPicture;
	public UILabel userName;
	
	void OnEnable(){
		UIButton btn = gameObject.GetComponent<UIButton>();
        EventDelegate _event = new EventDelegate(this, "buttonAct_event");
        // OnEnable runs on every activation, so the click handler is added only when onClick holds
        // no equal delegate.
        if (btn.onClick == null || !btn.onClick.Contains(_event))
        {            
            btn.onClick.Add(_event);
        }
	}
	
	void UpdateInviteProfile() {
		if(inviteData == null) {
			gameObject.SetActive(false);
			return;

		} else {
			userName.text = string.IsNullOrEmpty(inviteData.userName) ? string.Empty : inviteData.userName;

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
	}
	
	public void SetProfile(InviteListData arg) {
		gameObject.SetActive(true);
		inviteData = arg;
		UpdateInviteProfile();
	}
	
	public void HideProfile() {
		userPicture.mainTexture = Resources.Load("userPic-default", typeof(Texture)) as Texture;;
		userName.text = string.Empty;
		gameObject.SetActive(false);
	}
	
	public void buttonAct_event() {
		DCUtility.SoundPop("WindowOpen");		
		ServerControl.Instance.masterManager.RequestInviteFriend(inviteData.facebookID, inviteData.userName);
	}
}
