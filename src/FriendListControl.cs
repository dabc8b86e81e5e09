/*
 * Shows the player's buddy list as pages of BuddyEntity rows spread over three page anchors that
 * UICenterOnChild swipes between. DataUpdate clears the rows and requests the first batch, and
 * DataReceive stores it along with the total page count. UpdateEntityList fills the previous,
 * current and next anchors from friendListData by offset, and requests more data when the next
 * page is not loaded yet. When a swipe centers a side anchor, RecenterPage rotates the three
 * anchor roles, moves the far anchor to the other side and changes startPage. A static Instance
 * lets other objects report invites, deletions and sent chips.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// FriendListControl (유저 보드판에 있는 사람들을 표시함)
/// </summary>
public class FriendListControl : MonoBehaviour
{
    /// <summary>
    /// Zero-based index of the page on the current anchor. It is reset to 0 on every reload.
    /// </summary>
    public int startPage;
    /// <summary>
    /// Rows per page and request size. It also turns a page into a data offset, e.g. page 2 with 5
    /// per page starts at index 10.
    /// </summary>
    public int entityPerPage;

    #region UI Object
    public UILabel pageNum_Label;
    public GameObject nextButton;
    public GameObject prevButton;
    public GameObject noDataObj;
    public GameObject prevPageAnchor;
    public GameObject currentPageAnchor;
    public GameObject nextPageAnchor;
    public GameObject nextPageLoadingWheel;
    public GameObject pageObj0;
    public GameObject pageObj1;
    public GameObject pageObj2;
    public UICenterOnChild centerOnChild;
    #endregion

    #region PrivateData
    /// <summary>
    /// Distance between neighboring anchors, measured once in Awake. It is used to move an anchor
    /// to the far side after a swipe.
    /// </summary>
    private Vector3 pageDist;
    /// <summary>
    /// Total page count reported with the first batch.
    /// </summary>
    private int fullPage;
    #endregion

    #region InviteUI script
    public List<UserInfo> friendListData;
    /// <summary>
    /// Rows that were given data. It is cleared on each DataReceive and filled by
    /// UpdateEntityList(anchor, offset). UpdateUserSendChip searches it.
    /// </summary>
    public List<BuddyEntity> buddyEntityListData;
    #endregion

    #region event handler
    /// <summary>
    /// Every enable reloads the whole list from the first page.
    /// </summary>
    private void OnEnable()
    {
        DataUpdate();
    }
    #endregion

    #region Action event
    public static FriendListControl Instance = null;

    /// <summary>
    /// Registers the static Instance, measures pageDist from the scene positions of the current and
    /// previous anchors, and subscribes RecenterPage to onCenter.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        pageDist = currentPageAnchor.transform.localPosition - prevPageAnchor.transform.localPosition;
        centerOnChild.onCenter += RecenterPage;
    }

    private void Start()
    {
        buddyEntityListData = new List<BuddyEntity>();
    }

    /// <summary>
    /// 버디신청을 함, 외부에서액션호출
    /// </summary>
    /// <param name="inviteData"></param>
    public void SendInviteMessage(UserInfo inviteData)
    {
        Debug.Log("send invite Message " + inviteData.userID);
        // Only logs and reloads the whole list; nothing is sent from here.
        DataUpdate();
    }
    /// <summary>
    /// 버디에서 삭제함, 외부에서액션호출
    /// </summary>
    /// <param name="id"></param>
    public void DeleteBuddy(string id)
    {
        Debug.Log("delete id = " + id);
        // Only logs and reloads the list; the ID is not used otherwise.
        DataUpdate();
    }
    /// <summary>
    /// 메세지보냄상태를 갱신, 외부에서액션호출
    /// </summary>
    /// <param name="id"></param>
    public void UpdateUserSendChip(string id)
    {
        // Marks only the first row whose record has this ID.
        foreach (BuddyEntity buddy in buddyEntityListData)
        {
            if (buddy.userInfo.userID == id)
            {
                buddy.HideSendChip();
                break;
            }
        }
    }
    #endregion

    #region UI function
    /// <summary>
    /// 정보갱신
    /// </summary>
    private void DataUpdate()
    {
        // Stops every running request of the http manager, then resets the data and page. It hides
        // all rows and recenters before requesting the first batch, and DataReceive closes the
        // waiting popup.
        ServerControl.Instance.masterManager.httpManager.StopAllHtml();
        Debug.Log("DataUpdate");
        friendListData = null;
        startPage = 0;
        AllHideEntity();
        centerOnChild.CenterOn(currentPageAnchor.transform);

        GameObjectProvider.Instance.StartupObject("waitMessage", null);
        ServerControl.Instance.GetFriendListData(DataReceive, entityPerPage);
    }
    /// <summary>
    /// Current페이지 초기화
    /// </summary>
    private void CurrentPageInit()
    {
        
        // Restores the anchor roles to pageObj0, pageObj1 and pageObj2 as prev, current and next,
        // undoing any rotation done by RecenterPage.
        prevPageAnchor = pageObj0;
        currentPageAnchor = pageObj1;
        nextPageAnchor = pageObj2;

        centerOnChild.CenterOn(currentPageAnchor.transform);
    }

    /// <summary>
    /// 데이터 수신, prev,curr,next 같은 프로필정보를 표시함
    /// </summary>
    /// <param name="data">정보 배열리스트</param>
    /// <param name="pageNum">서버계산용 현재 페이지번</param>
    private void DataReceive(List<UserInfo> data, int pageNum)
    {
        GameObjectProvider.Instance.QuitObject("waitMessage");
        friendListData = data;
        buddyEntityListData.Clear();
        noDataObj.SetActive((friendListData == null || friendListData.Count == 0) ? true : false);
        // pageNum is the total page count and feeds the "n / total" label.
        fullPage = pageNum;
        UpdataPage();
    }
    /// <summary>
    /// 페이지(prev,curr,next)의 정보를 표시
    /// </summary>
    private void UpdataPage()
    {
        if (friendListData != null)
        {
            // Clamps startPage to the last page, e.g. fullPage 3 with startPage 5 gives 2.
            if (startPage >= fullPage)
            {
                startPage = fullPage - 1;
            }
        }
        
        UpdateEntityList();
    }
    /// <summary>
    /// 데이터를 가져옴, 데이터 미존재시 null 반환
    /// </summary>
    /// <param name="num">가져오는 유저데터</param>
    /// <returns>null - 데이터미존재</returns>
    private UserInfo GetData(int num)
    {
        // Returns null both when nothing is loaded and when num falls outside the loaded list.
        if (friendListData == null)
        {
            return null;
        }
        if (num >= friendListData.Count || num < 0)
        {
            return null;
        }
        else
        {
            return friendListData[num];
        }
    }

    /// <summary>
    /// 현재 data변수의 정보를 보임, 없다면 다음페이지를 불러옴
    /// </summary>
    private void UpdateEntityList()
    {
        // First data index of the page after the current one, e.g. startPage 1 with 10 per page
        // gives 20.
        int nextOffset = (startPage + 1) * entityPerPage;
        pageNum_Label.text = string.Format("{0} / {1}", (startPage+1), fullPage);
        
        // noDataObj follows whether the current page has data. The prev button shows only if the
        // previous page has rows; on page 0 the offset is negative, so GetData returns null.
        noDataObj.SetActive(!UpdateEntityList(currentPageAnchor, startPage * entityPerPage));
        prevButton.SetActive(UpdateEntityList(prevPageAnchor, (startPage - 1) * entityPerPage));
        
        // The next page is drawn from local data when the current page is the last one or its rows
        // are already loaded. Otherwise the server is asked for the next page, numbered from 1 as
        // startPage + 2. For example, with fullPage 4, startPage 1, 10 per page and 15 loaded
        // rows, neither test holds and page 3 is requested.
        if (((startPage + 2) > fullPage) || friendListData.Count > nextOffset)
        {
            //friendListData.Count > nextOffset 이면 현제페이지와 다음페이지 동시표시, else 다음페이지 가져올필요있음
            nextPageLoadingWheel.SetActive(false);
            nextButton.SetActive(UpdateEntityList(nextPageAnchor, (startPage + 1) * entityPerPage));
        }
        else
        {
            nextButton.SetActive(false);
            nextPageAnchor.SetActive(false);
            nextPageLoadingWheel.SetActive(true);
            ServerControl.Instance.GetNextFriendListData(NextDataRecieve, startPage + 2, entityPerPage);
        }
    }

    /// <summary>
    /// 버디정보가져옴
    /// </summary>
    /// <param name="data"></param>
    private void NextDataRecieve(List<UserInfo> data)
    {
        // A reply replaces the whole list rather than appending. The next anchor is then read at
        // (startPage + 1) * entityPerPage, so it shows rows only if the reply reaches that offset.
        // A null reply keeps the old list.
        nextPageLoadingWheel.SetActive(false);
        if(data != null)
            friendListData = data;
        //data가 null일 경우 friendListData는 갱신되지않음

        nextButton.SetActive(UpdateEntityList(nextPageAnchor, (startPage + 1) * entityPerPage));
    }

    /// <summary>
    /// 데이터목록중에서 프로필설정,미존재시 패널숨김
    /// </summary>
    /// <param name="anchor">데이터를 표시할 page</param>
    /// <param name="dataOffset">데이터를 표시할 고정값</param>
    /// <returns>false - 데이터미존재시(anchor패널비활성화)</returns>
    private bool UpdateEntityList(GameObject anchor, int dataOffset)
    {
        // If the first row of the page is missing, the whole anchor is hidden. Otherwise each
        // BuddyEntity child takes the record at dataOffset plus its position among those children.
        // A child past the end gets null and hides itself.
        if (GetData(dataOffset)== null)
        {
            anchor.SetActive(false);
            return false;
        }

        anchor.SetActive(true);
        int count = 0;
        foreach (Transform tf in anchor.transform)
        {
            BuddyEntity buddyEntity = tf.GetComponent<BuddyEntity>();
            if (buddyEntity == null)
            {
                continue;
            }

            // The medal flag is true for every row of the page that starts at offset 0, which is
            // the first page.
            buddyEntity.SetProfile(GetData(dataOffset + count), dataOffset == 0 ? true : false);     //Data let Buddyentity component
            buddyEntityListData.Add(buddyEntity);
            count++;
        }
        return true;
    }
    

    /// <summary>
    /// 현재페이지 변수의 정보를 보임
    /// </summary>
    private void RecenterPage(GameObject pageAnchor)
    {
        // Centering the current anchor, as DataUpdate does, changes nothing. Centering prev turns
        // the old next anchor into the new prev, placed one pageDist before the new current. The
        // old current becomes next, and startPage drops by one. Centering next mirrors this and
        // raises startPage.
        if (pageAnchor == currentPageAnchor)
        {
            return;
        }
        else if (pageAnchor == prevPageAnchor)
        {
            GameObject temp = currentPageAnchor;
            currentPageAnchor = prevPageAnchor;
            prevPageAnchor = nextPageAnchor;
            nextPageAnchor = temp;
            prevPageAnchor.transform.localPosition = currentPageAnchor.transform.localPosition - pageDist;
            
            startPage--;
        }
        else if(pageAnchor == nextPageAnchor)
        {
            GameObject temp = currentPageAnchor;
            currentPageAnchor = nextPageAnchor;
            nextPageAnchor = prevPageAnchor;
            prevPageAnchor = temp;
            nextPageAnchor.transform.localPosition = currentPageAnchor.transform.localPosition + pageDist;
            
            startPage++;
        }

        // Keeps the page index from going below the first page.
        if (startPage < 0)
        {
            startPage = 0;
        }

        UpdateEntityList();
        pageNum_Label.text = string.Format("{0} / {1}", (startPage + 1), fullPage);
    }

    /// <summary>
    /// 유저 프로필 모두 숨김
    /// </summary>
    private void AllHideEntity()
    {
        // Hides the rows on all three anchors; the anchors themselves stay active.
        HideEntity(prevPageAnchor);
        HideEntity(currentPageAnchor);
        HideEntity(nextPageAnchor);
    }


    /// <summary>
    /// 유저 프로필 숨김
    /// </summary>
    /// <param name="anchor">숨길 프로필의 상위오브젝트</param>
    private void HideEntity(GameObject anchor)
    {
        int count = 0;
        foreach (Transform tf in anchor.transform)
        {
            BuddyEntity buddyEntity = tf.GetComponent<BuddyEntity>();
            if (buddyEntity == null)
            {
                continue;
            }

            buddyEntity.HideProfile();     //Data let Buddyentity component
            count++;
        }
        
    }
    #endregion

    #region UI BUTTON ACTION

    public void buttonAct_next()
    {
        // Only starts the centering; the page change happens in RecenterPage once onCenter fires.
        centerOnChild.CenterOn(nextPageAnchor.transform);
    }

    public void buttonAct_prev()
    {
        centerOnChild.CenterOn(prevPageAnchor.transform);
    }
    #endregion
}
