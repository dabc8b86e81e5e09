/*
 * Fills a profile popup from the UserInfo passed to Startup: name, level, chips, win record, a
 * button tab chosen by friend status, an online mark and the picture, cached or loaded.
 */
using UnityEngine;

public class FriendProfileControl : DCAnimateClose
{
    #region UI Object
    public UITexture userPicture;
    public UILabel userName;
    public UILabel userLevel;
    public UILabel userChips;
    public UILabel miscData;

    public UILabel online;
    public UISprite onlineSprite;
    public GameObject onlineObj;
    public GameObject[] buttonAnchor;


    public string onlineSlotSpriteName;
    public string offlineSlotSpriteName;
    #endregion

    #region Private Data
    /// <summary>
    /// 유저정보
    /// </summary>
    private UserInfo userInfo;
    #endregion

    #region override method

    /// <summary>
    /// 데이터 초기화
    /// </summary>
    /// <param name="arg">UserInfo</param>
    public override void Startup(object arg)
    {
        // Startup receives the popup argument, which must be a UserInfo, since UpdateProfile reads
        // its fields directly.
        userInfo = arg as UserInfo;
        UpdateProfile();
    }
    #endregion
    

    #region UI function
    /// <summary>
    /// 프로필 갱신
    /// </summary>
    private void UpdateProfile()
    {
        //Update UserInfo
        userName.text = userInfo.userName;
        userLevel.text = userInfo.userLevel.ToString();
        userChips.text = userInfo.userChips.ToString("N0");
        // The win rate uses the P2 format, so 3 wins in 8 games shows about 37.50%. With 0 games
        // the rate is 0, so there is no division by zero.
        miscData.text = string.Format("{0} Wins / {1} Games ({2:P2} wins)", userInfo.winCount, userInfo.totalGameCount,
            userInfo.totalGameCount == 0 ? 0 : (float)userInfo.winCount / (float)userInfo.totalGameCount);
        // Tab 1 is selected when isFriend equals 3; tab 0 is selected otherwise.
        DCUtility.TabSelect(buttonAnchor, userInfo.isFriend == 3 ? 1 : 0);
        
        //Update Online Mark
        onlineObj.SetActive(false);
        // Online only when isOnline equals 2. UpdateOnlineMark reactivates the mark and picks both
        // the text and the sprite name from that flag.
        UpdateOnlineMark((userInfo.isOnline == 2) ? true : false);

        //user picture
        Texture tex = UserInfoCache.GetUserPicture(userInfo.userID);
        if (tex == null)
        {
            ServerControl.Instance.LoadImageCoroutine(userInfo.userPicUrl, userInfo.userID, (Texture t) =>
            {
                userPicture.mainTexture = t;
            });
        }
        else
        {
            userPicture.mainTexture = tex;
        }
    }
    /// <summary>
    /// 온라인 마크 표시
    /// </summary>
    /// <param name="isOnline">표시할 온라인</param>
    private void UpdateOnlineMark(bool isOnline)
    {
        onlineObj.SetActive(true);
        online.text = (isOnline == true) ? "ONLINE" : "OFFLINE";
        onlineSprite.spriteName = (isOnline == true) ? onlineSlotSpriteName : offlineSlotSpriteName;
    }
    /// <summary>
    /// 버디 버튼 클릭
    /// </summary>
    public void buttonAct_buddy()
    {

    }
    /// <summary>
    /// 조인 버튼 클릭
    /// </summary>
    public void buttonAct_join()
    {
        
    }
    #endregion
}
