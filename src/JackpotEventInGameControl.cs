/*
 * Shows the jackpot popup during play: the winning four-card hand, the reward and up to five
 * winners' pictures and levels. DataUpdate resets the values and requests the jackpot amount;
 * DataReceive builds the card text and reward, then UpdatePage writes the labels, fills the winner
 * slots from ServerControl's result data and repositions the grid.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class JackpotEventInGameControl : DCAnimateClose {
	public UILabel jackpotCardsLabel;
	public UILabel jackpotRewardLabel;
	public UILabel[] userLevLabel;
	public GameObject jackpotChipStartPoint;
	public GameObject jackpotParticle;
	long jackpotAmount;
	string jackpotCards;

	public UITexture[] userPic;
	public UIGrid grid;

	void OnEnable(){
		DataUpdate();	

	}

	public void DataUpdate(){

		// The particle effect is hidden while either profile window is open.
		if(GameObjectProvider.Instance.GetObject("myProfile").activeSelf || GameObjectProvider.Instance.GetObject("userProfile").activeSelf)
		{
			jackpotParticle.SetActive(false);
		}else{
			jackpotParticle.SetActive(true);
		}
		jackpotAmount = 0;
		// The reset is needed because DataReceive appends each card's text to this string.
		jackpotCards = string.Empty;
		GameObjectProvider.Instance.StartupObject("waitMessage");
		ServerControl.Instance.GetJackpotAmount(DataReceive);
	}

	void DataReceive(ResultData data){
		GameObjectProvider.Instance.QuitObject("waitMessage");

		if (data == null){
			return;
		}

		string[] cards = data.jackpotCards.Split(' ');

		// With fewer than four space-separated cards the reply is dropped and the labels keep
		// their old text.
		if(cards.Length < 4)
		{
			return ;
		}

		for (int iii = 0; iii < 4 ; iii++){
			CardData cardData = new CardData(cards[iii]);
			jackpotCards += cardData.ToLableString();
		}

		jackpotAmount = data.jackpotEventChip;

		UpdatePage();
	}

	void UpdatePage(){
	
		DCUtility.SoundPop("Jackpot");

		jackpotCardsLabel.text = jackpotCards;

		jackpotRewardLabel.text = jackpotAmount.ToString("N0");

		// Winner slots come from ServerControl.Instance.resultData rather than the data passed to
		// DataReceive; a slot with an empty ID is hidden.
		for(int iii = 0 ; iii < 5 ; iii++)
		{
			if(String.IsNullOrEmpty(ServerControl.Instance.resultData.jackpotID[iii]))
			{
				userPic[iii].gameObject.SetActive(false);
				continue;
			}

			userLevLabel[iii].text = ServerControl.Instance.resultData.jackpotLev[iii].ToString();

			userPic[iii].gameObject.SetActive(true);

			var tex = UserInfoCache.GetUserPicture(ServerControl.Instance.resultData.jackpotID[iii]);
			if (tex == null){
				// A per-iteration copy, since the for variable is shared across iterations and
				// would be 5 by the time the callback runs.
				int picIndex = iii;
				ServerControl.Instance.LoadImageCoroutine(ServerControl.Instance.resultData.jackpotURL[iii], ServerControl.Instance.resultData.jackpotID[iii], (Texture loadedTex)=>{
					
					userPic[picIndex].mainTexture = loadedTex;
				});
			}else{
				userPic[iii].mainTexture = tex;
			}
		}

		grid.enabled = true;
		grid.Reposition();

	}

	IEnumerator JackpotEventProcess(){

		TableListData tableData = ServerControl.Instance.selectedTable;

		yield return new WaitForSeconds(1);

		for(int iii = 0 ; iii < tableData.userList.Length ; iii++)
		{
			if(tableData.userList[iii] == null || String.IsNullOrEmpty(tableData.userList[iii].userID))
			{
			}
		}
	}

}
