/*
 * Dialog for sending a check item to a friend. InitEntity stores the Res_CheckList, selects a
 * check tab, fills the three count labels and requests friend data; DataReceive shows the first
 * page and selects its first slot. Friends appear on three page anchors, previous, current and
 * next, which RecenterPage rotates when UICenterOnChild settles on a neighbour. The next page is
 * requested from the server when the loaded list does not reach it. ButtonActOK sends the selected
 * userID and checkID and writes the returned count into checkData.
 */
using UnityEngine;
using System.Collections.Generic;
using Baccarat.MessageSet;

public class SendCheckDlg : MonoBehaviour {
    [Header("확인할 체크 슬롯들")]
    public CheckSlotEntity[] checkSlot;
    public DCTabSelect checkSelect;
    [Header("선택된 checkSelect")]
    int startCheckSelect;

    public UILabel[] checkCountLabel;
    
    [Header("보낼 페이지 시작번호")]
    public int startPage;
    [Header("페이지 별 항목 수")]
    public int entityPerPage;
    [Header("항목이 없을경우 표시할 라벨이 포함된 오브젝트")]
    public UILabel pageNum_Label;
    public GameObject noDataObj;
    public GameObject prevPageAnchor;
    public GameObject currentPageAnchor;
    public GameObject nextPageAnchor;
    public UICenterOnChild centerOnChild;
    Vector3 pageDist;
    int fullPage;

    public List<UserInfo> friendListData;

    Res_CheckList checkData;

    public FriendSelectEntity currentSelectUser;

    string userID, checkID;

    void Awake()
    {
        // Spacing between adjacent page anchors, used to move a rotated anchor to the far side.
        pageDist = currentPageAnchor.transform.localPosition - prevPageAnchor.transform.localPosition;
        centerOnChild.onCenter += RecenterPage;
    }

    /// <summary>
    /// A null list leaves the dialog unchanged. The label loop reads checkDetails 0 to 2, so the
    /// list needs at least three entries, and select must index one of them.
    /// </summary>
    public void InitEntity(int select, Res_CheckList data)
    {
        if (data == null)
            return;

        checkData = data;

        startCheckSelect = select;

        checkSelect.tabSelect(startCheckSelect);
        checkID = data.checkDetails[startCheckSelect].itemCode;

        for (int i = 0; i < 3; i++)
        {
            if (data.checkDetails[i] != null)
                checkCountLabel[i].text = data.checkDetails[i].checkCount.ToString();
        }

        currentSelectUser = null;
        friendListData = null;
        // Resets selection and paging; the results arrive in DataReceive while "waitMessage" is
        // shown.
        startPage = 0;

        GameObjectProvider.Instance.StartupObject("waitMessage", null);
        ServerControl.Instance.GetFriendListData(DataReceive, entityPerPage);
    }

    void DataReceive(List<UserInfo> data, int pageNum)
    {
        GameObjectProvider.Instance.QuitObject("waitMessage");
        // Stops without touching the list when noDataObj is missing, after the wait message is
        // closed.
        if (noDataObj == null)
            return;

        friendListData = data;
        noDataObj.SetActive(friendListData == null || friendListData.Count == 0 ? true : false);
        fullPage = pageNum;
        UpdatePage();

        // The first slot is found by the child name "friend-entiy1" and auto-selected only when
        // data exists.
        FriendSelectEntity entity = currentPageAnchor.transform.Find("friend-entiy1").GetComponent<FriendSelectEntity>();

        if (friendListData != null && friendListData.Count > 0)
            FriendSlotSelected(entity);
    }

    /// <summary>
    /// For example, with fullPage 3 and startPage 5, startPage becomes 2.
    /// </summary>
    void UpdatePage() // 자료가 특정 페이지보다 줄었을 때의 대처
    {
        if (friendListData != null)
        {
            if (startPage >= fullPage)
                startPage = fullPage - 1;
        }
        UpdateEntityList();
    }

    UserInfo GetData(int num)
    {
        if (friendListData == null)
            return null;

        if (num >= friendListData.Count || num < 0)
            return null;

        return friendListData[num];
    }

    void UpdateEntityList()
    {
        // Number of items up to the end of the current page; with startPage 1 and 6 per page this
        // is 12.
        int allDataNum = (startPage + 1) * entityPerPage;

        if(pageNum_Label != null) pageNum_Label.text = string.Format("{0} / {1}", startPage + 1, fullPage);
        noDataObj.SetActive(!UpdateEntityList(currentPageAnchor, startPage * entityPerPage));
        UpdateEntityList(prevPageAnchor, (startPage - 1) * entityPerPage);

        // The next page is drawn from local data when no further page exists or the loaded list
        // already extends past the current page. Otherwise its anchor is hidden and page
        // startPage+2 is requested, which is the next page in the same 1-based numbering as the
        // page label.
        if (startPage + 2 > fullPage || friendListData.Count > allDataNum)
            UpdateEntityList(nextPageAnchor, (startPage + 1) * entityPerPage);
        else
        {
            nextPageAnchor.SetActive(false);
            GameObjectProvider.Instance.StartupObject("waitMessage", null);
            ServerControl.Instance.GetNextFriendListData(NextDataRecieve, startPage + 2, entityPerPage);
        }
    }

    /// <summary>
    /// A non-null result replaces friendListData entirely, and the next page is read from offset
    /// (startPage+1)*entityPerPage in it.
    /// </summary>
    void NextDataRecieve(List<UserInfo> data)
    {
        GameObjectProvider.Instance.QuitObject("waitMessage");
        if (data != null)
        {
            friendListData = data;
        }
        UpdateEntityList(nextPageAnchor, (startPage + 1) * entityPerPage);
    }

    /// <summary>
    /// Fills each FriendSelectEntity child in order from dataOffset, giving children past the data
    /// a null profile. It returns false and hides the anchor when the first item is missing. A slot
    /// is highlighted when its data is the same object as the selected user's info.
    /// </summary>
    bool UpdateEntityList(GameObject anchor, int dataOffset)
    {
        if (GetData(dataOffset) == null)
        {
            anchor.SetActive(false);
            return false;
        }
        anchor.SetActive(true);

        int entityNum = 0;
        foreach (Transform t in anchor.transform)
        {
            FriendSelectEntity entiy = t.GetComponent<FriendSelectEntity>();
            if (entiy == null)
                continue;

            bool isSelect = false;
            UserInfo data = GetData(dataOffset + entityNum);
            if (currentSelectUser != null && currentSelectUser.userInfo != null && currentSelectUser.userInfo == data)
                isSelect = true;

            entiy.SetProfile(data, isSelect);

            entityNum++;
        }

        return true;
    }

    /// <summary>
    /// Moving forward turns the old current anchor into the previous one, makes the old next anchor
    /// current, and moves the old previous anchor to current+pageDist as the new next; moving back
    /// mirrors this. startPage is kept at 0 or above.
    /// </summary>
    void RecenterPage(GameObject pageAnchor)
    {
        if (pageAnchor == currentPageAnchor)
            return;

        if (pageAnchor == prevPageAnchor)
        {
            GameObject t;
            t = currentPageAnchor;
            currentPageAnchor = prevPageAnchor;
            prevPageAnchor = nextPageAnchor;
            nextPageAnchor = t;

            prevPageAnchor.transform.localPosition = currentPageAnchor.transform.localPosition - pageDist;

            startPage--;
        }
        else if (pageAnchor == nextPageAnchor)
        {
            GameObject t;
            t = currentPageAnchor;
            currentPageAnchor = nextPageAnchor;
            nextPageAnchor = prevPageAnchor;
            prevPageAnchor = t;

            nextPageAnchor.transform.localPosition = currentPageAnchor.transform.localPosition + pageDist;

            startPage++;
        }
        if (startPage < 0)
            startPage = 0;

        UpdateEntityList();

        if(pageNum_Label != null) pageNum_Label.text = string.Format("{0} / {1}", startPage + 1, fullPage);
    }

    /// <summary>
    /// Maps a tab serial to an index; an unrecognised serial keeps the previous index.
    /// </summary>
    void CheckSlotSelected(string serial)
    {
        switch (serial)
        {
            case "check1":
                startCheckSelect = 0;
                break;
            case "check2":
                startCheckSelect = 1;
                break;
            case "check3":
                startCheckSelect = 2;
                break;
        }

        checkSelect.tabSelect(startCheckSelect);

        checkID = checkData.checkDetails[startCheckSelect].itemCode;
    }

    /// <summary>
    /// A null reply only closes the wait message. Otherwise the count is stored in checkData and
    /// MakeCheckPaper is refreshed; checkCountLabel is not updated here.
    /// </summary>
    public void ButtonActOK()
    {
        GameObjectProvider.Instance.StartupObject("waitMessage", null);
        ServerControl.Instance.SendUserCheck(userID, checkID, delegate (Res_SendCheck data)
        {
            GameObjectProvider.Instance.QuitObject("waitMessage");
            if (data == null)
                return;
           
            checkData.checkDetails[startCheckSelect].checkCount = data.checkCount;

            MakeCheckPaper check = GameObjectProvider.Instance.GetObject("makeCheckPaper").GetComponent<MakeCheckPaper>();
            check.Refresh();
        });
    }

    /// <summary>
    /// Clears the previous slot's highlight before highlighting the new one, and stores its userID
    /// for ButtonActOK.
    /// </summary>
    void FriendSlotSelected(FriendSelectEntity entity)
    {
        if(currentSelectUser != null)
        {
            currentSelectUser.SelectSlot(false);
        }

        currentSelectUser = entity;
        currentSelectUser.SelectSlot(true);

        userID = entity.userInfo.userID;
        Debug.Log("entity.userInfo.userID : " + entity.userInfo.userID);
    }
}
