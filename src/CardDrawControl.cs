/*
 * Runs the card table for a round between a player hand and a banker hand. CardInit resets the
 * table and asks ServerControl for the card list, and CardRecieve stores that list. Cards are
 * spawned as CardObject children, tweened from a start point into six slots and flipped open. The
 * public steps CardDraw, CardDraw2, CardFlip, CardFlip2, CardFlipFive and CardFlipSix each start a
 * timed coroutine and must run in that order, because later steps read cards that earlier steps
 * placed. CheckPair and CheckWinner pass results to CardResultControl, and CardToDiscard sweeps
 * the cards away and deactivates this object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CardDrawControl : MonoBehaviour {

	public GameObject cardStartPoint;
	public GameObject cardDiscardPoint;

	public GameObject playerPoint;
	public GameObject bankerPoint;	
	
	public GameObject[] naturalEffect;
	public UILabel playerScoreLabel;
	public UILabel bankerScoreLabel;
	public GameObject[] cardPoint;
	public iTween.EaseType easeType;
	
	/// <summary>
	/// Dealt cards by slot. Even indices 0, 2 and 4 belong to the player and odd indices 1, 3 and 5
	/// to the banker, and the index also picks the cardPoint target. Entries are overwritten on
	/// each deal, and ClearAllCard does not reset them.
	/// </summary>
	private CardObject[] cardObjects = new CardObject[6];
	
	/// <summary>
	/// Set by CardRecieve when a list arrives and reset by BufferedCardClear, which leaves cardData
	/// itself in place. ProgressCardDrawAll polls this flag before it deals.
	/// </summary>
	private bool cardIsBuffered;
	
	private List<CardData> cardData;
	private int playerScore = 0;
	private int bankerScore = 0;

	private int winner = 0;
	private bool isPlayerPair = false;
	private bool isBankerPair = false;

	void OnEnable()
	{		
		StartDraw();
	}
	
	void OnDisable()
	{
		// This also runs when ProcessCardToDiscard deactivates the object, and it ends any deal or
		// flip coroutine that is still waiting.
		StopAllCoroutines();	
	}
	
	
	/// <summary>
	/// The card snaps to the start point first, so the 0.2 second path, rotation and scale tweens
	/// all begin there. Rotation is applied to rotAnchor and scale to the label, not to the card
	/// root.
	/// </summary>
	void CardEnterTable(CardObject card, int position)
	{		
		card.transform.position = cardStartPoint.transform.position;
		card.rotAnchor.transform.rotation = cardStartPoint.transform.rotation;
		card.cardLabel.transform.localScale = cardStartPoint.transform.localScale;
		
		iTween.MoveTo(card.gameObject,iTween.Hash("movetopath",false,"path",new Vector3[]{cardStartPoint.transform.position,cardPoint[position].transform.position},"time",0.2f,"easetype",easeType));
		iTween.RotateTo(card.rotAnchor,iTween.Hash("rotation",cardPoint[position].transform.eulerAngles,"time",0.2f,"easetype",easeType));
		iTween.ScaleTo(card.cardLabel.gameObject,iTween.Hash("islocal",true,"scale",cardPoint[position].transform.localScale,"time",0.2f,"easetype",easeType));		
	}

	void CardEnterTableNoAni(CardObject card, int position)
	{		
		card.transform.position = cardPoint[position].transform.position;
		card.rotAnchor.transform.rotation = cardPoint[position].transform.rotation;
		card.cardLabel.transform.localScale = cardPoint[position].transform.localScale;
	}
	
	void CardRecieve(List<CardData> data)
	{
		cardIsBuffered = true;		
		cardData = data;
	}
	
	void BufferedCardClear()
	{
		cardIsBuffered = false;
	}
	
	/// <summary>
	/// Spawns the card for slot num, or returns null when no list is stored or num is past the end
	/// of the list. Callers pass the result straight on, so they rely on the list holding that
	/// index; for example, with a four-card list, slot 4 returns null. cardReveal is the scoring
	/// callback that the card invokes when it is revealed.
	/// </summary>
	CardObject GetCardFromCardBuffer(int num, Action<CardData> cardReveal, int renderOrder = 0, bool setFront = false)
	{
		if(cardData == null || num >= cardData.Count)
		{
			return null;
		}
		
		else
		{
			CardObject card = GameObjectProvider.Instance.InstancePrefabNGUI("cardObject", null, null, this.gameObject).GetComponent<CardObject>();
			card.InitCard(cardData[num], cardReveal, renderOrder, setFront);
		
			return card;
		}
	}
	

	/// <summary>
	/// Plays a whole round in one coroutine: reset, wait for the list, deal four cards, open the
	/// player's two and then the banker's two, then deal and open both third cards.
	/// </summary>
	IEnumerator ProgressCardDrawAll()
	{
		BufferedCardClear();
		ClearAllCard();
		
		playerPoint.SetActive(false);		
		bankerPoint.SetActive(false);
		
		playerScore = bankerScore = 0;
		playerScoreLabel.text = bankerScoreLabel.text = "0";
		
		yield return new WaitForSeconds(0.5f);

		// Polls once per frame until CardRecieve runs after the reset above, so the dealt cards
		// come from a list stored after that reset.
		while(!cardIsBuffered)
		{
			yield return null;
		}

		CardEnterTable(cardObjects[0] = GetCardFromCardBuffer(0,PlayerCardReveal,4010), 0);
		yield return new WaitForSeconds(0.3f);
		CardEnterTable(cardObjects[1] = GetCardFromCardBuffer(1,BankerCardReveal,4020), 1);
		yield return new WaitForSeconds(0.3f);
		CardEnterTable(cardObjects[2] = GetCardFromCardBuffer(2,PlayerCardReveal,4020), 2);
		yield return new WaitForSeconds(0.3f);		
		CardEnterTable(cardObjects[3] = GetCardFromCardBuffer(3,BankerCardReveal,4010), 3);		
		yield return new WaitForSeconds(1f);
		

		playerPoint.SetActive(true);		
		bankerPoint.SetActive(true);


		cardObjects[2].FlipOpen(0);
		yield return new WaitForSeconds(0.5f);
		cardObjects[0].FlipOpen(1);
		yield return new WaitForSeconds(1.5f);

		cardObjects[1].FlipOpen(0);
		yield return new WaitForSeconds(0.5f);
		cardObjects[3].FlipOpen(2);
		yield return new WaitForSeconds(1.5f);
		

		CardEnterTable(cardObjects[4] = GetCardFromCardBuffer(4,PlayerCardReveal,4030), 4);
		yield return new WaitForSeconds(0.3f);
		cardObjects[4].FlipOpen(3);
		yield return new WaitForSeconds(2f);
		
		
		CardEnterTable(cardObjects[5] = GetCardFromCardBuffer(5,BankerCardReveal,4030), 5);			
		yield return new WaitForSeconds(0.3f);
		cardObjects[5].FlipOpen(4);			
	}


	/// <summary>
	/// Places the first four cards face up with no animation, so their reveal callbacks fill in
	/// both scores at once. Only the third cards are animated, and CheckWinner runs at the end.
	/// </summary>
	IEnumerator ProgressCardDrawLevel2()
	{
		BufferedCardClear();
		ClearAllCard();
		
		playerPoint.SetActive(false);		
		bankerPoint.SetActive(false);
		
		playerScore = bankerScore = 0;
		playerScoreLabel.text = bankerScoreLabel.text = "0";

		playerPoint.SetActive(true);		
		bankerPoint.SetActive(true);
	
		CardEnterTableNoAni(cardObjects[0] = GetCardFromCardBuffer(0,PlayerCardReveal,4010), 0);
		CardEnterTableNoAni(cardObjects[1] = GetCardFromCardBuffer(1,BankerCardReveal,4020), 1);
		CardEnterTableNoAni(cardObjects[2] = GetCardFromCardBuffer(2,PlayerCardReveal,4020), 2);
		CardEnterTableNoAni(cardObjects[3] = GetCardFromCardBuffer(3,BankerCardReveal,4010), 3);
		
		cardObjects[2].FlipOpenNoAni();
		cardObjects[0].FlipOpenNoAni();		
		cardObjects[1].FlipOpenNoAni();
		cardObjects[3].FlipOpenNoAni();

		// Adds 1.5 seconds only when CheckPair found a pair; otherwise the third card follows at
		// once.
		if(CheckPair())
		{
			yield return new WaitForSeconds(1.5f);
		}		

		CardEnterTable(cardObjects[4] = GetCardFromCardBuffer(4,PlayerCardReveal,4030), 4);
		yield return new WaitForSeconds(0.3f);
		cardObjects[4].FlipOpen(3);
		yield return new WaitForSeconds(2f);
		
		
		CardEnterTable(cardObjects[5] = GetCardFromCardBuffer(5,BankerCardReveal,4030), 5);			
		yield return new WaitForSeconds(0.3f);
		cardObjects[5].FlipOpen(4);	
		yield return new WaitForSeconds(2f);

		CheckWinner();
	}

	
	/// <summary>
	/// Rebuilds the table for a stage of the round without replaying it, and each threshold adds
	/// one step. Level 2 places cards 0 and 1, level 3 places cards 2 and 3, level 4 opens the
	/// player's cards, level 5 opens the banker's, level 8 adds the player's third card and level 9
	/// adds the banker's. For example, level 5 gives four face-up cards with both scores shown. The
	/// cards are read from cardData, which the request in CardInit replaces only when its callback
	/// runs.
	/// </summary>
	public void EntryGame(int level)
	{
		CardInit();

		if (level > 1) 
		{
			CardEnterTableNoAni(cardObjects[0] = GetCardFromCardBuffer(0,PlayerCardReveal,4010), 0);
			CardEnterTableNoAni(cardObjects[1] = GetCardFromCardBuffer(1,BankerCardReveal,4020), 1);
		}
		if (level > 2)
		{
			CardEnterTableNoAni(cardObjects[2] = GetCardFromCardBuffer(2,PlayerCardReveal,4020), 2);
			CardEnterTableNoAni(cardObjects[3] = GetCardFromCardBuffer(3,BankerCardReveal,4010), 3);
		}
		if (level > 3)
		{
			playerPoint.SetActive(true);		
			bankerPoint.SetActive(true);
			cardObjects[2].FlipOpenNoAni();
			cardObjects[0].FlipOpenNoAni();	
		}
		if (level > 4)
		{
			
			cardObjects[1].FlipOpenNoAni();
			cardObjects[3].FlipOpenNoAni();
		}
		if (level > 7)
		{
			CardEnterTable(cardObjects[4] = GetCardFromCardBuffer(4,PlayerCardReveal,4030), 4);				
			cardObjects[4].FlipOpenNoAni();	
		}
		if (level > 8)
		{
			CardEnterTable(cardObjects[5] = GetCardFromCardBuffer(5,BankerCardReveal,4030), 5);	
			cardObjects[5].FlipOpenNoAni();	
		}

		
	}

	/// <summary>
	/// Destroys the cards on screen, hides the point and natural markers, shows both scores as 0
	/// and starts a new card request.
	/// </summary>
	public void CardInit()
	{
		BufferedCardClear();
		ClearAllCard();
		
		playerPoint.SetActive(false);		
		bankerPoint.SetActive(false);

		naturalEffect[0].SetActive(false);		
		naturalEffect[1].SetActive(false);

		playerScore = bankerScore = 0;
		playerScoreLabel.text = bankerScoreLabel.text = "0";

		ServerControl.Instance.GetCardData(CardRecieve);
	}

	public void CardDraw()
	{
		CardInit();
		// The coroutine is started by its method name, so renaming the method breaks this call
		// without a compile error.
		StartCoroutine("ProgressCardDraw");
	}

	IEnumerator ProgressCardDraw()
	{
		yield return new WaitForSeconds(2f);

		DCUtility.SoundPop("PlayerCardVox");
		CardEnterTable(cardObjects[0] = GetCardFromCardBuffer(0,PlayerCardReveal,4010), 0);

		yield return new WaitForSeconds(1.5f);

		DCUtility.SoundPop("BankerCardVox");
		CardEnterTable(cardObjects[1] = GetCardFromCardBuffer(1,BankerCardReveal,4020), 1);	
	}

	public void CardDraw2()
	{
		StartCoroutine("ProgressCardDraw2");
	}

	IEnumerator ProgressCardDraw2()
	{
		DCUtility.SoundPop("PlayerCardVox");
		CardEnterTable(cardObjects[2] = GetCardFromCardBuffer(2,PlayerCardReveal,4020), 2);

		yield return new WaitForSeconds(1.5f);

		DCUtility.SoundPop("BankerCardVox");
		CardEnterTable(cardObjects[3] = GetCardFromCardBuffer(3,BankerCardReveal,4010), 3);
	}

	public void CardFlip()
	{
		StartCoroutine("ProgressCardFlip");
	}

	/// <summary>
	/// Opens the player's cards, slot 2 and then slot 0, and announces slot 2's value followed by
	/// the two-card total.
	/// </summary>
	IEnumerator ProgressCardFlip()
	{
		playerPoint.SetActive(true);		
		bankerPoint.SetActive(true);

		cardObjects[2].FlipOpen(0);
		yield return new WaitForSeconds(0.5f);
		DCUtility.SoundPop(cardObjects[2].GetCardNumber());
		
		yield return new WaitForSeconds(1.5f);
		
		cardObjects[0].FlipOpen(1);
		DCUtility.SoundPop("PlayerHandsVox");
		yield return new WaitForSeconds(1.2f);
		// Example: 7 and 6 give 13 % 10 = 3. Type 0 selects the player's natural effect.
		VoxFromNumber(SumCardNumber(cardObjects[2].GetCardNumber(),cardObjects[0].GetCardNumber()),0);
	}
	
	public void CardFlip2()
	{
		StartCoroutine("ProgressCardFlip2");
	}
	
	IEnumerator ProgressCardFlip2()
	{
		cardObjects[1].FlipOpen(0);
		yield return new WaitForSeconds(0.5f);
		DCUtility.SoundPop(cardObjects[1].GetCardNumber());
		
		yield return new WaitForSeconds(1.5f);
		
		cardObjects[3].FlipOpen(2);	
		DCUtility.SoundPop("BankerHandsVox");
		yield return new WaitForSeconds(1.2f);
		VoxFromNumber(SumCardNumber(cardObjects[1].GetCardNumber(),cardObjects[3].GetCardNumber()),1);
	}
	
	/// <summary>
	/// A hand value is the sum modulo 10; for example, 9 + 8 = 17 gives 7. The inputs come from
	/// GetCardNumber, where 10 and above already count as 0.
	/// </summary>
	int SumCardNumber(int num1, int num2)
	{
		return (num1+num2) % 10;
	}
	
	int SumCardNumber(int num1, int num2, int num3)
	{
		return (num1+num2+num3) % 10;
	}
	
	private void VoxFromNumber(int num,int type)
	{
		VoxFromNumber(num.ToString(),type);	
	}
	
	/// <summary>
	/// Totals of 9 and 8 play their natural call and show naturalEffect[type], where 0 is the
	/// player and 1 the banker. Totals of 7 and 6 play stand calls, and any other total uses the
	/// digit itself as the sound name.
	/// </summary>
	private void VoxFromNumber(string number,int type)
	{
		if(number == "9")
		{
			DCUtility.SoundPop("NaturalNineVox");
			naturalEffect[type].SetActive(true);
		}
			
		else if(number == "8")
		{
			DCUtility.SoundPop("NaturalEightVox");
			naturalEffect[type].SetActive(true);
		}
			
		else if(number == "7")
			DCUtility.SoundPop("StandSevenVox");
		else if(number == "6")
			DCUtility.SoundPop("StandSixVox");
		
		else
			DCUtility.SoundPop(number);
			
	}
	
	public void CardFlipFive()
	{
		StartCoroutine("ProgressCardFlipFive");
	}

	IEnumerator ProgressCardFlipFive()
	{
		DCUtility.SoundPop("OneMorePlayerVox");
		
		yield return new WaitForSeconds(1.5f);
		
		CardEnterTable(cardObjects[4] = GetCardFromCardBuffer(4,PlayerCardReveal,4030), 4);
		yield return new WaitForSeconds(0.3f);
		
		cardObjects[4].FlipOpen(3);
		yield return new WaitForSeconds(1.2f);
		
		DCUtility.SoundPop(SumCardNumber(cardObjects[2].GetCardNumber(),cardObjects[0].GetCardNumber(),cardObjects[4].GetCardNumber()));
	}
	
	public void CardFlipSix()
	{
		StartCoroutine("ProgressCardFlipSix");
	}
	
	IEnumerator ProgressCardFlipSix()
	{
		DCUtility.SoundPop("OneMoreBankerVox");
		
		yield return new WaitForSeconds(1.5f);
		
		CardEnterTable(cardObjects[5] = GetCardFromCardBuffer(5,BankerCardReveal,4030), 5);			
		yield return new WaitForSeconds(0.3f);
		
		cardObjects[5].FlipOpen(4);	
		yield return new WaitForSeconds(1.2f);
		
		DCUtility.SoundPop(SumCardNumber(cardObjects[1].GetCardNumber(),cardObjects[3].GetCardNumber(),cardObjects[5].GetCardNumber()));
	}
	
	
	/// <summary>
	/// Online, the pair flags and pair sounds come from the server result. Offline, the flags are
	/// computed from the first two cards of each hand. Each pair shows a marker through
	/// CardResultControl, and the method returns true if either hand has a pair.
	/// </summary>
	public bool CheckPair()
	{
		if (GameControl.Instance.isConnectServer)
		{
			isPlayerPair = ServerControl.Instance.resultData.playerPair;
			isBankerPair = ServerControl.Instance.resultData.bankerPair;

			if (isPlayerPair)
			{
				DCUtility.SoundPop("PlayerPairVox");
				CardResultControl cardResult = GameObjectProvider.Instance.GetObject("cardResult").GetComponent<CardResultControl>();
				cardResult.ShowPair(true);
			}
			if (isBankerPair)
			{
				DCUtility.SoundPop("BankerPairVox");
				CardResultControl cardResult = GameObjectProvider.Instance.GetObject("cardResult").GetComponent<CardResultControl>();
				cardResult.ShowPair(false);
			}

		}
		else
		{
			isPlayerPair = false;
			isBankerPair = false;

			// Raw numbers are compared, so a 10 and a 13 both score 0 but do not form a pair.
			if (cardObjects[2].GetRealCardNumber() == cardObjects[0].GetRealCardNumber() )
			{
				isPlayerPair = true;
				CardResultControl cardResult = GameObjectProvider.Instance.GetObject("cardResult").GetComponent<CardResultControl>();
				cardResult.ShowPair(true);
			}

			if (cardObjects[1].GetRealCardNumber() == cardObjects[3].GetRealCardNumber())
			{
				isBankerPair = true;
				CardResultControl cardResult = GameObjectProvider.Instance.GetObject("cardResult").GetComponent<CardResultControl>();
				cardResult.ShowPair(false);
			}
		}


		return (isPlayerPair || isBankerPair) ? true : false;
	}

	/// <summary>
	/// Online, the server's win type is used and a call-out plays; any value other than 1 or 2
	/// plays the tie call. Offline, the three-card totals are compared and no sound plays.
	/// </summary>
	public void CheckWinner()
	{
		
		if (GameControl.Instance.isConnectServer)
		{
			winner = ServerControl.Instance.resultData.winType;
			switch (winner)
			{
			case 1:
				DCUtility.SoundPop("PlayerWinVox");
				break;
			case 2:
				DCUtility.SoundPop("BankerWinVox");
				break;
			default:
				DCUtility.SoundPop("TieHandVox");
				break;
			}
			
		}
		else
		{
			// Empty third-card slots get new CardObject instances so that the sums below can read
			// all three slots.
			if(cardObjects[4] == null)
				cardObjects[4] = new CardObject();
			if(cardObjects[5] == null)
				cardObjects[5] = new CardObject();

			// These locals shadow the running score fields, which stay unchanged. Example: player
			// 4, 3, 0 gives 7 and banker 6, 9, 2 gives 17 % 10 = 7, so winner is 0.
			int playerScore	= (cardObjects[0].GetCardNumber() + cardObjects[2].GetCardNumber() + cardObjects[4].GetCardNumber()) % 10;
			int bankerScore	= (cardObjects[1].GetCardNumber() + cardObjects[3].GetCardNumber() + cardObjects[5].GetCardNumber()) % 10;
			if(playerScore > bankerScore)
				winner = 1;
			else if(playerScore < bankerScore)
				winner = 2;
			else
				winner = 0;
			
		}

		CardResultControl cardResultControl = GameObjectProvider.Instance.GetObject("cardResult").GetComponent<CardResultControl>();
		cardResultControl.ShowWinner(winner);
		
	}

	public int GetWinner()
	{
		return winner;
	}

	public bool GetPlayerPair()
	{
		return isPlayerPair;
	}
	
	public bool GetBankerPair()
	{
		return isBankerPair;
	}

	
	/// <summary>
	/// Reveal callback for player cards. It adds the card's scoring value, with 10 and above
	/// counting as 0, and keeps the total modulo 10. Example: 7 then 5 gives 12, which becomes 2,
	/// and a following 13 adds 0, leaving 2. BankerCardReveal applies the same rule to the banker.
	/// </summary>
	private void PlayerCardReveal(CardData data)
	{
		int score;
		score = data.cardNumber >= 10 ? 0 : data.cardNumber;

		playerScore += score;
		playerScore %= 10;
		playerScoreLabel.text = playerScore.ToString();
	}	
	
	private void BankerCardReveal(CardData data)
	{
		int score;
		score = data.cardNumber >= 10 ? 0 : data.cardNumber;

		bankerScore += score;
		bankerScore %= 10;
		bankerScoreLabel.text = bankerScore.ToString();
	}
	
	/// <summary>
	/// Destroy takes effect at the end of the frame, so the children remain until then.
	/// </summary>
	void ClearAllCard()
	{
		foreach(Transform child in transform)
		{
			if(child.GetComponent<CardObject>() != null)
				Destroy(child.gameObject);
		}
	}
	
	public void StartDraw()
	{
	}	
	
	public void CardToDiscard()
	{
		Debug.Log("ProcessCardToDiscard");
		StartCoroutine("ProcessCardToDiscard");
	}
	
	/// <summary>
	/// Sends each dealt card to the discard point 0.1 seconds apart, waits 0.5 seconds and then
	/// deactivates the object. With six cards this takes 0.6 + 0.5 = 1.1 seconds.
	/// </summary>
	IEnumerator ProcessCardToDiscard()
	{
		playerPoint.SetActive(false);		
		bankerPoint.SetActive(false);
		
		for(int i=0; i<cardObjects.Length; i++)
		{		
			if(cardObjects[i] != null)
			{
				DiscardCard(cardObjects[i]);
				yield return new WaitForSeconds(0.1f);
			}
		}
		yield return new WaitForSeconds(0.5f);

		this.gameObject.SetActive(false);
		
	}
	
	/// <summary>
	/// Plays the fade-out clip while running the same three 0.2 second tweens as CardEnterTable,
	/// aimed at the discard point.
	/// </summary>
	void DiscardCard(CardObject card)
	{
		card.animation.Play("ui-card-fadeOut");
		
		iTween.MoveTo(card.gameObject,iTween.Hash("movetopath",false,"path",new Vector3[]{card.transform.position,cardDiscardPoint.transform.position},"time",0.2f,"easetype",easeType));
		iTween.RotateTo(card.rotAnchor,iTween.Hash("rotation",cardDiscardPoint.transform.eulerAngles,"time",0.2f,"easetype",easeType));
		iTween.ScaleTo(card.cardLabel.gameObject,iTween.Hash("islocal",true,"scale",cardDiscardPoint.transform.localScale,"time",0.2f,"easetype",easeType));
	}

}
