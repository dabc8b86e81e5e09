/*
 * Wraps the game's HTTP calls to the server and the client-side table state for this part of
 * ServerControl. Each request method checks GameControl.Instance.isConnectServer, builds a Req_
 * message with the shared request code, user id and current date, and posts it through
 * masterManager.httpManager.RequestHtml. The response is parsed into the matching Res_ type. On
 * success the code copies server values into playerInfo, selectedTable or gameItemData, refreshes
 * the display and then calls the caller's callback; failures usually go to ShowErrorMsg and pass
 * null, false or 0. When not connected, most methods answer at once with fixed values. Table
 * actions such as sit, stand, bet and ready are forwarded to masterManager, while socketToGameData
 * holds each seat's bet amounts between socket updates.
 */
using Baccarat.Manager;
using Baccarat.MessageSet;
using Baccarat.Support;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ServerControl : MonoBehaviour
{
    /// <summary>
    /// Spends one use of an item: the server gets the item code and the current table, and on
    /// success the matching local gameItemData entry is updated and the callback gets true. When
    /// not connected it reports true without touching any local item data.
    /// </summary>
    public void GetItemUse(string useItem, Action<bool> dataReceive)
    {
        if (GameControl.Instance.isConnectServer)
        {
            // A null tableID on selectedTable is sent as an empty string, so the request always
            // carries a string table id.
            Req_ItemUse request = new Req_ItemUse
            {
                clientStatus = Req_ItemUse.ReqCode,
                requestCode = masterManager.RequestCode,
                userId = masterManager.SID,
                requestDate = Helper.NowDate(),

                itemCode = useItem,
                tableId = (selectedTable.tableID == null) ? string.Empty : selectedTable.tableID
            };

            // The lambda runs when the server answers; everything below acts on the parsed
            // response, not on the request.
            masterManager.httpManager.RequestHtml(Req_ItemUse.TargetUrl, request.WriteToJson(), (response) =>
            {
                Res_ItemUse result = new Res_ItemUse();
                result.ReadFromJson(response);

                if (result.serverStatus == Res_ItemUse.ResCodeSuccess)
                {
                    Debug.Log(masterManager.Log("GetItemUse Success"));

                    // The server's item code is matched back to a local slot by itemID, because
                    // the response does not say which slot it refers to.
                    int selectCode = GetSelectToGameItemCode(result.itemCode);

                    // An unknown item code reports false even though the server accepted the use,
                    // and the return also skips the ShowErrorMsg call at the end of the lambda.
                    if (selectCode == -1)
                    {
                        dataReceive(false);
                        return;
                    }

                    gameItemData[selectCode].itemID = result.itemCode;
                    // Each successful use lowers useTime by one; no lower bound is checked here,
                    // so a slot already at 0 goes to -1.
                    gameItemData[selectCode].useTime--;
                    // The same itemCondition value is written to both activeOverTime and
                    // usePeriod, and the slot is flagged active after both are set.
                    gameItemData[selectCode].activeOverTime = result.itemCondition;
                    gameItemData[selectCode].usePeriod = result.itemCondition;
					gameItemData[selectCode].isActived = true;

                    dataReceive(true);
                }
                else
                {
                    Debug.Log("GetItemUse Failed - " + result.serverStatus + ":" + result.statusDesc);
                    dataReceive(false);
                }
                // Reached on both the success and failure branches, after the callback has already
                // run, so any error display comes after the caller has reacted.
                ShowErrorMsg(result.serverStatus, result.statusDesc, result.message);
            }, true);
		}
		else
		{
            dataReceive(true);
        }
    }

    /// <summary>
    /// Linear search over gameItemData with exact string comparison; returns the first matching
    /// index, or -1 when nothing matches or the list is empty.
    /// </summary>
    private int GetSelectToGameItemCode(string code)
    {
        for (int i = 0; i < gameItemData.Count; i++)
        {
            if (gameItemData[i].itemID == code)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Coroutine that waits two real seconds of scaled game time and then reports true; any
    /// exception thrown by the callback is caught and dropped.
    /// </summary>
    private IEnumerator GetDataTest(Action<bool> dataReceive)
	{
		yield return new WaitForSeconds(2f);
		try
		{
			dataReceive(true);
		}
		catch { }
    }

    /// <summary>
    /// When connected, the seat choice is only logged and masterManager.RequestGameSit decides the
    /// seat and answers through dataReceive.
    /// </summary>
    public void PlayerSitTable(int sitPlace, Action<bool> dataReceive)
    {
        if (GameControl.Instance.isConnectServer)
        {
            Debug.Log("PlayerSitTable : " + sitPlace);
            masterManager.RequestGameSit(dataReceive);
        }
        else
        {
            // Offline, playerInfo itself is stored in the seat slot, so sitPlace must be a valid
            // index into selectedTable.userList or this throws.
            selectedTable.userList[sitPlace] = playerInfo;
            dataReceive(true);
        }
    }

    /// <summary>
    /// Only forwards the stand-up request; no local seat data changes here.
    /// </summary>
    public void RequestStandupTable()
    {
        masterManager.RequestGameStand();
    }

    /// <summary>
    /// Stands the player up purely on the client: the first seat whose userID equals
    /// playerInfo.userID gets an empty userID, but the seat object stays in the list. selectedTable
    /// is passed to the callback whether or not a matching seat was found.
    /// </summary>
    public void PlayerStandupTable(Action<TableListData> dataReceive)
    {
        Debug.Log("플레이어가 테이블에서 일어납니다. SeverControl. PlayerStandupTable ");

        // 클라에서 바로 수정합니다.

        for (int i = 0; i < selectedTable.userList.Length; i++)
        {
            // Null seats are skipped first so that empty slots do not throw when userID is read.
            if (selectedTable.userList[i] != null && selectedTable.userList[i].userID == playerInfo.userID)
            {
                Debug.Log("서버에서 데이터를 수정합니다. _______" + (selectedTable.userList[i].userID == playerInfo.userID));

                selectedTable.userList[i].userID = string.Empty;
                break;
            }
        }

        dataReceive(selectedTable);
    }

    /// <summary>
    /// Convenience overload that bets for chair 0.
    /// </summary>
    public void PlayerBettingChip(long amount, BettingType betting, Action<Res_Bet> dataReceive)
    {
        PlayerBettingChip(amount, betting, 0, dataReceive);
    }

    /// <summary>
    /// When connected, the bet is forwarded to masterManager.RequestGameBet with the chair number;
    /// offline nothing happens, so dataReceive is never called on that path.
    /// </summary>
    public void PlayerBettingChip(long amount, BettingType betting, int chairNum, Action<Res_Bet> dataReceive)
    {
        if (GameControl.Instance.isConnectServer)
        {
            masterManager.RequestGameBet(betting, chairNum, amount, dataReceive);
        }
        else
        {
        }
    }

    // 베팅 취소
    public void ClearBettingChip(bool isOut, Action<int> dataReceive)
    {
        // Sent without any connection check. The callback receives 1 after a cleared bet, 2 when
        // the server refuses to clear, and 0 for a missing player or any other status; only the
        // missing-player case also shows an error and returns to the lobby.
        masterManager.RequestGameBetClear(isOut, (response) =>
        {
            Res_BetClear result = new Res_BetClear();
            result.ReadFromJson(response);

            if (result.serverStatus == Res_BetClear.ResCodeSuccess)
            {
                // The player's own seat, PlayerSeat.SELF, takes the chip count returned by the
                // server, and that seat's profile display is refreshed with the same value.
                selectedTable.userList[(int)PlayerSeat.SELF].userChips = result.userChip;
                // 딜러 정산
                gameTableControl.userEntity[(int)PlayerSeat.SELF].SetProfileUpdate(selectedTable.userList[(int)PlayerSeat.SELF].userChips, -1);

                dataReceive(1);
            }
            else if (result.serverStatus == Res_BetClear.ResCodeNotClear)
            {
                dataReceive(2);
            }
            else if (result.serverStatus == Res_BetClear.ResCodeNoPlayer)
            {
                dataReceive(0);

                ShowErrorMsg(result.serverStatus, result.statusDesc, result.message);
                // The lobby switch runs after the callback and the error display, so the caller
                // sees 0 before the state changes.
                GameControl.Instance.EventState("LOBBY");
            }
            else
            {
                dataReceive(0);
            }
        });
    }

    //딜러가 카드 공개
    public void NoMoreDeal()
    {
        // Forwards a ready request to masterManager; no local state is touched.
        masterManager.RequestGameReady();
    }

	/// <summary>
	/// Asks the server for the bonus chip timer; the callback receives (remaining time, bonus
	/// chips). On success the player's chip total is replaced by the server value, and failures
	/// pass the server's remaining time with 0 bonus.
	/// </summary>
	public void GetBonusChipsTime(Action<long, long> dataReceive)
	{
		if (GameControl.Instance.isConnectServer)
		{
			Req_BonusTime request = new Req_BonusTime
			{
				clientStatus = Req_BonusTime.ReqCode,
				requestCode = masterManager.RequestCode,
				userId = masterManager.SID,
				requestDate = Helper.NowDate()
			};

			masterManager.httpManager.RequestHtml(Req_BonusTime.TargetUrl, request.WriteToJson(), (response) =>
			{
				Res_BonusTime result = new Res_BonusTime();
				result.ReadFromJson(response);

				if (result.serverStatus == Res_BonusTime.ResCodeSuccess)
				{
					Debug.Log(masterManager.Log("GetBonusChipsTime Success"));

                    // Inside the main game, only the chip display is updated with
                    // PlayerChipsUpdate; elsewhere the whole display is refreshed with
                    // RefreshAllDisplay.
                    if (GameControl.Instance.GameState == GameState.GameMain)
					{
						playerInfo.userChips = result.userChip;
                        Debug.Log("playerInfo.userChips:" + playerInfo.userChips);

                        PlayerChipsUpdate();
					}
					else
					{
						playerInfo.userChips = result.userChip;
						RefreshAllDisplay();
					}

                    dataReceive(result.remainTime, result.bonusChip);
                }
				else
				{
					Debug.Log("GetBonusChipsTime Failed - " + result.serverStatus + ":" + result.statusDesc);
					ShowErrorMsg(result.serverStatus, result.statusDesc, result.message);

					dataReceive(result.remainTime, 0);
				}
			}, true);
		}
		else
		{
            // Offline timer: during the first 10 seconds after the level loads the remaining time
            // is 150, afterwards 0, and the bonus is always 0. For example, at 4 seconds the
            // callback gets (150, 0) and at 12 seconds it gets (0, 0).
            dataReceive(Time.timeSinceLevelLoad < 10 ? 150 : 0, 0);
        }
	}

    /// <summary>
    /// Loads the user's game info and may resume play. The callback receives the result before any
    /// follow-up starts. Outside the main game, a non-empty tableId from the server rejoins that
    /// table. Inside the main game, a new round is requested instead.
    /// </summary>
    public void GetGameInfo(Action<Res_UserGameInfo> dataReceive)
    {
        if (GameControl.Instance.isConnectServer)
        {
            Req_UserGameInfo request = new Req_UserGameInfo
            {
                clientStatus = Req_UserGameInfo.ReqCode,
                requestCode = masterManager.RequestCode,
                userId = masterManager.SID,
                requestDate = Helper.NowDate()
            };

            masterManager.httpManager.RequestHtml(Req_UserGameInfo.TargetUrl, request.WriteToJson(), (response) =>
            {
                Res_UserGameInfo result = new Res_UserGameInfo();
                result.ReadFromJson(response);

                if (result.serverStatus == Res_UserGameInfo.ResCodeSuccess)
                {
                    DCUtility.Log(masterManager.Log("GetGameInfo Success : " + GameControl.Instance.GameState));
                    dataReceive(result);

                    // An empty or null tableId means the user has no table to return to, so
                    // nothing follows the callback.
                    if (GameControl.Instance.GameState != GameState.GameMain && !string.IsNullOrEmpty(result.tableId))
                    {
                        // 접속했던 테이블로 접속합니다.
                        SocketGameJoin(result.tableId, false, (data) =>
                        {
                            // A null join result leaves the game state unchanged; only a
                            // successful join switches to QUICKSTART.
                            if (data == null)
                                return;

                            GameControl.Instance.EventState("QUICKSTART");
                        });
                    }
                    else if (GameControl.Instance.GameState == GameState.GameMain)
                    {
                        RequestGameStart();
                    }
                }
                else
                {
                    Debug.Log("GetGameInfo Failed - " + result.serverStatus + ":" + result.statusDesc);
                    ShowErrorMsg(result.serverStatus, result.statusDesc, result.message);
                    // Failure passes null after the error message, and when not connected null is
                    // also returned, so callers must handle null on both paths.
                    dataReceive(null);
                }
            }, true);
        }
		else
		{
            dataReceive(null);
        }
    }

    /// <summary>
    /// Records one bet amount for seat pos in socketToGameData. The amount replaces the stored
    /// value for that bet type instead of adding to it, and pos must be a valid index into
    /// bettingChips.
    /// </summary>
    public void PlayerBettingSendSocket(string id, int pos, long amount, BettingType betting)
    {
        bool b = false;
        switch (betting)
        {
            case BettingType.Player:
                socketToGameData.bettingChips[pos].playerChips = amount;
                b = true;
                break;
            case BettingType.Banker:
                socketToGameData.bettingChips[pos].bankerChips = amount;
                b = true;
                break;
            case BettingType.PlayerPair:
                socketToGameData.bettingChips[pos].playerPairChips = amount;
                b = true;
                break;
            case BettingType.BankerPair:
                socketToGameData.bettingChips[pos].bankerPairChips = amount;
                b = true;
                break;
            case BettingType.Tie:
                socketToGameData.bettingChips[pos].tieChips = amount;
                b = true;
                break;
        }

        // The seat owner is set only when the bet type matched one of the five handled cases; any
        // other BettingType leaves the seat untouched.
        if (b)
        {
            socketToGameData.bettingChips[pos].userID = id;
        }
    }

    /// <summary>
    /// Pushes the shared socketToGameData object to everything subscribed to
    /// OnSockerDataUpdateEvent.
    /// </summary>
    private void SocketToGameDataUpdate()
	{
		OnSockerDataUpdateEvent.DoAction(socketToGameData);
	}

    /// <summary>
    /// Adds the player, banker and tie bets of one seat and leaves out the pair bets. For example,
    /// player 100, banker 0 and tie 50 give 150. A negative seat number, used for no seat, returns
    /// 0 before the array is indexed.
    /// </summary>
    public long GetReturnBettingChips(int sitNumber)
    {
        if (sitNumber < 0)
            return 0;

        return socketToGameData.bettingChips[sitNumber].playerChips + socketToGameData.bettingChips[sitNumber].bankerChips + socketToGameData.bettingChips[sitNumber].tieChips;
    }

    /// <summary>
    /// Same guard as above but adds only the two pair side bets, for example banker pair 20 and
    /// player pair 30 give 50.
    /// </summary>
    public long GetReturnBettingPairChips(int sitNumber)
    {
        Debug.Log("GetReturnChips:" + sitNumber);

        if (sitNumber < 0)
            return 0;

        return socketToGameData.bettingChips[sitNumber].bankerPairChips + socketToGameData.bettingChips[sitNumber].playerPairChips;
    }

    /// <summary>
    /// Converts the numeric id to its decimal string so it can be compared with the string userIDs
    /// stored per seat.
    /// </summary>
    public void SetSocketBetClearData(long userID)
    {
        SetSocketBetClearData(System.Convert.ToString(userID));
    }

    /// <summary>
    /// Clears every one of the first five seats whose userID matches, not only the first one, and
    /// also resets isDeal and the owner. bettingChips must hold at least five entries.
    /// </summary>
    public void SetSocketBetClearData(string userID)
    {
        for (int i = 0; i < 5; i++)
        {
            if (socketToGameData.bettingChips[i].userID == userID)
            {
                socketToGameData.bettingChips[i].isDeal = false;
                socketToGameData.bettingChips[i].playerChips = 0;
                socketToGameData.bettingChips[i].bankerChips = 0;
                socketToGameData.bettingChips[i].tieChips = 0;
                socketToGameData.bettingChips[i].playerPairChips = 0;
                socketToGameData.bettingChips[i].bankerPairChips = 0;
                socketToGameData.bettingChips[i].userID = string.Empty;
            }
        }
    }

    /// <summary>
    /// Resets all five seats without checking owners, which returns the betting table to an empty
    /// state.
    /// </summary>
    public void InitSocketBettingData()
    {
        for (int i = 0; i < 5; i++)
        {
            socketToGameData.bettingChips[i].isDeal = false;
            socketToGameData.bettingChips[i].playerChips = 0;
            socketToGameData.bettingChips[i].bankerChips = 0;
            socketToGameData.bettingChips[i].tieChips = 0;
            socketToGameData.bettingChips[i].playerPairChips = 0;
            socketToGameData.bettingChips[i].bankerPairChips = 0;
            socketToGameData.bettingChips[i].userID = string.Empty;
        }
    }

    /// <summary>
    /// Buys an item. On success both chips and gold are replaced by the server values and both
    /// displays are refreshed before the callback gets the result. When chips are short, the
    /// callback gets null and the notEnoughDlg prefab opens instead of the generic error.
    /// </summary>
    public void GetItemBuy(string itemID, Action<Res_ItemBuySell> dataReceive)
    {
        if (GameControl.Instance.isConnectServer)
        {
            Req_ItemBuySell request = new Req_ItemBuySell
            {
                clientStatus = Req_ItemBuySell.ReqCode,
                requestCode = masterManager.RequestCode,
                userId = masterManager.SID,
                requestDate = Helper.NowDate(),

                itemCode = itemID
            };

            masterManager.httpManager.RequestHtml(Req_ItemBuySell.TargetUrl, request.WriteToJson(), (response) =>
            {
                Res_ItemBuySell result = new Res_ItemBuySell();
                result.ReadFromJson(response);

                if (result.serverStatus == Res_ItemBuySell.ResCodeSuccess)
                {
                    Debug.Log(masterManager.Log("GetItemBuy Success"));

                    playerInfo.userChips = result.userChip;
                    playerInfo.userGold = result.userMoney;

                    RefreshAllDisplay();
                    PlayerChipsUpdate();

                    dataReceive(result);
                }
                else if (result.serverStatus == Res_ItemBuySell.ResCodeNoChip)
                {
                    Debug.Log("GetItemBuy Failed - " + result.serverStatus + ":" + result.statusDesc);

                    dataReceive(null);

                    GameObjectProvider.Instance.InstancePrefabNGUI("notEnoughDlg");
                }

               else   
				{
                    Debug.Log("GetItemBuy Failed - " + result.serverStatus + ":" + result.statusDesc);
                    dataReceive(null);
                    ShowErrorMsg(result.serverStatus, result.statusDesc, result.message);
                }
            }, true);
        }
		else
		{
            dataReceive(null);
        }
    }


	//이모티콘 구매
	public void GetBuyEmoticon(string emoticonID, Action<Res_BuyEmoticon> dataReceive)
	{
		// Buys an emoticon set. This request fills securedUserId rather than userId, and on
		// success chips and gold are updated but only the chip display is refreshed. ShowErrorMsg
		// runs after both outcomes.
		if (GameControl.Instance.isConnectServer)
		{
			Req_BuyEmoticon request = new Req_BuyEmoticon
			{
				clientStatus = Req_BuyEmoticon.ReqCode,
				requestCode = masterManager.RequestCode,
				securedUserId = masterManager.SID,
				requestDate = Helper.NowDate(),

                emoticonSetId = emoticonID
			};

			masterManager.httpManager.RequestHtml(Req_BuyEmoticon.TargetUrl, request.WriteToJson(), (response) =>
			{
				Res_BuyEmoticon result = new Res_BuyEmoticon();
				result.ReadFromJson(response);

				if (result.serverStatus == Res_BuyEmoticon.ResCodeSuccess)
				{
					Debug.Log(masterManager.Log("GetBuyEmoticon Success"));

                    playerInfo.userChips = result.userChip;
                    playerInfo.userGold = result.userMoney;

                    PlayerChipsUpdate();

                    dataReceive(result);
				}
				else
				{
					Debug.Log("GetBuyEmoticon Failed - " + result.serverStatus + ":" + result.statusDesc);
					dataReceive(null);
				}
                ShowErrorMsg(result.serverStatus, result.statusDesc, result.message);
            }, true);
		}
		else
		{
            dataReceive(null);
		}
    }

    public void GetTableDeatil(string tableID, Action<Res_TableDetail> dataReceive)
    {
        // Fetches one table's details. The result goes straight to the callback without touching
        // local state, and null is passed on failure or when offline.
        if (GameControl.Instance.isConnectServer)
		{
			Req_TableDetail request = new Req_TableDetail
			{
				clientStatus = Req_TableDetail.ReqCode,
				requestCode = masterManager.RequestCode,
				userId = masterManager.SID,
				requestDate = Helper.NowDate(),

				tableId = tableID
			};

			masterManager.httpManager.RequestHtml(Req_TableDetail.TargetUrl, request.WriteToJson(), (response) =>
			{
				Res_TableDetail result = new Res_TableDetail();
				result.ReadFromJson(response);

				if (result.serverStatus == Res_TableDetail.ResCodeSuccess)
				{
					Debug.Log(masterManager.Log("GetTableDeatil Success"));

                    dataReceive(result);
                }
				else
				{
					Debug.Log("GetTableDeatil Failed - " + result.serverStatus + ":" + result.statusDesc);
                    ShowErrorMsg(result.serverStatus, result.statusDesc, result.message);
                    dataReceive(null);
                }
			}, true);
		}
		else
		{
            dataReceive(null);
        }
    }

    public void GetQuitStartToTableID(int lev, long min, long max, Action<string> dataReceive)
    {
        // The starting flag is raised before the request, even when offline, and nothing here
        // lowers it again when the request fails.
        isGameStarting = true;

        // Quick start asks the server for a table matching the user level and betting range. The
        // callback gets that table id, or null on failure.
        if (GameControl.Instance.isConnectServer)
		{
			Req_QuickStart request = new Req_QuickStart
			{
				clientStatus = Req_QuickStart.ReqCode,
				requestCode = masterManager.RequestCode,
				securedUserId = masterManager.SID,
				requestDate = Helper.NowDate(),

                userLevel = lev,
                minBettingChip = min,
                maxBettingChip = max
            };

            masterManager.httpManager.RequestHtml(Req_QuickStart.TargetUrl, request.WriteToJson(), (response) =>
			{
				Res_QuickStart result = new Res_QuickStart();
				result.ReadFromJson(response);

				if (result.serverStatus == Res_QuickStart.ResCodeSuccess)
				{
					Debug.Log(masterManager.Log("GetQuitStartToTableID Success"));

					dataReceive(result.tableId);
				}
				else
				{
					Debug.Log("GetQuitStartToTableID Failed - " + result.serverStatus + ":" + result.statusDesc);
					ShowErrorMsg(result.serverStatus, result.statusDesc, result.message);

					dataReceive(null);
                }
			}, true);
		}
		else
		{
            // Offline quick start always answers with the same fixed table id.
            dataReceive("T_1000");
        }
    }

    public void GetSmartSheat(int select, int lev, long min, Action<List<string>, List<string>> dataReceive)
    {
        // Requests the allowed betting limits and returns them to the callback as display strings.
        if (GameControl.Instance.isConnectServer)
        {
            Req_SmartSheat request = new Req_SmartSheat
            {
                clientStatus = Req_SmartSheat.ReqCode,
                requestCode = masterManager.RequestCode,
                securedUserId = masterManager.SID,
                requestDate = Helper.NowDate(),

                selection = select,
                userLevel = lev,
                minBettingChip = min
            };

            masterManager.httpManager.RequestHtml(Req_SmartSheat.TargetUrl, request.WriteToJson(), (response) =>
            {
                Res_SmartSheat result = new Res_SmartSheat();
                result.ReadFromJson(response);

                if (result.serverStatus == Res_SmartSheat.ResCodeSuccess)
                {
                    Debug.Log(masterManager.Log("GetSmartSheat Success"));

                    List<string> minB = new List<string>();
                    for(int i=0;i< result.minBettingChips.Count ; i++)
                    {
                        // Each limit is formatted with "N0", meaning group separators and no
                        // decimals, so 10000 becomes "10,000" under a culture that uses commas;
                        // the minimum and maximum lists are built separately and keep the server's
                        // lengths.
                        minB.Add(result.minBettingChips[i].ToString("N0"));
                    }
                    List<string> maxB = new List<string>();
                    for (int i = 0; i < result.maxBettingChips.Count; i++)
                    {
                        maxB.Add(result.maxBettingChips[i].ToString("N0"));
                    }
                    dataReceive(minB, maxB);
                }
                else
                {
                    Debug.Log("GetSmartSheat Failed - " + result.serverStatus + ":" + result.statusDesc);
                    ShowErrorMsg(result.serverStatus, result.statusDesc, result.message);

                    // Failure and offline both pass two nulls rather than empty lists.
                    dataReceive(null, null);
                }
            }, true);
        }
        else
        {
            dataReceive(null, null);
        }
    }

    public void GetBuyScore(Action<bool> dataReceive)
    {
        if (GameControl.Instance.isConnectServer)
        {
            // The request code depends on the table's score type: 0 sends ReqCode and any other
            // value sends ReqPrevCode.
            Req_ScoreAdd request = new Req_ScoreAdd
            {
                clientStatus = selectedTable.currnetScoreType == 0 ? Req_ScoreAdd.ReqCode : Req_ScoreAdd.ReqPrevCode,
                requestCode = masterManager.RequestCode,
                securedUserId = masterManager.SID,
                requestDate = Helper.NowDate(),

                tableId = selectedTable.tableID
            };

            masterManager.httpManager.RequestHtml(Req_ScoreAdd.TargetUrl, request.WriteToJson(), (response) =>
            {
                Res_ScoreAdd result = new Res_ScoreAdd();
                result.ReadFromJson(response);

                // On success only gold is updated from the server; the callback gets true, and
                // ShowErrorMsg still runs with the success status.
                if (result.serverStatus == Res_ScoreAdd.ResCodeSuccess)
                {
                    Debug.Log(masterManager.Log("GetBuyScore Success"));

                    playerInfo.userGold = result.userGold;

                    RefreshAllDisplay();

                    dataReceive(true);

                    ShowErrorMsg(result.serverStatus, result.statusDesc, result.message);
                }
                else if (result.serverStatus == Res_ScoreAdd.ResCodeNoGold)
                {
                    Debug.Log("GetBuyScore Failed - " + result.serverStatus + ":" + result.statusDesc);

                    dataReceive(false);

                    GameObjectProvider.Instance.InstancePrefabNGUI("notEnoughDlg");
                }
                else if (result.serverStatus == Res_ScoreAdd.ResCodeNoStorage)
                {
                    Debug.Log("GetBuyScore Failed - " + result.serverStatus + ":" + result.statusDesc);

                    dataReceive(false);

                    GameObjectProvider.Instance.InstancePrefabNGUI("noteIsFull");
                }
                else
                {
                    Debug.Log("GetBuyScore Failed - " + result.serverStatus + ":" + result.statusDesc);
                    dataReceive(false);
                    ShowErrorMsg(result.serverStatus, result.statusDesc, result.message);
                }
            }, true);
        }
        else
        {
            dataReceive(true);
        }
    }

    /// <summary>
    /// Sends the same user game info request as GetGameInfo but does not rejoin a table or start a
    /// game afterwards.
    /// </summary>
    public void InitSettingInfo(Action<Res_UserGameInfo> dataReceive)
    {
        if (GameControl.Instance.isConnectServer)
        {
            Req_UserGameInfo request = new Req_UserGameInfo
            {
                clientStatus = Req_UserGameInfo.ReqCode,
                requestCode = masterManager.RequestCode,
                userId = masterManager.SID,
                requestDate = Helper.NowDate()
            };

            masterManager.httpManager.RequestHtml(Req_UserGameInfo.TargetUrl, request.WriteToJson(), (json) =>
            {
                Res_UserGameInfo response = new Res_UserGameInfo();
                response.ReadFromJson(json);
                if (response.serverStatus == Res_UserGameInfo.ResCodeSuccess)
                {
                    dataReceive(response);
                    Debug.Log("UserGameInfo_Request_Success");
                }
                else
                {
                    // Only the failure path closes the waitMessage object here; the success path
                    // leaves it open.
                    GameObjectProvider.Instance.QuitObject("waitMessage");

                    Debug.Log("GetGameInfo Failed - " + response.serverStatus + ":" + response.statusDesc);
                    ShowErrorMsg(response.serverStatus, response.statusDesc, response.message);

                    dataReceive(null);
                }
            }, true);
        }
        else
        {
            dataReceive(null);
        }
    }

    /// <summary>
    /// Sends the settings without a callback; the outcome is seen only through logs and the error
    /// message. The waitMessage object is closed after either response, but nothing is sent and
    /// nothing is closed when not connected.
    /// </summary>
    public void SetSettingInfo(int sound, string lang, int notice, int buddy, int sendchip)
    {
        if (GameControl.Instance.isConnectServer)
        {
            Req_SettingChange request = new Req_SettingChange
            {
                clientStatus = Req_SettingChange.ReqCode,
                requestCode = masterManager.RequestCode,
                userId = masterManager.SID,
                requestDate = Helper.NowDate(),
                isSoundOn = sound,
                language = lang,
                pushNotice = notice,
                pushBuddy = buddy,
                pushSendChip = sendchip
            };

            masterManager.httpManager.RequestHtml(Req_SettingChange.TargetUrl, request.WriteToJson(), (json) =>
            {
                Res_SettingChange response = new Res_SettingChange();
                response.ReadFromJson(json);
                if (response.serverStatus == Res_SettingChange.ResCodeSuccess)
                {
                    Debug.Log("SettingChang_Request_Success");
                    GameObjectProvider.Instance.QuitObject("waitMessage");
                }
                else
                {
                    GameObjectProvider.Instance.QuitObject("waitMessage");
                    Debug.Log("GetGameInfo Failed - " + response.serverStatus + ":" + response.statusDesc);
                    Instance.ShowErrorMsg(response.serverStatus, response.statusDesc, response.message);
                }
            }, true);
        }
    }

    /// <summary>
    /// Gift box info is requested for the eventId of the currently selected room, so selectedRoom
    /// must be set before this call.
    /// </summary>
    public void GetGiftBoxInfo(Action<Res_GiftBoxInfo> dataReceive)
    {
        if (GameControl.Instance.isConnectServer)
        {
            Req_GiftBoxInfo request = new Req_GiftBoxInfo
            {
                clientStatus = Req_GiftBoxInfo.ReqCode,
                requestCode = masterManager.RequestCode,
                securedUserId = masterManager.SID,
                requestDate = Helper.NowDate(),

                eventId = selectedRoom.eventId
            };

            masterManager.httpManager.RequestHtml(Req_GiftBoxInfo.TargetUrl, request.WriteToJson(), (response) =>
            {
                Res_GiftBoxInfo result = new Res_GiftBoxInfo();
                result.ReadFromJson(response);

                if (result.serverStatus == Res_GiftBoxInfo.ResCodeSuccess)
                {
                    Debug.Log(masterManager.Log("GetGiftBoxInfo Success"));
                    dataReceive(result);
                }
                else
                {
                    Debug.Log("GetGiftBoxInfo Failed - " + result.serverStatus + ":" + result.statusDesc);
                    ShowErrorMsg(result.serverStatus, result.statusDesc, result.message);

                    dataReceive(null);
                }
            }, true);
        }
        else
        {
            dataReceive(null);
        }
    }

    /// <summary>
    /// Sends a notification of the given type; the response is ignored and the caller receives
    /// nothing back.
    /// </summary>
    public void RequestNotification(string type)
    {
        if (GameControl.Instance.isConnectServer)
        {
            Req_Notification request = new Req_Notification
            {
                clientStatus = Req_Notification.ReqCode,
                requestCode = masterManager.RequestCode,
                securedUserId = masterManager.SID,
                requestDate = Helper.NowDate(),

                noticeType = type
            };

            masterManager.httpManager.RequestHtml(Req_Notification.TargetUrl, request.WriteToJson(), (response) =>
            {

            }, true);

        }
    }

    /// <summary>
    /// Buys a note the same way score is bought: on success gold is replaced and the display
    /// refreshed before true is reported. A gold shortage opens notEnoughDlg, any other failure
    /// shows the server error, and offline reports true.
    /// </summary>
    public void GetNotePurchase(Action<bool> dataReceive)
    {
        if (GameControl.Instance.isConnectServer)
        {
            Req_NotePurchase request = new Req_NotePurchase
            {
                clientStatus = Req_NotePurchase.ReqCode,
                requestCode = masterManager.RequestCode,
                securedUserId = masterManager.SID,
                requestDate = Helper.NowDate(),
            };

            masterManager.httpManager.RequestHtml(Req_NotePurchase.TargetUrl, request.WriteToJson(), (response) =>
            {
                Res_NotePurchase result = new Res_NotePurchase();
                result.ReadFromJson(response);

                if (result.serverStatus == Res_NotePurchase.ResCodeSuccess)
                {
                    Debug.Log(masterManager.Log("GetGiftBoxInfo Success"));

                    playerInfo.userGold = result.userGold;

                    RefreshAllDisplay();

                    dataReceive(true);

                    ShowErrorMsg(result.serverStatus, result.statusDesc, result.message);
                }
                else if (result.serverStatus == Res_NotePurchase.ResCodeNoGold)
                {
                    Debug.Log(masterManager.Log("GetGiftBoxInfo Success"));

                    dataReceive(false);
                    GameObjectProvider.Instance.InstancePrefabNGUI("notEnoughDlg");
                }
                else
                {
                    Debug.Log("GetGiftBoxInfo Failed - " + result.serverStatus + ":" + result.statusDesc);

                    dataReceive(false);
                    ShowErrorMsg(result.serverStatus, result.statusDesc, result.message);
                }
            }, true);
        }
        else
        {
            dataReceive(true);
        }
    }
}
