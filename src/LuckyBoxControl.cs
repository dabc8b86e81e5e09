/*
 * Runs a lucky box popup in which three boxes, each holding a LuckyBoxEntitly, are shuffled by a
 * DCRandomShuffleAnim. Startup stores the retry fee and shows the retry button. Pressing it starts
 * ProgressLuckyBox, which closes the boxes, waits for the shuffle to end and then waits for a
 * choice. Picking a box sends a server request; its callback stores the reply, then sets
 * selectBoxNum. That releases the coroutine, which places the reward in the chosen box, opens and
 * refills the boxes, and shows the retry state for another round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Baccarat.MessageSet;

public class LuckyBoxControl : DCAnimateClose
{
	public DCRandomShuffleAnim shuffleBox;
	public DCTabSelect retryButtonIsAvailableTab;
	public DCTabSelect retryButtonIsFree;
	
	public GameObject boxSelectButtonTab;
	public GameObject retryButtonTab;
	public UILabel messageLable;
	public UILabel costButtonLabel;
	
	/// <summary>
	/// Chosen box index 0 to 2, or -1 until the server reply for a choice has arrived.
	/// </summary>
	int selectBoxNum;
	int tryAgainCost;
	int tryAgainFeeType;
	int rewardCount;
	
	ItemData[] itemBuffer;
	Res_ReceiveLuckyBox resItemBuffer;
	
	/// <summary>
	/// Set by the shuffle's end event; the coroutine clears it before each shuffle and then polls
	/// it.
	/// </summary>
	bool isShuffleEnd;
	
	void OnDisable() {
		// Ends an unfinished round so it stops polling while the popup is inactive.
		StopCoroutine("ProgressLuckyBox");
	}
	
	public override void DoAwake()
	{
		shuffleBox.onShuffleEnd.OnAction += ShuffleEnd;
		shuffleBox.onShuffle.JustAction += () => DCUtility.SoundPop("BoxShake");
	}
	
	public override void Startup(object arg)
	{
		// Without data the popup is neither initialized nor started.
		if(arg == null) return;
		
		Res_LuckyBoxInfo data = arg as Res_LuckyBoxInfo;
		
		rewardCount = data.rewardCount;
		tryAgainFeeType = data.tryAgainFeeType;
		tryAgainCost = data.tryAgainFee;
		
		itemBuffer = null;
		resItemBuffer = null;
		
		InitLuckyBox();
		
		base.Startup();
	}
	
	void ShuffleEnd()
	{
		isShuffleEnd = true;
	}
	
	void RequestBoxItem(int itemNum)
	{
		GameObjectProvider.Instance.StartupObject("waitMessage", null);
		ServerControl.Instance.GetLuckyBoxItem((data) => {
			GameObjectProvider.Instance.QuitObject("waitMessage");
			if(data == null) { GameObjectProvider.Instance.KillObject(gameObject); return; }
			// The reply's fee replaces the one from Startup, and its first three items fill the
			// boxes in order, before the reward rotation.
			resItemBuffer = data;

			tryAgainCost = resItemBuffer.tryAgainFee;
			tryAgainFeeType = resItemBuffer.tryAgainFeeType;
			for(int itemoffset = 0 ; itemoffset < 3 ; itemoffset++) {
				shuffleBox.shuffleItem[itemoffset].GetComponent<LuckyBoxEntitly>().SetData(resItemBuffer.itemDetails[itemoffset]);
			}

			// Set last because ProgressLuckyBox waits on selectBoxNum and then reads
			// resItemBuffer.
			selectBoxNum = itemNum;
		});
	}
	
	void DataReceiveRes(Res_ReceiveLuckyBox data)
	{
		GameObjectProvider.Instance.QuitObject("waitMessage");
		if(data == null) { GameObjectProvider.Instance.KillObject(gameObject); return; }
		resItemBuffer = data;
		tryAgainCost = resItemBuffer.tryAgainFee;
		tryAgainFeeType = resItemBuffer.tryAgainFeeType;
		for(int itemoffset = 0 ; itemoffset < 3 ; itemoffset++) {
			shuffleBox.shuffleItem[itemoffset].GetComponent<LuckyBoxEntitly>().SetData(resItemBuffer.itemDetails[itemoffset]);
		}
	}
	
	void InitLuckyBox()
	{
		// Keeps the boxes still until a round starts.
		shuffleBox.enabled = false;
		
		selectBoxNum = -1;
		
		for(int itemoffset = 0 ; itemoffset < 3 ; itemoffset++) {
			shuffleBox.shuffleItem[itemoffset].GetComponent<LuckyBoxEntitly>().BoxClose();
		}
		
		messageLable.text = Localization.Get("1000039");
		
		boxSelectButtonTab.SetActive(false);
		retryButtonTab.SetActive(true);
		retryButtonIsAvailableTab.tabSelect(0);
		
		// Fee type 0 selects tab 0; any other type selects tab 1. The label shows G for type 2 and
		// C otherwise.
		retryButtonIsFree.tabSelect(tryAgainFeeType == 0 ? 0 : 1);
		costButtonLabel.text = string.Format("{0} x {1}", tryAgainFeeType == 2 ? "G" : "C" , DCUtility.IntToSimple(tryAgainCost, true));
	}
	
	IEnumerator ProgressLuckyBox()
	{
		for(int itemoffset = 0 ; itemoffset < 3 ; itemoffset++) {
			shuffleBox.shuffleItem[itemoffset].GetComponent<LuckyBoxEntitly>().BoxClose();
		}
		
		messageLable.text = Localization.Get("1000125");
		
		// The boxes show closed for a moment before shuffling.
		yield return new WaitForSeconds(0.75f);
		
		isShuffleEnd = false;
		shuffleBox.enabled = true;
		
		// wait shuffle end
		while(!isShuffleEnd) yield return null;
		Debug.Log("set");
		
		boxSelectButtonTab.SetActive(true);
		messageLable.text = Localization.Get("1000039");
		
		while(selectBoxNum < 0) yield return null;
		
		int boxNum = resItemBuffer.OrderReward();
		
		Debug.Log("server box : " + boxNum);
		Debug.Log("select box : " + selectBoxNum);
		
		// Rotates items so the chosen box holds item boxNum. With selectBoxNum 1 and boxNum 2, box
		// 1 gets item 2, box 2 gets item 0 and box 0 gets item 1.
		for(int itemoffset = selectBoxNum ; itemoffset < selectBoxNum + 3; itemoffset++) {
			int curIndex = itemoffset % 3;
			boxNum = boxNum % 3;
			Debug.Log(curIndex + " : " + boxNum);
			shuffleBox.shuffleItem[curIndex].GetComponent<LuckyBoxEntitly>().SetData(resItemBuffer.itemDetails[boxNum]);
			boxNum++;
		}
		
		ServerControl.Instance.RefreshAllDisplay();
		
		DCUtility.SoundPop("BoxOpen");
		
		for(int itemoffset = 0 ; itemoffset < 3 ; itemoffset++) {
			// Every box opens, and only the chosen one gets the selection particle.
			shuffleBox.shuffleItem[itemoffset].GetComponent<LuckyBoxEntitly>().BoxOpen(itemoffset == selectBoxNum ? "ptcBoxOpenSelect" : "ptcBoxOpen");
		}
		
		LuckyBoxEntitly selectedBox = shuffleBox.shuffleItem[selectBoxNum].GetComponent<LuckyBoxEntitly>();
		messageLable.text = selectedBox.GetItemName();
		
		yield return new WaitForSeconds(0.5f);
		
		DCUtility.SoundPop("BoxWin");
		
		yield return new WaitForSeconds(1.5f);
		
		DCUtility.SoundPop("BoxFill");
		
		boxNum = 0;
		// Walks from the chosen box again; boxNum now counts steps, so only the first step, the
		// chosen box, gets a new item.
		for(int itemoffset = selectBoxNum ; itemoffset < selectBoxNum + 3; itemoffset++) {
			
			int curIndex = itemoffset % 3;
			
			// ptcBoxRegen
			if(boxNum == 0) {
				// The chosen box takes item 3 when the reply has a fourth item, otherwise item 2;
				// the other two boxes keep theirs.
				if(resItemBuffer.itemDetails.Count >= 4)
					shuffleBox.shuffleItem[curIndex].GetComponent<LuckyBoxEntitly>().rechargeNew(resItemBuffer.itemDetails[3], "ptcBoxRegen");
				else
					shuffleBox.shuffleItem[curIndex].GetComponent<LuckyBoxEntitly>().rechargeNew(resItemBuffer.itemDetails[2], "ptcBoxRegen");
			} else {
				shuffleBox.shuffleItem[curIndex].GetComponent<LuckyBoxEntitly>().rechargeNew();
			}
			
			boxNum++;
		}
		
		// With seven or more rewards, retry tab 1 is selected. Fewer appends a message and sets
		// the fee look and cost from this reply.
		if(resItemBuffer.rewardCount >= 7) {
			retryButtonTab.SetActive(true);
			retryButtonIsAvailableTab.tabSelect(1);
		} else {
			messageLable.text += "\n" + Localization.Get("1000040");
			
			retryButtonTab.SetActive(true);
			retryButtonIsAvailableTab.tabSelect(0);
			
			retryButtonIsFree.tabSelect(resItemBuffer.tryAgainFeeType == 0 ? 0 : 1);
			costButtonLabel.text = string.Format("{0} x {1}", resItemBuffer.tryAgainFeeType == 2 ? "G" : "C", DCUtility.IntToSimple(resItemBuffer.tryAgainFee, true));
			
		}
	}
	
	public void ButtonActSelect1()
	{
		Debug.Log("0");
		boxSelectButtonTab.SetActive(false);
		
		RequestBoxItem(0);
	}
	
	public void ButtonActSelect2()
	{
		Debug.Log("1");
		boxSelectButtonTab.SetActive(false);
		
		RequestBoxItem(1);
	}
	
	public void ButtonActSelect3()
	{
		Debug.Log("2");
		boxSelectButtonTab.SetActive(false);
		
		RequestBoxItem(2);
	}
	
	public void ButtonActRetry()
	{
		itemBuffer = null;
		
		shuffleBox.enabled = false;
		
		boxSelectButtonTab.SetActive(false);
		retryButtonTab.SetActive(false);
		
		selectBoxNum = -1;
		
		StartCoroutine("ProgressLuckyBox");
	}
}

/// <summary>
/// One box: a tab for its closed or open look, an anchor for the spawned item prefab and an anchor
/// for particles.
/// </summary>
public class LuckyBoxEntitly : MonoBehaviour
{
	public DCTabSelect boxTab;
	public GameObject itemAnchor;
	public GameObject ptcAnchor;
	
	public ItemData itemData;
	public Res_ReceiveLuckyBox.ItemDetailInfo resItemData;
	
	public void SetData(ItemData data)
	{
		itemData = data;
		
		// Old item prefabs are destroyed before the new one is spawned under itemAnchor.
		foreach(Transform child in itemAnchor.transform) {
			Destroy(child.gameObject);
		}
		
		GameObjectProvider.Instance.InstanceResourceNGUI(itemData.referencePath, Vector3.zero, Quaternion.identity, null, null, itemAnchor);
	}
	
	public void SetData(Res_ReceiveLuckyBox.ItemDetailInfo data)
	{
		resItemData = data;
		
		foreach(Transform child in itemAnchor.transform) {
			Destroy(child.gameObject);
		}
		
		GameObject itemObj = GameObjectProvider.Instance.InstanceResourceNGUI(ServerControl.Instance.GetItemCodeToString(resItemData), Vector3.zero, Quaternion.identity, null, null, itemAnchor);
		// Adds a name label 60 units above the item and fills it from GetItemName.
		GameObject itemNameObj = GameObjectProvider.Instance.InstanceResourceNGUI("item/labelPrefb", new Vector3(0f, 60f, 0f), Quaternion.identity, null, null, itemObj);
		
		itemNameObj.GetComponent<UILabel>().text = GetItemName();
	}
	
	public string GetItemName()
	{
		// Names of type 3 go through Localization.Get; other names are shown as sent.
		if(resItemData.itemType == 3) {
			return Localization.Get(resItemData.itemName);
		} 
		return resItemData.itemName;
	}
	
	public void BoxClose()
	{
		boxTab.tabSelect(0);
		
		foreach(Transform child in ptcAnchor.transform) {
			Destroy(child.gameObject);
		}
		
		// Hiding itemAnchor hides the item, and leftover particles are destroyed.
		itemAnchor.SetActive(false);
	}

	public void BoxOpen(string openParticle = null)
	{
		boxTab.tabSelect(1);
		
		if(!string.IsNullOrEmpty(openParticle)) {
			GameObjectProvider.Instance.InstancePrefabNGUI(openParticle, Vector3.zero, Quaternion.identity, null, null, ptcAnchor, true);
		}
		
		itemAnchor.SetActive(true);
		itemAnchor.animation.Play("ui-luckybox-item-pop");
	}

	public void rechargeNew(ItemData data, string rechargeParticle = null)
	{
		boxTab.tabSelect(1);
		
		if(!string.IsNullOrEmpty(rechargeParticle)) {
			GameObjectProvider.Instance.InstancePrefabNGUI(rechargeParticle, Vector3.zero, Quaternion.identity, null, null, ptcAnchor, true);
		}
		
		SetData(data);
		
		itemAnchor.SetActive(true);
		itemAnchor.animation.Play("ui-luckybox-item-recharge");
	}
	
	public void rechargeNew(Res_ReceiveLuckyBox.ItemDetailInfo data, string rechargeParticle = null)
	{
		boxTab.tabSelect(1);
		
		if(!string.IsNullOrEmpty(rechargeParticle)) {
			GameObjectProvider.Instance.InstancePrefabNGUI(rechargeParticle, Vector3.zero, Quaternion.identity, null, null, ptcAnchor, true);
		}
		
		SetData(data);
		
		itemAnchor.SetActive(true);
		itemAnchor.animation.Play("ui-luckybox-item-recharge");
	}
	
	/// <summary>
	/// Replays the recharge look while keeping the current item.
	/// </summary>
	public void rechargeNew(string rechargeParticle = null)
	{
		boxTab.tabSelect(1);
		
		if(!string.IsNullOrEmpty(rechargeParticle)) {
			GameObjectProvider.Instance.InstancePrefabNGUI(rechargeParticle, Vector3.zero, Quaternion.identity, null, null, ptcAnchor, true);
		}
		
		itemAnchor.SetActive(true);
		itemAnchor.animation.Play("ui-luckybox-item-recharge");
	}
}
