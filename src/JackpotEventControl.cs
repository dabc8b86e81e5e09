/*
 * Shows a paged jackpot history with a list type chosen by tab (0 for all players, 1 for buddies),
 * using three recentering anchors like the other list screens. OnEnable takes the current jackpot
 * total from the jackpot object so the label has a value before the server replies, then
 * DataUpdate requests the first page for the selected tab. DataReceive stores the reward, total
 * page count and records; UpdateEntityList fills the anchors and requests the page after the
 * current one when the loaded records stop short of it, with NextDataReceive filling the next
 * anchor.
 */
using UnityEngine;
using System.Collections.Generic;

public class JackpotEventControl : DCAnimateClose {
	public int startPage;
	public int entityPerPage;
	public int listType = 0;

	public UILabel jackpotLabel;
	public GameObject noDataObj;

	public GameObject prevPageAnchor;
	public GameObject currentPageAnchor;
	public GameObject nextPageAnchor;

	public UICenterOnChild centerOnChild;

	public DCButtonColorSelect listTab;
	Vector3 pageDist = Vector3.zero;

	int fullPage = 0;
	long jackpotChips = 0;
	public List<JackpotRecordData> jackpotList = null;

	void OnEnable(){
		listTab.tabSelect(0);

		JackpotControl jackpotControl = GameObjectProvider.Instance.GetObject("jackpot").GetComponent<JackpotControl>();

		jackpotChips = jackpotControl.jackpotChips;

		DataUpdate(0);
	}

	void Awake(){
		pageDist = currentPageAnchor.transform.localPosition - prevPageAnchor.transform.localPosition;
		centerOnChild.onCenter += RecenterPage;
	}

	/// <summary>
	/// Resets paging and clears the display before the request, so records from the other tab are
	/// not shown while waiting.
	/// </summary>
	public void DataUpdate(int type = 0){
		listType = type;

		startPage = 0;

		jackpotList = null;
		InitDisplay();

		GameObjectProvider.Instance.StartupObject("waitMessage");
		listTab.tabSelect(listType);
		ServerControl.Instance.GetJackpotList(listType,entityPerPage,DataReceive);
	}

	void InitDisplay()
	{
		// Uses the total captured in OnEnable; DataReceive overwrites it with the reward the
		// server returns.
		jackpotLabel.text = jackpotChips.ToString("N0");
		noDataObj.SetActive(true);
		prevPageAnchor.SetActive(false);
		currentPageAnchor.SetActive(false);
		nextPageAnchor.SetActive(false);
	}

	void DataReceive(long jackpotReward,int page,List<JackpotRecordData> data){
		listTab.tabSelect(listType);

		fullPage = page;

		jackpotLabel.text = jackpotReward.ToString("N0");
		GameObjectProvider.Instance.QuitObject("waitMessage");

		jackpotList = data;

		noDataObj.SetActive(jackpotList == null || jackpotList.Count == 0 ? true : false);

		UpdataPage();

	}

	void UpdataPage(){
		if (jackpotList != null){
			if (startPage >= fullPage){
				startPage = fullPage - 1;
			}
		}
		UpdateEntityList();
	}

	JackpotRecordData GetData(int num){
		if (jackpotList == null){
			return null;
		}
		if (num >= jackpotList.Count || num < 0){
			return null;
		}else{
			return jackpotList[num];
		}
	}
	
	void UpdateEntityList(){
		int currentPageCount = (startPage +1) *entityPerPage;
		
		noDataObj.SetActive( !UpdateEntityList(currentPageAnchor,startPage*entityPerPage) );
		
		UpdateEntityList(prevPageAnchor,(startPage-1)*entityPerPage);
		
		// E.g. startPage 1, 10 per page, 4 pages and 20 records loaded gives 3 > 4 false and 20 >
		// 20 false, so page 3 is requested instead of filling locally.
		if(startPage + 2 > fullPage || jackpotList.Count > currentPageCount)
		{
			UpdateEntityList(nextPageAnchor,(startPage+1)*entityPerPage);
		}
		else
		{
			nextPageAnchor.SetActive(false);
			
			GameObjectProvider.Instance.StartupObject("waitMessage");
			
			ServerControl.Instance.GetNextJackpotList(listType, startPage + 2, entityPerPage ,NextDataReceive);
		}
	}
	
	/// <summary>
	/// A null reply keeps the records already stored; either way the next anchor is refilled from
	/// whatever is stored.
	/// </summary>
	void NextDataReceive(List<JackpotRecordData> data)
	{
		GameObjectProvider.Instance.QuitObject("waitMessage");

		if(data != null)
		{
			jackpotList = data;
		}
		UpdateEntityList(nextPageAnchor,(startPage+1)*entityPerPage);
	}
	
	bool UpdateEntityList(GameObject anchor, int dataOffset){
		if (GetData(dataOffset) == null){
			anchor.SetActive (false);
			return false;
		}else{
			anchor.SetActive (true);
		}
		int iii = 0;
		foreach (Transform child in anchor.transform) {
			var jackpotEntity = child.GetComponent<JackpotRecordEntity >();
			if (jackpotEntity == null){
				continue;
			}
			jackpotEntity.InitEntity(GetData(dataOffset + iii));
			iii ++;
		}
		return true;
	}
	
	void RecenterPage(GameObject pageAnchor){
		if (pageAnchor == currentPageAnchor){
			return;
		}
		if (pageAnchor == prevPageAnchor){
			GameObject tmpPageAnchor = currentPageAnchor;
			currentPageAnchor = prevPageAnchor;
			prevPageAnchor = nextPageAnchor;
			nextPageAnchor = tmpPageAnchor;
			prevPageAnchor.transform.localPosition = currentPageAnchor.transform.localPosition - pageDist;
			startPage--;
		}else if (pageAnchor == nextPageAnchor){
			GameObject tmpPageAnchor = currentPageAnchor;
			currentPageAnchor = nextPageAnchor;
			nextPageAnchor = prevPageAnchor;
			prevPageAnchor = tmpPageAnchor;
			nextPageAnchor.transform.localPosition = currentPageAnchor.transform.localPosition + pageDist;
			startPage++;
		}
		
		// Stepping back is always accepted here, so startPage is clamped afterwards instead of
		// checked first.
		if(startPage < 0)
		{
			startPage = 0;
		}
		UpdateEntityList();
	}

	public void buttonAct_next(){
		centerOnChild.CenterOn(nextPageAnchor.transform);
	}
	
	public void buttonAct_prev(){
		centerOnChild.CenterOn(prevPageAnchor.transform);
	}

	/// <summary>
	/// Tab buttons reload from page 0 with the chosen list type.
	/// </summary>
	public void ButtonActTapAllPlayer()
	{
		DataUpdate(0);
	}

	public void ButtonActTapBuddyPlayer()
	{
		DataUpdate(1);
	}
}
