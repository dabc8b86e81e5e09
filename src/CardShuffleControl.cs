/*
 * Plays a card-shuffle sequence each time the component is enabled, then asks the server to start
 * the game. One coroutine runs the phases in order: it deals cards into a fanned row, hands them
 * to the random-shuffle animator, slides a splitter into the row, swaps the two halves, and then
 * sends each card to the entry point from right to left. Each phase after the deal is started by
 * one method and ends through a callback (an iTween oncomplete or the shuffle component's end
 * action). That callback sets a bool flag, which the coroutine polls every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CardShuffleControl : MonoBehaviour {

	public	GameObject			pointStart;
	public	GameObject			pointShow;
	public	GameObject			pointEnter;
	public	GameObject			cardAnchor;
	public	GameObject			cardSplitObject;
	public	iTween.EaseType		easeType;
	public	DCRandomShuffleAnim	randomShuffleControl;
	public	int					cardSize	=	50;
	public	float				duration	=	2f;
	
	private DCRenderingOrder	spliterRenderControl;
	private List<CardObject>	cardList;
	private bool				splitCardAnimEnd;
	private bool				shuffleCardAnimEnd;
	private bool				swapCardAnimEnd;
	
	void Awake()
	{
		cardList				=	new List<CardObject>();
		// Awake dereferences cardSplitObject without a check, so it must be assigned in the
		// inspector before the component wakes.
		spliterRenderControl	=	cardSplitObject.GetComponent<DCRenderingOrder>();
		spliterRenderControl.enabled	=	true;
	}
	
	void OnEnable()
	{
		// The whole sequence restarts on every enable; ProcessCardShuffle resets the three flags
		// and removes leftover cards before dealing again.
		StartCoroutine(ProcessCardShuffle());
	}
	
	void ClearAllCard()
	{
		foreach(Transform child in cardAnchor.transform)
		{
			// Destroy takes effect at the end of the frame, so the children still exist while this
			// loop runs; cardList is emptied at once so the next deal starts from an empty list.
			Object.Destroy(child.gameObject);
		}
		cardList.Clear();
	}
	
	IEnumerator ProcessCardShuffle()
	{
		// These flags must be false before each phase starts, because the matching callbacks only
		// ever set them to true.
		shuffleCardAnimEnd	=	false;
		splitCardAnimEnd	=	false;
		swapCardAnimEnd		=	false;
		cardSplitObject.SetActive(false);
		ClearAllCard();
		
		yield return new WaitForSeconds(0.2f);
		
		DCUtility.SoundPop("Shuffle");
		for(int i = 0; i < cardSize; ++i)
		{
			// cardSize / 2 is integer division. With cardSize 50, i=0 gives -(0-25)/100 = 0.25,
			// i=25 gives 0 and i=49 gives -0.24, so cards fan from right to left around pointShow.
			PopCard(-(i - cardSize / 2) / 100f);
			// Spacing cards by duration / cardSize keeps the whole deal near duration seconds (2s
			// over 50 cards is 0.04s per card).
			yield return new WaitForSeconds(duration / cardSize);
		}
		
		yield return new WaitForSeconds(0.5f);
		
		RandomShuffle();
		// This loop waits for ShuffleEnd, which the shuffle component invokes; if that never
		// fires, the coroutine stays here.
		while(!shuffleCardAnimEnd)
			yield return null;
		
		yield return new WaitForSeconds(0.2f);
		
		SplitCardStart();
		while(!splitCardAnimEnd)
			yield return null;
		
		yield return new WaitForSeconds(0.1f);
		
		cardSplitObject.SetActive(false);
		SwapCardStart();
		while(!swapCardAnimEnd)
			yield return null;
		
		yield return new WaitForSeconds(0.2f);
		
		// Sorting by x after the swap, highest first, makes the rightmost card enter first.
		List<CardObject>	sortedCardList	=	cardList.OrderByDescending(card => card.transform.position.x).ToList();
		
		DCUtility.SoundPop("Shuffle");
		for(int i = 0; i < sortedCardList.Count; ++i)
		{
			EnterCard(sortedCardList[i]);
			yield return new WaitForSeconds(duration / cardSize);
		}
		
		yield return new WaitForSeconds(0.5f);
		
		ServerControl.Instance.RequestGameStart();
	}
	
	void PopCard(float xOffset)
	{
		// Cards are parented under cardAnchor so that ClearAllCard can find them by walking its
		// children.
		CardObject	card	=	GameObjectProvider.Instance.InstancePrefabNGUI("cardSimple",null,null,cardAnchor).GetComponent<CardObject>();
		cardList.Add(card);
		
		card.transform.position					=	pointStart.transform.position;
		card.rotAnchor.transform.rotation		=	pointStart.transform.rotation;
		card.cardLabel.transform.localScale		=	pointStart.transform.localScale;
		
		Vector3[]	path	=	new Vector3[] {
			pointStart.transform.position,
			pointShow.transform.position + new Vector3(xOffset, 0f, 0f) };
		
		// The two-point path runs from pointStart to this card's slot in the fan, offset
		// horizontally by xOffset.
		iTween.MoveTo(card.gameObject, iTween.Hash("movetopath", false, "path", path, "time", 0.2f, "easetype", easeType));
		iTween.RotateTo(card.rotAnchor, iTween.Hash("rotation", pointShow.transform.eulerAngles, "time", 0.2f, "easetype", easeType));
		iTween.ScaleTo(card.cardLabel.gameObject, iTween.Hash("islocal", true, "scale", pointShow.transform.localScale, "time", 0.2f, "easetype", easeType));
	}
	
	void RandomShuffle()
	{
		// The shuffle component receives the card objects in deal order.
		randomShuffleControl.shuffleItem	=	new GameObject[cardList.Count];
		for(int i = 0; i < cardList.Count; ++i)
		{
			randomShuffleControl.shuffleItem[i]	=	cardList[i].gameObject;
		}
		
		randomShuffleControl.onShuffleEnd	=	new DCAction();	// 지난 판의 핸들러를 지운다
		randomShuffleControl.onShuffle		=	new DCAction<int>();
		// ShuffleEnd raises the flag the coroutine waits on; the per-step onShuffle handler
		// ignores its int and only plays a sound.
		randomShuffleControl.onShuffleEnd.OnAction	+=	ShuffleEnd;
		randomShuffleControl.onShuffle.JustAction	+=	() =>
		{
			DCUtility.SoundPop("InsertCard");
		};
		
		randomShuffleControl.InitData();
		randomShuffleControl.StartShuffle();
	}
	
	void ShuffleEnd()
	{
		shuffleCardAnimEnd	=	true;
	}
	
	void SplitCardStart()
	{
		DCUtility.SoundPop("InsertCard");
		cardSplitObject.SetActive(true);
		spliterRenderControl.enabled	=	true;
		
		// The splitter starts right of the fan and 0.1 lower: with cardSize 50 the x offset is
		// 50/2/80 = 0.3125, just past the rightmost card at 0.25.
		cardSplitObject.transform.position	=	pointShow.transform.position + new Vector3(cardSize / 2f / 80f, -0.1f, 0f);
		
		// With cardSize 50, range is 50/4/100 = 0.125, so the cut lands within ±0.125 of
		// pointShow's x.
		float	range		=	cardSize / 4f / 100f;
		Vector3	target		=	pointShow.transform.position + new Vector3(Random.Range(-range, range), -0.1f, 0f);
		
		// The oncomplete chains to SplitCardInsert, which lifts the splitter to pointShow's
		// height; that second tween in turn ends in SplitCardEnd.
		iTween.MoveTo(cardSplitObject, iTween.Hash("position", target, "time", 1f, "easetype", easeType,
			"oncompletetarget", gameObject, "oncomplete", "SplitCardInsert"));
	}
	
	void SplitCardInsert()
	{
		DCUtility.SoundPop("InsertCard");
		// The rendering-order component is switched off as the splitter rises into the row;
		// SplitCardStart turns it on again for the next run.
		spliterRenderControl.enabled	=	false;
		
		Vector3	target	=	new Vector3(cardSplitObject.transform.position.x, pointShow.transform.position.y, 0f);
		iTween.MoveTo(cardSplitObject, iTween.Hash("position", target, "time", 0.3f, "easetype", easeType,
			"oncompletetarget", gameObject, "oncomplete", "SplitCardEnd"));
	}
	
	void SplitCardEnd()
	{
		splitCardAnimEnd	=	true;
	}
	
	void SwapCardStart()
	{
		DCUtility.SoundPop("InsertCard");
		
		float	splitX		=	cardSplitObject.transform.position.x;
		float	showX		=	pointShow.transform.position.x;
		// Cards left of the split shift right and cards right of it shift left, each by their
		// distance past the split plus half the fan width. With the split at show+0.1 and cardSize
		// 50, leftMove = -0.1+0.25 = 0.15 and rightMove = 0.1+0.25 = 0.35, so the two halves trade
		// places.
		float	leftMove	=	showX - splitX + cardSize / 2f / 100f;
		float	rightMove	=	splitX - showX + cardSize / 2f / 100f;
		
		for(int i = 0; i < cardList.Count; ++i)
		{
			Vector3		startPos	=	cardList[i].transform.position;
			// All swap tweens last 0.6s, so only the last card reports SwapCardEnd; the others
			// point at the empty Nothing handler.
			string		onComplete	=	i == cardList.Count - 1 ? "SwapCardEnd" : "Nothing";
			Vector3[]	path;
			
			if(startPos.x < splitX)
			{
				path	=	new Vector3[] {
					startPos,
					startPos + new Vector3(leftMove / 2f, -0.3f, 0f),
					startPos + new Vector3(leftMove, 0f, 0f) };
			}
			else
			{
				// Subtracting (rightMove/2, -0.3) adds 0.3 to y, so this half arcs upward while
				// the left half dips 0.3 downward.
				path	=	new Vector3[] {
					startPos,
					startPos - new Vector3(rightMove / 2f, -0.3f, 0f),
					startPos - new Vector3(rightMove, 0f, 0f) };
			}
			
			iTween.MoveTo(cardList[i].gameObject, iTween.Hash("path", path, "time", 0.6f, "easetype", easeType,
				"oncompletetarget", gameObject, "oncomplete", onComplete));
		}
	}
	
	void SwapCardEnd()
	{
		DCUtility.SoundPop("InsertCard");
		swapCardAnimEnd	=	true;
	}
	
	/// <summary>
	/// Empty target for the oncomplete of every swap tween except the last.
	/// </summary>
	void Nothing()
	{
	}
	
	void EnterCard(CardObject card)
	{
		// The clip is played through the legacy Animation component, so the card prefab must carry
		// a clip with this name.
		card.animation.Play("ui-card-fadeOut");
		iTween.MoveTo(card.gameObject, iTween.Hash("movetopath", false, "position", pointEnter.transform.position, "time", 0.2f, "easetype", easeType));
		iTween.RotateTo(card.rotAnchor, iTween.Hash("rotation", pointEnter.transform.eulerAngles, "time", 0.2f, "easetype", easeType));
		iTween.ScaleTo(card.cardLabel.gameObject, iTween.Hash("islocal", true, "scale", pointEnter.transform.localScale, "time", 0.2f, "easetype", easeType));
	}
}
