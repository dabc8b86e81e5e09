/*
 * Runs the client side of a baccarat table over a WebSocket. Each Request method builds a request
 * stamped with a fresh code from WsRequestCode and sends it through the base Send with that code.
 * The reply is handled either in a lambda that reports back through the caller's callback or in a
 * private callback. Replies update state kept on the ServerControl singleton (selected table,
 * player info, game progress) and raise the static DCAction events that table code subscribes to.
 * Server pushes with no matching request go to OnUnMatchingMessageReceived, which routes them by
 * serverStatus to the same callbacks; apart from NIS0000, this happens only while GameControl is
 * in GameMain. A successful sit stores the round count in gameTableRound, which every later
 * RequestGameStart sends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using Baccarat.MessageSet;
using Baccarat.Support;

namespace Baccarat.Manager
{
    /// <summary>
    /// Game Socket Manager
    /// </summary>
    public sealed class GameSocketManager : WebSocketManager 
    {
        /// <summary>
        /// Prefix shared by all request codes; it comes from the master manager's request code plus
        /// an underscore.
        /// </summary>
        private string wsRequestCode;
        /// <summary>
        /// Counter appended to the prefix; it is reset by the setter and advanced by every read of
        /// WsRequestCode.
        /// </summary>
        private int wsRequestCounter;
        /// <summary>
        /// Round count from the last successful sit reply; it stays 0 until then and is sent as
        /// gameRound by RequestGameStart.
        /// </summary>
        private long gameTableRound = 0;

        /// <summary>
        /// Reading this property has a side effect: each get builds a new code, so two reads give
        /// two different codes. Request methods read it once into requestCode and pass that stored
        /// field to Send, so the reply is matched under the same code that went out.
        /// </summary>
        public string WsRequestCode
        {
            // The current counter is formatted by Helper.ToCodeNumber before the post-increment.
            // Right after the setter, the first read uses 0 and leaves 1, and the next read uses 1
            // and leaves 2.
            get { return wsRequestCode + Helper.ToCodeNumber(wsRequestCounter++); }
            set 
            {
                wsRequestCode = value;
                // A new prefix restarts numbering, so codes under a new prefix count again from 0.
                wsRequestCounter = 0;
            }
        }

        /// <summary>
        /// 게임소켓 관리자
        /// </summary>
        public GameSocketManager(MasterManager masterManager, bool isReconnect = false)
            : base(masterManager)
        {
            // 요청 정보 초기화
            this.WsRequestCode = masterManager.RequestCode + "_";
        }

        // 빈자리 번호 반환
        private int GetChairNumber(List<int> number)
        {
            // With five or more taken seats it returns 0 instead of a chair number.
            if (number.Count >= 5)
            {
                return 0;
            }
            else
            {
                // Candidate chairs 1 to 5. Each taken number is removed, and List.Remove skips
                // values not in the list, so duplicates or numbers outside 1 to 5 change nothing.
                List<int> source = new List<int>();
                source.Add(1);
                source.Add(2);
                source.Add(3);
                source.Add(4);
                source.Add(5);

                for (int i = 0; i < number.Count; i++)
                {
                    source.Remove(number[i]);
                }

                // Returns the lowest free chair: taken [2, 1] leaves [3, 4, 5] and gives 3. Fewer
                // than five entries remove at most four chairs, so source[0] exists.
                return source[0];
            }          
        }

        //컨트롤
        public static DCAction<Res_Join> OnJoinSuccessEvent;
        /// <summary>
        /// Raised by GameSitOtherCallback with the parsed reply for a pushed GSS0000 sit.
        /// </summary>
        public static DCAction<Res_Sit> OnSitSuccessEvent;
        /// <summary>
        /// Raised by GameStartCallback with the reply on the two started statuses and with null on
        /// any other status.
        /// </summary>
        public static DCAction<Res_Start> OnStartSuccessEvent;
        /// <summary>
        /// Raised by GameBetCallback only while shared progress is Betting; it carries null when
        /// the status is not success.
        /// </summary>
        public static DCAction<Res_Bet> OnBettingSuccessEvent;
        /// <summary>
        /// Raised for each GGS0000 push with the parsed reply, whatever its status.
        /// </summary>
        public static DCAction<Res_BetComplete> OnBetCompletSuccessEvent;
        /// <summary>
        /// Carries the user ID string of whoever stood. It is raised by both GameStandOtherCallback
        /// and GameStandOtherPlayer.
        /// </summary>
        public static DCAction<string> OnStandSuccessEvent;      
        /// <summary>
        /// Raised by GameOutOtherCallback when the pushed leave has one of its four accepted
        /// statuses.
        /// </summary>
        public static DCAction<Res_Out> OnOutSuccessEvent; 
        
        //프로그래시브 잭팟
        public static DCAction<Res_Start, int> OnPlayGameLevelEvent;

        // 상속
        public override void Update(float dt)
        {
            base.Update(dt);
        }

        #region[Request]
        /// <summary>
        /// 조이을 요청한다.
        /// </summary>
        public void RequestGameJoin(string tID, bool unlock, System.Action<Res_Join> dataReceive)
        {
            // The join carries the table ID and the unlock flag. The reply's serverStatus picks
            // one of five branches. dataReceive gets the parsed reply for success, enter and sit,
            // and gets null for everything else.
            Req_Join join = new Req_Join
                {
                    clientStatus = Req_Join.ReqCode,
                    requestCode = this.WsRequestCode,
                    requestDate = Helper.NowDate(),
                    securedUserId = masterManager.SID,
                    tableId = tID,
                    isTableUnlock = unlock
                };

            this.Send(join.WriteToJson(), join.requestCode, (json) =>
            {
                Res_Join receive = new Res_Join();
                receive.ReadFromJson(json);
                Debug.Log("GameJoinCallback_" + receive.serverStatus);

                if (receive.serverStatus == Res_Join.ResCodeSuccess || receive.serverStatus == Res_Join.ResCodeEnter)
                {
                    // The table's progress is stored in the shared socketToGameData before the
                    // caller hears of it. GameBetCallback later reads this value to decide whether
                    // pushed bets count.
                    ServerControl.Instance.socketToGameData.gameProgress = receive.gameDetails.gameState.GetGameProgressType();  
                    dataReceive(receive);

                }
                else if (receive.serverStatus == Res_Join.ResCodeNotEnoughtMoney)
                {
                    // The caller is told of the failure first; after that the server's error
                    // message is shown.
                    dataReceive(null);
                    ServerControl.Instance.ShowErrorMsg(receive.serverStatus, string.Empty, receive.message);
                }                
                else if (receive.serverStatus == Res_Join.ResCodeSit)
                {
                    // On a sit status where the round is in state END, this asks for the next
                    // round to start. RequestGameStart itself returns early if the player holds no
                    // place at the table.
                    if (receive.gameDetails.gameState == "END")
                    {
                        RequestGameStart();
                    }

                    dataReceive(receive);
                }
                else if (receive.serverStatus  == Res_Join.ResCodeNotItem)
                {                                  
                    // Missing item: the caller gets null, the error is shown, and then the item
                    // list screen opens.
                    dataReceive(null);
                    ServerControl.Instance.ShowErrorMsg(receive.serverStatus, string.Empty, receive.message);
                    
                    //아이템 목록으로 이동
                    GameObjectProvider.Instance.StartupObject("gameItemList", null);
                }
                else                
                {
                    // Any other status gives the caller null and shows nothing.
                    dataReceive(null);
                }
            });
        }

        /// <summary>
        /// RequestForgroundGameJoin
        /// </summary>
        public void RequestForgroundGameJoin(string tID, System.Action<Res_Join> dataReceive)
        {
            // Uses the room request code and sends no unlock flag, unlike RequestGameJoin.
            Req_Join join = new Req_Join
            {
                clientStatus = Req_Join.ReqRoomCode,
                requestCode = this.WsRequestCode,
                requestDate = Helper.NowDate(),
                securedUserId = masterManager.SID,
                tableId = tID
            };

            this.Send(join.WriteToJson(), join.requestCode, (json) =>
            {
                Res_Join receive = new Res_Join();
                receive.ReadFromJson(json);  
                DCUtility.Log("RequestForgroundGameJoin" + receive.serverStatus);

                // The reply goes to the caller whatever its status, so the caller has to check
                // serverStatus itself.
                dataReceive(receive);
            });
        }

        /// <summary>
        /// 착석 요청
        /// </summary>
        public void RequestGameSit(System.Action<bool> dataReceive)
        {
            // The chair is read from the selected table's PlayerSeat.SELF entry, so that entry
            // must hold a chair number before this is called.
            Req_Sit sit = new Req_Sit
            {
                clientStatus = Req_Sit.ReqCode, 
                requestCode = this.WsRequestCode,
                requestDate = Helper.NowDate(),
                securedUserId = masterManager.SID,
                tableId = ServerControl.Instance.selectedTable.tableID,
                chairNumber = ServerControl.Instance.selectedTable.userList[(int)PlayerSeat.SELF].chairNumber
            };

            this.Send(sit.WriteToJson(), sit.requestCode, (json) =>
            {              
                Res_Sit receive = new Res_Sit();
                receive.ReadFromJson(json);
                if (receive.serverStatus == Res_Sit.ResCodeSuccess)
                {
                    Debug.Log("Get GameSitCallback Success");
                    // Stored here so the start request sent just below carries this round count.
                    gameTableRound = receive.gameDetails.gameRoundCount;
                    ServerControl.Instance.playerInfo.userChips = receive.userChip;
                    ServerControl.Instance.PlayerChipsUpdate();

                    // Seated players and observers are both applied from the reply; the second
                    // call is flagged as observers.
                    ServerControl.Instance.SetChairSitUser(receive.gameUserDetails, false);
                    ServerControl.Instance.SetChairSitUser(receive.gameObserverDetails, true);

                    // Only a place of 0 or more from GetUserPlace gets its result data reset with
                    // the reply's buy-in chips.
                    int sPlace = ServerControl.Instance.selectedTable.GetUserPlace(receive.userId.ToString());
                    if (sPlace >= 0)
                    {
                        ServerControl.Instance.resultData.InitTable(sPlace, receive.buyinChip);
                    }

                    // The caller hears of success before the start request goes out.
                    dataReceive(true);
                    RequestGameStart();

                    // The shuffle notice is shown only when the reply lists exactly one seated
                    // user and the game state is CREATE_SHOE.
                    if (receive.gameUserDetails.Count == 1 && receive.gameDetails.gameState == "CREATE_SHOE")
                    {
                        GameObjectProvider.Instance.InstancePrefabNGUI("checkShuffleMsg");
                    }
                }
                else if (receive.serverStatus == Res_Sit.ResCodeFailed)
                {
                    Debug.Log("retry RequestGameSit!");
                    // The failed status resends the whole request under a fresh request code with
                    // the same callback. dataReceive is called only when a later try ends in
                    // another status.
                    RequestGameSit(dataReceive);
                }
                else if (receive.serverStatus == Res_Sit.ResCodeNotEnoughtMoney)
                {
                    // Not enough money: the player stays at the table and only an error is shown.
                    dataReceive(false);
                    ServerControl.Instance.ShowErrorMsg(receive.serverStatus, receive.statusDesc, receive.message);
                }
                else if (receive.serverStatus == Res_Sit.ResCodeNoPlayer || receive.serverStatus == Res_Sit.ResCodeError)
                {
                    dataReceive(false);
                    // No player or error: after false is reported, the error dialog is the
                    // lobby-returning variant.
                    ServerControl.Instance.ShowErrorMsgGoLobby(receive.serverStatus, receive.statusDesc, receive.message);
                }
                else
                {
                    dataReceive(false);
                }
            });
        }

        /// <summary>
        /// 게임 시작 요청
        /// </summary>
        public void RequestGameStart()
        {
            // Returns without sending unless the player holds a place (GetPlayerPlace is not -1),
            // so the sit has to succeed first.
            if (ServerControl.Instance.selectedTable.GetPlayerPlace() == -1)
            {
                return;
            }

            Req_Start start = new Req_Start
            {
                clientStatus = Req_Start.ReqCode,
                requestCode = this.WsRequestCode,
                requestDate = Helper.NowDate(),
                securedUserId = masterManager.SID,
                tableId = ServerControl.Instance.selectedTable.tableID,     
                gameRound = gameTableRound
            };

            // The reply goes to GameStartCallback, the same handler used for a pushed GTS0001.
            this.Send(start.WriteToJson(), start.requestCode, GameStartCallback);
        }
        /// <summary>
        /// 게임 아웃 요청 
        /// </summary>
        public void RequestGameOut()
        {
            DCUtility.Log("gameOut gameTableId:" + ServerControl.Instance.selectedTable.tableID);
            // The leave request carries only the table ID besides the common fields.
            Req_Out outing = new Req_Out
            {
                clientStatus = Req_Out.ReqCode,
                requestCode = this.WsRequestCode,
                requestDate = Helper.NowDate(),
                securedUserId = masterManager.SID,
                tableId = ServerControl.Instance.selectedTable.tableID      
            };

            // GameOutCallback clears the table and steps the navigation back on an accepted
            // status.
            this.Send(outing.WriteToJson(), outing.requestCode, GameOutCallback);
        }
        /// <summary>
        /// 샵아웃 요청
        /// </summary>
        public void RequestGameOutShop(System.Action<bool> dataReceive)
        {
            DCUtility.Log("gameOutShop gameTableId:" + ServerControl.Instance.selectedTable.tableID);
            // Same request as RequestGameOut, but the result goes to the caller and the navigation
            // is not stepped back here.
            Req_Out outing = new Req_Out
            {
                clientStatus = Req_Out.ReqCode,
                requestCode = this.WsRequestCode,
                requestDate = Helper.NowDate(),
                securedUserId = masterManager.SID,
                tableId = ServerControl.Instance.selectedTable.tableID
            };

            this.Send(outing.WriteToJson(), outing.requestCode, (json) =>
            {
                Res_Out receive = new Res_Out();
                receive.ReadFromJson(json);
                // Four statuses count as a completed leave, error and maintenance among them. On
                // any of them, local table state and animations are cleared before the caller gets
                // true.
                if (receive.serverStatus == Res_Out.ResCodeSuccess || receive.serverStatus == Res_Out.ResCodeNoPlayer 
                        || receive.serverStatus == Res_Out.ResCodeError || receive.serverStatus == Res_Out.ResCodeMaintenance)
                {
                    DCUtility.Log("Get RequestGameOutShop Success");
                    ServerControl.Instance.InitSelectTable();
                    ServerControl.Instance.AllStopAnimaion();
                    dataReceive(true);
                }                
                else
                {
                    dataReceive(false);
                }
            });
        }

        /// <summary>
        /// 베팅 요청 
        /// </summary>
		public void RequestGameBet(BettingType betting, int chairNum, long chips, System.Action<Res_Bet> dataReceive)
		{
			// A chairNum of 0 means the player's own chair, so it is replaced with the SELF
			// entry's chair number before sending.
			if (chairNum == 0)
			{
				chairNum = ServerControl.Instance.selectedTable.userList[(int)PlayerSeat.SELF].chairNumber;
			}

			// The bet type goes out as the string that GetStringFromBettingType gives for the enum
			// value.
			Req_Bet betReq = new Req_Bet
			{
				clientStatus = Req_Bet.ReqCode,
				requestCode = this.WsRequestCode,
				requestDate = Helper.NowDate(),
				securedUserId = masterManager.SID,
				tableId = ServerControl.Instance.selectedTable.tableID,
				chairNumber = chairNum,
				betType = betting.GetStringFromBettingType(),
				betChip = chips
			};

			this.Send(betReq.WriteToJson(), betReq.requestCode, (json) =>
			{
				Res_Bet receive = new Res_Bet();
				receive.ReadFromJson(json);
				if (receive.serverStatus == Res_Bet.ResCodeSuccess)
				{
					DCUtility.Log("Get GameBetCallback Success");
					// The caller gets the reply only on success; every other branch passes null.
					dataReceive(receive);
				}
				else if (receive.serverStatus == Res_Bet.ResCodeNoPlayer)
				{
					dataReceive(null);
					// No player: the error dialog that returns to the lobby is shown after the
					// caller gets null.
					ServerControl.Instance.ShowErrorMsgGoLobby(
							receive.serverStatus,
							receive.statusDesc,
							receive.message);
				}
				else if (receive.serverStatus == Res_Bet.ResCodeNotEnoughtMoney)
				{
					dataReceive(null);
					// Not enough money: only the error is shown, and the player stays at the
					// table.
					ServerControl.Instance.ShowErrorMsg(
							receive.serverStatus,
							receive.statusDesc,
							receive.message);
				}
				else
				{
					// Any other status shows the error before calling back, the reverse of the
					// order in the two branches above.
					ServerControl.Instance.ShowErrorMsg(
							receive.serverStatus,
							receive.statusDesc,
							receive.message);

					dataReceive(null);
				}
			});
		}

        /// <summary>
        /// 베팅 취소 요청 + isOut =true : user out시 send로 사용됨 
        /// </summary>
        public void RequestGameBetClear(bool isOut, System.Action<string> dataReceive)
        {
            // isOut picks the out client status in place of the normal clear status. serverStatus
            // is sent as an empty string.
            Req_BetClear betClear = new Req_BetClear
            {
                clientStatus = isOut ? Req_BetClear.ReqCodeOut : Req_BetClear.ReqCode,
                serverStatus = string.Empty,
                requestCode = this.WsRequestCode,
                requestDate = Helper.NowDate(),
                securedUserId = masterManager.SID,
                tableId = ServerControl.Instance.selectedTable.tableID,
                chairNumber = ServerControl.Instance.selectedTable.userList[(int)PlayerSeat.SELF].chairNumber
            };

            this.Send(betClear.WriteToJson(), betClear.requestCode, (json) =>
            {              
                // The raw reply JSON is handed back unparsed. The pushed GCS0000 clear that
                // updates chips is handled separately by GameBetClearCallback.
                dataReceive(json);
            });
        }

        /// <summary>
        /// 게임시작 준비 요청
        /// </summary>
        public void RequestGameReady()
        {
            // The ready request names the table and the player's own chair.
            Req_Ready ready = new Req_Ready
            {
                clientStatus = Req_Ready.ReqCode,
                requestCode = this.WsRequestCode,
                requestDate = Helper.NowDate(),
                securedUserId = masterManager.SID,
				tableId = ServerControl.Instance.selectedTable.tableID,
				chairNumber = ServerControl.Instance.selectedTable.userList[(int)PlayerSeat.SELF].chairNumber
            };
            // GameReadyCallback does nothing but log a success status.
            this.Send(ready.WriteToJson(), ready.requestCode, GameReadyCallback);
        }

        /// <summary>
        /// 게임시작 스탠드 업 요청
        /// </summary>
        public void RequestGameStand()
        {
            // Returns without sending when the player holds no place, the same guard as
            // RequestGameStart.
            if (ServerControl.Instance.selectedTable.GetPlayerPlace() == -1)
            {
                return;
            }

            Req_Stand stand = new Req_Stand
            {
                clientStatus = Req_Stand.ReqCode,
                requestCode = this.WsRequestCode,
                requestDate = Helper.NowDate(),
                securedUserId = masterManager.SID,
				tableId = ServerControl.Instance.selectedTable.tableID,
				chairNumber = ServerControl.Instance.selectedTable.userList[(int)PlayerSeat.SELF].chairNumber
            };
            DCUtility.Log("RequestGameStand send");
            // The reply goes to GameStandCallback, the handler that GNS0003 pushes for this player
            // also use.
            this.Send(stand.WriteToJson(), stand.requestCode, GameStandCallback);
        }

        /// <summary>
        /// 게임 채팅 요청
        /// </summary>
        public void RequestGameChat(string msg, System.Action<ChattingData> dataReceive)
        {
            // The chat request carries the table ID and the message text.
            Req_Chat chat = new Req_Chat
            {
                clientStatus = Req_Chat.ReqCode, 
                requestCode = this.WsRequestCode,
                requestDate = Helper.NowDate(),
                securedUserId = masterManager.SID,
                tableId = ServerControl.Instance.selectedTable.tableID,
                chatMessage = msg
            };
            DCUtility.Log("RequestGameChat send");
            this.Send(chat.WriteToJson(), chat.requestCode, (json) =>
            {
                Res_Chat receive = new Res_Chat();
                receive.ReadFromJson(json);
                if (receive.serverStatus == Res_Chat.ResCodeSuccess)
                {                
                    // On success the caller gets the chat as ChattingData and a CHAT notification
                    // is added. Chat from others arrives as SDS0000 in GameChatOtherCallback.
                    dataReceive(new ChattingData(Convert.ToString(receive.userId), receive.userName, receive.chatMessage));
                    ServerControl.Instance.AddNotification("CHAT", receive.userName + ": " + receive.chatMessage);
                }
                else
                {
                    // Any other status gives the caller null and adds no notification.
                    dataReceive(null);
                }
            });
        }

        /// <summary>
        /// 플레이어 상태 요청
        /// </summary>
        public void RequestPlayerStatus()
        {

            // Asks for the player's status using only the common fields, with no table ID.
            Req_PlayerStatus reqPlayer = new Req_PlayerStatus
            {
                clientStatus = Req_PlayerStatus.ReqCode,
                requestCode = this.WsRequestCode,
                requestDate = Helper.NowDate(),
                securedUserId = masterManager.SID
            };

            DCUtility.Log("RequestPlayerStatus send");
            // The reply is parsed and logged; nothing else is done with it.
            this.Send(reqPlayer.WriteToJson(), reqPlayer.requestCode, (json) =>
            {            
                Res_PlayerStatus receive = new Res_PlayerStatus();
                receive.ReadFromJson(json);
                DCUtility.Log("RequestPlayerStatus receive:" + receive.serverStatus);
            });
        }
        #endregion // =============================================================

        #region[Callback]

        #region[Socket Control]
        /// <summary>
        /// Logs the opening through the master manager's log before the base handler runs.
        /// </summary>
        protected override void OnWebSocketOpened(object sender, System.EventArgs e)
        {
            DCUtility.Log(this.masterManager.Log(this.GetType().Name + "\tConnection\tOpened"));
            base.OnWebSocketOpened(sender, e);
        }
        /// <summary>
        /// Pulls a close code out of the reason text and, for one code, sets the master manager's
        /// login flags before reporting the disconnect.
        /// </summary>
        protected override void OnUnexpectedClosed(string reason)
        {
            DCUtility.Log(this.masterManager.Log(this.GetType().Name + "\tConnection\tUnexpectedClosed, " + reason));

            int reasonIndex = 0, reasonLength = 0;
            string resultCode = string.Empty;
            // The code is taken from the text between "Code = " and the first comma; the +7 skips
            // the seven characters of "Code = ". For "Code = 4001, closed", the start is 0 + 7 =
            // 7, the comma is at 11, the length is 4, and the result is "4001".
            if (reason.IndexOf("Code = ") != -1 && reason.IndexOf(",") != -1)
            {
                reasonIndex = reason.IndexOf("Code = ") + 7;
                reasonLength = reason.IndexOf(",") - reasonIndex;
                resultCode = reason.Substring(reasonIndex, reasonLength);
            }

            // 4001 : 다른 기기로 로그인될 때
            if (!string.IsNullOrEmpty(resultCode) && 
                resultCode == "4001")
            {
                // Both flags are set before OnGameSocketDisconnected is called below.
                this.masterManager.IsDualLoginTried = true;
                this.masterManager.IsSocketLoginTried = false;
            }
            DCUtility.Log("code = " + resultCode);

            // The disconnect is reported on every unexpected close, whatever the code.
            this.masterManager.OnGameSocketDisconnected();

        }
        protected override void OnAnyMessageReceived()
        {

        }

        /// <summary>
        /// Handles server messages whose request code matches no pending request. True means the
        /// message was handled. False comes after a warning, for a status not listed or for
        /// anything but NIS0000 outside GameMain.
        /// </summary>
        protected override bool OnUnMatchingMessageReceived(string json, string serverStatus)
        {
            // NIS0000 is checked before the game state, so it is handled on any screen; its whole
            // JSON dictionary goes to ProgNotification.
            if (serverStatus == "NIS0000")
            {
                var dic = (Dictionary<string, object>)Json.Deserialize(json);
                ServerControl.Instance.ProgNotification(dic);
                return true;
            }

            // Every other status is handled only on the main game screen; elsewhere it falls
            // through to the warning.
            if (GameControl.Instance.GameState == GameState.GameMain)
            {
                switch (serverStatus)
                {
                    case "RECONNECT":
                        GameReconnectCallback(json);
                        return true;
                    case "MMS0002":
                        // MMS0002 is accepted with no action so that it does not reach the
                        // warning.
                        return true;
                    case "PSS0000":
                        GamePlayOKCallback(json);
                        return true;
                    case "GENERAL":
                        GameGeneralCallback(json);
                        return true;
                    case "GGS0000":
                        GameBetCompletCallback(json);
                        return true;

					case "GTS0001":
						// A pushed start uses the same handler as the reply to RequestGameStart.
						GameStartCallback(json);
						return true;

                    //프로그래시브 잭팟
                    case "GTS0011":
                        // The jackpot statuses map to levels 1 to 9. GTS0016 is not listed, so
                        // GTS0017 gives level 6 and GTS0020 gives level 9.
                        PlayGameLevelCallback(json, 1);
                        return true;
                    case "GTS0012":
                        PlayGameLevelCallback(json, 2);
                        return true;
                    case "GTS0013":
                        PlayGameLevelCallback(json, 3);
                        return true;
                    case "GTS0014":
                        PlayGameLevelCallback(json, 4);
                        return true;
                    case "GTS0015":
                        PlayGameLevelCallback(json, 5);
                        return true;
                    case "GTS0017":
                        PlayGameLevelCallback(json, 6);
                        return true;
                    case "GTS0018":
                        PlayGameLevelCallback(json, 7);
                        return true;
                    case "GTS0019":
                        PlayGameLevelCallback(json, 8);
                        return true;
                    case "GTS0020":
                        PlayGameLevelCallback(json, 9);
                        return true;
                    
					case "GGS0001":
						// A stand request is sent first, then the checks below run at once, before
						// any stand reply. If the player holds no place, the wait message closes
						// and the sit button shows. If nobody is seated, the time gauge closes
						// too.
						RequestGameStand();
						if (ServerControl.Instance.selectedTable.GetPlayerPlace() == -1)
                        {
                            GameObjectProvider.Instance.QuitObject("waitMsg");
                            GameTableControl gc = GameObjectProvider.Instance.GetObject("gameTable").GetComponent<GameTableControl>();
                            gc.ShowSitButton();
                        }
                        if (ServerControl.Instance.selectedTable.GetSitUserCount() == 0)
                        {
                            GameObjectProvider.Instance.QuitObject("timeGauge");
                        }
                        return true;
                    case "GNS0003":
                        var dns = (Dictionary<string, object>)Json.Deserialize(json);
                        // The pushed userId decides the handler. The player's own stand goes to
                        // GameStandCallback for the chip and seat update, and anyone else's goes
                        // to GameStandOtherCallback.
                        string uID = Convert.ToString(dns["userId"]);

                        if (uID == ServerControl.Instance.playerInfo.userID)
                        {
                            GameStandCallback(json);
                        }
                        else
                        {
                            GameStandOtherCallback(json);
                        }
                        return true;

					case "GSS0000":
						GameSitOtherCallback(json);
						return true;
						
                    case "GBS0000":
                        GameBetCallback(json);
                        return true;                                            
                    case "GNS0000":
                        // GNS0000 always goes to the handler for other players, without the user
                        // ID check used for GNS0003.
                        GameStandOtherCallback(json);
                        return true;
                    case "SDS0000":
                        GameChatOtherCallback(json);
                        return true;
                    case "GES1000":
                        GameEmoticonOtherCallback(json);
                        return true;
                    case "GOS0000":
                        GameOutOtherCallback(json);
                        return true;
                    case "GTS0000":
                        // GTS0000 sets the progress to Shuffle directly, without parsing the
                        // message.
                        ServerControl.Instance.SetGameState(GameProgressType.Shuffle);
                        return true;    
                    case "GTS0021":
                        // This calls ServerControl's RequestGameStart, not the method of the same
                        // name in this class.
                        ServerControl.Instance.RequestGameStart();                        
                        return true;

                    case "GCS0000":
                        // This push carries the chip update for a cleared bet;
                        // RequestGameBetClear's own reply only returns raw JSON.
                        GameBetClearCallback(json);
                        return true;
                    //플레이어 못찾을 때
                    case "GRS0004":
                        ExceptionNotFoundUser(json);
                        return true;
                    //서버 요청 Stand Callback
                    case "GNS0002":
                        StandNoRequest(json);
                        return true;
                }
            }

            DCUtility.LogWarning("Non Matching Message Founded! - " + serverStatus + "  [json]=>" + json);
            return false;
        }

        #endregion
        /// <summary> 방생성 겨과 </summary>
        private void CreateRoomCallback(string json)
        {
            // Only success is passed on to the master manager; the other three outcomes are only
            // logged.
            DCUtility.Log("GameSocketAgent.CreateRoomCallback()");
            Res_CreateRoom response = new Res_CreateRoom();
            response.ReadFromJson(json);
            if (response.serverStatus == Res_CreateRoom.ResCodeSuccess)
            {
                masterManager.OnCreateRoomSuccess(response);
            }
            else if (response.serverStatus == Res_CreateRoom.ResCodeNotEnoughtMoney)
            {
                DCUtility.Log(this.masterManager.Log("Not Enought Money to Create Room"));
            }
            else if (response.serverStatus == Res_CreateRoom.ResCodeAlreadyPlaying)
            {
                DCUtility.Log(this.masterManager.Log("Already Playing.."));
            }
            else
            {
                DCUtility.Log(this.masterManager.Log("Unknown Error - " + response.serverStatus));
            }
        }

        /// <summary>
        /// Handles a pushed GSS0000 sit with the same table updates as RequestGameSit's success
        /// path, without the chip or round changes, and then raises OnSitSuccessEvent.
        /// </summary>
        private void GameSitOtherCallback(string json)
        {
            DCUtility.Log("Get GameSitOtherCallback Success");
            Res_Sit receive = new Res_Sit();
            receive.ReadFromJson(json);
            if (receive.serverStatus == Res_Sit.ResCodeSuccess)
            {
                ServerControl.Instance.SetChairSitUser(receive.gameUserDetails, false);
                ServerControl.Instance.SetChairSitUser(receive.gameObserverDetails, true);

                int sPlace = ServerControl.Instance.selectedTable.GetUserPlace(receive.userId.ToString());
                if (sPlace >= 0)
                {
                    ServerControl.Instance.resultData.InitTable(sPlace, receive.buyinChip);
                }

                OnSitSuccessEvent.DoAction(receive);
            }
        }
        private void GameStandOtherCallback(string json)
        {
            DCUtility.Log("Get GameStandOtherCallback Success");
            Res_Stand receive = new Res_Stand();
            receive.ReadFromJson(json);

            // Four statuses count as a stand. The chair is freed by number and subscribers get the
            // user ID as a string.
            if (receive.serverStatus == Res_Stand.ResCodeSuccess ||                 
                 receive.serverStatus == Res_Stand.ResCodeNoPlayer ||
                 receive.serverStatus == Res_Stand.ResCodeNoChip ||
                 receive.serverStatus == Res_Stand.ResCodeStandup)
            {               
                ServerControl.Instance.SetChairStandUser(receive.chairNumber);
                OnStandSuccessEvent.DoAction(receive.userId.ToString());

                // Once no seated users remain, the gauge and wait message close and the sit button
                // shows again.
                if (ServerControl.Instance.selectedTable.GetSitUserCount() == 0)
                {
                    GameObjectProvider.Instance.QuitObject("timeGauge");
                    GameObjectProvider.Instance.QuitObject("waitMsg");

                    GameTableControl gc = GameObjectProvider.Instance.GetObject("gameTable").GetComponent<GameTableControl>();
                    gc.ShowSitButton();
                }
            }
        }

        private void GameOutOtherCallback(string json)
        {
            DCUtility.Log("Get GameOutOtherCallback Success");
            Res_Out receive = new Res_Out();
            receive.ReadFromJson(json);

            if (receive.serverStatus == Res_Out.ResCodeSuccess || receive.serverStatus == Res_Out.ResCodeNoPlayer 
                || receive.serverStatus == Res_Out.ResCodeError || receive.serverStatus == Res_Out.ResCodeMaintenance)
            {
                // The leaving user is removed by ID before subscribers are told; other statuses
                // are ignored.
                ServerControl.Instance.SetIDGameOutUser(Convert.ToString(receive.userId));
                OnOutSuccessEvent.DoAction(receive);
            }
        }
        private void GameChatOtherCallback(string json)
        {
            Res_Chat receive = new Res_Chat();
            receive.ReadFromJson(json);
            if (receive.serverStatus == Res_Chat.ResCodeSuccess)
            {                
                // Chat from others is handed to ServerControl rather than to a caller's callback
                // and also added as a CHAT notification.
                ServerControl.Instance.ReceiveChattingData(new ChattingData(Convert.ToString(receive.userId), receive.userName, receive.chatMessage));
                ServerControl.Instance.AddNotification("CHAT", receive.userName + ": " + receive.chatMessage );
            }
            Debug.Log("____GameChatOtherCallback ");
        }
        private void GameEmoticonOtherCallback(string json)
        {
            Res_SendEmoticon receive = new Res_SendEmoticon();
            receive.ReadFromJson(json);
            if (receive.serverStatus == Res_SendEmoticon.ResCodeSuccess)
            {
                DCUtility.Log("Get GameEmoticonOtherCallback Success");
                GameTableControl gameTable = GameObjectProvider.Instance.GetObject("gameTable").GetComponent<GameTableControl>();
                // The emoticon is shown from sender to target using both IDs converted to strings.
                gameTable.ShowEmoticon(Convert.ToString(receive.sendEmoticonDetails.sendUserId), Convert.ToString(receive.sendEmoticonDetails.targetUserId), receive.sendEmoticonDetails.emoticonId);
                // Chips and gold change only when sender and target differ and the target is this
                // player; the reply carries the target's new balances.
                if (receive.sendEmoticonDetails.sendUserId != receive.sendEmoticonDetails.targetUserId)
                {
                    if (ServerControl.Instance.playerInfo.userID == receive.sendEmoticonDetails.targetUserId.ToString())
                    {
                        ServerControl.Instance.playerInfo.userChips = receive.sendEmoticonDetails.targetUserChip;
                        ServerControl.Instance.playerInfo.userGold = receive.sendEmoticonDetails.targetUserMoney;
                        ServerControl.Instance.PlayerChipsUpdate();
                    }
                }
            }
        }
        private void GameStartCallback(string json)
        {
            Res_Start receive = new Res_Start();
            receive.ReadFromJson(json);
            // Two statuses count as started; any other status sends null to subscribers so they
            // can tell that the start failed.
            if (receive.serverStatus == Res_Start.ResCodeSuccess || receive.serverStatus == Res_Start.ResCodeStartBetting)
            {
                DCUtility.Log("Get GameStartCallback Success");
                OnStartSuccessEvent.DoAction(receive);
            }
            else if (receive.serverStatus == Res_Start.ResCodeNoPlayer)
            {
                DCUtility.Log("Get GameStartCallback NoPlayer");
                // No player also returns to the lobby, after which subscribers still get null.
                ServerControl.Instance.ShowErrorMsgGoLobby(receive.serverStatus, receive.statusDesc, receive.message);
                OnStartSuccessEvent.DoAction(null);
            }
            else
            {
                DCUtility.Log("Get GameStartCallback Failed");
                OnStartSuccessEvent.DoAction(null);
            }
        }
        private void PlayGameLevelCallback(string json, int level)
        {
            Res_Start receive = new Res_Start();
            receive.ReadFromJson(json);
            // The chip balance is updated only when giftChip is above 0. The level event fires in
            // every case.
            if (receive.giftChip > 0)
            {
                ServerControl.Instance.playerInfo.userChips = receive.userChip;
                ServerControl.Instance.PlayerChipsUpdate();
            }
			
            OnPlayGameLevelEvent.DoAction(receive, level);
        }
        private void GameOutCallback(string json)
        {
            Res_Out receive = new Res_Out();
            receive.ReadFromJson(json);
            // On an accepted status the table state is cleared and the navigation steps back. Any
            // other status does nothing at all.
            if (receive.serverStatus == Res_Out.ResCodeSuccess || receive.serverStatus == Res_Out.ResCodeNoPlayer
                || receive.serverStatus == Res_Out.ResCodeError || receive.serverStatus == Res_Out.ResCodeMaintenance)
            {
                DCUtility.Log("Get GameOutCallback Success");
                ServerControl.Instance.InitSelectTable();
                ServerControl.Instance.AllStopAnimaion();
                GameControl.Instance.NaviBackState();
            }
        }
        private void GameBetCallback(string json)
        {            
            // Pushed bets are dropped unless shared progress is Betting, the value RequestGameJoin
            // stores from the join reply.
            if (ServerControl.Instance.socketToGameData.gameProgress != GameProgressType.Betting)
            {
                return;
            }
            
            Res_Bet receive = new Res_Bet();
            receive.ReadFromJson(json);
            if (receive.serverStatus == Res_Bet.ResCodeSuccess)
            {
                DCUtility.Log("Get GameBetCallback Success");
                OnBettingSuccessEvent.DoAction(receive);
            }
            else
            {
                // A bet push with a status other than success reaches subscribers as null.
                OnBettingSuccessEvent.DoAction(null);
            }
        }
        private void GameBetCompletCallback(string json)
        {
            DCUtility.Log("Get GameBetCompletCallback Success");
            Res_BetComplete receive = new Res_BetComplete();
            receive.ReadFromJson(json);
            // There is no status check; the parsed reply goes to subscribers as it is.
            OnBetCompletSuccessEvent.DoAction(receive);
        }

        private void GameBetClearCallback(string json)
        {
            Res_BetClear receive = new Res_BetClear();
            receive.ReadFromJson(json);
            if (receive.serverStatus == Res_BetClear.ResCodeSuccess)
            {
                DCUtility.Log("Get GameBetClearCallback Success");

                // The clearing user's chips are removed and the bet buttons refreshed before that
                // user's chip count is updated.
                ServerControl.Instance.bettingControl.ClearChips(receive.userId.ToString());
                ServerControl.Instance.bettingControl.UpdateBettingButton();

                int sPlace = ServerControl.Instance.selectedTable.GetUserPlace(receive.userId.ToString());
                if (sPlace >= 0)
                {
                    // Only a user with a place of 0 or more gets the reply's chip count stored and
                    // redrawn.
                    ServerControl.Instance.selectedTable.userList[sPlace].userChips = receive.userChip;                   
                    ServerControl.Instance.GameUserChipsUpdate(sPlace);
                }
            }
        }
        private void GameReadyCallback(string json)
        {
            Res_Ready receive = new Res_Ready();
            receive.ReadFromJson(json);
            // Only a success status is logged; nothing else follows from the reply.
            if (receive.serverStatus == Res_Ready.ResCodeSuccess)
            {
                DCUtility.Log("Get GameReadyCallback Success");
            }
        }
        private void GameStandCallback(string json)
        {
            DCUtility.Log("Get GameStandCallback");
            // The wait message closes before parsing, so it closes even when the status is not one
            // of the stand statuses.
            GameObjectProvider.Instance.QuitObject("waitMsg");
            Res_Stand receive = new Res_Stand();
            receive.ReadFromJson(json);

            if (receive.serverStatus == Res_Stand.ResCodeSuccess || receive.serverStatus == Res_Stand.ResCodeNoPlayer
                || receive.serverStatus == Res_Stand.ResCodeNoChip || receive.serverStatus == Res_Stand.ResCodeStandup)
            {
                DCUtility.Log("Get GameStandCallback Success");

                // The player's chips are set from the reply, and then the standing player and the
                // SELF row of the score history are redrawn.
                ServerControl.Instance.playerInfo.userChips = receive.userChip;
                ServerControl.Instance.PlayerChipsUpdate();

                GameTableControl gc = GameObjectProvider.Instance.GetObject("gameTable").GetComponent<GameTableControl>();
                gc.StandupPlayer();

                ScoreHistoryControl sc = GameObjectProvider.Instance.GetObject("scoreHistory").GetComponent<ScoreHistoryControl>();
                sc.userListTable.UpdateUserInfo((int)PlayerSeat.SELF);
                // NoChip still stands the player up and then also shows the error.
                if (receive.serverStatus == Res_Stand.ResCodeNoChip)
                {
                    ServerControl.Instance.ShowErrorMsg(receive.serverStatus, receive.statusDesc, receive.message);
                }
            }
        }
        // 서버
        private void StandNoRequest(string json)
        {
            // This push needs userId and chairNumber keys, and the player's own case also reads
            // serverStatus, statusDesc and message; a missing key throws when it is read.
            var dic = (Dictionary<string, object>)Json.Deserialize(json);
            string userId = dic["userId"].ToString();
            int chairNumber = Convert.ToInt32(dic["chairNumber"]);
            if (!string.Equals(userId, ServerControl.Instance.playerInfo.userID))
            {
                // Another user's stand is handled from the values already read, without parsing
                // the message again.
                GameStandOtherPlayer(userId, chairNumber);
                return;
            }

            Debug.Log("서버 요청없이 바로 일어서를 합니다. GameSocketManager. StarndNoRequest ");
            GameTableControl gc = GameObjectProvider.Instance.GetObject("gameTable").GetComponent<GameTableControl>();
            // The player's own server-initiated stand clears the seat locally and then returns to
            // the lobby with the server's message.
            gc.StandupPlayer();
            ServerControl.Instance.ShowErrorMsgGoLobby(dic["serverStatus"].ToString(), dic["statusDesc"].ToString(), dic["message"].ToString());
        }


        /// <summary>
        /// Does the same steps as GameStandOtherCallback's success branch, using the user ID and
        /// chair number passed in.
        /// </summary>
        private void GameStandOtherPlayer(string userId, int chairNumber)
        {
            Debug.Log("Get GameStandOtherCallback Success");
            ServerControl.Instance.SetChairStandUser(chairNumber);

            OnStandSuccessEvent.DoAction(userId);
            if (ServerControl.Instance.selectedTable.GetSitUserCount() == 0)
            {
                GameObjectProvider.Instance.QuitObject("timeGauge");
                GameObjectProvider.Instance.QuitObject("waitMsg");

                GameTableControl gc = GameObjectProvider.Instance.GetObject("gameTable").GetComponent<GameTableControl>();
                gc.ShowSitButton();
            }
        }

        /// <summary>
        /// 네트워크 복구 후 서버에 로그인하면 이 부분이 호출 됨.
        /// </summary>
        private void GameReconnectCallback(string json)
        {
            // Only logs the current game state.
            DCUtility.Log("Game Reconnect Callback-" + GameControl.Instance.GameState);
        }
        
        private void GamePlayOKCallback(string json)
        {
			// Only logs the current game state.
			DCUtility.Log("Game PlayOK Callback" + GameControl.Instance.GameState);
        }
        
        private void GameGeneralCallback(string json)
        {
            DCUtility.Log("Game General Callback" + GameControl.Instance.GameState);

            // Returns when the ServerControl instance is null, before anything on it is used.
            if (ServerControl.Instance == null)
            {
                return;
            }

			if (GameControl.Instance.GameState == GameState.GameMain)
			{
			    // The navigation steps back before the selected table is reset.
			    GameControl.Instance.NaviBackState();
				ServerControl.Instance.InitSelectTable();
			}
        }

        private void ExceptionNotFoundUser(string json)
        {
            var dic = (Dictionary<string, object>)Json.Deserialize(json);
            // The server's status, description and message are shown, and the dialog returns to
            // the lobby.
            ServerControl.Instance.ShowErrorMsgGoLobby(dic["serverStatus"].ToString(), dic["statusDesc"].ToString(), dic["message"].ToString());
        }
        #endregion
    }
}
