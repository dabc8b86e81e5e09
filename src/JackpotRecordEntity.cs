using UnityEngine;
using System;

public class JackpotRecordEntity : MonoBehaviour {
	
	public UITexture userPicture;
	public UILabel jackpotRewardLabel;
	public UILabel userName;
	public UILabel userLevLabel;
	public UILabel dateLabel;
	public UILabel cardLabel;

	[HideInInspector]
	public JackpotRecordData jackpotRecordData;

	public void InitEntity(JackpotRecordData data)
	{
		jackpotRecordData = data;
		if(jackpotRecordData == null) {
			this.gameObject.SetActive(false);
			return;
		}
		else
		{
			this.gameObject.SetActive(true);
			
			userName.text = String.IsNullOrEmpty(jackpotRecordData.userName) == true ? string.Empty : data.userName;
			userLevLabel.text = data.userLevel.ToString();

			jackpotRewardLabel.text = jackpotRecordData.jackpotReward.ToString("N0");
			dateLabel.text = jackpotRecordData.jackpotDate;

			string jackpotCardData = string.Empty;
			
			string[] cards = jackpotRecordData.jackpotCards.Split(' ');
			
			for (int iii = 0; iii < 4 && cards.Length >= 4; iii++){
				CardData cardData = new CardData(cards[iii]);
				jackpotCardData += cardData.ToLableString();
			}

			cardLabel.text = jackpotCardData;

			var tex = UserInfoCache.GetUserPicture(jackpotRecordData.userID);
			if (tex == null){
				ServerControl.Instance.LoadImageCoroutine(jackpotRecordData.userPicUrl, jackpotRecordData.userID, (Texture loadedTex)=>{
					
					userPicture.mainTexture = loadedTex;
				});
			}else{
				userPicture.mainTexture = tex;
			}
		}

	}
	
	public void ButtonActProfile(){
		DCUtility.SoundPop("WindowOpen");

		if(jackpotRecordData.userID == ServerControl.Instance.playerInfo.userID)
		{
			GameObjectProvider.Instance.StartupObject("myProfile");
		}
		else
		{
			GameObjectProvider.Instance.StartupObject("userProfile",jackpotRecordData.userID);
		}
	}
}
