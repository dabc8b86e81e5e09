/*
 * Handles the betting table. It places bets of the current chip on banker, player, tie, the pairs
 * or a chosen seat, checks table limits before asking the server, and draws chips and updates seat
 * markers when a bet result arrives. OnEnable runs InitSetting, which fetches BettingControl, the
 * chip drawing and the player and table data, and subscribes to chip changes and to stand and out
 * events; OnDisable removes those subscriptions. The current chip comes from
 * BettingControl.OnChipChange, and currentBetting holds the side of the last confirmed Player or
 * Banker bet for the chair buttons to reuse. Local bets finish in RequestBetting's callback, and
 * other bet results arrive through BettingSuccess.
 */
using UnityEngine;
using Baccarat.MessageSet;

public class BettingPlaceControl : DCAnimateClose {
	#region 변수
	/// <summary>
	/// After the local player's Player or Banker bet, only the matching button stays active.
	/// InitBetButton shows both again.
	/// </summary>
	public GameObject bankerBetButton, playerBetButton;
	/// <summary>
	/// Indexed by positions 0 to 4. Null entries are skipped.
	/// </summary>
	public DCTabSelect[] otherTableBetting;
	/// <summary>
	/// After each main-area bet, buttonAct is called on every non-null entry.
	/// </summary>
	public GameObject[] buttons;
	/// <summary>
	/// Warning label shown when a bet would exceed a limit. FinishTween hides it.
	/// </summary>
	public GameObject maxBettingLabel;

	private BettingControl bettingControl;
	private ChipDrawControl chipDraw;
	private ChipButtonProperty currentChip;

	private UserInfo playerData;
	private TableListData tableData;
    /// <summary>
    /// Set only by a confirmed Player or Banker bet. The chair buttons bet on this side.
    /// </summary>
    private BettingType currentBetting;

	#endregion	

	void Awake() {
	}

	void OnEnable() {		
		InitSetting();
		bettingControl.OnChipChange.OnAction += ChipChange;
		// Reset on each enable and kept hidden until a bet goes over a limit.
		maxBettingLabel.GetComponent<UILabel>().text = Localization.Get("1000296");
		maxBettingLabel.SetActive(false);
		// Standing up and leaving both refresh the seat markers.
		Baccarat.Manager.GameSocketManager.OnStandSuccessEvent.OnAction += StandSuccess;
		Baccarat.Manager.GameSocketManager.OnOutSuccessEvent.OnAction += StandSuccess;
	}

	void OnDisable() {
		// Matches the subscriptions in OnEnable so that handlers do not pile up across enable
		// cycles.
		bettingControl.OnChipChange.OnAction -= ChipChange;
		Baccarat.Manager.GameSocketManager.OnStandSuccessEvent.OnAction -= StandSuccess;
		Baccarat.Manager.GameSocketManager.OnOutSuccessEvent.OnAction -= StandSuccess;
	}
	
	#region 인터페이스
	public void InitBetButton() {
		bankerBetButton.SetActive(true);
		playerBetButton.SetActive(true);
	}

	//테이블 배팅 금액 업데이트
	public void UpdateBettingPlace() {
		// Nothing to compare until InitSetting has read the player and table data.
		if( tableData == null || playerData == null ){
			return;
		}
        // Covers positions 0 to 4, so userList and otherTableBetting need at least five entries.
        for( int i = 0; i < 5; i++ ){
            // Tab 0 is chosen when someone is seated at i, or when the local player's Player and
            // Banker amounts read at position -1 sum to zero. It is also chosen when the null-user
            // amounts at i are positive while the local player's own amounts at i are zero, since
            // && binds tighter than ||. Every other case gets tab 1.
            if((tableData.userList[i] != null && !string.IsNullOrEmpty(tableData.userList[i].userID))|| 
						chipDraw.GetChipAmount(playerData.userID, BettingType.Player, -1) + chipDraw.GetChipAmount(playerData.userID, BettingType.Banker, -1) == 0 ||
						chipDraw.GetChipAmount(null, BettingType.Player, i) + chipDraw.GetChipAmount(null, BettingType.Banker, i) > 0 && chipDraw.GetChipAmount(playerData.userID, BettingType.Player, i) + chipDraw.GetChipAmount(playerData.userID, BettingType.Banker, i) == 0) {
					if(otherTableBetting[i] != null)
						otherTableBetting[i].tabSelect(0);	
				}
			else{
					if(otherTableBetting[i] != null)
						otherTableBetting[i].tabSelect(1);		
			}			
		} 		
	}

	public void EnterPlace() {
		// Called by BettingControl when the betting area opens.
		GetComponent<Animator>().SetTrigger("enterTrigger");	
	}
	#endregion				

	#region 내부함수	
	/// <summary>
	/// Runs on every enable, and from BettingSuccess when table data is missing. It also resets
	/// both side buttons and the seat markers.
	/// </summary>
	public void InitSetting() {
		bettingControl = GameObjectProvider.Instance.GetObject("bettingBar").GetComponent<BettingControl>();
		chipDraw = GameObjectProvider.Instance.GetObject("chipDraw").GetComponent<ChipDrawControl>();
		playerData = ServerControl.Instance.playerInfo;
		tableData = ServerControl.Instance.selectedTable;
		InitBetButton();
		UpdateBettingPlace();
	}

	/// <summary>
	/// Handles a bet result reported for any user. A null arg is ignored. The position comes from
	/// the chair number, falling back to the user's seat place when the mapping is negative.
	/// </summary>
	public void BettingSuccess(object arg) {
		Debug.Log("--------->BettingSuccess<----------");
		if(arg == null)
			return;

		if(tableData == null)
			InitSetting();

		// Read again on every call so the newest player and table data are used.
		playerData = ServerControl.Instance.playerInfo;
		tableData = ServerControl.Instance.selectedTable;

		Res_Bet data = arg as Res_Bet;
		int place = tableData.GetUserPlace(System.Convert.ToString(data.userId));		
		int posNum = tableData.GetChairNumToPosNum(data.chairNumber);
		Debug.Log(place + "," + posNum);
		if(posNum < 0) posNum = place;

		string userId = System.Convert.ToString(data.userId);


		// The drawing gets the total returned by GetSocketAddChips, while PlayerBettingSendSocket
		// gets only betChip.
		long customBetTotal = ServerControl.Instance.GetSocketAddChips(userId, posNum, data.betType, data.betChip);
		Debug.Log(posNum + "," + data.betType + "," + data.userId + "," + customBetTotal);

        chipDraw.AddChip(posNum, data.betType, userId, customBetTotal, false);		
	
		BettingType betType = DCUtility.GetBettingTypeFromString(data.betType);		
		UpdateBettingPlace();

		ServerControl.Instance.PlayerBettingSendSocket(System.Convert.ToString(data.userId), posNum, data.betChip, betType);

		ServerControl.Instance.UserChipsUpdate(data.userId, data.userChip);
	}

    void ChipBetting(BettingType bType) {
		// Chair 0 stands for the player's own chair in RequestBetting.
		ChipBetting(bType, 0);
		
		for(int i = 0; i < buttons.Length; i++) {
			if(buttons[i] != null) {
				buttons[i].gameObject.GetComponent<TapToDelayButton>().buttonAct();
			}
		}		
    }

	void ChipBetting(BettingType bType, int chairNum) {
		// No bet is sent unless the time gauge is active.
		if(!GameObjectProvider.Instance.GetObject("timeGauge").activeSelf)
		{
			Debug.Log("No Betting!  <--------  Not found TimeGauge");			
			return;
		}

        // currentChip is set only by ChipChange.
        RequestBetting(currentChip.chipAmount, bType, chairNum);
	}    	

	public void FinishTween() {
		maxBettingLabel.SetActive(false);
	}

	public void RequestBetting(long amount, BettingType bType, int chairNum) {
		// The betting phase is checked here and again in the server callback, since it can end
		// while the request is pending.
		if(ServerControl.Instance.socketToGameData.gameProgress != GameProgressType.Betting) {
			Debug.Log ("No Betting!  <--------------- No Betting time");			
			return;
		}

		// Chair 0 is replaced by the chair of userList[PlayerSeat.SELF]. The chair is then mapped
		// to a position that indexes bettingChips.
		int posNum = tableData.GetChairNumToPosNum(chairNum == 0 ? ServerControl.Instance.selectedTable.userList[(int)PlayerSeat.SELF].chairNumber : chairNum);

		// Pair bets are checked per pair type against maxPairBetting, and other bets against the
		// position's total against maxBetting. With maxBetting 10000, 9500 already bet and a 1000
		// chip, 10500 > 10000, so the label shows and nothing is sent. Reaching exactly the limit
		// is allowed.
		if(bType == BettingType.BankerPair) {
			if( ServerControl.Instance.socketToGameData.bettingChips[posNum].bankerPairChips + amount > 
				ServerControl.Instance.selectedTable.maxPairBetting) {
				maxBettingLabel.GetComponent<TweenPosition>().enabled = true;
				maxBettingLabel.GetComponent<TweenAlpha>().enabled = true;
				maxBettingLabel.SetActive(true);
				// Resetting both tweens replays the warning from its start even if it was already
				// showing.
				maxBettingLabel.GetComponent<TweenPosition>().ResetToBeginning();
				maxBettingLabel.GetComponent<TweenAlpha>().ResetToBeginning();
				return;
			}
		}
		else if(bType == BettingType.PlayerPair) {
			if(ServerControl.Instance.socketToGameData.bettingChips[posNum].playerPairChips + amount > 
				ServerControl.Instance.selectedTable.maxPairBetting) {
				maxBettingLabel.GetComponent<TweenPosition>().enabled = true;
				maxBettingLabel.GetComponent<TweenAlpha>().enabled = true;
				maxBettingLabel.SetActive(true);
				maxBettingLabel.GetComponent<TweenPosition>().ResetToBeginning();
				maxBettingLabel.GetComponent<TweenAlpha>().ResetToBeginning();
				return;
			}
		}
		else {
			if(ServerControl.Instance.GetReturnBettingChips(posNum) + amount > 
				ServerControl.Instance.selectedTable.maxBetting) {
				maxBettingLabel.GetComponent<TweenPosition>().enabled = true;
				maxBettingLabel.GetComponent<TweenAlpha>().enabled = true;
				maxBettingLabel.SetActive(true);
				maxBettingLabel.GetComponent<TweenPosition>().ResetToBeginning();
				maxBettingLabel.GetComponent<TweenAlpha>().ResetToBeginning();
				return;
			}

		}
		ServerControl.Instance.PlayerBettingChip(
			amount, bType, chairNum, (Res_Bet data) => {				

			// Ignores an empty response or one that arrives after betting time ends.
			if(data == null)
				return;

			if(ServerControl.Instance.socketToGameData.gameProgress != GameProgressType.Betting) {
				Debug.Log ("No Betting!  <--------------- No Betting time");
				return;
			}

			string userID = data.userId.ToString();
			int place = tableData.GetUserPlace(userID);
			int pos = tableData.GetChairNumToPosNum(data.chairNumber);
			// A user without a seat place is ignored.
			if(place < 0) 
				return;

				DCUtility.SoundPop("Betting");
				// Only "Player" and "Banker" change currentBetting and the side buttons. Tie and
				// pair bets leave them as they were.
				if(data.betType == "Player"){
					currentBetting = BettingType.Player;
					bankerBetButton.SetActive(false);
					playerBetButton.SetActive(true);
				}
				else if(data.betType == "Banker"){
					currentBetting = BettingType.Banker;
					bankerBetButton.SetActive(true);
					playerBetButton.SetActive(false);
				}
		
				bettingControl.UpdateBettingButton();

				BettingType _betType = DCUtility.GetBettingTypeFromString(data.betType);

				// Falls back to the seat place when the chair maps to a negative position.
				if(pos < 0) {
					pos = place;
				}

				chipDraw.AddChip(pos, _betType, 
					userID, data.betChip, false);

				// A confirmed bet drops the rebet offer and turns on bet and clear.
				bettingControl.RebetHide();
				UpdateBettingPlace();
				ServerControl.Instance.PlayerBettingSendSocket(userID, pos, data.betChip, _betType);
				ServerControl.Instance.UserChipsUpdate(userID, data.userChip);
			}
		);
	}

	public void OtherAddChip() {

	}

	void BettingComplete(UserInfo playerInfo, BettingType bType, long chipAmount) {		
        // Skips a null player or one without a seat place, then draws chipAmount at the player's
        // place.
        if (playerInfo == null)
            return;
        
		int place = tableData.GetUserPlace(playerInfo.userID);
		if (place < 0)
			return;

		bettingControl.UpdateBettingButton();
		UpdateBettingPlace();
		chipDraw.AddChip(place, bType, playerInfo.userID, chipAmount, false);		
	}

    void ChipChange(ChipButtonProperty chip) {
		// Handler for OnChipChange. It keeps the chip used for the next bet.
		currentChip = chip;
	}

	void StandSuccess(object arg){
		// A null arg leaves the markers as they are.
		if(arg == null)
			return;

		UpdateBettingPlace();
	}
	#endregion

	#region 버튼인터페이스
	/// <summary>
	/// Tie, the pairs, Player and Banker all bet in the main area with chair 0.
	/// </summary>
	public void ButtonActSelectBettingTypeTie() {
		ChipBetting(BettingType.Tie);
	}
	
	public void ButtonActSelectBettingTypePPair() {
		ChipBetting(BettingType.PlayerPair);
	}
	
	public void ButtonActSelctBettingTypeBPair() {
		ChipBetting(BettingType.BankerPair);
	}
    
    public void ButtonActSelctBettingTypePlayer() {
        ChipBetting(BettingType.Player);
    }
    
    public void ButtonActSelctBettingTypeBanker() {
        ChipBetting(BettingType.Banker);
    }

	public void ButtonActSelectChair_1() {
		Debug.Log("ButtonActSelectChair_1");
		// The chair buttons bet currentBetting on the chair mapped from a position. Buttons 1 to 4
		// use positions 0, 1, 3 and 4.
		ChipBetting(currentBetting, tableData.GetPosNumToChairNum(0));
	}

	public void ButtonActSelectChair_2() {
		Debug.Log("ButtonActSelectChair_2");
		ChipBetting(currentBetting, tableData.GetPosNumToChairNum(1));
	}

	public void ButtonActSelectChair_3() {
		Debug.Log("ButtonActSelectChair_3");
		ChipBetting(currentBetting, tableData.GetPosNumToChairNum(3));
	}

	public void ButtonActSelectChair_4() {
		Debug.Log("ButtonActSelectChair_4");
		ChipBetting(currentBetting, tableData.GetPosNumToChairNum(4));
	}
	#endregion
}
