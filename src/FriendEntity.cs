/*
 * Shows one seat of the user board. SetProfile stores a UserInfo and redraws the name (colored by
 * seat), chips, level, win streak, grade color, win-rate color, medal and picture.
 * SetProfileUpdate refreshes chips and streak while keeping the seat colors, and SetLevelUpdate
 * changes only the level. ToggleReadyMark shows or hides the ready sign. Clicking the seat opens
 * the own or another user's profile. Seat-based colors come from ServerControl.Instance, and the
 * win-rate color reads its resultData arrays at the positionColor index.
 */
using UnityEngine;

/// <summary>
/// FriendEntity (유저 보드판에 있는 사람들중 한 객체)
/// </summary>
public class FriendEntity : MonoBehaviour
{
    //User Informaiont Property
    #region User Informaiont Property
    private UserInfo userInfo;
    //UI object
    #region UI object
    public UITexture userPicture;
    public UISprite iconSlotSprite;
    public UILabel userName;
    public UILabel userChips;
    public UILabel userLevel;
    public UILabel winningStreak;
    public DCNumLabel userChipLabel;        //유저 칩카운트를 가지고있는 레이블
    public GameObject medalObj;             //손님 메달라벨
    public GameObject readyObj;             //게임준비 표시
    public UISprite userlevelImg;
    #endregion
    #endregion

    #region event handler
    /// <summary>
    /// Same one-time hook as the other entities: the Contains check keeps repeated enabling from
    /// adding a second click callback.
    /// </summary>
    private void OnEnable()
    {
        UIButton btn;
        btn = gameObject.GetComponent<UIButton>();
        EventDelegate callback = new EventDelegate(this, "buttonAct_event");
        if (btn.onClick == null || !btn.onClick.Contains(callback))
        {
            btn.onClick.Add(callback);
        }
    }

    private void OnDisable()
    {
        Debug.Log("disable : " + gameObject.name);
    }
    #endregion
    

    /// <summary>
    /// 게임준비됐음을 표시
    /// </summary>
    public void ToggleReadyMark(bool isEnable)
    {
        if (readyObj != null)
            readyObj.SetActive(isEnable);
    }

    //Entity Method
    #region Entity Method(SetProfile, HideProfile, SetTotalChips, UpdateInviteProfile, UserOnlineUpdate)
    /// <summary>
    /// 유저프로필 표시
    /// </summary>
    /// <param name="arg">업데이트할 유저 UserInfo</param>
    /// <param name="isMedalist">메달받는 유저인지 여부</param>
    /// <param name="positionColor">유저라벨의 표시할 색상을 지정함(-1은 흰색)</param>
    public void SetProfile(UserInfo arg, bool isMedalist = false, int positionColor = -1)
    {
        // positionColor -1 paints the name white. A value of 0 or more picks a seat color for the
        // name and allows the win-rate color. Any value below -1 leaves both colors as they were.
        gameObject.SetActive(true);
        userInfo = arg;

        //UI update
        UpdateInviteProfile(isMedalist, positionColor);
    }

    /// <summary>
    /// 유저프로필만 업데이트
    /// </summary>
    /// <param name="chips">현재 유저 칩스</param>
    /// <param name="winCount">연승수(0 이상일때만 갱신)</param>
    public void SetProfileUpdate(long chips, int winCount = -1)
    {
        // No record yet, so there is nothing to update.
        if (userInfo == null)
        {
            return;
        }
        
        // The redraw uses -2, which keeps the name color and level image color from the last
        // SetProfile. It still hides the medal and clears the ready mark.
        userInfo.userChips = chips;
        // The default winCount of -1 leaves the streak unchanged. A value of 0 resets it and hides
        // the label on redraw.
        if (winCount >= 0)
            userInfo.winningStreak = winCount;
        //UI update
        UpdateInviteProfile(false, -2);
    }

    /// <summary>
    /// 보유한 유저아이디 확인용
    /// </summary>
    public string GetUserID()
    {
        // Returns an empty string when no record is set, so callers can compare IDs without a null
        // check.
        if (userInfo == null) return string.Empty;
        return userInfo.userID;
    }

    /// <summary>
    /// 레벨업 표시
    /// </summary>
    /// <param name="lev">업데이트할 유저 level</param>
    public void SetLevelUpdate(int lev)
    {
        // Requires a record set by SetProfile, since userInfo is used here without a null check.
        // Only the level label is redrawn.
        userInfo.userLevel = lev;
        userLevel.text = userInfo.userLevel.ToString();
    }

    /// <summary>
    /// 플레이어 데이터 표시
    /// </summary>
    /// <param name="isMedalist">메달받는 유저인지 여부</param>
    /// <param name="positionColor">유저라벨의 표시할 색상을 지정함(-1은 흰색)</param>
    private void UpdateInviteProfile(bool isMedalist, int positionColor)
    {
        if (userInfo == null)
        {
            gameObject.SetActive(false);
            return;
        }

        // Every redraw clears the ready mark, so ToggleReadyMark must come after SetProfile or
        // SetProfileUpdate to show it.
        if (readyObj != null)
            readyObj.SetActive(false);
        if (iconSlotSprite != null)
        {
            iconSlotSprite.color = ServerControl.Instance.GetGradeColor(userInfo.userGrade);
        }

        userName.text = string.IsNullOrEmpty(userInfo.userName) ? string.Empty : userInfo.userName; 
        if (positionColor == -1)
        {
            userName.color = Color.white;
        }
        else if (positionColor >= 0)
        {
            userName.color = ServerControl.Instance.GetPositionColor(positionColor);
        }
        // Logs the chip value before and after it is written to each label, tagged with the object
        // name.
        Debug.Log(userInfo.userID + "_userChips[" + gameObject.name + "] : " + userInfo.userChips);
        if (userChips != null)
        {
            userChips.text = "C" + userInfo.userChips.ToString("N0");
            Debug.Log("userChips.text[" + gameObject.name + "] : " + userChips.text);
        }
        if (userChipLabel != null)
        {
            userChipLabel.Val = userInfo.userChips;
            Debug.Log("userChipLabel.Val[" + gameObject.name + "] : " + userChipLabel.Val);
        }

        // The win-rate color is set only for a seat index of 0 or more, with result data loaded,
        // and when both arrays reach that index. For example, positionColor 2 needs both lengths
        // to be 3 or more. LevelImgColor is fetched from the GameObjectProvider instance's object
        // and receives games and wins.
        if (positionColor > -1 &&
            ServerControl.Instance.resultData != null)
        {
            if (ServerControl.Instance.resultData.winCount.Length > positionColor &&
                ServerControl.Instance.resultData.totalGameCount.Length > positionColor)
            {
                int wins = ServerControl.Instance.resultData.winCount[positionColor];
                int games = ServerControl.Instance.resultData.totalGameCount[positionColor];
                if (userlevelImg != null)
                {
                    userlevelImg.color = GameObjectProvider.Instance.gameObject.GetComponent<LevelImgColor>().GetLevelImageColor(games, wins);
                }
            }
        }
        userLevel.text = userInfo.userLevel.ToString();
        if (winningStreak != null)
        {
            // The streak text is singular only for 1: 1 gives "1win" and 3 gives "3wins". Zero or
            // less hides the label.
            if (userInfo.winningStreak > 0)
            {
                winningStreak.gameObject.SetActive(true);
                if(userInfo.winningStreak == 1)
                    winningStreak.text = string.Format("{0}win", userInfo.winningStreak);
                else
                    winningStreak.text = string.Format("{0}wins", userInfo.winningStreak);
            }
            else
            {
                winningStreak.gameObject.SetActive(false);
            }
        }
        //UI background update
        if (medalObj != null)
            medalObj.SetActive(isMedalist);
        // The default picture from Resources is set first, so a previous user's picture is
        // replaced at once. The cached or loaded picture then overwrites it.
        userPicture.mainTexture = Resources.Load("userPic-default", typeof(Texture)) as Texture;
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
    #endregion

    #region UI ButtonAct
    /// <summary>
    /// 유저 디테일한 유저프로필 불러옴
    /// </summary>
    public void buttonAct_event()
    {
        Debug.Log("friend profile " + userInfo.userID);
        // Own ID opens the own-profile view; any other ID opens the user profile view with that
        // ID.
        if (userInfo.userID == ServerControl.Instance.playerInfo.userID)
        {
            GameObjectProvider.Instance.StartupObject("myProfile", null);
        }
        else
        {
            GameObjectProvider.Instance.StartupObject("userProfile", userInfo.userID);
        }
    }
    #endregion
}
