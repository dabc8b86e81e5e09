/*
 * Turns server replies for a five-seat baccarat table into client state and drives each round's
 * timeline. Join, start and bet-complete replies fill the shared selectedTable seats, scoreboards,
 * resultData, cardData and socketToGameData, and move the local player, when seated, into the SELF
 * slot. Each stage change goes through SetGameState, which sets socketToGameData.gameProgress and
 * then calls SocketToGameDataUpdate. A round runs BettingComplete, then PlayGameLevel starts
 * EnterGameAnmation (guarded by isEnterGame), which steps through the draw and flip stages, then
 * GameResultAnimation and WaitAndGameStart, which requests the next start. Leaving clears bets
 * before the leave request is sent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Baccarat.Manager;
using Baccarat.MessageSet;

/**
서버에서 전달된 데이터 처리 및 유저 입력값 변경
**/
public partial class ServerControl : MonoBehaviour {

    /// <summary>
    /// Loads a join reply into selectedTable, scoreboard slot 0 and resultData; a null reply
    /// changes nothing. The players pass must run before the observers pass, because only the
    /// players pass blanks the seat IDs.
    /// </summary>
    public void SetFirstChairSitUser(Res_Join data)
    {
        Debug.Log("calll!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        if (data == null)
            return;

        selectedTable.tableID = data.tableId;

        selectedTable.lev = data.minUserLevel;
        selectedTable.minBetting = data.minBetValue;
        selectedTable.maxBetting = data.maxBetValue;
        selectedTable.minPairBetting = data.minBetPairValue;
        selectedTable.maxPairBetting = data.maxBetPairValue;

        selectedTable.scoreboardString = data.scores;

        currentScoreboard[0].scoreboardString = data.scores;
        currentScoreboard[0].tieCount = data.scoreDetails.tieCount;
        currentScoreboard[0].playerCount = data.scoreDetails.playerCount;
        currentScoreboard[0].bankerCount = data.scoreDetails.bankerCount;
        currentScoreboard[0].pPairCount = data.scoreDetails.pPairCount;
        currentScoreboard[0].bPairCount = data.scoreDetails.bPairCount;
        currentScoreboard[0].tableID = data.tableId;
        currentScoreboard[0].scoreboardName = "HISTORY";
        currentScoreboard[0].roomName = data.roomId;
        currentScoreboard[0].tableName = data.tableId;
        currentScoreboard[0].dateText = data.createDate;

        currentScoreboard[0].gameName = data.gameSetId.ToString();
        currentScoreboard[1].isRead = false;

        // Fresh UserInfo objects with chair numbers 1 to 5 are needed here because SetChairSitUser
        // blanks only userID, so without this, older names, chips and pictures would stay in seats
        // that are now empty.
        for (int i = 0; i < 5; i++)
        {
            selectedTable.userList[i] = new UserInfo();
            selectedTable.userList[i].chairNumber = i + 1;
        }
        
        SetChairSitUser(data.gameUserDetails);
        SetChairSitUser(data.gameObserverDetails, true);

        // Per-seat statistics come from players and then from observers, so an observer mapped to
        // the same slot overwrites what a player wrote. Unmapped chairs (negative slot) and
        // virtual entries are skipped, and their slots keep their previous values.
        for (int i = 0; i < data.gameUserDetails.Count; i++)
        {
            int pos = selectedTable.GetChairNumToPosNum(data.gameUserDetails[i].chairNumber);
            if (pos < 0) continue;
            if (data.gameUserDetails[i].isVirtual) continue;

            resultData.winningStreak[pos] = data.gameUserDetails[i].winningStreakCount;
            resultData.winCount[pos] = data.gameUserDetails[i].winCount;
            resultData.totalGameCount[pos] = data.gameUserDetails[i].gameCount;
            resultData.userWinChips[pos] = data.gameUserDetails[i].resultChips;
        }

        for (int i = 0; i < data.gameObserverDetails.Count; i++)
        {
            int pos = selectedTable.GetChairNumToPosNum(data.gameObserverDetails[i].chairNumber);
            if (pos < 0) continue;
            if (data.gameObserverDetails[i].isVirtual) continue;

            resultData.winningStreak[pos] = data.gameObserverDetails[i].winningStreakCount;
            resultData.winCount[pos] = data.gameObserverDetails[i].winCount;
            resultData.totalGameCount[pos] = data.gameObserverDetails[i].gameCount;
            resultData.userWinChips[pos] = data.gameObserverDetails[i].resultChips;
        }
    }

    /// <summary>
    /// Writes server seat entries into selectedTable.userList, then rotates entries so the local
    /// player sits in the SELF slot. With isObserver false the list is taken as the full players
    /// list: all five IDs are blanked first, and a virtual entry leaves its slot empty. With
    /// isObserver true nothing is blanked and virtual entries are written like real ones, so that
    /// call must come after the players call to add onto its result. A null list changes nothing,
    /// and no rotation happens.
    /// </summary>
    public void SetChairSitUser(List<GameUserDetailInfo> userDetails, bool isObserver = false)
    {
        if (userDetails == null)
            return;
        
        if (!isObserver)
        {
            for (int i = 0; i < 5; i++)
            {
                selectedTable.userList[i].userID = string.Empty;
            }
        }

        for (int i = 0; i < userDetails.Count; i++)
        {
            int pos = selectedTable.GetChairNumToPosNum(userDetails[i].chairNumber);
            if (pos < 0) continue;

            if (!isObserver)
            {
                if (userDetails[i].isVirtual)
                {
                    selectedTable.userList[pos].userID = string.Empty;
                    continue;
                }
            }
            
            selectedTable.userList[pos].userID = Convert.ToString(userDetails[i].userId);
            
            selectedTable.userList[pos].chairNumber = userDetails[i].chairNumber;
            selectedTable.userList[pos].userChips = userDetails[i].userChip;
            selectedTable.userList[pos].userLevel = userDetails[i].userLevel;
            selectedTable.userList[pos].userGrade = userDetails[i].userGrade;
            selectedTable.userList[pos].userName = userDetails[i].name;
            selectedTable.userList[pos].userPicUrl = userDetails[i].imageUrl;
            // isOnline is 2 for a user whose isPlaying flag is set and 1 otherwise.
            selectedTable.userList[pos].isOnline = userDetails[i].isPlaying ? 2 : 1;
            selectedTable.userList[pos].isReady = userDetails[i].isReady;
            selectedTable.userList[pos].winningStreak = userDetails[i].winningStreakCount;
            if (isObserver) Debug.Log("observer : " + userDetails[i].chairNumber + " => " + pos + "    id : " + userDetails[i].userId);
        }

        // GetUserPlace returning -1 means the local player has no seat in the list. In that case,
        // if SELF is held by someone else (an ID that is neither empty nor "0") and the list has
        // fewer than five entries, that occupant is moved to the first free slot so SELF stays
        // empty; EnterGameAnmation offers the sit button when SELF is empty.
        if (selectedTable.GetUserPlace(playerInfo.userID) == -1)
        {
            if (userDetails.Count < 5 && !string.IsNullOrEmpty(selectedTable.userList[(int)PlayerSeat.SELF].userID) && selectedTable.userList[(int)PlayerSeat.SELF].userID != "0")
            {
                int emptyPos = -1;
                for (int j = 0; j < 5; j++)
                {
                    if (j == (int)PlayerSeat.SELF)
                    {
                        continue;
                    }
                    // A userID of "0" counts as an empty seat here, the same as an empty string.
                    if ((string.IsNullOrEmpty(selectedTable.userList[j].userID) || (selectedTable.userList[j].userID == "0")))
                    {
                        emptyPos = j;
                        break;
                    }
                }
                // If every other slot is taken, the occupant stays in SELF.
                if (emptyPos == -1)
                {
                    return;
                }
                int chairNum = selectedTable.GetPosNumToChairNum(emptyPos);

                // The blank entry placed in SELF is labelled with the chair number that maps to
                // emptyPos, while the copy moved to emptyPos keeps the occupant's own chairNumber.
                UserInfo emptyUser = new UserInfo();
                emptyUser.chairNumber = chairNum;
                selectedTable.userList[emptyPos] = DCUtility.DeepCopy<UserInfo>(selectedTable.userList[(int)PlayerSeat.SELF]);
                selectedTable.userList[(int)PlayerSeat.SELF] = emptyUser;
            }
        }
        else if (selectedTable.userList[(int)PlayerSeat.SELF].userID != playerInfo.userID)
        {
            // The local player is seated but not in SELF, so their slot and SELF are exchanged
            // through DCUtility.DeepCopy. Example: if the player is found at slot 3, slot 3
            // receives a copy of the old SELF entry and SELF receives a copy of the player's
            // entry.
            int playerPos = -1;
            for (int j = 0; j < 5; j++)
            {
                if (j == (int)PlayerSeat.SELF)
                {
                    continue;
                }
                if (selectedTable.userList[j].userID == playerInfo.userID)
                {
                    playerPos = j;
                    break;
                }
            }
            // If the ID is not found outside SELF, the list is left as it is.
            if (playerPos == -1)
            {
                return;
            }
            UserInfo info = new UserInfo();
            info = DCUtility.DeepCopy<UserInfo>(selectedTable.userList[(int)PlayerSeat.SELF]);
            selectedTable.userList[(int)PlayerSeat.SELF] = DCUtility.DeepCopy<UserInfo>(selectedTable.userList[playerPos]);
            selectedTable.userList[playerPos] = info;
        }
    }

    /// <summary>
    /// Empties the seat of a chair that a user left, keeping that chair number on the blank entry
    /// so the slot can still be mapped; an unmapped chair (-1) changes nothing.
    /// </summary>
    public void SetChairStandUser(int chairNumber)
    {
        int pos = selectedTable.GetChairNumToPosNum(chairNumber);
        if (pos == -1) return;

        selectedTable.userList[pos] = new UserInfo();
        selectedTable.userList[pos].chairNumber = chairNumber;
    }

    /// <summary>
    /// Works like SetChairStandUser but finds the seat by user ID; the chair number is read before
    /// the entry is replaced so the blank entry keeps it.
    /// </summary>
    public void SetIDGameOutUser(string userID)
    {
        int pos = selectedTable.GetUserPlace(userID);
        if (pos == -1) return;

        int cNum = selectedTable.userList[pos].chairNumber;
        selectedTable.userList[pos] = new UserInfo();
        selectedTable.userList[pos].chairNumber = cNum;
    }

    /// <summary>
    /// pos -1 is ignored, and any other value must be a valid slot index.
    /// </summary>
    public void SetChairSitOtherUser(int pos, UserInfo userDetail)
    {
        if (pos == -1) return;
        selectedTable.userList[pos] = userDetail;
    }

    /// <summary>
    /// Builds a separate five-entry seat array from server entries without touching selectedTable.
    /// Slots are indexed by chairNumber minus 1 rather than through GetChairNumToPosNum, so chair
    /// numbers must lie between 1 and 5. playerPosition records the index of the local player's
    /// entry in userDetails, not a seat. playerInfo.userID must be a numeric string for
    /// Convert.ToInt64 to succeed.
    /// </summary>
    private UserInfo[] GetUserInfoInSocketUser(List<GameUserDetailInfo> userDetails)
    {
        UserInfo[] entrantList = new UserInfo[5];
        for (int i = 0; i < 5; i++)
        {
            entrantList[i] = new UserInfo();
            entrantList[i].chairNumber = i + 1;
        }
       
        int playerPosition = -1;

        for (int i = 0; i < userDetails.Count; i++)
        {
            int pos = userDetails[i].chairNumber - 1;
            entrantList[pos].userID = Convert.ToString(userDetails[i].userId);
            entrantList[pos].chairNumber = userDetails[i].chairNumber;
            entrantList[pos].userChips = userDetails[i].userChip;
            entrantList[pos].userLevel = userDetails[i].userLevel;
            entrantList[pos].userGrade = userDetails[i].userGrade;
            entrantList[pos].userName = userDetails[i].name;
            entrantList[pos].userPicUrl = userDetails[i].imageUrl;
            entrantList[pos].isOnline = userDetails[i].isPlaying ? 2 : 1;
            entrantList[pos].isReady = userDetails[i].isReady;
            if (userDetails[i].userId == Convert.ToInt64(playerInfo.userID))
            {
                playerPosition = i;
                Debug.Log("playerPosition -> " + playerPosition);
            }
        }
        // When the local player was found and SELF holds someone else, the two seats are exchanged
        // field by field: SELF's current data goes to the player's chair index, then SELF is
        // refilled from the player's server entry. Example: a player at chair 4 gives place 3, so
        // slot 3 takes SELF's old fields and SELF takes the player's.
        if (playerPosition >= 0 && entrantList[(int)PlayerSeat.SELF].userID != playerInfo.userID)
        {
            int place = userDetails[playerPosition].chairNumber - 1;
            entrantList[place].userID = entrantList[(int)PlayerSeat.SELF].userID;
            entrantList[place].chairNumber = entrantList[(int)PlayerSeat.SELF].chairNumber;
            entrantList[place].userChips = entrantList[(int)PlayerSeat.SELF].userChips;
            entrantList[place].userLevel = entrantList[(int)PlayerSeat.SELF].userLevel;
            entrantList[place].userGrade = entrantList[(int)PlayerSeat.SELF].userGrade;
            entrantList[place].userName = entrantList[(int)PlayerSeat.SELF].userName;
            entrantList[place].userPicUrl = entrantList[(int)PlayerSeat.SELF].userPicUrl;
            entrantList[place].isOnline = entrantList[(int)PlayerSeat.SELF].isOnline;
            entrantList[place].isReady = entrantList[(int)PlayerSeat.SELF].isReady;

            entrantList[(int)PlayerSeat.SELF].userID = Convert.ToString(userDetails[playerPosition].userId);
            entrantList[(int)PlayerSeat.SELF].chairNumber = userDetails[playerPosition].chairNumber;
            entrantList[(int)PlayerSeat.SELF].userChips = userDetails[playerPosition].userChip;
            entrantList[(int)PlayerSeat.SELF].userLevel = userDetails[playerPosition].userLevel;
            entrantList[(int)PlayerSeat.SELF].userGrade = userDetails[playerPosition].userGrade;
            entrantList[(int)PlayerSeat.SELF].userName = userDetails[playerPosition].name;
            entrantList[(int)PlayerSeat.SELF].userPicUrl = userDetails[playerPosition].imageUrl;
            entrantList[(int)PlayerSeat.SELF].isOnline = userDetails[playerPosition].isPlaying ? 2 : 1;
            entrantList[(int)PlayerSeat.SELF].isReady = userDetails[playerPosition].isReady;
        }
        
        return entrantList;
    }
    
    /// <summary>
    /// Stops every coroutine running on this behaviour, including the timeline coroutines started
    /// by name.
    /// </summary>
    public void AllStopAnimaion()
    {
        Debug.Log("--------------------------> StopAllCoroutines <-------------------------------");
        StopAllCoroutines();
    }

    /// <summary>
    /// Handles the game start reply. The waitMsg overlay always closes, and a null reply also
    /// closes waitDrawMsg and stops there. A restart status only starts WaitForFiveSecAndStart and
    /// changes nothing else.
    /// </summary>
    private void StartSuccess(object arg)
    {
        GameObjectProvider.Instance.QuitObject("waitMsg");

        if (arg == null)
        {
            GameObjectProvider.Instance.QuitObject("waitDrawMsg");
            return;
        }

        Res_Start data = arg as Res_Start;

        if (data.serverStatus == Res_Start.ResCodeRestart)
        {
            StartCoroutine("WaitForFiveSecAndStart");
        }
        else
        {
            // Any other status stops every coroutine on this behaviour, including a pending
            // WaitForFiveSecAndStart, before refreshing the scoreboard from data.scores. The
            // counts here come from the selectedTable getters rather than from server counts as in
            // SetFirstChairSitUser.
            StopAllCoroutines();
            GameObjectProvider.Instance.QuitObject("waitDrawMsg");
            selectedTable.scoreboardString = data.scores;

            currentScoreboard[0].scoreboardString = data.scores;
            currentScoreboard[0].tieCount = selectedTable.getTieCount();
            currentScoreboard[0].playerCount = selectedTable.getPlayerWinCount();
            currentScoreboard[0].bankerCount = selectedTable.getBankerWinCount();
            currentScoreboard[0].pPairCount = selectedTable.getPlayerPairCount();
            currentScoreboard[0].bPairCount = selectedTable.getBankPairCount();

            // A CREATE_SHOE status refreshes only the scoreboard and leaves the game state
            // unchanged.
            if (data.statusDesc == "CREATE_SHOE")
            {
            }
            else
            {
                StopCoroutine("WaitForFiveSecAndStart");
                // The SELF seat takes giftChip while playerInfo takes userChip; both values are
                // set before the chip displays refresh.
                selectedTable.userList[(int)PlayerSeat.SELF].userChips = data.giftChip;
                playerInfo.userChips = data.userChip;
                AllGameUserChipsUpdate();
                PlayerChipsUpdate();

                //------ GameTimer -----
                GameObjectProvider.Instance.StartupObject("timeGauge", null);
                //------ GameTimer -----
                chipControl.RemoveAllChips();
                
                // Betting controls open only for a seated player (a non-negative place), but
                // spectators still move to the Betting state.
                int playerPosition = selectedTable.GetPlayerPlace();
                if (playerPosition >= 0)
                {
                    bettingControl.UpdateBettingButton();
                    bettingControl.ShowBettingAreaSelect(true);
                }

                SetGameState(GameProgressType.Betting);
            }
        }
    }

    /// <summary>
    /// Starts EnterGameAnmation at the given stage once per BettingComplete: BettingComplete sets
    /// isEnterGame and this method clears it, so a repeated call for the same round does nothing.
    /// data is not read.
    /// </summary>
    private void PlayGameLevel(Res_Start data, int level)
    {
        if (isEnterGame)
        {
            StartCoroutine("EnterGameAnmation", level);
            isEnterGame = false;
        }
    }

    /// <summary>
    /// A null reply is ignored; any other reply is passed on unchanged.
    /// </summary>
    private void BettingSuccess(object arg)
    {
        if (arg == null) return;
        userBettingControl.BettingSuccess(arg);
    }

    /// <summary>
    /// Loads the round outcome from the server: seats, cards, winner, pair and jackpot flags,
    /// per-seat bets and statistics. The restart wait is stopped before the null check, so it is
    /// cancelled even for a null reply. Seats are refreshed before the jackpot step because jackpot
    /// pictures and levels are read from userList. The method ends by setting isEnterGame so the
    /// next PlayGameLevel call starts the animation.
    /// </summary>
    private void BettingComplete(object arg)
    {
        StopCoroutine("WaitForFiveSecAndStart");

        if (arg == null) return;

        Debug.Log(" BettingComplete _ by server");
        SetGameState(GameProgressType.BettingComplete);

        Res_BetComplete data = arg as Res_BetComplete;

        SetChairSitUser(data.gameUserDetails);
        SetChairSitUser(data.gameObserverDetails, true);
        AllGameUserUpdate();

        // 카드 데이터 설정
        cardData[2] = new CardData(data.gameDetails.playerHandCard01);
        // Card slots are interleaved: player cards go to 2, 0 and 4, and banker cards go to 1, 3
        // and 5, so slots 4 and 5 hold the third cards that decide the Flip3 and Flip4 stages.
        cardData[0] = new CardData(data.gameDetails.playerHandCard02);
        cardData[4] = new CardData(data.gameDetails.playerHandCard03);

        // 카드 데이터 설정
        cardData[1] = new CardData(data.gameDetails.bankerHandCard01);
        cardData[3] = new CardData(data.gameDetails.bankerHandCard02);
        cardData[5] = new CardData(data.gameDetails.bankerHandCard03);
        // winType stays 0 unless the first result entry is exactly "PlayerWin" (1) or "BankerWin"
        // (2); any other first entry, or an empty list, leaves it at 0.
        resultData.winType = 0;

        if (data.gameDetails.gameResultHands.Count > 0)
        {
            switch (data.gameDetails.gameResultHands[0])
            {
                case "PlayerWin":
                    resultData.winType = 1;
                    break;
                case "BankerWin":
                    resultData.winType = 2;
                    break;
            }
        }
        // Entries after the first set the flags. Matching is exact and case-sensitive, so only
        // "PlayerPair", "BankerPair" and the lower-case "jackpot" count, and unknown entries are
        // ignored. Example: ["BankerWin", "PlayerPair"] gives winType 2 and playerPair true.
        resultData.playerPair = false;
        resultData.bankerPair = false;
        resultData.isJackpot = false;

        if (data.gameDetails.gameResultHands.Count > 1)
        {
            for (int i = 1; i < data.gameDetails.gameResultHands.Count; i++)
            {
                switch (data.gameDetails.gameResultHands[i])
                {
                    case "PlayerPair":
                        resultData.playerPair = true;
                        break;
                    case "BankerPair":
                        resultData.bankerPair = true;
                        break;
                    case "jackpot":
                        resultData.isJackpot = true;
                        break;
                }
            }
        }

        // For a jackpot, all five per-seat jackpot fields are cleared, then filled for each winner
        // on a mapped chair. jackpotEventChip takes only the first winner's winChip. Without a
        // jackpot these arrays keep their previous values.
        if (resultData.isJackpot)
        {
            resultData.jackpotCards = data.gameDetails.jackpotCards;
            resultData.jackpotEventChip = 0;
            for (int i = 0; i < 5; i++)
            {
                resultData.jackpotChips[i] = 0;
                resultData.jackpotLev[i] = 0;
                resultData.jackpotID[i] = string.Empty;
                resultData.jackpotURL[i] = string.Empty;
            }
            if (data.gameDetails.jackpotPlayers.Count > 0)
            {
                resultData.jackpotEventChip = data.gameDetails.jackpotPlayers[0].winChip;
                for (int i = 0; i < data.gameDetails.jackpotPlayers.Count; i++)
                {
                    int pos = selectedTable.GetChairNumToPosNum(data.gameDetails.jackpotPlayers[i].chairNumber);
                    if (pos < 0) continue;
                    resultData.jackpotChips[pos] = data.gameDetails.jackpotPlayers[i].winChip;
                    resultData.jackpotID[pos] = data.gameDetails.jackpotPlayers[i].userId.ToString();
                    resultData.jackpotURL[pos] = selectedTable.userList[pos].userPicUrl;
                    resultData.jackpotLev[pos] = selectedTable.userList[pos].userLevel;
                }
            }
        }
        // Bets and result flags of all five seats are reset so that seats absent from this reply
        // show no bet.
        for (int i = 0; i < 5; i++)
        {
            resultData.totalChips[i] = 0;
            resultData.bettingUsers[i] = false;
            socketToGameData.bettingChips[i].playerChips = 0;
            socketToGameData.bettingChips[i].bankerChips = 0;
            socketToGameData.bettingChips[i].tieChips = 0;
            socketToGameData.bettingChips[i].playerPairChips = 0;
            socketToGameData.bettingChips[i].bankerPairChips = 0;
            socketToGameData.bettingChips[i].userID = string.Empty;
        }

        // Bet amounts are stored for every mapped entry, virtual ones included; the statistics
        // after the virtual check are kept only for real users.
        for (int i = 0; i < data.gameUserDetails.Count; i++)
        {
            int pos = selectedTable.GetChairNumToPosNum(data.gameUserDetails[i].chairNumber);
            if (pos < 0) continue;

            socketToGameData.bettingChips[pos].playerChips = data.gameUserDetails[i].playerBetChip;
            socketToGameData.bettingChips[pos].bankerChips = data.gameUserDetails[i].bankerBetChip;
            socketToGameData.bettingChips[pos].tieChips = data.gameUserDetails[i].tieBetChip;
            socketToGameData.bettingChips[pos].playerPairChips = data.gameUserDetails[i].playerPairBetChip;
            socketToGameData.bettingChips[pos].bankerPairChips = data.gameUserDetails[i].bankerPairBetChip;
            socketToGameData.bettingChips[pos].userID = data.gameUserDetails[i].userId.ToString();

            if (data.gameUserDetails[i].isVirtual) continue;

            resultData.bettingUsers[pos] = socketToGameData.GetSumBetting(pos);
            resultData.totalChips[pos] = data.gameUserDetails[i].userChip;
            resultData.winningStreak[pos] = data.gameUserDetails[i].winningStreakCount;
            resultData.winCount[pos] = data.gameUserDetails[i].winCount;
            resultData.totalGameCount[pos] = data.gameUserDetails[i].gameCount;
            resultData.userWinChips[pos] = data.gameUserDetails[i].resultChips;

            // For the local player, the insurance item name and its number are stored, and the
            // number is also pushed to the ChipDrawControl on the chipDraw object.
            if (data.gameUserDetails[i].userId.ToString() == playerInfo.userID)
            {
                resultData.insuranceItemName = data.gameUserDetails[i].insuranceItem;
                resultData.insuranceItemType = DCUtility.GetInsuranceItemToNumber(data.gameUserDetails[i].insuranceItem);
                GameObject chipDraw = GameObjectProvider.Instance.GetObject("chipDraw");
                ChipDrawControl control = chipDraw.GetComponent<ChipDrawControl>();
                control.isInsuranceItem = resultData.insuranceItemType;
            }
        }

        isEnterGame = true;
    }
    
    #region socket Send data function
    /// <summary>
    /// Sends a join request. In the reply, the seats are loaded first. Any game state outside the
    /// seven listed ones is taken as a round already past betting, so the reply's details are
    /// wrapped in a Res_BetComplete and run through BettingComplete before the caller's callback
    /// receives the data.
    /// </summary>
    public void SocketGameJoin(string tableID, bool unlock, Action<Res_Join> dataReceive)
    {
        isGameStarting = true;
        masterManager.RequestGameJoin(tableID, unlock, delegate(Res_Join data) {
            SetFirstChairSitUser(data);
            if (data.gameDetails.gameState != "READY" && data.gameDetails.gameState != "CREATED" && data.gameDetails.gameState != "CREATE_SHOE" && data.gameDetails.gameState != "BET_START" && data.gameDetails.gameState != "START" && data.gameDetails.gameState != "END" && data.gameDetails.gameState != "MAINTENANCE")
            {
                Res_BetComplete res = new Res_BetComplete();
                res.gameDetails = data.gameDetails;
                res.gameUserDetails = data.gameUserDetails;
                res.gameObserverDetails = data.gameObserverDetails;
                BettingComplete(res);
            }
            dataReceive.Invoke(data);
        });
    }

    /// <summary>
    /// Rejoins the table after the app returns to the foreground. ForgroundInit is expected to run
    /// first because it records roundsInBack. RemoveAllLastEventData runs before the request is
    /// sent, and a null reply is ignored.
    /// </summary>
    public void ForgroundJoin()
    {
        masterManager.gameSocketManager.RemoveAllLastEventData();
        masterManager.RequestForgroundGameJoin(selectedTable.tableID, delegate(Res_Join data)
        {
            if (data == null)
                return;
            if (data.serverStatus == Res_Join.ResRoomCodeSuccess)
            {
                SetFirstChairSitUser(data);
                gameTableControl.InitSetting();
                Debug.Log("ForgroundJoin gameState : " + data.gameDetails.gameState);
                if (data.gameDetails.gameState != "READY" && data.gameDetails.gameState != "CREATED" && data.gameDetails.gameState != "CREATE_SHOE" && data.gameDetails.gameState != "BET_START" && data.gameDetails.gameState != "START" && data.gameDetails.gameState != "END" && data.gameDetails.gameState != "MAINTENANCE")
                {
                    // roundsInBack holds the round count recorded by ForgroundInit. If the server
                    // reports the same round, BettingComplete is not run again; otherwise it is.
                    // Example: a recorded 12 with a reply of 12 gives no rerun, while a reply of
                    // 13 reruns it.
                    if (roundsInBack == data.roundCount)
                    {
                        
                    }
                    else
                    {
                        Res_BetComplete res = new Res_BetComplete();
                        res.gameDetails = data.gameDetails;
                        res.gameUserDetails = data.gameUserDetails;
                        res.gameObserverDetails = data.gameObserverDetails;
                        BettingComplete(res);
                    }
                }
                else if (data.gameDetails.gameState == "BET_START")
                {
                    gameTableControl.HideSitButton();
                }
                else if (data.gameDetails.gameState == "END")
                {
                    // After END, the next round is requested only when GetSitUserCount is above
                    // zero; otherwise the wait overlay closes and the sit button shows.
                    if (selectedTable.GetSitUserCount() > 0)
                    {
                        masterManager.RequestGameStart();
                    }
                    else
                    {
                        GameObjectProvider.Instance.QuitObject("waitMsg");
                        gameTableControl.ShowSitButton();
                    }
                }
            }
            else if (data.serverStatus == Res_Join.ResRoomCodeFailed)
            {
                // A failed rejoin closes the wait overlay, resets the selected table, stops all
                // coroutines and navigates back.
                GameObjectProvider.Instance.QuitObject("waitMsg");
                Debug.Log("Get ForgroundJoin out");
                InitSelectTable();
                AllStopAnimaion();
                GameControl.Instance.NaviBackState();
            }
        });
    }

    /// <summary>
    /// Prepares for a foreground rejoin. It shows the wait overlay, records the current round count
    /// in roundsInBack for ForgroundJoin, stops the timeline coroutines, clears betting data and
    /// chips, and then sets the GameStart state.
    /// </summary>
    public void ForgroundInit()
    {
        GameObjectProvider.Instance.StartupObject("waitMsg", null);
        roundsInBack = selectedTable.roundCount;
        StopAllCoroutines();
        InitSocketBettingData();
        chipControl.RemoveAllChips();
        SetGameState(GameProgressType.GameStart);
    }

    /// <summary>
    /// Sends the leave request, then stops coroutines only while the GameObject is active; Unity
    /// already stops coroutines on a deactivated object.
    /// </summary>
    private void GameRoomOut()
    {
        masterManager.RequestGameOut();
        if (gameObject.activeSelf)
        {
            Debug.Log("--------------------------> StopAllCoroutines <-------------------------------");
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Leaves the room. isGameOut is set first so that a running EnterGameAnmation skips its
    /// jackpot stage. An unseated player leaves at once; a seated one first has the betting
    /// controls disabled and the bets cleared.
    /// </summary>
    public void CloseSocket()
    {
        isGameOut = true;

        if (selectedTable.GetPlayerPlace() == -1)
        {
            GameRoomOut();
        }
        else
        {
            bettingControl.DisableBettingButton();
            bettingControl.ShowBettingAreaSelect(false);
            // A ClearBettingChip result of 1 leads straight to leaving. A result of 2 triggers a
            // second call with true, and leaving follows only if that call returns 1. Any other
            // result ends the chain with the player still in the room.
            ClearBettingChip(false ,delegate(int success) {
                if (success == 2)
                {
                    ClearBettingChip(true, delegate(int result) {
                        if (result == 1)
                        {
                            GameRoomOut();
                        }
                    });
                }
                else if (success == 1)
                {
                    GameRoomOut();
                }
            });
        }
    }

    /// <summary>
    /// Works like GameRoomOut but sends the shop leave request, which receives the caller's
    /// callback.
    /// </summary>
    private void GameRoomOutShop(Action<bool> dataReceive)
    {
        masterManager.RequestGameOutShop(dataReceive);
        if (gameObject.activeSelf)
        {
            Debug.Log("--------------------------> StopAllCoroutines <-------------------------------");
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Follows the same chain as CloseSocket, without setting isGameOut or touching the betting
    /// controls. The callback receives false when the first clear returns neither 1 nor 2; when the
    /// second call returns anything but 1, the callback is not invoked.
    /// </summary>
    public void CloseSocketAndShop(Action<bool> dataReceive)
    {
        if (selectedTable.GetPlayerPlace() == -1)
        {
            GameRoomOutShop(dataReceive);
        }
        else
        {
            ClearBettingChip(false, delegate(int success) {
                if (success == 2)
                {
                    ClearBettingChip(true, delegate(int result) {
                        if (result == 1)
                        {
                            GameRoomOutShop(dataReceive);
                        }
                    });
                }
                else if (success == 1)
                {
                    GameRoomOutShop(dataReceive);
                }
                else
                {
                    dataReceive.Invoke(false);
                }
            });
        }
    }

    #endregion

    #region Socket Receive data function
    /// <summary>
    /// Each state change is written to socketToGameData.gameProgress and then pushed out through
    /// SocketToGameDataUpdate.
    /// </summary>
    public void SetGameState(GameProgressType type)
    {
        socketToGameData.gameProgress = type;
        SocketToGameDataUpdate();
    }

    public long GetSocketAddChips(string owner, int pos, BettingType betting, long chips)
    {
        return GetSocketAddChips(owner, pos, DCUtility.GetStringFromBettingType(betting), chips);
    }

    /// <summary>
    /// Stores a bet amount for one slot and returns it; the amount replaces any earlier value for
    /// that bet type. Only Player and Banker bets record the owner. Example: "Tie" with 500 on slot
    /// 2 sets tieChips to 500 and returns 500; an unknown type changes nothing and returns 0.
    /// </summary>
    public long GetSocketAddChips(string owner, int pos, string betting, long chips)
    {
        Debug.Log("GetSocketAddChips:" + pos);
        switch (betting)
        {
            case "Player":
                socketToGameData.bettingChips[pos].userID = owner;
                return socketToGameData.bettingChips[pos].playerChips = chips;
            case "Banker":
                socketToGameData.bettingChips[pos].userID = owner;
                return socketToGameData.bettingChips[pos].bankerChips = chips;
            case "PlayerPair":
                return socketToGameData.bettingChips[pos].playerPairChips = chips;
            case "BankerPair":
                return socketToGameData.bettingChips[pos].bankerPairChips = chips;
            case "Tie":
                return socketToGameData.bettingChips[pos].tieChips = chips;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Returns the slot index (0 to 4) whose betting entry has this user ID, or -1 if no entry
    /// does.
    /// </summary>
    private int GetChairNumber(string id)
    {
        for (int i = 0; i < 5; i++)
        {
            if (socketToGameData.bettingChips[i].userID == id)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Shows waitDrawMsg, which StartSuccess later closes, moves to GameStart and requests the next
    /// round; this closes the loop that began in GameResultAnimation.
    /// </summary>
    private void WaitAndGameStart()
    {
        Debug.Log("WaitAndGameStart<---------------------------");
        GameObjectProvider.Instance.StartupObject("waitDrawMsg", null);
        SetGameState(GameProgressType.GameStart);

        masterManager.RequestGameStart();
    }

    public void InitGameState()
    {
        SetGameState(GameProgressType.GameStart);
    }

    /// <summary>
    /// Plays a full round timeline from Draw1, pausing between stages while each one runs. The
    /// fixed part takes 1.5 + 5 + 3.5 + 6.3 + 6.3 = 22.6 seconds. Pairs add 2 seconds, a jackpot
    /// 5.5, and each third card 5, before GameResultAnimation adds 7 more.
    /// </summary>
    private IEnumerator GameAnimation()
    {
        Debug.Log("------------------------->  Stat Game Animation  <-------------------------");
        yield return new WaitForSeconds(1.5f);

        GameObjectProvider.Instance.QuitObject("waitMsg");
        Debug.Log("Draw1_time : " + Time.time);

        socketToGameData.gameProgress = GameProgressType.Draw1;
        SocketToGameDataUpdate();

        yield return new WaitForSeconds(5f);
        Debug.Log("Draw2_time : " + Time.time);

        socketToGameData.gameProgress = GameProgressType.Draw2;
        SocketToGameDataUpdate();

        yield return new WaitForSeconds(3.5f);
        Debug.Log("Flip1_time : " + Time.time);

        socketToGameData.gameProgress = GameProgressType.Flip1;
        SocketToGameDataUpdate();

        yield return new WaitForSeconds(6.3f);

        Debug.Log("Flip2_time : " + Time.time);

        socketToGameData.gameProgress = GameProgressType.Flip2;
        SocketToGameDataUpdate();

        yield return new WaitForSeconds(6.3f);

        if (resultData.playerPair || resultData.bankerPair)
        {
            Debug.Log("CheckPair_time : " + Time.time);

            socketToGameData.gameProgress = GameProgressType.CheckPair;
            SocketToGameDataUpdate();

            yield return new WaitForSeconds(2f);
        }

        // The jackpot prefab is destroyed after the full 5.5-second wait; unlike
        // EnterGameAnmation, this timeline adds no jackpot chips.
        if (resultData.isJackpot)
        {
            Debug.Log("JackpotReward_time : " + Time.time);

            socketToGameData.gameProgress = GameProgressType.JackpotReward;
            SocketToGameDataUpdate();
            
            GameObject clone = GameObjectProvider.Instance.InstancePrefabNGUI("jackpotEventInGame");
            
            yield return new WaitForSeconds(5.5f);
            
            Destroy(clone);
        }

        // A card number above zero in slot 4 or 5 means a third card was dealt for that hand.
        if (cardData[4].cardNumber > 0)
        {
            Debug.Log("Flip3_time : " + Time.time);

            socketToGameData.gameProgress = GameProgressType.Flip3;
            SocketToGameDataUpdate();

            yield return new WaitForSeconds(5f);

        }

        if (cardData[5].cardNumber > 0)
        {
            Debug.Log("Flip4_time : " + Time.time);

            socketToGameData.gameProgress = GameProgressType.Flip4;
            SocketToGameDataUpdate();

            yield return new WaitForSeconds(5f);
        }

        StartCoroutine("GameResultAnimation");
    }

    /// <summary>
    /// Plays the round timeline from stage lev, skipping every earlier stage and its wait: 1 Draw1,
    /// 2 Draw2, 3 Flip1, 4 Flip2, 5 pair check, 6 jackpot, 7 Flip3, 8 Flip4. Example: lev 4 starts
    /// with Flip2 and its 6.3 seconds. A value of 9 or more goes straight to GameResultAnimation.
    /// isGameOut is cleared at the start.
    /// </summary>
    private IEnumerator EnterGameAnmation(int lev)
    {
        isGameOut = false;

        float animTime = Time.time;

        RebetChips();
        
        GameObjectProvider.Instance.QuitObject("waitMsg");
        // An empty or "0" SELF seat means the local player is not seated, so the sit button is
        // offered.
        if (string.IsNullOrEmpty(selectedTable.userList[(int)PlayerSeat.SELF].userID) || selectedTable.userList[(int)PlayerSeat.SELF].userID == "0")
            gameTableControl.ShowSitButton();

        OnEnterGameEvent.DoAction(lev);

        if (lev <= 1)
        {
            SetGameState(GameProgressType.Draw1);
            yield return new WaitForSeconds(5f);
        }

        if (lev <= 2)
        {
            SetGameState(GameProgressType.Draw2);
            yield return new WaitForSeconds(3.5f);
        }

        if (lev <= 3)
        {
            SetGameState(GameProgressType.Flip1);
            yield return new WaitForSeconds(6.3f);
        }

        if (lev <= 4)
        {
            SetGameState(GameProgressType.Flip2);
            yield return new WaitForSeconds(6.3f);
        }

        if (lev <= 5)
        {
            if (resultData.playerPair || resultData.bankerPair)
            {
                SetGameState(GameProgressType.CheckPair);
                yield return new WaitForSeconds(2f);
            }

        }

        // The jackpot stage is skipped once CloseSocket has set isGameOut. The prefab is scheduled
        // for destruction at 5.5 seconds, matching the 4 plus 1.5 seconds waited, and the local
        // player's jackpot win is added to playerInfo.userChips after 4 seconds.
        if (lev <= 6 && resultData.isJackpot && !isGameOut)
        {
            SetGameState(GameProgressType.JackpotReward);
            
            GameObject clone = GameObjectProvider.Instance.InstancePrefabNGUI("jackpotEventInGame");
            Destroy(clone, 5.5f);

            yield return new WaitForSeconds(4f);
            playerInfo.userChips += resultData.jackpotChips[(int)PlayerSeat.SELF];
            PlayerChipsUpdate();
            yield return new WaitForSeconds(1.5f);
        }

        if (lev <= 7 && cardData[4].cardNumber > 0)
        {
            SetGameState(GameProgressType.Flip3);
            yield return new WaitForSeconds(5f);
        }

        if (lev <= 8 && cardData[5].cardNumber > 0 )
        {
            SetGameState(GameProgressType.Flip4);
            yield return new WaitForSeconds(5f);
        }

        StartCoroutine("GameResultAnimation");
    }

    /// <summary>
    /// Shows the rewards for 5 seconds and the discard for 2, then WaitAndGameStart requests the
    /// next round.
    /// </summary>
    private IEnumerator GameResultAnimation()
    {
        Debug.Log("Result");
        SetGameState(GameProgressType.BettingReward);

        yield return new WaitForSeconds(5f);
        
        Debug.Log("discard");
        SetGameState(GameProgressType.Discard);

        yield return new WaitForSeconds(2f);

        WaitAndGameStart();
    }
    #endregion

    /// <summary>
    /// The LoadImageCoroutine overloads only start a loader coroutine; long IDs are converted to
    /// strings first.
    /// </summary>
    public void LoadImageCoroutine(string url, string id, int returnNum, Action<int, Texture> textureReceive)
    {
        StartCoroutine(LoadImageInUserID(url, id, returnNum, textureReceive));
    }

    public void LoadImageCoroutine(string url, long id, int returnNum, Action<int, Texture> textureReceive)
    {
        StartCoroutine(LoadImageInUserID(url, Convert.ToString(id), returnNum, textureReceive));
    }

    public void LoadImageCoroutine(string url, long id, Action<Texture> textureReceive)
    {
        StartCoroutine(LoadImageInUserID(url, Convert.ToString(id), textureReceive));
    }

    public void LoadImageCoroutine(string url, string id, Action<Texture> textureReceive)
    {
        StartCoroutine(LoadImageInUserID(url, id, textureReceive));
    }

    public void LoadImageAIDCoroutine(string url, string id, Action<Texture, string> textureReceive)
    {
        StartCoroutine(LoadImageAIDInUserID(url, id, textureReceive));
    }

    /// <summary>
    /// Downloads a picture and falls back to the userPic-default resource on any error. The result
    /// is cached under userID and then handed to the callback. A returned texture of exactly 8 by 8
    /// pixels is treated as a failed image and is also replaced by the default.
    /// </summary>
    private IEnumerator LoadImageInUserID(string url, string userID, Action<Texture> textureReceive)
    {
        WWW www = new WWW(url);
        yield return www;

        Texture tex;
        if (www.isDone && www.error == null)
        {
            if (www.texture.width == 8 && www.texture.height == 8)
                tex = Resources.Load("userPic-default", typeof(Texture)) as Texture;
            else
                tex = www.texture;
        }
        else
        {
            tex = Resources.Load("userPic-default", typeof(Texture)) as Texture;
        }

        UserInfoCache.SetUserPicture(userID, tex);
        textureReceive.Invoke(tex);
    }
}
