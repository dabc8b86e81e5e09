/*
 * Pages the player's invite list across three recentering anchors, loading pages from the server
 * on demand. DataUpdate cancels pending HTTP requests, clears the view and asks for the first
 * page; DataReceive stores the list and total page count; UpdateEntityList fills the anchors,
 * toggles the page buttons and empty-state object, and fetches the next page when the local list
 * does not reach it. It also sends invite requests, both for a chosen entry and when the Facebook
 * invite success event fires, keeping a wait message up until the server answers.
 */
using UnityEngine;
using System.Collections.Generic;

public class InviteListControl : MonoBehaviour{

	public int startPage = 0;
	public int entityPerPage = 0;

	public UILabel pageNum_Label;

	public GameObject nextButton;
	public GameObject prevButton;

	public GameObject noDataObj;

	public GameObject prevPageAnchor;
	public GameObject currentPageAnchor;
	public GameObject nextPageAnchor;

	public GameObject nextPageLoadingWheel;

	public UICenterOnChild centerOnChild;

	Vector3 pageDist = Vector3.zero;

	int fullPage = 0;
	List<InviteListData> inviteListData = null;

	/// <summary>
	/// Set in Awake to the most recently awakened instance.
	/// </summary>
	public static InviteListControl Instance;

	void OnEnable(){
		DataUpdate();
	}

	void Awake(){
		Instance = this;
		pageDist = currentPageAnchor.transform.localPosition - prevPageAnchor.transform.localPosition;
		centerOnChild.onCenter += RecenterPage;
		// Paired with the removal in OnDestroy so a destroyed list no longer receives invite
		// events.
		Baccarat.Manager.FacebookManager.OnInviteSuccessEvent.OnAction += InviteSuccess;
	}

	void OnDestroy(){
		Baccarat.Manager.FacebookManager.OnInviteSuccessEvent.OnAction -= InviteSuccess;
	}

	void DataUpdate(){
		ServerControl.Instance.masterManager.httpManager.StopAllHtml();

		inviteListData = null;
		startPage = 0;
		// fullPage still holds the previous count here until DataReceive replaces it.
		pageNum_Label.text = string.Format("{0} / {1}" ,startPage + 1, fullPage);

		AllHideEntity();

		centerOnChild.CenterOn(currentPageAnchor.transform);

		GameObjectProvider.Instance.StartupObject("waitMessage");

		Debug.Log( "startPage=" +startPage );

		ServerControl.Instance.GetInviteListData(DataReceive,entityPerPage);
	}

	void DataReceive(List<InviteListData> data ,int pageNum){
		GameObjectProvider.Instance.QuitObject("waitMessage");

		inviteListData = data;
		fullPage = pageNum;

		Debug.Log( "startPage=" +startPage );

		UpdataPage();
	}

	void UpdataPage(){
		if (inviteListData != null){
			if (startPage >= fullPage){
				startPage = fullPage - 1;
			}
		}
		UpdateEntityList();
	}

	InviteListData GetData(int num){
		if (inviteListData == null){
			return null;
		}
		if (num >= inviteListData.Count || num < 0){
			return null;
		}else{
			return inviteListData[num];
		}
	}

	void UpdateEntityList(){

		if (inviteListData == null){
			return;
		}

		Debug.Log( "startPage=" +startPage );

		int currentPageCount = (startPage +1) *entityPerPage;
		
		pageNum_Label.text = string.Format("{0} / {1}" ,startPage + 1, fullPage);

		// The empty-state object shows whenever the current page has no first entry, and
		// prevButton shows only when the previous page has data.
		noDataObj.SetActive( !UpdateEntityList(currentPageAnchor,startPage*entityPerPage) );

		prevButton.SetActive( UpdateEntityList(prevPageAnchor,(startPage-1)*entityPerPage) );

		// Fills the next anchor locally when no later page exists or the list already holds more
		// than the current page; e.g. startPage 0, 10 per page, 3 pages and 10 entries loaded
		// fails both tests, so page 2 (startPage + 2) is requested instead.
		if(startPage + 2 > fullPage || inviteListData.Count > currentPageCount)
		{
			nextPageLoadingWheel.SetActive(false);
			nextButton.SetActive( UpdateEntityList(nextPageAnchor,(startPage+1)*entityPerPage) );
		}
		else
		{
			nextPageLoadingWheel.SetActive(true);
			nextButton.SetActive(false);
			nextPageAnchor.SetActive(false);
			ServerControl.Instance.GetNextInviteListData(NextDataReceive ,startPage + 2, entityPerPage);
		}
	}

	void NextDataReceive(List<InviteListData> data)
	{
		nextPageLoadingWheel.SetActive(false);
		if(data == null)
		{
			nextButton.SetActive(false);
			return;
		}

		// The received list replaces the whole stored list, and the next page is read from it at
		// offset (startPage + 1) * entityPerPage.
		inviteListData = data;
		noDataObj.SetActive(inviteListData == null || inviteListData.Count == 0 ? true : false);
		nextButton.SetActive( UpdateEntityList(nextPageAnchor,(startPage+1)*entityPerPage) );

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
			var entity = child.GetComponent<InviteEntitiy >();
			if (entity == null){
				continue;
			}
			entity.SetProfile(GetData(dataOffset + iii));
			iii ++;
		}
		return true;
	}

	void RecenterPage(GameObject pageAnchor){
		if (pageAnchor == currentPageAnchor){
			return;
		}
		// Moving back is only accepted above page 0; otherwise the anchors stay in place but are
		// still refilled.
		if (pageAnchor == prevPageAnchor && startPage > 0){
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
		Debug.Log( "startPage=" +startPage );
		UpdateEntityList();
		pageNum_Label.text = string.Format("{0} / {1}" ,startPage + 1, fullPage);
	}

	void AllHideEntity(){
		HideEntity(prevPageAnchor);
		HideEntity(currentPageAnchor);
		HideEntity(nextPageAnchor);
	}

	/// <summary>
	/// Hides each InviteEntitiy child without changing the anchor's own active state.
	/// </summary>
	void HideEntity(GameObject anchor){
		int iii = 0;
		foreach (Transform child in anchor.transform) {
			var entity = child.GetComponent<InviteEntitiy >();
			if (entity == null){
				continue;
			}
			entity.HideProfile();
			iii ++;
		}
	}

	public void buttonAct_next(){
		centerOnChild.CenterOn(nextPageAnchor.transform);
	}
	
	public void buttonAct_prev(){
		centerOnChild.CenterOn(prevPageAnchor.transform);
	}

	public void SendInviteMessage(InviteListData inviteData)
	{
		Debug.Log("send invite Message " + inviteData.facebookID);
		GameObjectProvider.Instance.StartupObject("waitMessage");
		ServerControl.Instance.RequestInviteFriend(inviteData.facebookID,(int giftChips)=>{
			GameObjectProvider.Instance.QuitObject("waitMessage");
		});

	}

	void InviteSuccess(string id)
	{
		// The id from the event is Base64-encoded before sending, while SendInviteMessage passes
		// facebookID unchanged.
		string param = DCUtility.Base64Encoding(id);
		Debug.Log("facebook reward id : " + param);
		GameObjectProvider.Instance.StartupObject("waitMessage");
		ServerControl.Instance.RequestInviteFriend(param,(int giftChips)=>{
			GameObjectProvider.Instance.QuitObject("waitMessage");
		});
	}
}
