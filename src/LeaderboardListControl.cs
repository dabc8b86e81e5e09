/*
 * Shows a paged leaderboard for three ranking types in a carousel of three page anchors. Enabling
 * the object or pressing a tab sets startRankType and calls DataUpdate, which asks the server for
 * that list. DataReceive caches the reply and UpdataPage clamps the page. UpdateEntityList then
 * fills the previous, current and next anchors from the cached rows, and fetches the next page
 * when the cache ends first. Swiping or the page buttons recenter the carousel, and RecenterPage
 * rotates the three anchors and shifts startPage.
 */
using UnityEngine;
using System.Linq;

public class LeaderboardListControl : MonoBehaviour
{
	/// <summary>
	/// Zero-based page shown on the current anchor; the label displays it plus one.
	/// </summary>
	public int startPage = 0;
	public int entityPerPage;
	/// <summary>
	/// Slot in rankListData for the active ranking: 0 for "allTime", 1 for "week", 2 for "today",
	/// as DataReceive maps the reply names.
	/// </summary>
	public int startRankType = 0;

	/// <summary>
	/// One cached reply per ranking type; a null slot makes GetData report no rows.
	/// </summary>
	private RankListData[] rankListData = new RankListData[3];

	public LeaderboardEntity[] leaderboardItem;

	public UILabel pageNum_Label;
	public GameObject nextButton;
	public GameObject prevButton;

	public GameObject anchor;
	public GameObject noDataObj;
	public GameObject prevPageAnchor;
	public GameObject currentPageAnchor;
	public GameObject nextPageAnchor;

	public GameObject nextPageLoadingWheel;

	public UICenterOnChild centerOnChild;

	/// <summary>
	/// Gap between neighbouring page anchors, used to move whichever anchor wraps around to the far
	/// side.
	/// </summary>
	private Vector3 pageDist;
	private int fullPage;

	private DCButtonColorSelect tabColorSelect;

	public static LeaderboardListControl Instance;

	void OnEnable()
	{
		startRankType = 0;
		DataUpdate();
	}
	
	void Awake()
	{
		tabColorSelect = gameObject.GetComponent<DCButtonColorSelect>();
		Instance = this;
		// Measured once, while the anchors still stand in their scene order.
		pageDist = nextPageAnchor.transform.localPosition - currentPageAnchor.transform.localPosition;
		// Each time the carousel settles on a child, RecenterPage decides whether the user moved
		// back or forward.
		centerOnChild.onCenter += RecenterPage;
	}
	
	public void DataUpdate()
	{	
		ServerControl.Instance.masterManager.httpManager.StopAllHtml();
		startPage = 0;
		// Clearing the slot means this type shows nothing until DataReceive stores a fresh reply.
		rankListData[startRankType] = null;
		AllHideEntity();
		centerOnChild.CenterOn(currentPageAnchor.transform);
		// DataReceive quits this wait message.
		GameObjectProvider.Instance.StartupObject("waitMessage", null);

		ServerControl.Instance.GetRankListData(DataReceive, startRankType, entityPerPage);
	}
	
	void DataReceive(RankListData data)
	{
		GameObjectProvider.Instance.QuitObject("waitMessage");
		
		// The reply's own name picks the slot; a name outside these three is not cached.
		switch(data.name) {
		case "allTime":
			rankListData[0] = data;
			break;
		case "week":
			rankListData[1] = data;
			break;
		case "today":
			rankListData[2] = data;
			break;
		}
		
		noDataObj.SetActive(data == null || data.rankInfo == null || data.rankInfo.Count == 0 ? true : false);
		
		fullPage = data.pageCount;
		
		UpdataPage();
	}
	
	void UpdataPage()
	{
		// Clamps an out-of-range page to the last one: startPage 5 with fullPage 3 becomes 2.
		if(rankListData[startRankType] != null && rankListData[startRankType].rankInfo != null && startPage >= fullPage)
			startPage = fullPage - 1;
		
		UpdateEntityList();
	}
	
	UserInfo GetData(int num)
	{
		if(rankListData[startRankType] == null || rankListData[startRankType].rankInfo == null)
			return null;
		
		// Offsets span all cached pages; any offset past the list or negative, such as page -1,
		// yields null.
		if(num >= rankListData[startRankType].rankInfo.Count || num < 0)
			return null;
		
		return rankListData[startRankType].rankInfo[num];
	}
	
	void UpdateEntityList()
	{
		// Rows through the end of the current page: startPage 1 with 10 per page gives 20.
		int limitCount = (startPage + 1) * entityPerPage;
		
		tabColorSelect.tabSelect(startRankType);
		pageNum_Label.text = string.Format("{0} / {1}", startPage + 1, fullPage);
		// Each call returns whether its page has a first row. On page 0 the previous offset is
		// negative, so the prev button hides.
		noDataObj.SetActive(!UpdateEntityList(currentPageAnchor, startPage * entityPerPage));
		prevButton.SetActive(UpdateEntityList(prevPageAnchor, (startPage - 1) * entityPerPage));
		
		// 다음 페이지 3 보다 받아온 마지막 데이터가 적으면
		if(startPage + 2 <= fullPage && rankListData[startRankType].rankInfo.Count <= limitCount) {
			nextPageLoadingWheel.SetActive(true);
			
			nextButton.SetActive(false);
			nextPageAnchor.SetActive(false);
			
			// startPage + 2 is the next page in the one-based count the label uses.
			ServerControl.Instance.GetNextRankListData(NextDataReceive, startRankType, startPage + 2, entityPerPage);
		} else {
			nextPageLoadingWheel.SetActive(false);
			
			nextButton.SetActive(UpdateEntityList(nextPageAnchor, (startPage + 1) * entityPerPage));
		}
	}
	
	void NextDataReceive(RankListData data)
	{
		nextPageLoadingWheel.SetActive(false);
		
		// A failed fetch leaves only the current and previous pages reachable.
		if(data == null) {
			nextButton.SetActive(false);
			nextPageAnchor.SetActive(false);
			return;
		}
		
		Debug.Log("data.name=" + data.name);
		
		// The reply replaces the cached list for its type. The next page is then read from it at
		// offset (startPage + 1) * entityPerPage.
		switch(data.name) {
		case "allTime":
			rankListData[0] = data;
			break;
		case "week":
			rankListData[1] = data;
			break;
		case "today":
			rankListData[2] = data;
			break;
		}
		
		noDataObj.SetActive(data == null || data.rankInfo == null || data.rankInfo.Count == 0 ? true : false);
		
		nextButton.SetActive(UpdateEntityList(nextPageAnchor, (startPage + 1) * entityPerPage));
	}
	
	bool UpdateEntityList(GameObject anchor, int dataOffset)
	{
		if(GetData(dataOffset) == null) {
			anchor.SetActive(false);
			return false;
		}
		
		anchor.SetActive(true);
		
		int itemOffset = 0;
		
		// Each LeaderboardEntity child takes the next row in order; slots past the last row get a
		// null profile.
		foreach(Transform item in anchor.transform) {
			LeaderboardEntity temp = item.GetComponent<LeaderboardEntity>();
			if(temp == null) continue;
			temp.SetProfile(GetData(dataOffset + itemOffset), startRankType); itemOffset++;
		}
		
		return true;
	}
	
	void RecenterPage(GameObject pageAnchor)
	{	
		if (pageAnchor == currentPageAnchor) {
			return;
		}
		
		// Moving back makes the old current page the next one, and moves the old next anchor one
		// gap to the left of the new current.
		if (pageAnchor == prevPageAnchor) {
			GameObject tempPageAnchor = currentPageAnchor;
			currentPageAnchor = prevPageAnchor;
			prevPageAnchor = nextPageAnchor;
			nextPageAnchor = tempPageAnchor;
			prevPageAnchor.transform.localPosition = currentPageAnchor.transform.localPosition - pageDist;
			startPage--;
		} else if (pageAnchor == nextPageAnchor) {
			GameObject tempPageAnchor = currentPageAnchor;
			currentPageAnchor = nextPageAnchor;
			nextPageAnchor = prevPageAnchor;
			prevPageAnchor = tempPageAnchor;
			nextPageAnchor.transform.localPosition = currentPageAnchor.transform.localPosition + pageDist;
			startPage++;
		}

		UpdateEntityList();
			
		pageNum_Label.text = string.Format("{0} / {1}", startPage + 1, fullPage);
	}
	
	void AllHideEntity()
	{
		HideEntity(prevPageAnchor);
		HideEntity(currentPageAnchor);
		HideEntity(nextPageAnchor);
	}
	
	void HideEntity(GameObject anchor)
	{
		int itemOffset = 0;
		
		foreach(Transform item in anchor.transform) {
			LeaderboardEntity temp = item.GetComponent<LeaderboardEntity>();
			if(temp == null) continue;
			temp.HideProfile(); itemOffset++;
		}
	}
	
	public void buttonAct_next()
	{
		// Only starts centering; the page changes in RecenterPage when onCenter fires.
		centerOnChild.CenterOn(nextPageAnchor.transform);
	}
	
	public void buttonAct_prev()
	{
		centerOnChild.CenterOn(prevPageAnchor.transform);
	}
	
	public void buttonAct_allTime()
	{
		DCUtility.SoundPop("TabButton");
		anchor.animation.PlayQueued("ui-share-down", QueueMode.PlayNow);
		startRankType = 0;
		DataUpdate();
	}
	
	
	public void buttonAct_week()
	{
		DCUtility.SoundPop("TabButton");
		anchor.animation.PlayQueued("ui-share-down", QueueMode.PlayNow);
		startRankType = 1;
		DataUpdate();
	}
	
	public void buttonAct_today()
	{
		DCUtility.SoundPop("TabButton");
		anchor.animation.PlayQueued("ui-share-down", QueueMode.PlayNow);
		startRankType = 2;
		DataUpdate();
	}
}
