/*
 * Holds one dealt card's CardData and shows either its face label or "Back". It plays flip clips,
 * and on reveal it passes its data to the callback set in InitCard, which is how CardDrawControl
 * keeps the hand scores.
 */
using UnityEngine;
using System;

/// <summary>
/// Card object.
/// </summary>

public class CardObject : MonoBehaviour {
	
	public UILabel cardLabel;
	public GameObject rotAnchor;
    public GameObject coverObject;
    public UIPanel panel;

	private CardData cardData;

    private Action<CardData> cardRevealAction;

	public CardObject()
	{
		this.cardData = new CardData();
	}

    /// <summary>
    /// A renderOrder of 0 leaves the panel's render queue unchanged. setFront both activates
    /// coverObject and chooses the face text or the back text.
    /// </summary>
    public void InitCard(CardData data, Action<CardData> cardReveal, int renderOrder = 0, bool setFront = false)
	{
		this.cardData = data;
        this.cardRevealAction = cardReveal;

        if (renderOrder != 0)
        {
            this.panel.startingRenderQueue = renderOrder;
        }

        this.coverObject.SetActive(setFront);
        
        if(setFront)
        {
            SetFront();
        }
        else
        {
            SetRear();
        }
	}

	public int GetRealCardNumber()
	{
		if(cardData == null)
		{
			return 0;
		}
		else
		{
			return cardData.cardNumber;
		}
	}
	
	/// <summary>
	/// Scoring value: numbers of 10 and above count as 0, so a 12 gives 0 here but 12 from
	/// GetRealCardNumber. A null cardData reads as 0.
	/// </summary>
	public int GetCardNumber()
	{
		if(cardData == null)
		{
			return 0;
		}
		else
		{
			return cardData.cardNumber >= 10 ? 0 : cardData.cardNumber;
		}
	}

	public void SetFront()
	{
		cardLabel.text = cardData.ToLableString();
	}

    public void CardReveal()
    {
        if (cardRevealAction != null)
            cardRevealAction(cardData);
    }

    public void SetRear()
    {
        cardLabel.text = "Back";
    }
	
	public void SetMove()
	{
		cardLabel.text = "Move";
	}
	
	/// <summary>
	/// Types 0 to 4 each pick a clip, and any other value plays nothing.
	/// </summary>
	public void FlipOpen(int openType = 0)
	{
		switch(openType)
		{
		case 0:
			animation.Play("ui-card-spin");
			break;
		case 1:
			animation.Play("ui-card-delayReveal1");
			break;
		case 2:
			animation.Play("ui-card-delayReveal2");
			break;
		case 3:
			animation.Play("ui-card-3rdReveal1");
			break;
		case 4:
			animation.Play("ui-card-3rdReveal2");
			break;
		}
	}

	public void FlipOpenNoAni()
	{
		SetFront();
		CardReveal();
	}
}
