/*
 * Shows one selectable user in a list. SetProfile stores the record, sets the selected mark and
 * redraws name, chips, level and picture. A click sends FriendSlotSelected, with this component as
 * the argument, to the activator object, which handles the selection and can call SelectSlot.
 */
using UnityEngine;
public class FriendSelectEntity : MonoBehaviour
{
    public UserInfo userInfo;

    public GameObject activator;
    public GameObject selected;
    public UITexture userPicture;
    public UILabel userName;
    public UILabel userChips;
    public UILabel userLevel;

    /// <summary>
    /// UI 갱신
    /// </summary>
    private void UpdateInviteProfile()
    {
        if(userInfo == null)
        {
            gameObject.SetActive(false);
            return;
        }
        userName.text = string.IsNullOrEmpty(userInfo.userName) ? string.Empty : userInfo.userName;
        userChips.text = "C" + userInfo.userChips.ToString("N0");
        userLevel.text = userInfo.userLevel.ToString();
        Texture tex = UserInfoCache.GetUserPicture(userInfo.userID);
        if (tex == null)
        {
            // The ID is captured before loading. A picture that arrives after the slot was given
            // another user or cleared is then dropped instead of shown.
            string id = userInfo.userID;
            ServerControl.Instance.LoadImageCoroutine(userInfo.userPicUrl, userInfo.userID, (Texture t) =>
            {
                if (userInfo != null && userInfo.userID == id)
                    userPicture.mainTexture = t;
            });
        }
        else
        {
            userPicture.mainTexture = tex;
        }
    }

    public void SelectSlot(bool isSelected)
    {
        selected.SetActive(isSelected);
    }
    /// <summary>
    /// 프로필 갱신
    /// </summary>
    /// <param name="arg">표시할 유저 UserInfo</param>
    public void SetProfile(UserInfo arg, bool isSelected)
    {
        gameObject.SetActive(true);
        userInfo = arg;
        SelectSlot(isSelected);
        UpdateInviteProfile();
    }
    /// <summary>
    /// 칩표시 갱신
    /// </summary>
    /// <param name="chips">갱신할 유저칩</param>
    public void SetTotalChips(long chips)
    {
        if (userInfo == null)
        {
            return;
        }

        // Updates the shared record, then redraws the whole slot; the selected mark is left as it
        // is.
        userInfo.userChips = chips;
        UpdateInviteProfile();
    }

    private void OnEnable()
    {
        UIButton btn;
        btn = gameObject.GetComponent<UIButton>();
        // Adds the click callback only once, however often the slot is enabled.
        EventDelegate callback = new EventDelegate(this, "ButtonAct_event");
        if (btn.onClick == null || !btn.onClick.Contains(callback))
        {
            btn.onClick.Add(callback);
        }
    }

    /// <summary>
    /// happens when user choice
    /// </summary>
    public void ButtonAct_event()
    {
        // Unity's SendMessage with default options reports an error if nothing on activator has a
        // FriendSlotSelected method.
        activator.SendMessage("FriendSlotSelected", this);
    }
}
