/*
 * Refreshes the player's game info from the server and runs the bonus-chip countdown. UpdateTimer
 * runs on enable and on level-up to request the info. The GameInfo reply copies the player's
 * stats, updates the jackpot, message and new-mark badges, and restarts the timer. The isOnce flag
 * limits lucky box opening, sound and language sync, the attendance popup and the web view to the
 * first reply. When the countdown ends or a claim returns, SetTimer either shows the claim button
 * or starts a new countdown.
 */
using UnityEngine;
using Baccarat;

public class BonusChipsControl : MonoBehaviour 
{		
	public DCDigitalTimerAnim digitalTimer;

	public GameObject getChipsButton;

    public NewMarkControl luckyBoxNewMark;
    public NewMarkControl achieveNewMark;

    public UILabel bonusChipsLabel;

    /// <summary>
    /// Stays false until the first GameInfo reply, then stays true for the component's lifetime,
    /// including across disable and enable.
    /// </summary>
    bool isOnce;
	
	void OnEnable()
	{
        digitalTimer.onAnimEnd.OnAction += StopTimer;
		UpdateTimer();
	}

	void OnDisable()
	{
		digitalTimer.onAnimEnd.OnAction -= StopTimer;
	}

    public void DownLuckBoxCount()
    {
        luckyBoxNewMark.DownMarkCount();
    }

    public void DownAchieveCount()
    {
        achieveNewMark.DownMarkCount();
    }

    public void LevelupUpdate()
    {
        UpdateTimer();
    }
	
	void UpdateTimer()
	{
        GameObjectProvider.Instance.StartupObject("waitMessage",null);

        ServerControl.Instance.GetGameInfo(GameInfo);
	}

    void GameInfo(Baccarat.MessageSet.Res_UserGameInfo res_info)
    {
        GameObjectProvider.Instance.QuitObject("waitMessage");

        ServerControl.Instance.playerInfo.userChips = res_info.userChip;
        ServerControl.Instance.playerInfo.userGold = res_info.userGold;
        ServerControl.Instance.playerInfo.userLevel = res_info.userLevel;
		ServerControl.Instance.playerInfo.userGrade = res_info.userGrade;
        ServerControl.Instance.playerInfo.userExperience = res_info.userExperience;
        ServerControl.Instance.playerInfo.totalExperience = res_info.totalExperience;
        ServerControl.Instance.playerInfo.isAttendanceReward = res_info.isAttendanceReward;
        ServerControl.Instance.RefreshAllDisplay();           
 
        // The lucky box opens itself only on the first reply, and only when the server reports
        // type 1.
        if(res_info.luckyBoxType == 1 && isOnce == false)
        {
            TopToLuckyBox iTTLB =GameObjectProvider.Instance.GetObject("buttomSubMenu").GetComponentInChildren<TopToLuckyBox>();

            if(iTTLB != null)
                iTTLB.buttonAct();
        }

        JackpotControl iJpCon = GameObjectProvider.Instance.GetObject("jackpot").GetComponent<JackpotControl>();
        iJpCon.InitEntity(res_info.jackpotChip);

        TopMainControl iTopMCon = GameObjectProvider.Instance.GetObject("topMain").GetComponent<TopMainControl>();
        iTopMCon.SetNewIcon(res_info.newMessageCount > 0 ? true : false);

        SubMenuControl iSubMenu = GameObjectProvider.Instance.GetObject("subMenu").GetComponent<SubMenuControl>();
        iSubMenu.SetMessageCount(res_info.newMessageCount);

        if(achieveNewMark != null)
            achieveNewMark.SetNewMarkCount(res_info.achieveGiftCount);

        if(luckyBoxNewMark != null)
            luckyBoxNewMark.SetNewMarkCount(res_info.luckyBoxType == 2 ? 0 : 1);

        if(bonusChipsLabel != null)        
            bonusChipsLabel.text = string.Format("C{0}", res_info.bonusChip.ToString("N0"));

        SetTimer(res_info.remainTime);

        string iLanguage = DCUtility.GetLanguageServerToClient(res_info.language);
        if(isOnce == false)
        {
            // Sound and language are applied only when the server's values differ from the
            // client's current ones.
            if(NGUITools.soundVolume != res_info.isSoundOn || Localization.language != iLanguage)
			{
				
				Debug.Log(NGUITools.soundVolume+" != "+ res_info.isSoundOn+" || "+Localization.language+" != "+ iLanguage);
				
				NGUITools.soundVolume = res_info.isSoundOn;
				GameControl.Instance.musicVolChange(NGUITools.soundVolume);
				GameControl.Instance.userData.language = res_info.language;
                Localization.language = iLanguage;
			}
        }

        // Attendance check-in needs the first reply, isAttendanceReward 0 and no table id. The web
        // view below needs only the first reply and no table id.
        if(isOnce == false && res_info.isAttendanceReward == 0 && string.IsNullOrEmpty(res_info.tableId))
        {
				GameObjectProvider.Instance.InstancePrefabNGUI("attendance-CheckIn");
        }

        if(isOnce == false && string.IsNullOrEmpty(res_info.tableId))
        {
            Debug.Log("____ WebView Start ____ ");
            ServerControl.Instance.GetComponent<WebViewControl>().StartWebView();
        }

        isOnce = true;
    }

    void StopTimer()
    {
        SetTimer(0);
    }

    void SetTimer(long remainTime)
    {				
        // The button is visible when nothing is left to wait for, for example when remainTime is
        // 0. A positive time hides the button and runs the countdown, whose end calls StopTimer to
        // show it again.
        getChipsButton.SetActive(remainTime <= 0 ? true : false);

        if(remainTime > 0)
		{						
			digitalTimer.AnimStart( remainTime, 0f);
		}
    }
	
	public void ButtonGetBonusChips()
	{
        GameObjectProvider.Instance.StartupObject("waitMessage",null);

		ServerControl.Instance.GetBonusChipsTime(delegate(long sec, long chips){
            
            GameObjectProvider.Instance.QuitObject("waitMessage");

			// A negative sec leaves the button and timer unchanged. Zero or a positive value
			// restarts SetTimer, and the popup appears only when chips were granted.
			if(sec >= 0)
			{

                if(chips > 0)
				    GameObjectProvider.Instance.InstancePrefabNGUI("getBonusChips",chips,null);
				
				SetTimer(sec);
			}
			
		});
	}		
}
