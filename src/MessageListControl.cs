/*
 * Shows a player's posts as pages of message entries in a three-page swipe view, with one list per
 * side tab (0, 1 or 2). DataUpdate clears the view, shows the "waitMessage" object and asks
 * ServerControl for the first batch of the current tab. DataReceive then stores the list and the
 * page total, and UpdataPage and UpdateEntityList fill the previous, current and next page anchors
 * from it. When UICenterOnChild settles on a side anchor, RecenterPage rotates the three anchors,
 * moves startPage one step and refills them. When the next page's items are not yet held, a second
 * request fetches them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MessageListControl : MonoBehaviour
{
	public int startPage;
	public int entityPerPage;
	public MessageEntity[] messageItem;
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
	/// Offset from the current anchor to the next one, measured once in Awake, so the anchor that
	/// wraps around can be put one page to the left or right of the new current anchor.
	/// </summary>
	private Vector3 pageDist;
	public DCButtonColorSelect sideTabSelect;
	[HideInInspector]
	public int currentTab;
	/// <summary>
	/// Total page count reported by the server with the first batch.
	/// </summary>
	private int fullPage;
	private List<PostListData> postListData;
	public static MessageListControl Instance;
	
	private void OnEnable()
	{
		this.currentTab = 0;
		this.sideTabSelect.tabSelect(this.currentTab);
		this.DataUpdate();
	}
	
	private void OnDisable()
	{
		UnityEngine.Debug.Log("messahe list end");
	}
	
	private void Awake()
	{
		MessageListControl.Instance = this;
		// Taken before any anchors rotate, so it is the offset as placed in the scene.
		this.pageDist = this.nextPageAnchor.transform.localPosition - this.currentPageAnchor.transform.localPosition;
		this.centerOnChild.onCenter += this.RecenterPage;
	}
	
	public void DataUpdate()
	{
		UnityEngine.Debug.Log("Message DataUpdate <-=---------------");
		// Clearing the list first makes RecenterPage ignore the CenterOn below while the request
		// is pending.
		this.postListData = null;
		this.InitPage();
		this.centerOnChild.CenterOn(this.currentPageAnchor.transform);
		GameObjectProvider.Instance.StartupObject("waitMessage", null);
		this.startPage = 0;
		ServerControl.Instance.GetPostListData(this.DataReceive, this.currentTab, this.entityPerPage);
	}
	
	private void InitPage()
	{
		this.noDataObj.SetActive(true);
		this.prevPageAnchor.SetActive(false);
		this.currentPageAnchor.SetActive(false);
		this.nextPageAnchor.SetActive(false);
	}
	
	private void DataReceive(List<PostListData> data, int pageNum)
	{
		GameObjectProvider.Instance.QuitObject("waitMessage");
		this.postListData = data;
		this.noDataObj.SetActive(this.postListData == null || this.postListData.Count == 0);
		this.fullPage = pageNum;
		this.UpdataPage();
	}
	
	private void UpdataPage()
	{
		if (this.postListData == null || this.postListData.Count == 0)
		{
			this.pageNum_Label.text = string.Format("{0} / {1}", 0, 0);
			this.nextPageLoadingWheel.SetActive(false);
			this.prevButton.SetActive(false);
			this.nextButton.SetActive(false);
		}
		else
		{
			// Keeps the page index inside the reported page count, for example after a reload
			// returns fewer pages.
			if (this.startPage >= this.fullPage)
			{
				this.startPage = this.fullPage - 1;
			}
			this.UpdateEntityList();
		}
	}
	
	private PostListData GetData(int num)
	{
		if (this.postListData == null)
		{
			return null;
		}
		if (num >= this.postListData.Count || num < 0)
		{
			return null;
		}
		return this.postListData[num];
	}
	
	private void UpdateEntityList()
	{
		this.sideTabSelect.tabSelect(this.currentTab);
		int num;
		// Index of the first item on the next page. With 5 per page and startPage 1, it is 10. The
		// current page starts at offset 5, and the previous one at 0.
		num = (this.startPage + 1) * this.entityPerPage;
		this.pageNum_Label.text = string.Format("{0} / {1}", this.startPage + 1, this.fullPage);
		this.noDataObj.SetActive(!this.UpdateEntityList(this.currentPageAnchor, this.startPage * this.entityPerPage));
		this.prevButton.SetActive(this.UpdateEntityList(this.prevPageAnchor, (this.startPage - 1) * this.entityPerPage));
		// The next page is filled from the list if it would be past the last page or if its items
		// are already held. With fullPage 4 and 10 items held at startPage 1, 3 > 4 is false and
		// 10 > 10 is false, so page 3 (startPage + 2) is requested instead.
		if (this.startPage + 2 > this.fullPage || this.postListData.Count > num)
		{
			this.nextPageLoadingWheel.SetActive(false);
			this.nextButton.SetActive(this.UpdateEntityList(this.nextPageAnchor, (this.startPage + 1) * this.entityPerPage));
		}
		else
		{
			this.nextButton.SetActive(false);
			this.nextPageAnchor.SetActive(false);
			this.nextPageLoadingWheel.SetActive(true);
			ServerControl.Instance.GetNextPostListData(this.NextDataReceive, this.currentTab, this.startPage + 2, this.entityPerPage);
		}
	}
	
	private void NextDataReceive(List<PostListData> data)
	{
		this.nextPageLoadingWheel.SetActive(false);
		if (data != null)
		{
			// A null reply keeps the old list, and the next button then stays hidden unless that
			// list already reaches the next page.
			this.postListData = data;
		}
		this.nextButton.SetActive(this.UpdateEntityList(this.nextPageAnchor, (this.startPage + 1) * this.entityPerPage));
	}
	
	/// <summary>
	/// Hides the anchor and returns false if no item exists at dataOffset. Otherwise it gives each
	/// MessageEntity child the consecutive items from that offset, and children past the end of the
	/// list receive null from GetData.
	/// </summary>
	private bool UpdateEntityList(GameObject anchor, int dataOffset)
	{
		if (this.GetData(dataOffset) == null)
		{
			anchor.SetActive(false);
			return false;
		}
		anchor.SetActive(true);
		int num = 0;
		foreach (Transform child in anchor.transform)
		{
			MessageEntity entity;
			entity = child.GetComponent<MessageEntity>();
			if (entity != null)
			{
				entity.SetMessage(this.GetData(dataOffset + num), this.currentTab);
				num++;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Runs when the centering finishes. Going back makes old prev the current page, old current
	/// the next page, and moves old next to the left as the new prev. Going forward mirrors this,
	/// so only one anchor ever changes position.
	/// </summary>
	private void RecenterPage(GameObject pageAnchor)
	{
		if (pageAnchor == this.currentPageAnchor)
		{
			return;
		}
		if (this.postListData == null)
		{
			return;
		}
		if (pageAnchor == this.prevPageAnchor)
		{
			GameObject oldCurrentAnchor = this.currentPageAnchor;
			this.currentPageAnchor = this.prevPageAnchor;
			this.prevPageAnchor = this.nextPageAnchor;
			this.nextPageAnchor = oldCurrentAnchor;
			this.prevPageAnchor.transform.localPosition = this.currentPageAnchor.transform.localPosition - this.pageDist;
			this.startPage--;
		}
		else if (pageAnchor == this.nextPageAnchor)
		{
			GameObject oldCurrentAnchor = this.currentPageAnchor;
			this.currentPageAnchor = this.nextPageAnchor;
			this.nextPageAnchor = this.prevPageAnchor;
			this.prevPageAnchor = oldCurrentAnchor;
			this.nextPageAnchor.transform.localPosition = this.currentPageAnchor.transform.localPosition + this.pageDist;
			this.startPage++;
		}
		this.UpdateEntityList();
		this.pageNum_Label.text = string.Format("{0} / {1}", this.startPage + 1, this.fullPage);
	}
	
	/// <summary>
	/// These only start the centering, and the page change itself happens in RecenterPage once it
	/// completes.
	/// </summary>
	public void buttonAct_next()
	{
		this.centerOnChild.CenterOn(this.nextPageAnchor.transform);
	}
	
	public void buttonAct_prev()
	{
		this.centerOnChild.CenterOn(this.prevPageAnchor.transform);
	}
	
	public void ButtonActReqestTab()
	{
		this.currentTab = 0;
		this.sideTabSelect.tabSelect(this.currentTab);
		this.DataUpdate();
	}
	
	public void ButtonActNoticeTab()
	{
		this.currentTab = 1;
		this.sideTabSelect.tabSelect(this.currentTab);
		this.DataUpdate();
	}
	
	public void ButtonActEventTab()
	{
		this.currentTab = 2;
		this.sideTabSelect.tabSelect(this.currentTab);
		this.DataUpdate();
	}
	
	public void ButtonActReload()
	{
		this.DataUpdate();
	}
	
	/// <summary>
	/// Each post action only logs the post ID and reloads the current tab from page 0.
	/// </summary>
	public void AcceptPost(PostListData postData)
	{
		UnityEngine.Debug.Log("accept " + postData.postID);
		this.DataUpdate();
	}
	
	public void RefusePost(PostListData postData)
	{
		UnityEngine.Debug.Log("refuse " + postData.postID);
		this.DataUpdate();
	}
	
	public void DeletePost(PostListData postData)
	{
		UnityEngine.Debug.Log("delete " + postData.postID);
		this.DataUpdate();
	}
}
