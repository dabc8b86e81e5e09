/*
 * Pages the full game item list across three anchors that UICenterOnChild recenters as the player
 * drags. The whole list arrives in one server call; UpdataPage derives the page count, and
 * UpdateEntityList fills the current, previous and next anchors from slices of that list. When
 * another anchor becomes centered, RecenterPage rotates the three references, moves the freed
 * anchor to the far side and refills them.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameItemListControl : DCAnimateClose{
	public int startPage = 0;
	public int entityPerPage = 0;

	public GameObject prevPageAnchor;
	public GameObject currentPageAnchor;
	public GameObject nextPageAnchor;

	public UICenterOnChild centerOnChild;

	Vector3 pageDist = Vector3.zero;

	int fullPage = 0;
	public List<GameItemData> gameItemData = null;

	void OnEnable(){
		DataUpdate();
	}

	void Awake(){
		// Spacing between neighbouring anchors; RecenterPage uses it to place the rotated anchor
		// one page away from the new current one.
		pageDist = currentPageAnchor.transform.localPosition - prevPageAnchor.transform.localPosition;
		centerOnChild.onCenter += RecenterPage;
	}
	
	public void DataUpdate(){
		gameItemData = null;
		startPage = 0;

		prevPageAnchor.SetActive(false);
		currentPageAnchor.SetActive(false);
		nextPageAnchor.SetActive(false);
		GameObjectProvider.Instance.StartupObject("waitMessage");
		
		ServerControl.Instance.GetGameItemData(DataReceive);
	}
	
	void DataReceive(List<GameItemData> data){
		GameObjectProvider.Instance.QuitObject("waitMessage");

		gameItemData = data;
		UpdataPage();
	}

	void UpdataPage(){
		if (gameItemData != null){
			// E.g. 23 items at 10 per page gives 3 pages and startPage is clamped to at most 2; an
			// empty list gives 0 pages and startPage -1, whose offsets leave every anchor hidden.
			fullPage = Mathf.CeilToInt( (float)gameItemData.Count / (float)entityPerPage );
			if (startPage >= fullPage){
				startPage = fullPage - 1;
			}
		}

		UpdateEntityList();
	}

	GameItemData GetData(int num){
		if (gameItemData == null){
			return null;
		}
		if (num >= gameItemData.Count || num < 0){
			return null;
		}else{
			return gameItemData[num];
		}
	}

	void UpdateEntityList(){
		int currentPageCount = (startPage +1) *entityPerPage;

		UpdateEntityList(currentPageAnchor,startPage*entityPerPage);
		UpdateEntityList(prevPageAnchor,(startPage-1)*entityPerPage);
		UpdateEntityList(nextPageAnchor,(startPage+1)*entityPerPage);
	}

	/// <summary>
	/// An anchor stays hidden unless its first item exists; its GameItemEntity children then take
	/// consecutive items, and children past the end get null and hide themselves.
	/// </summary>
	bool UpdateEntityList(GameObject anchor, int dataOffset){
		if (GetData(dataOffset) == null){
			anchor.SetActive (false);
			return false;
		}else{
			anchor.SetActive (true);
		}
		int iii = 0;
		foreach (Transform child in anchor.transform) {
			var entity = child.GetComponent<GameItemEntity >();
			if (entity == null){
				continue;
			}
			entity.InitEntity(GetData(dataOffset + iii));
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
			// The old next anchor becomes the new previous one and is moved one page before the
			// new current anchor.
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
		if(startPage < 0)
		{
			startPage = 0;
		}
		UpdateEntityList();
	}

	public void Refresh()
	{
		gameItemData = ServerControl.Instance.gameItemData;
		UpdataPage();
	}

	public void Refresh(int selection)
	{
		// Replaces only one entry from the server copy; selection must be a valid index in both
		// lists.
		gameItemData[selection] =  ServerControl.Instance.gameItemData[selection];
		UpdataPage();
	}

}
