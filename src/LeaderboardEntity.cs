/*
 * Displays one leaderboard row (grade-colored slot, name, ordinal rank, chips, level, medal text
 * and picture) for the UserInfo given to SetProfile, and opens the matching profile when the row's
 * button is clicked.
 */
using UnityEngine;
using System;

public class LeaderboardEntity : MonoBehaviour {
	UserInfo userInfo;

	public UITexture userPicture;
	public UILabel userName;
	public UILabel userRank;
	public UILabel userChips;
	public UILabel userLevel;
	public UILabel userMedal;

	public UISprite slotSprite;

	/// <summary>
	/// Maps rank type 0, 1 and 2 to the all-time, weekly and daily rank; any other value gives 0.
	/// </summary>
	int GetRank(int rankType){
		switch(rankType){
		case 0:
			return userInfo.rank_all;
		case 1:
			return userInfo.rank_week;
		case 2:
			return userInfo.rank_today;
		}
		return 0;
	}

	void UpdateInviteProfile(int rankType){
		if (userInfo == null){
			this.gameObject.SetActive(false);
		}else{
			
			if(slotSprite != null)
			{
				slotSprite.color = ServerControl.Instance.GetGradeColor(userInfo.userGrade);
			}


			userName.text = String.IsNullOrEmpty(userInfo.userName) == true ? string.Empty : userInfo.userName;
			userRank.text = DCUtility.NumberToOrder(userInfo.userRank);
			userChips.text = userInfo.userChips.ToString("N0");
			userLevel.text = userInfo.userLevel.ToString();
			// Ranks below 4 get their own medal name, e.g. rank 2 gives medal2, while 4 and above
			// share medal4.
			if(userInfo.userRank < 4){
				userMedal.text = "medal" + userInfo.userRank;
			}else{
				userMedal.text = "medal4";
			}

			var tex = UserInfoCache.GetUserPicture(userInfo.userID);
			if (tex == null){
				ServerControl.Instance.LoadImageAIDCoroutine(userInfo.userPicUrl, userInfo.userID, (Texture loadedTex, string uID)=>{

					// userInfo is read when the load finishes, so if SetProfile has since given
					// this row another user, the default picture is shown instead of the wrong
					// one.
					if(string.Equals(uID,userInfo.userID)) {
						userPicture.mainTexture = loadedTex;
					}else{
						userPicture.mainTexture = Resources.Load("userPic-default",typeof(Texture)) as Texture;
					}
				});
			}else{
				userPicture.mainTexture = tex;
			}
		}
	}

	public void SetProfile(UserInfo arg,int rankType){
		this.gameObject.SetActive(true);
		userInfo = arg;
		UpdateInviteProfile(rankType);
	}

	public void HideProfile(){
		this.gameObject.SetActive(false);
	}


	void OnEnable()
	{
		UIButton btn = this.gameObject.GetComponent<UIButton>();
		EventDelegate eventDel = new EventDelegate(this,"buttonAct_event");
		// Checked before adding so re-enabling the row does not register the click handler twice.
		if(btn.onClick == null || !btn.onClick.Contains(eventDel))
		{
			btn.onClick.Add(eventDel);
		}

	}

	public void buttonAct_event(){
		DCUtility.SoundPop("WindowOpen");

		Debug.Log("friend profile " + userInfo.userID);
		if(userInfo.userID == ServerControl.Instance.playerInfo.userID)
		{
			GameObjectProvider.Instance.StartupObject("myProfile");
		}
		else
		{
			GameObjectProvider.Instance.StartupObject("userProfile",userInfo.userID);
		}
	}
}
