/*
 * Pages achievement rows across three page anchors that a centering scroll view moves between.
 * Enabling resets to page 0 and asks the server for the list. The reply sets the page count and
 * fills the current, previous and next anchors, each holding entityPerPage AchieveEntity children.
 * When the view centers on a neighbour, the anchors swap roles, the far one is moved to the other
 * side, and all three are refilled.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementListControl : DCAnimateClose 
{
    public int startPage;

    public int entityPerPage;

    public GameObject prevPageAnchor;
    public GameObject currentPageAnchor;
    public GameObject nextPageAnchor;

    public UICenterOnChild centerOnChild;

    Vector3 pageDist;

    int fullPage;

    public List<AchievementData> achieveData;

    void Awake()
    {
        // Spacing between neighbouring pages, used by RecenterPage to place an anchor one page
        // away.
        pageDist = currentPageAnchor.transform.localPosition - prevPageAnchor.transform.localPosition;
        centerOnChild.onCenter += (RecenterPage);
    }

    void OnEnable()
    {
        startPage = 0;
        DataUpdate();
    }

    public void DataUpdate()
    {
        // Cleared while the request is pending. All anchors stay hidden until DataReceive refills
        // them.
        achieveData = null;
        GameObjectProvider.Instance.StartupObject("waitMessage",null);

        ServerControl.Instance.GetAchievementData(DataReceive);

        prevPageAnchor.SetActive(false);
        currentPageAnchor.SetActive(false);
        nextPageAnchor.SetActive(false);
    }

    void DataReceive(List<AchievementData> data)
    {
        GameObjectProvider.Instance.QuitObject("waitMessage");

        achieveData = data;
        UpdataPage();
    } 

    void UpdataPage()
    {        
        if(achieveData != null)
        {
            // For example, 23 entries at 10 per page gives 3 pages, so a startPage of 5 is pulled
            // back to 2. An empty list gives 0 pages and a startPage of -1, which hides every
            // anchor.
            fullPage = Mathf.CeilToInt((float)achieveData.Count / (float)entityPerPage);

            if(startPage >= fullPage)
                startPage = fullPage - 1;
        }

        UpdateEntityList();
    }

    AchievementData GetData(int num)
    {
        if(achieveData == null)
            return null;

        if(num >= achieveData.Count || num < 0)
            return null;

        return achieveData[num];
    }

    void UpdateEntityList()
    {
        UpdateEntityList(currentPageAnchor, startPage * entityPerPage);
        UpdateEntityList(prevPageAnchor, (startPage -1) * entityPerPage);
        UpdateEntityList(nextPageAnchor, (startPage +1) * entityPerPage);        
    }

    /// <summary>
    /// Hides the anchor if the page's first entry does not exist. Otherwise it hands consecutive
    /// entries to the anchor's AchieveEntity children in order. Children past the end of the list
    /// get null and hide themselves.
    /// </summary>
    bool UpdateEntityList(GameObject anchor, int dataOffset)
    {        
        if(GetData(dataOffset) == null)
        {
            anchor.SetActive(false);
            return false;
        }

        anchor.SetActive(true);

        int i = 0;

        foreach(Transform iTr in anchor.transform)
        {
            AchieveEntity iEnt = iTr.GetComponent<AchieveEntity>();
            if(iEnt == null)
                continue;
            iEnt.InitEntity(GetData(dataOffset + i));
            i++;
        }

        return true;
    }

    void RecenterPage(GameObject pageAnchor)
    {							
        if(pageAnchor == currentPageAnchor)
            return;

        if(pageAnchor == prevPageAnchor)
        {
            // When moving back one page, the old next anchor becomes the new previous page and is
            // placed one pageDist before the new current page.
            GameObject temp = currentPageAnchor;
            currentPageAnchor = prevPageAnchor;
            prevPageAnchor = nextPageAnchor;
            nextPageAnchor = temp;

            prevPageAnchor.transform.localPosition = currentPageAnchor.transform.localPosition - pageDist;
            startPage--;
        }
        else if(pageAnchor == nextPageAnchor)
        {
            // When moving forward, the old previous anchor is reused as the new next page, one
            // pageDist after the new current page.
            GameObject temp = currentPageAnchor;
            currentPageAnchor = nextPageAnchor;
            nextPageAnchor = prevPageAnchor;
            prevPageAnchor = temp;

            nextPageAnchor.transform.localPosition = currentPageAnchor.transform.localPosition + pageDist;
            startPage++;
        }

        if(startPage < 0)
            startPage = 0;

        UpdateEntityList();
    }
}
