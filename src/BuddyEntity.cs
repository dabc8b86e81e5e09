/*
 * Shows one user's row in the buddy list. SetProfile stores a UserInfo and redraws name, chips,
 * level, grade color, picture, online tint and button states from it. SetTotalChips and
 * HideSendChip change the stored record and then refresh the row. A click on the row opens either
 * the player's own profile or another user's profile. The send, delete and move buttons call
 * ServerControl or GameObjectProvider and update the row from their callbacks. The record is held
 * by reference, so setting isSendChip here also changes the object the caller passed in.
 */
using UnityEngine;
using Baccarat.MessageSet;

/// <summary>
/// BuddyEntity (buddy에서 검색및 추가할경우 표시되는 인터페이스 객체)
/// </summary>
public class BuddyEntity : MonoBehaviour
{
    /// <summary>
    /// The record currently shown. FriendListControl reads it to find a row by userID. When it is
    /// null, UpdateInviteProfile hides the row.
    /// </summary>
    public UserInfo userInfo;
    //UI object
    #region UI object
    public UITexture userPicture;
    public UISprite slotSprite;
    public UIButton sendButtonObj;
    public UILabel userName;        //유저아이디
    public UILabel userChips;       //유저칩카운트
    public UILabel userLevel;       //유저레벨
    public UILabel medalLabel;      //손님에게 주어지는 메달라벨
    public GameObject facebookIconObj;
    public GameObject moveBtnObj;
    public Color onlineColor;
    public Color offlineColor;
    #endregion

    #region event handler
    /// <summary>
    /// Hooks buttonAct_event to the UIButton on this same object each time the row is enabled. The
    /// Contains check keeps repeated enable cycles from adding the callback twice, so one click
    /// opens one profile.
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
    #endregion

    /// <summary>
    /// 유저프로필 표시
    /// </summary>
    /// <param name="arg">업데이트할 유저 UserInfo</param>
    /// <param name="isMedalist">손님 보너스 받아야할경우 true</param>
    public void SetProfile(UserInfo arg, bool isMedalist = false)
    {
        // Activates the row first, so a row hidden by HideProfile shows again. UpdateInviteProfile
        // still hides it if arg is null.
        gameObject.SetActive(true);
        userInfo = arg;

        //UI update
        UpdateInviteProfile(isMedalist);
    }
    /// <summary>
    /// 유저프로필 숨김
    /// </summary>
    public void HideProfile()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 유저프로필만 업데이트
    /// </summary>
    /// <param name="chips">갱신할 유저칩</param>
    public void SetTotalChips(long chips)
    {
        // With no record stored there is nothing to change, so the call is ignored.
        if (userInfo == null)
        {
            return;
        }

        // Writes into the shared record, then redraws with isMedalist false, which turns off a
        // medal label shown earlier.
        userInfo.userChips = chips;
        //UI update
        UpdateInviteProfile(false);
    }

    public void HideSendChip()
    {
        Debug.Log("HideSendChip");
        //UI background update
        sendButtonObj.isEnabled = false;
        // Marking the record keeps the send button disabled on any later UpdateInviteProfile.
        userInfo.isSendChip = true;
    }

    /// <summary>
    /// 유저프로필 표시
    /// </summary>
    /// <param name="isMedalist">메달받는 유저인지 여부</param>
    private void UpdateInviteProfile(bool isMedalist)
    {
        if (userInfo == null)
        {
            gameObject.SetActive(false);
            return;
        }
        userName.text = string.IsNullOrEmpty(userInfo.userName) ? string.Empty : userInfo.userName;
        // Chips get a leading C and the current culture's group separators, e.g. 1234567 becomes
        // C1,234,567 under an English culture.
        userChips.text = "C" + userInfo.userChips.ToString("N0");
        userLevel.text = userInfo.userLevel.ToString();
        if (medalLabel != null)
            medalLabel.gameObject.SetActive(isMedalist);
        if (slotSprite != null)
        {
            slotSprite.color = ServerControl.Instance.GetGradeColor(userInfo.userGrade);
        }

        //UI background update
        Texture tex = UserInfoCache.GetUserPicture(userInfo.userID);
        // Uses the cached picture when there is one. Otherwise it asks ServerControl to load it
        // from userPicUrl and sets the texture in the callback.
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

        // The user counts as online only when isOnline equals 2. That one flag sets the picture
        // tint and shows the move button.
        bool onlineFlag = (userInfo.isOnline == 2) ? true : false;
        UserOnlineUpdate(onlineFlag);
        moveBtnObj.SetActive(onlineFlag);
        facebookIconObj.SetActive(userInfo.isFBFriend);
        // The send button is enabled only when isFriend equals 3 and the record has no chips sent
        // yet. Every other case disables it, so an enabled state never carries over from a
        // previous user.
        if (userInfo.isFriend == 3 && userInfo.isSendChip == false)
        {
            sendButtonObj.isEnabled = true;
        }
        else
        {
            sendButtonObj.isEnabled = false;
        }
    }
    /// <summary>
    /// 유저 온라인 상태표시
    /// </summary>
    private void UserOnlineUpdate(bool isOnline)
    {
        userPicture.color = (isOnline == true) ? onlineColor : offlineColor;
    }
    
    #region UI ButtonAct
    /// <summary>
    /// 유저 디테일한 유저프로필 불러옴
    /// </summary>
    public void buttonAct_event()
    {
        DCUtility.SoundPop("WindowOpen");
        // Compares against the logged-in player's ID. A match opens the own-profile view with no
        // argument; any other user opens the user profile view with the ID.
        if (userInfo.userID == ServerControl.Instance.playerInfo.userID)
        {
            GameObjectProvider.Instance.StartupObject("myProfile", null);
        }
        else
        {
            GameObjectProvider.Instance.StartupObject("userProfile", userInfo.userID);
        }
    }
    /// <summary>
    /// 체인지을 보내는 버튼 이벤트
    /// </summary>
    public void ButtonActSend()
    {
        DCUtility.SoundPop("OKButton");
        // The waiting popup opens before the request and closes in the callback whether or not it
        // succeeded. Only on success is the button disabled and the record marked as sent.
        GameObjectProvider.Instance.StartupObject("waitMessage", null);
        ServerControl.Instance.SendUserChipMessage(userInfo.userID, userInfo.isFBFriend, (bool success) =>
        {
            GameObjectProvider.Instance.QuitObject("waitMessage");
            if (success == true)
            {
                sendButtonObj.isEnabled = false;
                userInfo.isSendChip = true;
            }
        });
    }
    /// <summary>
    /// 버디에서 삭제하는 버튼 이벤트
    /// </summary>
    public void ButtonActDelete()
    {
        DCUtility.SoundPop("OKButton");
        // Only opens the deletion prefab with this record; the row itself is not changed here.
        GameObjectProvider.Instance.InstancePrefabNGUI("deletetBuddy", userInfo, null, null);
    }
    public void ButtonActMove()
    {
        DCUtility.SoundPop("OKButton");
        GameObjectProvider.Instance.StartupObject("waitMessage", null);
        
        // Requests the detail of the table the buddy is at. The move prefab is created only when
        // data comes back, and it receives the detail through DataReceive.
        ServerControl.Instance.GetTableDeatil(userInfo.tableID, (Res_TableDetail data) =>
        {
            GameObjectProvider.Instance.QuitObject("waitMessage");
            if (data != null)
            {
                MoveBuddyControl mbc = GameObjectProvider.Instance.InstancePrefabNGUI("moveBuddy", userInfo, null, null).GetComponent<MoveBuddyControl>();
                mbc.DataReceive(data);
            }
        });
    }
    #endregion
}
