/*
 * Pages through the table list of the selected room with three page anchors used as a sliding
 * carousel: the current page and one page on each side. DataUpdate and ReloadDataUpdate clear the
 * list and request the first batch for a type filter, then DataRecieve stores the list and the
 * total page count. UpdateEntityList fills the three anchors from that list and fetches the
 * following page from the server when it is not held yet. When the centering component settles on
 * a side anchor, RecenterPage rotates the anchor roles, shifts startPage and refills.
 */
using UnityEngine;
using System.Collections.Generic;
using Baccarat.MessageSet;

public class TableListControl : MonoBehaviour 
{
	/// <summary>
	/// startPage is zero-based. The label shows it plus one.
	/// </summary>
	public int startPage;
	public int entityPerPage;
	public UILabel	pageNum_Label;
	public UILabel  title_Lable;
	public GameObject	nextButton;
	public GameObject	prevButton;
	public GameObject	anchor;
	public GameObject	noDataObj;
	public GameObject	prevPageAnchor;
	public GameObject	currentPageAnchor;
	public GameObject	nextPageAnchor;
    public GameObject	nextPageLoadingWheel;
	public UICenterOnChild	centerOnChild;
	public UIPopupList		sortMenuPopupList;

	/// <summary>
	/// Offset between two neighbouring page anchors, measured once in Awake and used to move an
	/// anchor to the far side when roles rotate.
	/// </summary>
	private Vector3 pageDist;
	private int fullPage;
    private string currentType;
	private List<TableListData> tableListData;
	public static TableListControl Instance;

	/// <summary>
	/// A call with a null query while this flag is false only sets the flag and returns. The first
	/// null-query call after the object is created therefore does nothing else.
	/// </summary>
	private bool isFirst;
	
	void OnEnable ()
	{
		// The filter is passed in directly here, so the first-call gate in DataUpdate does not
		// apply.
		DataUpdate(Localization.Get("1000048"));	// All
		Debug.Log("---------- Table List -------------------------------");
		sortMenuPopupList.Clear();
		sortMenuPopupList.AddItem(Localization.Get("1000048"));	// All
		sortMenuPopupList.AddItem(Localization.Get("1000046"));	// Normal
		sortMenuPopupList.AddItem(Localization.Get("1000047"));	// VIP
		sortMenuPopupList.value = Localization.Get("1000048");
	}

    void Awake()
    {
		Instance = this;
		pageDist = nextPageAnchor.transform.localPosition - currentPageAnchor.transform.localPosition;
		centerOnChild.onCenter += RecenterPage;
    }

    public void DataUpdate (string searchQuery = null)
	{
        if(searchQuery == null){
            Debug.Log("isFirst-" + isFirst);
            if (isFirst == false)
            {
                isFirst = true;
                return;
            }
        }

		if (UIPopupList.current != null)
		{
			// While a popup list is firing its change event, its current value replaces the passed
			// query, localised if the list is localised.
			searchQuery = UIPopupList.current.isLocalized ? Localization.Get(UIPopupList.current.value) : UIPopupList.current.value;
		}

		currentType = searchQuery;
		Debug.Log("DataUpdate_searchQuery:" + searchQuery);
		ServerControl.Instance.masterManager.httpManager.StopAllHtml();

		// Clearing the list first makes UpdateEntityList and the page-clamp step do nothing until
		// the response arrives.
		tableListData = null;
		startPage = 0;
        title_Lable.text = string.Format("{0} {1} / {2}", Localization.Get("1000002"), ServerControl.Instance.selectedRoom.lev, ServerControl.Instance.selectedRoom.titleName); // # 문자열 표시 방법 변경("#/#" -> "<msg> #/#") ( 그래야 언어별 위치 설정이 차별화 가능)
		AllHideEntity();
		centerOnChild.CenterOn(currentPageAnchor.transform);
		GameObjectProvider.Instance.StartupObject("waitMessage");
		ServerControl.Instance.GetTableListData(DataRecieve,currentType,entityPerPage);
	}

    public void ReloadDataUpdate(string searchQuery = null)
    {
        if (searchQuery == null)
        {
            Debug.Log("isFirst-" + isFirst);
            if (isFirst == false)
            {
                isFirst = true;
                return;
            }
        }

        if (UIPopupList.current != null)
        {
            searchQuery = UIPopupList.current.isLocalized ? Localization.Get(UIPopupList.current.value) : UIPopupList.current.value;
        }

        currentType = searchQuery;
        Debug.Log("DataUpdate_searchQuery:" + searchQuery);
        ServerControl.Instance.masterManager.httpManager.StopAllHtml();

        tableListData = null;
        startPage = 0;
        title_Lable.text = string.Format("{0} {1} / {2}", Localization.Get("1000002"), ServerControl.Instance.selectedRoom.lev, ServerControl.Instance.selectedRoom.titleName); // # 문자열 표시 방법 변경("#/#" -> "<msg> #/#") ( 그래야 언어별 위치 설정이 차별화 가능)
        AllHideEntity();
        centerOnChild.CenterOn(currentPageAnchor.transform);
        GameObjectProvider.Instance.StartupObject("waitMessage");
        // Same flow as DataUpdate except for the server call used to fetch the list.
        ServerControl.Instance.GetTableListReloadData(DataRecieve, currentType, entityPerPage);
    }

    void DataRecieve (List<TableListData> data, int totalPage)
	{
		GameObjectProvider.Instance.QuitObject("waitMessage");
		fullPage = totalPage;
		tableListData = data;
		// Shows the no-data marker when the list is null or empty. UpdateEntityList then sets it
		// again from the current page.
		noDataObj.SetActive(tableListData == null || tableListData.Count == 0 ? true : false);	
		UpdataPage();
	}

    private void UpdataPage ()
	{
		// Clamps the page after the total shrinks. For example, startPage 5 with fullPage 3
		// becomes 2.
		if(tableListData != null && startPage >= fullPage){
			startPage = fullPage-1;
		}
		UpdateEntityList();
	}

    private TableListData GetData(int num) {
		if(tableListData == null)return null;
        // Out-of-range indexes, including the negative ones from the previous page of page 0,
        // return null rather than throwing.
        if( num >= tableListData.Count || num < 0) return null;
        return tableListData[num];
    }
	
	private void UpdateEntityList()
	{
        if (tableListData == null)
            return;

        // Index just past the next page. With entityPerPage 6 and startPage 0 it is 6.
        int nextOffset = (startPage + 1) * entityPerPage;
        pageNum_Label.text = string.Format("{0} / {1}", startPage + 1, fullPage);
        // The previous anchor is filled from offset (startPage-1)*entityPerPage. On page 0 that
        // offset is negative, so the anchor and the previous button are both hidden.
        noDataObj.SetActive(!UpdateEntityList(currentPageAnchor, startPage * entityPerPage));
        prevButton.SetActive(UpdateEntityList(prevPageAnchor, (startPage - 1) * entityPerPage));
        // The next page is filled from local data when there is no further page on the server
        // (startPage+2 > fullPage) or when the list already holds items past the next page. For
        // example, with 6 per page, startPage 0, fullPage 3 and 6 items loaded, neither is true,
        // so page 2 is requested.
        if (startPage + 2 > fullPage || tableListData.Count > nextOffset)
        {
            nextPageLoadingWheel.SetActive(false);
            nextButton.SetActive(UpdateEntityList(nextPageAnchor, (startPage + 1) * entityPerPage));
		}
        else
        {
            nextButton.SetActive(false);
            nextPageAnchor.SetActive(false);
            nextPageLoadingWheel.SetActive(true);
            ServerControl.Instance.GetNextTableListData(NextDataRecieve, currentType, startPage + 2, entityPerPage);
		}
	}

    void NextDataRecieve(List<TableListData> data)
    {
        nextPageLoadingWheel.SetActive(false);

		if(data != null){
			// A non-null response replaces the whole list. A null response keeps the old list, and
			// the next anchor is refilled from it.
			tableListData = data;
		}
        
        nextButton.SetActive(UpdateEntityList(nextPageAnchor, (startPage + 1) * entityPerPage));
	}

    /// <summary>
    /// Only the anchor's first offset is checked. Later cards that run past the end of the list get
    /// null, which makes TableEntity hide them.
    /// </summary>
    private bool UpdateEntityList(GameObject anchor, int dataOffset)
	{
        if (GetData(dataOffset) == null)
        {
            anchor.SetActive(false);
            return false;
        }

		anchor.SetActive(true);

		int i = 0;
		foreach (Transform child in anchor.transform)
		{
			TableEntity	script = child.GetComponent<TableEntity>();
			if(script == null)continue;
			// Cards take consecutive items in child order. Children without a TableEntity are
			// skipped and do not use up an index.
			script.SetTableData(GetData(dataOffset + i));
			i++;
		}
		return true;
	}

	private void RecenterPage (GameObject pageAnchor)
	{
		if (pageAnchor == currentPageAnchor)
		{
			return;
		}

		// Moving back: the old next anchor becomes the new previous one and is moved one pageDist
		// before the new current anchor. The forward case mirrors this.
		if(pageAnchor == prevPageAnchor){
			GameObject temp = currentPageAnchor;
			currentPageAnchor = prevPageAnchor;
			prevPageAnchor = nextPageAnchor;
			nextPageAnchor = temp;

			prevPageAnchor.transform.localPosition = currentPageAnchor.transform.localPosition - pageDist;
			startPage --;
		}
		else if(pageAnchor == nextPageAnchor){
			GameObject temp = currentPageAnchor;
			currentPageAnchor = nextPageAnchor;
			nextPageAnchor = prevPageAnchor;
			prevPageAnchor = temp;
			
			nextPageAnchor.transform.localPosition = currentPageAnchor.transform.localPosition + pageDist;
			startPage ++;
		}

		UpdateEntityList();
		// The label is set here as well because UpdateEntityList returns before setting it while
		// the list is null.
		pageNum_Label.text = string.Format("{0} / {1}", startPage + 1, fullPage);
	}

	private void AllHideEntity()
	{
		HideEntity(prevPageAnchor);
		HideEntity(currentPageAnchor);
		HideEntity(nextPageAnchor);
	}

	private void HideEntity(GameObject anchor)
	{
		// i is counted but not read.
		int i = 0;
		foreach (Transform child in anchor.transform)
		{
			TableEntity	script = child.GetComponent<TableEntity>();
			if(script == null)continue;
			script.HideTableData();
			i++;
		}
	}

	//------------------------ button Action -------------------
	public void buttonAct_next ()
	{
		centerOnChild.CenterOn(nextPageAnchor.transform);
	}
	
	public void buttonAct_prev ()
	{
		centerOnChild.CenterOn(prevPageAnchor.transform);
	}
	
    public void ButtonActReload()
    {
        // Reloads using the filter in use, with the reload request instead of the normal list
        // request.
        ReloadDataUpdate(currentType);
	}
	//----------------------- callback --------------------------
	public void SendInviteMessage (UserInfo inviteData)
	{
		Debug.Log("send invite Message " + inviteData.userID);
		// Refreshes with a null query, so the first-call gate in DataUpdate applies.
		DataUpdate();
	}
}
