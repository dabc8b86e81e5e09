/*
 * Runs the client side of a baccarat round from server progress messages. UpdateDealer takes each
 * socket update and dispatches on its progress stage to a handler that starts shuffles, card
 * draws, flips, pair checks, discards or the payout sequence. CurrentGameType records the last
 * stage handled, and most handlers return early when that stage arrives again, so repeated updates
 * do not restart animations. Snapshots taken during betting feed the rebet data and the per-seat
 * profile refreshes. Collaborating controllers are looked up once in Awake, and the socket, join
 * and enter-game events are subscribed in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 딜러관련 클래스로 게임 진행은 이곳을 통해 제어된다.
/// 너무 이 클래스가 비대해지지 않도록 핸들러로 기능을 분할하도록 한다.
/// </summary>
public class DealerControl : MonoBehaviour {

	Baccarat.Manager.MasterManager masterManager;
	ChipDrawControl chipControl;
	CardDrawControl cardControl;
	CardResultControl resultControl;
	GameTableControl gameTableControl;
	TimeGaugeControl timegaugeControl;
	BettingControl bettingControl;
	ScoreHistoryControl scoreHistoryControl;

	/// <summary>
	/// Snapshot of the player's own seat bets, retaken on every Betting update; at Draw1 it becomes
	/// the rebet data.
	/// </summary>
	private BettingChip backupBettingData = new BettingChip();
	/// <summary>
	/// Last seen chip total for each of the five seats, used to spot chip changes between Betting
	/// updates.
	/// </summary>
	private long [] backupTotalChips = new long[5];
	/// <summary>
	/// Bets offered for rebet: reset to a new BettingChip in StartDealer and pointed at
	/// backupBettingData at Draw1.
	/// </summary>
	private BettingChip rebetChipSave = new BettingChip();
	
	private bool loadTableFlag;
	private bool loadPlayerFlag;

	/// <summary>
	/// Copied from the server result at the start of ProcessReward; DealerGiveChips treats 1 as
	/// player, 2 as banker and any other value as tie.
	/// </summary>
	public int winner;
	public bool playerPair;
	public bool bankerPair;

	public  GameProgressType CurrentGameType {get; set;}
	
	/// <summary>
	/// Resolves collaborators by their registered names, so those objects must already be known to
	/// GameObjectProvider when this component wakes; InitResult runs once here, not on each enable.
	/// </summary>
	void Awake () {
		masterManager =Baccarat.Manager.MasterManager.GetInstance();
		chipControl = GameObjectProvider.Instance.GetObject ("chipDraw").GetComponent<ChipDrawControl> ();
		cardControl = GameObjectProvider.Instance.GetObject ("cardDraw").GetComponent<CardDrawControl> ();
		resultControl = GameObjectProvider.Instance.GetObject ("cardResult").GetComponent<CardResultControl> ();
		gameTableControl = GameObjectProvider.Instance.GetObject ("gameTable").GetComponent<GameTableControl> ();
		timegaugeControl = GameObjectProvider.Instance.GetObject ("timeGauge").GetComponent<TimeGaugeControl> ();
		bettingControl = GameObjectProvider.Instance.GetObject ("bettingBar").GetComponent<BettingControl> ();
		scoreHistoryControl = GameObjectProvider.Instance.GetObject ("scoreHistory").GetComponent<ScoreHistoryControl> ();
		resultControl.InitResult ();
	}

	void OnEnable () {
		Debug.Log ("player info loadpage.......<------------------");
		// Each subscription here has a matching removal in OnDisable, so re-enabling does not
		// stack handlers.
		ServerControl.OnSockerDataUpdateEvent.OnAction += UpdateDealer;

		Baccarat.Manager.GameSocketManager.OnJoinSuccessEvent.OnAction += JoinSuccess;
		ServerControl.OnEnterGameEvent.OnAction += EnterGame;

		StartDealer ();
		scoreHistoryControl.InitSetting ();
		scoreHistoryControl.UserInfoUpdate ();
	}

	void OnDisable () {
		// Resetting to None keeps the first update after re-enabling from being skipped by the
		// same-stage guards; StopAllCoroutines also cancels any pending shuffle or payout
		// sequence.
		CurrentGameType = GameProgressType.None;
		StopAllCoroutines();
		ServerControl.OnSockerDataUpdateEvent.OnAction -= UpdateDealer;
		Baccarat.Manager.GameSocketManager.OnJoinSuccessEvent.OnAction -= JoinSuccess;
		ServerControl.OnEnterGameEvent.OnAction -= EnterGame;
	}

	/// <summary>
	/// 배팅 버튼 활성화 표시 작업
	/// </summary>
	public void DoBetting ()
	{
		// Calls made at any stage other than Betting do nothing.
		if (CurrentGameType == GameProgressType.Betting) 
		{
			OpenBettingWindow ();
		}
	}
	
	public void CloseBettingWindow()
	{
		Debug.Log (" 배팅 UI 를 닫습니다. DealerControl. CloseBettinWindow ");
		// Also reached through UIAllClose whenever all game UI is closed.
		bettingControl.DisableBettingButton ();
		bettingControl.ShowBettingAreaSelect (false);
	}
	
	public BettingChip GetRebetChipSave()
	{
		// Returns the stored object itself, so a caller that changes it changes the rebet data.
		return rebetChipSave;
	}

	/// <summary>
	/// 딜러가 칩을 준다. 승자에게..
	/// </summary>
	long DealerGiveChips (int tableNumber, int win, bool pPair, bool bPair, SocketToGameData socketData) {
		// Computes one seat's payout including the stake: player 2x, banker 1.95x truncated, tie
		// 9x, each pair 12x. Example: 1000 on banker plus 100 on player pair, with a banker win
		// and a player pair, gives 1950 + 1200 = 3150. Every amount computed, including zero, is
		// passed to AddChip.
		long pChips = 0;
		long pairChips = 0;
		long bPairChips = 0;
		
		// Only the bet on the winning side is paid; bets on the other two sides add nothing here.
		switch (win) {
		case 1: // 플레이어 승리
			pChips = socketData.bettingChips [tableNumber].playerChips * 2;
			chipControl.AddChip(tableNumber, BettingType.Player, socketData.bettingChips[tableNumber].userID, pChips, true);
			break;
		case 2: // 뱅커 승리 95%
			// Float multiply then truncation: 1001 chips give 1951.95, stored as 1951.
			pChips = (int)(socketData.bettingChips[tableNumber].bankerChips * 1.95f);
			chipControl.AddChip(tableNumber, BettingType.Banker, socketData.bettingChips[tableNumber].userID, pChips, true);
			break;
		// Any win value other than 1 or 2 pays the tie bet.
		default: // 타이승리
			pChips = socketData.bettingChips [tableNumber].tieChips * 9;
			chipControl.AddChip(tableNumber, BettingType.Tie, socketData.bettingChips[tableNumber].userID, pChips, true);
			break;
		}

		// 페어
		if (pPair) {
			pairChips = socketData.bettingChips [tableNumber].playerPairChips * 12;
			chipControl.AddChip(tableNumber, BettingType.PlayerPair, socketData.bettingChips[tableNumber].userID, pairChips, true);
		}
		if (bPair) {
			bPairChips = socketData.bettingChips [tableNumber].bankerPairChips * 12;
			chipControl.AddChip(tableNumber, BettingType.BankerPair, socketData.bettingChips[tableNumber].userID, bPairChips, true);
		}

		return (pChips + pairChips + bPairChips);
	}

	/// <summary>
	/// 배팅 버튼을 연다
	/// </summary>
	void OpenBettingWindow () {
		// Button state is refreshed before the area selector is shown.
		bettingControl.UpdateBettingButton ();
		bettingControl.ShowBettingAreaSelect (true);
	}

	/// <summary>
	/// 리벳요청
	/// </summary>
	public void RequestRebet() {
        // Sends the bets saved at the last Draw1, or an empty BettingChip if no draw has happened
        // since StartDealer.
        ServerControl.Instance.SetRebetSocketData(rebetChipSave);
	}

	void StartDealer () {
        // When the server layer reports a nonzero count for the current table, a wait message
        // appears and the sit button is hidden; otherwise the button is shown.
        if (ServerControl.Instance.GetCountFromCurrentTableData () > 0) 
		{
            Debug.Log("wait message!");
            GameObjectProvider.Instance.StartupObject("waitMsg");
            gameTableControl.HideSitButton(); 
		} else {		
			gameTableControl.ShowSitButton();
		}
		// Clears rebet data on each enable, so bets from before are not offered again.
		rebetChipSave = new BettingChip ();
		Debug.Log ("StartDealer---------------------------");
        // InitGame runs last and shows the sit button again unless the server progress is Betting,
        // so its outcome replaces the one set above.
        InitGame();
    }

    void UpdateDealer(SocketToGameData socketData) {
		// Stages not listed, such as None, are ignored; only Betting and BettingReward use the
		// socket data passed in.
		switch(socketData.gameProgress) {
		case GameProgressType.GameStart: {
			Debug.Log("UpdateDealer---------------------------");
			InitGame();
			}break;
		case GameProgressType.Shuffle: {
				CardShuffle();
			}break;
		case GameProgressType.Betting: {
			BettingTime(socketData);
			}break;
		case GameProgressType.Draw1: {
			CardDrawTime();
			}break;
		case GameProgressType.Draw2: {
			CardDraw2Time();
			}break;
		case GameProgressType.Flip1: {
			CardFlipTime();
			}break;
		case GameProgressType.Flip2: {
			CardFlip2Time();
			}break;
		case GameProgressType.JackpotReward: {
			JackpotTime();
			}break;
		case GameProgressType.CheckPair: {
			PairTime();
			}break;
		case GameProgressType.Flip3: {
			CardFlipFiveTime();
			}break;
		case GameProgressType.Flip4: {
			CardFlipSixTime();
			}break;
		case GameProgressType.Discard: {
			DiscardTime();
			}break;
		case GameProgressType.BettingReward: {
			ResultTime(socketData);
			}break;
		}
	}

	/// <summary>
	/// 초기화
	/// </summary>
	void InitGame () {
        // Setting GameStart first lets the next Betting update run its full setup without hiding
        // result messages again, since they are hidden just below.
        CurrentGameType = GameProgressType.GameStart;
        UIAllClose();

		gameTableControl.InitSetting ();
		resultControl.HideAllEventMsg ();
        gameTableControl.ShowSitButton();

        Debug.Log("InitGame_gameProgress : " + ServerControl.Instance.socketToGameData.gameProgress);
        // The sit button stays visible unless the server is already in the betting stage.
        if (ServerControl.Instance.socketToGameData.gameProgress == GameProgressType.Betting)
        {
            gameTableControl.HideSitButton();
        }
    }

    /// <summary>
    /// 배팅 타임
    /// </summary>
    void BettingTime (SocketToGameData socketData) {
		// Full setup runs only on the first Betting update of a round; later Betting updates only
		// compare chip totals and retake the bet snapshot.
		if (CurrentGameType != GameProgressType.Betting) {
			// Coming from GameStart, InitGame has already hidden the messages; from any other
			// stage they are hidden here.
			if (CurrentGameType != GameProgressType.GameStart) {
				// * 뱅커승리 이미지가 계속떠서 해당 조건 추가
                Debug.Log("-----------> betting to init! <------------------");
                resultControl.HideAllEventMsg();
			}
            bettingControl.gameObject.SetActive(true);
			bettingControl.InitSetting ();
			gameTableControl.HideSitButton();  // 딜러버튼
			DCUtility.SoundPop("BettingVox");

			GameObjectProvider.Instance.QuitObject ("cardDraw");

            // Reinitialises the score history if it is already active, otherwise starts it.
            if (GameObjectProvider.Instance.GetObject("scoreHistory").activeSelf) {
				scoreHistoryControl.InitSetting ();
			} else {
                GameObjectProvider.Instance.StartupObject("scoreHistory");
            }
            scoreHistoryControl.UserInfoUpdate();

			ServerControl.Instance.InitSocketBettingData ();

            // Baseline of the five seats' chip totals, taken after the betting data reset;
            // userList must hold at least five entries.
            for (int i = 0; i < 5; i++) {
                backupTotalChips[i] = ServerControl.Instance.selectedTable.userList[i].userChips;
            }
		}
                
        CurrentGameType = GameProgressType.Betting;
        

		// 유저들의 베팅정보가 있다면
		for (int i =0; i < 5;i++) {
            // 현재 유저칩과 베킷 유저칩을 비교해서 프로필이 업데이트 됐었을 경우
            if (ServerControl.Instance.selectedTable.userList[i].userChips != backupTotalChips[i])
            {
                gameTableControl.userEntity[i].SetProfileUpdate(ServerControl.Instance.selectedTable.userList[i].userChips, -1);
                backupTotalChips[i] = ServerControl.Instance.selectedTable.userList[i].userChips;
            }
		}
		
		// Retaken on every Betting update, so the last one before Draw1 is what becomes the rebet
		// data.
		backupBettingData = DCUtility.DeepCopy (socketData.bettingChips [(int)PlayerSeat.SELF]);
	}

	public void InitBackupSocketData (int sitNumber)
	{
        Debug.Log("InitBackupSocketData_" + sitNumber);
        
		// Negative seat numbers are ignored, and sitNumber must be below 5. Zeroing a seat's
		// snapshot makes the next Betting update treat any nonzero total there as a change and
		// refresh that profile.
		if (sitNumber < 0) {
			return;
		}
        backupTotalChips [sitNumber] = 0;
	}

	/// <summary>
	///   카드 셔플
	/// </summary>
	void CardShuffle () {
        // Same-stage guard, repeated in the handlers below: a repeat of the current stage is
        // ignored.
        if (CurrentGameType == GameProgressType.Shuffle)
        {
            return;
        }
		CurrentGameType = GameProgressType.Shuffle;
		DCUtility.SoundPop("ShuffleVox");
        GameObjectProvider.Instance.InstancePrefabNGUI("checkShuffleMsg");
		// Shows the shuffle object 1.5 s after the shuffle message; disabling within that time
		// cancels it through StopAllCoroutines.
		StartCoroutine ("CardShuffleStart");
	}

	IEnumerator CardShuffleStart () {
		yield return new WaitForSeconds(1.5f);
        GameObjectProvider.Instance.StartupObject("cardShuffle");
    }

	/// <summary>
	/// 카드 드로우
	/// </summary>
	void CardDrawTime () {
        if (CurrentGameType == GameProgressType.Draw1)
        {
            return;
        }
        CurrentGameType = GameProgressType.Draw1;
		DCUtility.SoundPop("BetEndVox");

		// Betting has ended, so the last snapshot becomes the rebet data, and rebet is enabled
		// only if it holds chips. Both fields then refer to the same object until the next Betting
		// update replaces backupBettingData.
		rebetChipSave = backupBettingData;
		bettingControl.UseRebet = rebetChipSave.GetTotalBettingChips () > 0;
		// Closes all UI, betting controls included, and starts the card draw object before the
		// draw animation begins.
		CardDrawInit ();

		cardControl.CardDraw ();
	}
	/// <summary>
	/// 드로우-2 컨디션 발동
	/// </summary>
	void CardDraw2Time () {
        if (CurrentGameType == GameProgressType.Draw2)
        {
            return;
        }
        CurrentGameType = GameProgressType.Draw2;
		cardControl.CardDraw2 ();
	}
	/// <summary>
	/// 게임 중간 입장시 호출
	/// </summary>
	void CardDrawInit () {
		// Also used by CardDrawTime at the normal Draw1 stage.
		UIAllClose ();
        GameObjectProvider.Instance.StartupObject("cardDraw");
	}

	/// <summary>
	/// 게임 중간 입장시 호출
	/// </summary>
	public void EnterGame(int lev) {
		CardDrawInit ();
		cardControl.EntryGame (lev);
	}

	/// <summary>
	/// 보여지고 있는 오브젝트들을 강제 비활성한다.
	/// </summary>
	void UIAllClose () {
        GameObjectProvider.Instance.QuitObject("timeGauge");
        GameObjectProvider.Instance.QuitObject("scoreHistory");
        GameObjectProvider.Instance.QuitObject("cardShuffle");
        GameObjectProvider.Instance.QuitObject("cardDraw");

		CloseBettingWindow ();
	}

    /// <summary>
    /// 카드 플립에 대한  최초
    /// </summary>
    void CardFlipTime () {
        if (CurrentGameType == GameProgressType.Flip1)
        {
            return;
        }
        CurrentGameType = GameProgressType.Flip1;
		cardControl.CardFlip ();
	}
	/// <summary>
	/// 카드 드로우에 대한 트리거 발동
	/// </summary>
	void CardFlip2Time () {
        if (CurrentGameType == GameProgressType.Flip2)
        {
            return;
        }
        CurrentGameType = GameProgressType.Flip2;
		cardControl.CardFlip2 ();
	}
	/// <summary>
	/// 드로우 플립에 대한  최초
	/// </summary>
	void CardFlipFiveTime () {
        if (CurrentGameType == GameProgressType.Flip3)
        {
            return;
        }
        CurrentGameType = GameProgressType.Flip3;
		// Event messages are cleared before this flip and before the Flip4 and Discard steps.
		resultControl.HideAllEventMsg ();
		cardControl.CardFlipFive ();
	}
	/// <summary>
	/// 드로우 플립에 대한  트리거 발동
	/// </summary>
	void CardFlipSixTime () {
        if (CurrentGameType == GameProgressType.Flip4)
        {
            return;
        }
        CurrentGameType = GameProgressType.Flip4;
		resultControl.HideAllEventMsg ();
		cardControl.CardFlipSix ();
	}
	/// <summary>
	/// 잭팟 발동 타임
	/// </summary>
	void JackpotTime () {
        if (CurrentGameType == GameProgressType.JackpotReward)
        {
            return;
        }
        // Only the stage is recorded; no UI work happens at this stage.
        CurrentGameType = GameProgressType.JackpotReward;
	}
	/// <summary>
	/// 페어시 마지막여부 (드로우-1.1)
	/// </summary>
	void PairTime () {
        if (CurrentGameType == GameProgressType.CheckPair)
        {
            return;
        }
        CurrentGameType = GameProgressType.CheckPair;
		cardControl.CheckPair ();
	}
	/// <summary>
	/// 폐기 카드 처리 (드로우-1.2)
	/// </summary>
	void DiscardTime () {
        if (CurrentGameType == GameProgressType.Discard)
        {
            return;
        }
        CurrentGameType = GameProgressType.Discard;
		resultControl.HideAllEventMsg ();
		cardControl.CardToDiscard ();
	}
	/// <summary>
	/// 결과 타임
	/// </summary>
	void ResultTime (SocketToGameData socketData) {
        if (CurrentGameType == GameProgressType.BettingReward)
        {
            return;
        }
        CurrentGameType = GameProgressType.BettingReward;
		
		// Started as a coroutine with the socket data as its argument, so OnDisable can cancel the
		// payout partway.
		StartCoroutine ("ProcessReward", socketData);
	}

	/// <summary>
	/// Sequence: check the winner, read the result, wait 1.5 s, animate payouts for all five seats,
	/// wait 1.5 s, collect chips, wait 0.2 s, apply server totals, wait 1.5 s, give all chips,
	/// about 4.7 s in total.
	/// </summary>
	IEnumerator ProcessReward (SocketToGameData socketData) {
		// 자동 승자,페어여부 체크
        cardControl.CheckWinner ();
		// Winner and pair flags are read from the server result rather than computed here.
		winner = ServerControl.Instance.resultData.winType;
		playerPair = ServerControl.Instance.resultData.playerPair;
		bankerPair = ServerControl.Instance.resultData.bankerPair;
        
        yield return new WaitForSeconds(1.5f);
		
        long[] totalChips = new long[5];
		// All five seats get payout animations, whether or not they bet; the amounts come from
		// this round's socket data.
		for (int i = 0;i < 5; i++) {
			totalChips[i] = DealerGiveChips (i, winner, playerPair, bankerPair, socketData);
		}
		
		yield return new WaitForSeconds(1.5f);

        chipControl.ReceiveChip (winner, playerPair, bankerPair);
		
		yield return new WaitForSeconds(0.2f);

		for (int i =0; i < 5 ;i++) {
            
            // Only seats the server marks as betting are updated, and the server's total replaces
            // the local chip count outright instead of adding the payout computed above.
            if (ServerControl.Instance.resultData.bettingUsers [i]) {

                Debug.Log("resultData[" + i + "]=" + ServerControl.Instance.resultData.totalChips[i]);
                Debug.Log("userChips[" + i + "]=" + ServerControl.Instance.selectedTable.userList[i].userChips);

                ServerControl.Instance.selectedTable.userList[i].userChips = ServerControl.Instance.resultData.totalChips[i];
                gameTableControl.userEntity[i].SetProfileUpdate(ServerControl.Instance.resultData.totalChips[i], ServerControl.Instance.resultData.winningStreak[i]); 
            }
		}

		yield return new WaitForSeconds(1.5f);

        chipControl.GiveAllChip();
	}

	void JoinSuccess (Baccarat.MessageSet.Res_Join arg) {
        // The wait message is closed before the null check, so it closes even when the response is
        // null.
        GameObjectProvider.Instance.QuitObject("waitMessage");
        if (arg == null)
            return;

		TableListData tableData = new TableListData ();
		tableData.tableID = arg.tableId;
		
        // Limits are set to 1000 and 5000 whatever the response contains.
        tableData.minBetting = 1000;
		tableData.maxBetting = 5000;

		// Users fill userList by index in response order, so userList needs at least as many slots
		// as the response has users.
		for (int i = 0;i < arg.gameUserDetails.Count;i++) {
			tableData.userList [i] = new UserInfo ();
			tableData.userList [i].userID = System.Convert.ToString (arg.gameUserDetails [i].userId);
			tableData.userList [i].userChips = arg.gameUserDetails [i].userChip;
			tableData.userList [i].chairNumber = arg.gameUserDetails [i].chairNumber;
			tableData.userList [i].userLevel = arg.gameUserDetails [i].userLevel;
			tableData.userList [i].userGrade = arg.gameUserDetails [i].userGrade;
            tableData.userList[i].userName = arg.gameUserDetails[i].name;
            tableData.userList[i].userPicUrl = arg.gameUserDetails[i].imageUrl;

            // isOnline becomes 2 for users marked as playing and 1 otherwise.
            tableData.userList[i].isOnline = arg.gameUserDetails[i].isPlaying? 2: 1;
            tableData.userList[i].isReady  =  arg.gameUserDetails [i].isReady;
        }
        // With three or four users, the entry in the SELF slot moves to index 4 and that slot gets
        // an empty UserInfo. Example: four users fill indices 0 to 3, then index 4 receives a copy
        // of the SELF entry.
        if (arg.gameUserDetails.Count < 5 && arg.gameUserDetails.Count > 2)
		{
			tableData.userList[4] = DCUtility.DeepCopy<UserInfo>(tableData.userList[(int)PlayerSeat.SELF]);
			tableData.userList[(int)PlayerSeat.SELF] = new UserInfo();
		}
        
        ServerControl.Instance.selectedTable = tableData;

		ServerControl.Instance.SetGameState (GameProgressType.GameStart);
		
		// The draw wait message appears whenever the response lists at least one user.
		if (arg.gameUserDetails.Count > 0) {
            GameObjectProvider.Instance.StartupObject("waitDrawMsg");
		}
	}
}
