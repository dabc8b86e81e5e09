/*
 * Sends purchase, emoticon, table-unlock, score-note deletion, setting, level-up reward,
 * game-start and logout requests to the server, and turns baccarat round results into multi-row
 * scoreboard text and win and pair totals. Each request method returns early while
 * GameControl.Instance.isConnectServer is false. Otherwise most of them build a request stamped
 * with masterManager.RequestCode, masterManager.SID and Helper.NowDate(), post its JSON through
 * masterManager.httpManager.RequestHtml, and handle the reply in a lambda that parses it and
 * compares serverStatus with the success code. The handlers write shared class state, namely
 * purchaseKey, the player's chips and gold, and the emoticon lists, before or after calling the
 * caller's callback. The scoreboard code encodes each round as one letter, lays the letters out
 * into sizeY rows, trims them to sizeX columns and joins them with newlines, while the sort
 * helpers keep the chosen order in currentSortType and map it to a key string.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Baccarat.Manager;
using Baccarat.MessageSet;
using Baccarat.Support;

/// <summary>
/// 서버컨트롤
/// 연결, 입장, 응답 등등 우편이나 서버와 통신하는 모든 작업을 담당
/// </summary>
public partial class ServerControl : MonoBehaviour {

        /// <summary>
        /// Reports a store purchase. code is the item code, sign and original go out as signature
        /// and signedData, and a successful reply's chip and gold totals replace the player's.
        /// </summary>
        public void GetPurchaseItem(string code, string sign, string original, Action<bool> dataReceive)
        {
            // With no server connection the callback gets true at once, so the caller proceeds as
            // if the purchase went through while playerInfo and purchaseKey stay unchanged.
            if (GameControl.Instance.isConnectServer == false)
            {
                dataReceive(true);
                return;
            }

            // orderId is Time.time multiplied by 100000 and printed, so a call 12.5 seconds after
            // start sends "1250000". purchaseKey is the value kept from the previous purchase
            // reply.
            Req_PurchaseItem request = new Req_PurchaseItem
            {
                clientStatus = Req_PurchaseItem.ReqCode,
                requestCode = masterManager.RequestCode,
                securedUserId = masterManager.SID,
                requestDate = Helper.NowDate(),

                itemCode = code,
                orderId = (Time.time * 100000f).ToString(),
                signedData = original,
                signature = sign,
                clientPlatform = "ANDROID",
                purchaseKey = purchaseKey,
            };

            // RequestHtml returns before the reply arrives, and everything in the lambda runs
            // later, when the response text is handed back.
            masterManager.httpManager.RequestHtml(Req_PurchaseItem.TargetUrl, request.WriteToJson
            (), (response) =>
            {
                Res_PurchaseItem res = new Res_PurchaseItem();
                res.ReadFromJson(response);

                // purchaseKey is replaced from every reply, success or not, before the status is
                // checked. It is then sent by the next call to any of the three purchase methods,
                // so each purchase carries the key issued by the reply before it.
                purchaseKey = res.purchaseKey;

            if (res.serverStatus == Res_PurchaseItem.ResCodeSuccess)
                {
                    Debug.Log(masterManager.Log("GetGiftBoxInfo Success"));

                    // Chips and gold are overwritten with the server's totals, not added to, and
                    // RefreshAllDisplay runs before the callback fires.
                    playerInfo.userChips = res.userChip;
                    playerInfo.userGold = res.userGold;

                    RefreshAllDisplay();
                    dataReceive(true);
                }
                else
                {
                    Debug.Log("GetGiftBoxInfo Failed - " + res.serverStatus + ":" + res.statusDesc);

                    // message 사용을 위해 받아있는 스트링 전송
                    dataReceive(false);
                }

            // ShowErrorMsg is called after either branch, the successful one included, with the
            // reply's status, description and message.
            ShowErrorMsg(res.serverStatus, res.statusDesc, res.message);

            });
    }

    /// <summary>
    /// Same flow as GetPurchaseItem, except that orderId is the transactionIdentifier supplied by
    /// the caller instead of a time-derived number.
    /// </summary>
    public void GetIOSPurchaseItem(string code, string sign, string original, string transactionIdentifier, Action<bool> dataReceive)
    {
        if (GameControl.Instance.isConnectServer == false)
        {
            dataReceive(true);
            return;
        }

        Req_PurchaseItem request = new Req_PurchaseItem
        {
            clientStatus = Req_PurchaseItem.ReqCode,
            requestCode = masterManager.RequestCode,
            securedUserId = masterManager.SID,
            requestDate = Helper.NowDate(),

            itemCode = code,
            orderId = transactionIdentifier,
            signedData = original,
            signature = sign,
            clientPlatform = "ANDROID",
            purchaseKey = purchaseKey,
        };

        masterManager.httpManager.RequestHtml(Req_PurchaseItem.TargetUrl, request.WriteToJson(), (response) =>
        {
            Res_PurchaseItem res = new Res_PurchaseItem();
            res.ReadFromJson(response);

            // As in the other purchase handlers, the reply's purchaseKey replaces the stored one
            // whatever the status turns out to be.
            purchaseKey = res.purchaseKey;

            if (res.serverStatus == Res_PurchaseItem.ResCodeSuccess)
            {
                Debug.Log(masterManager.Log("GetGiftBoxInfo Success"));

                playerInfo.userChips = res.userChip;
                playerInfo.userGold = res.userGold;

                RefreshAllDisplay();
                dataReceive(true);
            }
            else
            {
                Debug.Log("GetGiftBoxInfo Failed - " + res.serverStatus + ":" + res.statusDesc);

                // message 사용을 위해 받아있는 스트링 전송
                dataReceive(false);
            }

            ShowErrorMsg(res.serverStatus, res.statusDesc, res.message);

        });
    }

    /// <summary>
    /// Same flow as GetPurchaseItem for a MOL payment. serial and pin travel in signedData and
    /// signature, and orderId is the text DCUtility.MolPayType returns for type.
    /// </summary>
    public void GetMOLPurchaseItem(string code, int type, string serial, string pin, Action<bool> dataReceive)
    {
        if (GameControl.Instance.isConnectServer == false)
        {
            dataReceive(true);
            return;
        }

        Req_PurchaseItem request = new Req_PurchaseItem
        {
            clientStatus = Req_PurchaseItem.ReqCode,
            requestCode = masterManager.RequestCode,
            securedUserId = masterManager.SID,
            requestDate = Helper.NowDate(),

            itemCode = code,
            orderId = DCUtility.MolPayType(type),
            signedData = serial,
            signature = pin,
            clientPlatform = "ANDROID",
            purchaseKey = purchaseKey,
        };

        masterManager.httpManager.RequestHtml(Req_PurchaseItem.TargetUrl, request.WriteToJson(), (response) =>
        {
            Res_PurchaseItem res = new Res_PurchaseItem();
            res.ReadFromJson(response);

            purchaseKey = res.purchaseKey;

            if (res.serverStatus == Res_PurchaseItem.ResCodeSuccess)
            {
                Debug.Log(masterManager.Log("GetGiftBoxInfo Success"));

                playerInfo.userChips = res.userChip;
                playerInfo.userGold = res.userGold;

                RefreshAllDisplay();
                dataReceive(true);
            }
            else
            {
                Debug.Log("GetGiftBoxInfo Failed - " + res.serverStatus + ":" + res.statusDesc);

                // message 사용을 위해 받아있는 스트링 전송
                dataReceive(false);
            }

            ShowErrorMsg(res.serverStatus, res.statusDesc, res.message);
        });
    }

    /// <summary>
    /// Fetches the emoticon catalog and rebuilds emoticonData and emoticonSetData from it. When
    /// offline, the callback gets true and both lists keep their current contents.
    /// </summary>
    public void GetEmoticonList(Action<bool> dataReceive)
    {
        if (GameControl.Instance.isConnectServer == false)
        {
            dataReceive(true);
            return;
        }

        Req_EmoticonList request = new Req_EmoticonList
        {
            clientStatus = Req_EmoticonList.ReqCode,
            requestCode = masterManager.RequestCode,
            securedUserId = masterManager.SID,
            requestDate = Helper.NowDate(),
        };

        masterManager.httpManager.RequestHtml(Req_EmoticonList.TargetUrl, request.WriteToJson(), (response) => {
            Res_EmoticonList res = new Res_EmoticonList();
            res.ReadFromJson(response);

            if (res.serverStatus == Res_EmoticonList.ResCodeSuccess)
            {
                Debug.Log(masterManager.Log("GetEmoticonList Success"));

                // Both lists are cleared only on success, so after a failed request they still
                // hold the last catalog received. Because every success starts from empty lists,
                // repeated calls cannot pile up duplicates.
                emoticonData.Clear();
                emoticonSetData.Clear();
                // One EmoticonData is added per emoticonDetails entry, in reply order. The link to
                // its set is kept only through emoticonSetID.
                foreach (var ed in res.emoticonDetails)
                {
                    EmoticonData info = new EmoticonData();
                    info.emoticonSetID = ed.emoticonSetId;
                    info.emoticonID = ed.emoticonId;
                    info.emoticonName = ed.emoticonName;
                    info.emoticonImg = ed.emoticonImage;
                    emoticonData.Add(info);
                }

                foreach (var esd in res.emoticonSetDetails)
                {
                    EmoticonSetData info = new EmoticonSetData();
                    info.emoticonSetID = esd.emoticonSetId;
                    info.emoticonName = esd.emoticonSetName;
                    info.setIcon = esd.emoticonSetIcon;
                    info.useTime = esd.useTime;
                    info.buyType = esd.buyType;
                    info.buyCost = esd.buyCost;
                    // cost is buyCost passed through an explicit int cast, while buyCost keeps the
                    // reply's value.
                    info.cost = (int)esd.buyCost;
                    info.isPurchased = false;
                    // Every set starts unpurchased with restrictGrade and restrictLevel at -1.
                    // Nothing in this handler fills the restrictions from the reply.
                    info.restrictGrade = -1;
                    info.restrictLevel = -1;

                    // lockType 0 marks the set as purchased, and any other value leaves
                    // isPurchased false.
                    switch (esd.lockType)
                    {
                        case 0:
                            info.isPurchased = true;
                            break;

                        default:
                            break;
                    }

                    emoticonSetData.Add(info);
                }

                // The callback fires only after both lists are fully rebuilt.
                dataReceive(true);
            }
            else
            {
                Debug.Log(("GetEmoticonList Failed - " + res.serverStatus + ":" + res.statusDesc));
                dataReceive(false);
            }

        });
    }

    /// <summary>
    /// targetID goes through Convert.ToInt64, which throws FormatException for non-numeric text and
    /// OverflowException beyond the long range, and returns 0 for null.
    /// </summary>
    public void SendEmoticon(string targetID, string emoticonID, Action<bool> dataReceive)
    {
        SendEmoticon(Convert.ToInt64(targetID), emoticonID, dataReceive);
    }

    /// <summary>
    /// Sends an emoticon to targetID at the currently selected table. When offline, the callback
    /// gets true without any request being made.
    /// </summary>
    public void SendEmoticon(long targetID, string emoticonID, Action<bool> dataReceive)
    {
        if (GameControl.Instance.isConnectServer == false)
        {
            dataReceive(true);
            return;
        }

        // tableId comes from selectedTable and sendUser from playerInfo.userID passed through
        // Convert.ToInt64, so both must be set before this is called.
        Req_SendEmoticon request = new Req_SendEmoticon
        {
            clientStatus = Req_SendEmoticon.ReqCode,
            requestCode = masterManager.RequestCode,
            securedUserId = masterManager.SID,
            requestDate = Helper.NowDate(),

            tableId = selectedTable.tableID,
            sendUser = Convert.ToInt64(playerInfo.userID),
            targetUser = targetID,
            emoticonId = emoticonID,
        };

        masterManager.httpManager.RequestHtml(Req_SendEmoticon.TargetUrl, request.WriteToJson(), (response) => {
            Res_SendEmoticon res = new Res_SendEmoticon();
            res.ReadFromJson(response);

            if (res.serverStatus == Res_SendEmoticon.ResCodeSuccess)
            {
                Debug.Log(masterManager.Log("SendEmoticon Success"));

                // The reply's chip total and userMoney replace playerInfo.userChips and userGold,
                // and PlayerChipsUpdate runs before the callback.
                playerInfo.userChips = res.sendEmoticonDetails.userChip;
                playerInfo.userGold = res.sendEmoticonDetails.userMoney;
                PlayerChipsUpdate();

                dataReceive(true);
            }
            else
            {
                Debug.Log(("SendEmoticon Failed - " + res.serverStatus + ":" + res.statusDesc));
                dataReceive(false);

                // Here ShowErrorMsg runs only on failure, after the callback.
                ShowErrorMsg(res.serverStatus, res.statusDesc, res.message);
            }
        });
    }

    /// <summary>
    /// Starts a game through masterManager only while connected. When offline it does nothing and
    /// reports nothing.
    /// </summary>
    public void RequestGameStart()
    {
        if (GameControl.Instance.isConnectServer == false)
            return;

        masterManager.RequestGameStart();
    }

    /// <summary>
    /// Hands the caller the whole parsed Res_UnlockInfo on success, and null when offline or when
    /// the server reports failure, so callers must null-check the argument.
    /// </summary>
    public void GetUnlockTableInfo(string id, Action<Res_UnlockInfo> dataReceive)
    {
        if (GameControl.Instance.isConnectServer == false)
        {
            dataReceive(null);
            return;
        }

        Req_UnlockInfo request = new Req_UnlockInfo
        {
            clientStatus = Req_UnlockInfo.ReqCode,
            requestCode = masterManager.RequestCode,
            securedUserId = masterManager.SID,
            requestDate = Helper.NowDate(),

            tableId = id,
        };

        masterManager.httpManager.RequestHtml(Req_UnlockInfo.TargetUrl, request.WriteToJson(), (response) => {
            Res_UnlockInfo res = new Res_UnlockInfo();
            res.ReadFromJson(response);

            if (res.serverStatus == Res_UnlockInfo.ResCodeSuccess)
            {
                Debug.Log(masterManager.Log("GetUnlockTableInfo Success"));

                dataReceive(res);
            }
            else
            {
                Debug.Log("GetUnlockTableInfo Failed - " + res.serverStatus + ":" + res.statusDesc);
                
                // The callback receives null before ShowErrorMsg runs.
                dataReceive(null);
                ShowErrorMsg(res.serverStatus, res.statusDesc, res.message);

            }
        });
    }

    /// <summary>
    /// Same Convert.ToInt64 rules as the SendEmoticon string overload: non-numeric text throws and
    /// null becomes 0.
    /// </summary>
    public void GetDeleteNote(string id, Action<bool> dataReceive)
    {
        GetDeleteNote(Convert.ToInt64(id), dataReceive);
    }

    /// <summary>
    /// Deletes the score note whose gameSetId is id. When offline the callback gets false, unlike
    /// the purchase and emoticon requests, which report true.
    /// </summary>
    public void GetDeleteNote(long id, Action<bool> dataReceive)
    {
        if (GameControl.Instance.isConnectServer == false)
        {
            dataReceive(false);
            return;
        }

        // This request type carries the session id in userId rather than securedUserId.
        Req_ScoreDelete request = new Req_ScoreDelete
        {
            clientStatus = Req_ScoreDelete.ReqCode,
            requestCode = masterManager.RequestCode,
            userId = masterManager.SID,
            requestDate = Helper.NowDate(),

            gameSetId = id,
        };

        masterManager.httpManager.RequestHtml(Req_ScoreDelete.TargetUrl, request.WriteToJson(), (response) => {
            Res_ScoreDelete res = new Res_ScoreDelete();
            res.ReadFromJson(response);

            if (res.serverStatus == Res_ScoreDelete.ResCodeSuccess)
            {
                Debug.Log(masterManager.Log("GetDeleteNote Success"));

                dataReceive(true);
            }
            else
            {
                Debug.Log("GetDeleteNote Failed - " + res.serverStatus + ":" + res.statusDesc);
                
                dataReceive(false);
                ShowErrorMsg(res.serverStatus, res.statusDesc, res.message);
            }
        });
    }

    /// <summary>
    /// Sends the sound flag and language with no callback, so the caller never learns the outcome;
    /// a failure only reaches ShowErrorMsg.
    /// </summary>
    public void SetSettingChange(int sound, string lang)
    {
        // Checking GameControl.Instance for null first lets this return quietly when no instance
        // exists, where the next check would otherwise throw NullReferenceException.
        if (GameControl.Instance == null)
            return;

        if (GameControl.Instance.isConnectServer == false)
        {
            return;
        }

        Req_SettingChange request = new Req_SettingChange
        {
            clientStatus = Req_SettingChange.ReqCode,
            requestCode = masterManager.RequestCode,
            userId = masterManager.SID,
            requestDate = Helper.NowDate(),

            isSoundOn = sound,
            language = lang,
        };

        masterManager.httpManager.RequestHtml(Req_SettingChange.TargetUrl, request.WriteToJson(), (response) => {
            Res_SettingChange res = new Res_SettingChange();
            res.ReadFromJson(response);

            if (res.serverStatus == Res_SettingChange.ResCodeSuccess)
            {
                Debug.Log(masterManager.Log("GetDeleteNote Success"));
            }
            else
            {
                Debug.Log("GetDeleteNote Failed - " + res.serverStatus + ":" + res.statusDesc);

                ShowErrorMsg(res.serverStatus, res.statusDesc, res.message);
            }
        });
    }

    /// <summary>
    /// Claims a level-up reward of the given type. When offline or on failure, the callback gets
    /// false.
    /// </summary>
    public void RequestLevelUpReward(int type, Action<bool> dataReceive)
    {
        if (GameControl.Instance.isConnectServer == false)
        {
            dataReceive(false);
            return;
        }

        Req_LevelUp request = new Req_LevelUp
        {
            clientStatus = Req_LevelUp.ReqCode,
            requestCode = masterManager.RequestCode,
            securedUserId = masterManager.SID,
            requestDate = Helper.NowDate(),

            rewardType = type,
        };

        masterManager.httpManager.RequestHtml(Req_LevelUp.TargetUrl, request.WriteToJson(), (response) => {
            Res_LevelUp res = new Res_LevelUp();
            res.ReadFromJson(response);

            if (res.serverStatus == Res_LevelUp.ResCodeSuccess)
            {
                Debug.Log(masterManager.Log("RequestLevelUpReward Success"));
                // The callback fires before the chip and gold totals are copied in and the display
                // is refreshed, so code inside it still reads the previous values.
                dataReceive(true);
                
                playerInfo.userChips = res.userChip;
                playerInfo.userGold = res.userGold;
                RefreshAllDisplay();
                PlayerChipsUpdate();
            }
            else
            {
                Debug.Log("RequestLevelUpReward Failed - " + res.serverStatus + ":" + res.statusDesc);

                dataReceive(false);
                ShowErrorMsg(res.serverStatus, res.statusDesc, res.message);
            }
        });
    }

    public void RequestLogout()
    {
        if (GameControl.Instance.isConnectServer == false)
            return;

        // The flag is cleared before masterManager.Logout runs. A repeated call therefore returns
        // at the check above, and the request methods here take their offline branches from then
        // on.
        GameControl.Instance.isConnectServer = false;
        masterManager.Logout();
    }

    #region Baccarat
    /****
     * scoreboard
     * sizeX : 표시가능한 최대 col
     * sizeY : 표시가능한 최대 row
     * type : 표시 종류
     * 0 : PB
     * 1 : Detail 이겨, 타이, 페어 등의 정보 포함
     * */

    public string GetNormalScoreboard(List<BaccaratScoreEntity> scoreData, int sizeX, int sizeY, int type)
    {
        // line is the index in row 0 of the column being filled. idx is the row that receives the
        // next same-side result. isOver is true only right after a new column has been opened.
        // Type 0 writes P or B per round; type 1 writes one detail letter per round, with ties
        // folded into the letter before them.
        int line = 0;
        int idx = 1;
        string m_StrBead = string.Empty;
        string comp;
        bool isOver = false;

        // A type other than 0 or 1 leaves the bead string empty, and the method returns an empty
        // string.
        switch (type)
        {
            case 0:
                for (int i = 0; i < scoreData.Count; i++)
                {
                    // GetStringSimpleScoreboard gives an empty string for a tie, so ties add
                    // nothing in type 0.
                    m_StrBead += GetStringSimpleScoreboard(scoreData[i].winner);
                }
                break;
            case 1:
                for (int i = 0; i < scoreData.Count; i++)
                {
                    comp = GetStringDetailScoreboard(scoreData[i].winner, scoreData[i].playerPair, scoreData[i].bankerPair);

                    // A tie never gets a cell of its own; instead it uppercases the last letter.
                    // For the rounds banker, player, tie, tie, banker, the string goes b, bp, bP,
                    // bP, bPb, because the second tie finds P, which ToUpper leaves as it is.
                    if (comp.Equals("t"))
                    {
                        /*
                           같을 경우엔 이전 데이터 직전값에 덮어 씌워준다.
                        */
                        if (i == 0)
                        {
                            // Only a first-round tie stores a lone t, and further leading ties
                            // keep it as t.
                            m_StrBead = "t";
                        }
                        else
                        {
                            string prev = m_StrBead.Substring(m_StrBead.Length - 1, 1);
                            m_StrBead = m_StrBead.Substring(0, m_StrBead.Length - 1);
                            if (prev.Equals("t"))
                            {
                                m_StrBead += "t";
                            }
                            else
                            {
                                m_StrBead += prev.ToUpper();
                            } 
                        }
                    }
                    else
                    {
                        if (i == 0)
                        {
                            m_StrBead = comp;
                        }
                        else
                        {
                            // A trailing t can only be that leading tie, so it is replaced by the
                            // new letter in uppercase: the rounds tie, player give P.
                            string str = m_StrBead.Substring(m_StrBead.Length - 1, 1);

                            if (str.Equals("t"))
                            {
                                m_StrBead = m_StrBead.Substring(0, m_StrBead.Length - 1);
                                m_StrBead += comp.ToUpper();
                            }
                            else
                            {
                                m_StrBead += comp;
                            }
                        }
                    }
                }
                break;
        }

        // Returning here keeps the Substring calls below off an empty string, for example when
        // type 0 receives only ties.
        if (m_StrBead.Length < 1)
            return m_StrBead;

        // Row 0 holds one letter per column, the head of each streak, and rows 1 to sizeY-1 hold
        // the rest of the streak, with _ as an empty cell. Row 1 is indexed directly, so sizeY is
        // expected to be at least 2.
        string[] resultStr = new string[sizeY];
        resultStr[0] = m_StrBead.Substring(0, 1);

        for (int i = 1; i < sizeY; i++)
        {
            resultStr[i] = string.Empty;
        }

        for (int i = 1; i < m_StrBead.Length; i++)
        {
            // GetBasicWord folds detail letters into p, b or t, so pair marks and case do not
            // split a streak. comp is the side of the current column's head.
            comp = GetBasicWord(resultStr[0].Substring(line, 1));

            // A new column opens when the side changes. It also opens when the round right after a
            // new column finds that row 1 already holds more than line cells because of an earlier
            // streak's overflow.
            if ((comp.Equals(GetBasicWord(m_StrBead.Substring(i, 1))) == false) || ((isOver == true) && (resultStr[1].Length > line)))
            {
                isOver = true;

                resultStr[0] += m_StrBead.Substring(i, 1);
                line++;
                idx = 1;

                // Each row shorter than the new column count gets _ cells. line grows by one per
                // new column, and every row was already brought up to the previous count, so at
                // most one cell is added per row here.
                for (int j = 1; j < sizeY; j++)
                {
                    if (resultStr[j].Length < line)
                    {
                        for (int k = 0; k < line - resultStr[j].Length; k++)
                        {
                            resultStr[j] += "_";
                        }
                    }
                }

            }
            else
            {
                // For the same side, the letter goes to the end of row idx. idx moves down only if
                // the next row has not yet reached this column; otherwise later letters keep
                // extending row idx to the right.
                isOver = false;
                if (idx < sizeY - 1)
                {
                    resultStr[idx] += m_StrBead.Substring(i, 1);

                    if (resultStr[idx + 1].Length <= line)
                        idx++;
                }
                else
                {
                    // At the last row the streak runs right along it. With sizeY 3, bbbbp gives
                    // the rows bp, b and bb: the third and fourth b both land in row 2, and p then
                    // opens column 1.
                    resultStr[sizeY - 1] += m_StrBead.Substring(i, 1);
                }
            }
        }

        int[] arLen = new int[sizeY];

        for (int i = 0; i < sizeY; i++)
        {
            arLen[i] = resultStr[i].Length;
        }

        // cutLen is how far the longest row exceeds sizeX. Every row loses that many leading
        // cells, and rows shorter than that become empty. In the example above with sizeX 1,
        // cutLen is 1 and the rows become p, empty and b.
        int cutLen = Mathf.Max(arLen) - sizeX;

        if (cutLen > 0)
        {
            for (int i = 0; i < sizeY; i++)
            {
                if (resultStr[i].Length < cutLen)
                {
                    resultStr[i] = string.Empty;
                }
                else
                {
                    resultStr[i] = resultStr[i].Substring(cutLen, resultStr[i].Length - cutLen);
                }
            }
        }

        m_StrBead = string.Empty;

        // Rows are joined with newline characters between them and none after the last, giving
        // exactly sizeY lines.
        for (int i = 0; i < sizeY; i++)
        {
            m_StrBead += resultStr[i];

            if (i < sizeY - 1)
                m_StrBead += '\n';
        }

        return m_StrBead;
    }

    /// <summary>
    /// Uses the same grid layout as GetNormalScoreboard, fed from comma-separated round codes. The
    /// first character of a code is 1 for player, - for banker and 0 for tie. Unlike the list
    /// version, ties keep cells of their own in type 1 and are stacked into the current column
    /// instead of opening one.
    /// </summary>
    public string GetScoreboard(string scoreData, int sizeX, int sizeY, int type)
    {
        // Null or empty input returns an empty string before any parsing.
        if (string.IsNullOrEmpty(scoreData))
            return string.Empty;

        int line = 0;
        int idx = 1;
        string m_StrBead = string.Empty;
        string comp;
        bool isOver = false;

        // Split keeps empty entries, and each entry needs at least one character, because
        // Substring(0, 1) below throws on an empty one.
        string[] scores = scoreData.Split(',');

        for (int i = 0; i < scores.Length; i++)
        {
            // Tie entries, which start with 0, are kept whole. Every other entry loses its final
            // character, so the pair letter decoded later is the one before it: -Bx becomes -B,
            // read as a banker win with a banker pair.
            if (scores[i].Substring(0, 1) == "0")
            {
                // skip
                continue;
            }

            scores[i] = scores[i].Substring(0, scores[i].Length - 1);
        }
        
        switch (type)
        {
            case 0:
                for (int i = 0; i < scores.Length; i++)
                {
                    // Type 0 maps 1 to P and - to B; ties and unrecognised codes add nothing.
                    m_StrBead += GetStringSimpleScoreboard(scores[i]);
                }
                break;
            case 1:
                for (int i = 0; i < scores.Length; i++)
                {
                    comp = GetStringDetailScoreboard(scores[i]);

                    // Every decoded letter is appended as is, ties included, so the bead string
                    // has one character per round that decodes to a letter. A tie with pairs
                    // arrives as w, u or v through the other branch.
                    if (comp.Equals("t"))
                    {
                        m_StrBead += "t";
                    }
                    else
                    {
                        if (i == 0)
                        {
                            m_StrBead = comp;
                        }
                        else
                        {
                            string str = m_StrBead.Substring(m_StrBead.Length - 1, 1);

                            m_StrBead += comp;
                        }
                    }
                }
                break;
        }

        if (m_StrBead.Length < 1)
            return m_StrBead;

        string[] resultStr = new string[sizeY];
        resultStr[0] = m_StrBead.Substring(0, 1);

        for (int i = 1; i < sizeY; i++)
        {
            resultStr[i] = string.Empty;
        }

        for (int i = 1; i < m_StrBead.Length; i++)
        {
            comp = GetBasicWord(resultStr[0].Substring(line, 1));

            // A tie can head only column 0, because later columns are opened only by non-tie
            // letters. In that case the rows below are scanned, and the last non-tie side found in
            // column 0 becomes comp.
            if (comp.Equals("t"))
            {
                for (int j = 1; j < sizeY; j++)
                {
                    if (!string.IsNullOrEmpty(resultStr[j]))
                    {
                        // GetBasicWord maps _ to t, so padding cells are passed over like ties.
                        string str = GetBasicWord(resultStr[j].Substring(line, 1));

                        if (!string.IsNullOrEmpty(str) && !str.Equals("t"))
                        {
                            comp = str;
                        }
                    }
                }
            }

            // When either the column side or the new round is a tie, no column change is tested,
            // and the letter drops into the current column below.
            if (comp.Equals("t") || GetBasicWord(m_StrBead.Substring(i, 1)).Equals("t"))
            {
                // skip
            }
            else
            {
                if (comp.Equals(GetBasicWord(m_StrBead.Substring(i, 1))) == false || (isOver == true) && (resultStr[1].Length > line))
                {
                    isOver = true;

                    resultStr[0] += m_StrBead.Substring(i, 1);
                    line++;
                    idx = 1;

                    for (int j = 1; j < sizeY; j++)
                    {
                        if (resultStr[j].Length < line)
                        {
                            for (int k = 0; k < line - resultStr[j].Length; k++)
                            {
                                resultStr[j] += "_";
                            }
                        }
                    }
                    // continue keeps the letter that opened the column from also being placed
                    // below it.
                    continue;
                }
            }

            // Placement matches GetNormalScoreboard: down the column while the next row is free,
            // then right along the row where it stopped.
            isOver = false;
            if (idx < sizeY - 1)
            {
                resultStr[idx] += m_StrBead.Substring(i, 1);

                if (resultStr[idx + 1].Length <= line)
                    idx++;
            }
            else
            {
                resultStr[sizeY - 1] += m_StrBead.Substring(i, 1);
            }
        }

        int[] arLen = new int[sizeY];

        for (int i = 0; i < sizeY; i++)
        {
            arLen[i] = resultStr[i].Length;
        }

        // Rows are trimmed from the left by the same cutLen rule, so the longest row ends up
        // exactly sizeX cells long.
        int cutLen = Mathf.Max(arLen) - sizeX;

        if (cutLen > 0)
        {
            for (int i = 0; i < sizeY; i++)
            {
                if (resultStr[i].Length < cutLen)
                {
                    resultStr[i] = string.Empty;
                }
                else
                {
                    resultStr[i] = resultStr[i].Substring(cutLen, resultStr[i].Length - cutLen);
                }
            }
        }

        m_StrBead = string.Empty;

        for (int i = 0; i < sizeY; i++)
        {
            m_StrBead += resultStr[i];

            if (i < sizeY - 1)
                m_StrBead += '\n';
        }

        return m_StrBead;
    }

    /// <summary>
    /// Player wins are p, r with a player pair, q with a banker pair and s with both. Banker wins
    /// are b, d, c and e in the same way. A tie is t whatever its pairs, and any other value gives
    /// an empty string.
    /// </summary>
    private string GetStringDetailScoreboard(BaccaratScoreType type, bool pPair, bool bPair)
    {
        string result = string.Empty;
        switch (type)
        {
            case BaccaratScoreType.PlayerWin:
                if (pPair && bPair)
                    result = "s";
                else if (bPair == true)
                    result = "q";
                else if (pPair == true)
                    result = "r";
                else
                    result = "p";
                break;
            case BaccaratScoreType.BankerWin:
                if (pPair && bPair)
                    result = "e";
                else if (bPair == true)
                    result = "c";
                else if (pPair == true)
                    result = "d";
                else
                    result = "b";
                break;
            case BaccaratScoreType.Tie:
                result = "t";
                break;
        }

        return result;
    }

    /// <summary>
    /// Pair letter J or D means both pairs, P means a player pair and B a banker pair. 1 and - give
    /// the player and banker letters, and 0 gives t, v, u or w in the same order, so ties keep
    /// their pair marks here. An empty code returns empty.
    /// </summary>
    private string GetStringDetailScoreboard(string type)
    {
        if (type.Length < 1)
            return string.Empty;

        string result = string.Empty;
        bool pPair = false, bPair = false;

        // For a one-character code, win and pair are the same character, so 1 alone is read as a
        // player win with no pair.
        string win = type.Substring(0, 1);
        string pair = type.Substring(type.Length - 1);

        switch (pair)
        {
            case "J":
            case "D":
                pPair = true;
                bPair = true;
                break;
            case "P":
                pPair = true;
                break;
            case "B":
                bPair = true;
                break;
        }

        // A first character other than 1, - or 0 leaves the result empty.
        switch (win)
        {
            case "1":
                if (pPair && bPair)
                    result = "s";
                else if (bPair == true)
                    result = "q";
                else if (pPair == true)
                    result = "r";
                else
                    result = "p";
                break;
            case "-":
                if (pPair && bPair)
                    result = "e";
                else if (bPair == true)
                    result = "c";
                else if (pPair == true)
                    result = "d";
                else
                    result = "b";
                break;
            case "0":
                if (pPair && bPair)
                    result = "w";
                else if (bPair == true)
                    result = "u";
                else if (pPair == true)
                    result = "v";
                else
                    result = "t";
                break;
        }

        return result;
    }

    /// <summary>
    /// Reduces a detail letter of either case to its side: p through s give p, b through e give b,
    /// and everything else, including t, w, u, v, _ and the empty string, gives t.
    /// </summary>
    private string GetBasicWord(string str)
    {
        string check = str.ToLower();

        switch (check)
        {
            case "p":
            case "q":
            case "r":
            case "s":
                return "p";
            case "b":
            case "c":
            case "d":
            case "e":
                return "b";
            default:
                return "t";
        }
    }

    /// <summary>
    /// Player and banker wins become P and B. Ties and any other value give an empty string, which
    /// removes the round from type-0 boards.
    /// </summary>
    private string GetStringSimpleScoreboard(BaccaratScoreType type)
    {
        string result = string.Empty;

        switch(type)
        {
            case BaccaratScoreType.PlayerWin:
                result = "P";
                break;
            case BaccaratScoreType.BankerWin:
                result = "B";
                break;
        }

        return result;
    }

    /// <summary>
    /// Only the first character matters: 1 gives P, - gives B, and anything else, 0 included, gives
    /// an empty string.
    /// </summary>
    private string GetStringSimpleScoreboard(string type)
    {
        if (type.Length < 1)
            return string.Empty;

        string result = string.Empty;

        string win = type.Substring(0, 1);

        switch (win)
        {
            case "1":
                result = "P";
                break;
            case "-":
                result = "B";
                break;
        }

        return result;
    }

    /// <summary>
    /// Resets all six counters to zero, then counts rounds, wins and pairs from the same
    /// comma-separated codes GetScoreboard reads, with the same trimming of non-tie entries.
    /// </summary>
    public void GetScoreRecord(string scoreData, ref int roundCount, ref int bankerWinCount, ref int playerWinCount, ref int tieCount, ref int bankPairCount, ref int playerPairCount)
    {
        roundCount = bankerWinCount = playerWinCount = tieCount = bankPairCount = playerPairCount = 0;

        if (string.IsNullOrEmpty(scoreData))
            return;

        string[] scores = scoreData.Split(',');

        // roundCount is the number of entries, taken before any entry is examined. For 1Px,0,-Jy
        // it is 3, with one win each for player, tie and banker, two player pairs and one banker
        // pair.
        roundCount = scores.Length;

        for (int i = 0; i < roundCount; i++)
        {
            // As in GetScoreboard, a tie entry keeps its last character while the others drop
            // theirs, and an empty entry makes Substring throw.
            if (scores[i].Substring(0, 1) == "0")
            {
                // skip
                continue;
            }

            scores[i] = scores[i].Substring(0, scores[i].Length - 1);
        }

        foreach(string data in scores)
        {
            // A one-character non-tie entry is empty after trimming and is skipped here, though
            // roundCount already includes it.
            if (string.IsNullOrEmpty(data))
                continue;

            string player, pair;

            player = data.Substring(0, 1);
            // Pair flags are counted independently of the winner, so a tie with a pair letter adds
            // to the pair totals too.
            pair = data.Substring(data.Length - 1);

            bool playerHavePair = false;
            bool bankHavePair = false;

            switch (player)
            {
                case "1": playerWinCount++; break;
                case "0": tieCount++; break;
                case "-": bankerWinCount++; break;
            }

            switch (pair)
            {
                case "J":
                case "D":
                    playerHavePair = true;
                    bankHavePair = true;
                    break;
                case "P":
                    playerHavePair = true;
                    break;
                case "B":
                    bankHavePair = true;
                    break;
            }

            if (bankHavePair)
                bankPairCount++;

            if (playerHavePair)
                playerPairCount++;
        }
    }

    /// <summary>
    /// Every list entry counts as a round, and each winner value increments its own counter.
    /// bankerPair and playerPair are counted independently of the winner, and a null list leaves
    /// all six counters at zero.
    /// </summary>
    public void GetScoreRecord(List<BaccaratScoreEntity> scoreData, ref int roundCount, ref int bankerWinCount, ref int playerWinCount, ref int tieCount, ref int bankPairCount, ref int playerPairCount)
    {
        roundCount = bankerWinCount = playerWinCount = tieCount = bankPairCount = playerPairCount = 0;

        if (scoreData == null)
            return;

        roundCount = scoreData.Count;

        foreach(var data in scoreData)
        {
            if (data.winner == BaccaratScoreType.BankerWin)
                bankerWinCount++;
            if (data.winner == BaccaratScoreType.PlayerWin)
                playerWinCount++;
            if (data.winner == BaccaratScoreType.Tie)
                tieCount++;

            if (data.bankerPair)
                bankPairCount++;

            if (data.playerPair)
                playerPairCount++;
        }
    }
    #endregion

    /// <summary>
    /// Maps item type numbers 1 to 5 to their item/ path strings; any other number gives an empty
    /// string.
    /// </summary>
    public string GetItemCodeToString(int code)
    {
        switch (code)
        {
            case 1: return "item/chips";
            case 2: return "item/gold";
            case 3: return "item/items";
            case 4: return "item/exp";
            case 5: return "item/vips";
            default: return string.Empty;
        }
    }

    /// <summary>
    /// Same mapping keyed on itemType, except that type 3 builds the path from the entry's own
    /// itemCode instead of the generic item/items.
    /// </summary>
    public string GetItemCodeToString(Res_ReceiveLuckyBox.ItemDetailInfo data)
    {
        switch (data.itemType)
        {
            case 1: return "item/chips";
            case 2: return "item/gold";
            case 3: return "item/" + data.itemCode;
            case 4: return "item/exp";
            case 5: return "item/vips";
            default: return string.Empty;
        }
    }
    #region GameMain Player & Banker
    /// <summary>
    /// An empty currentSortType makes the next GetReverseSortTypeToString call choose ascending,
    /// and ChangeSortType maps the empty value to Bet_ASC.
    /// </summary>
    public void InitSortType()
    {
        currentSortType = string.Empty;
    }

    /// <summary>
    /// Toggles the order for the chosen category and returns its key. option is compared with the
    /// localized labels, so it must be the displayed text. An X_ASC state becomes X_DESC, and any
    /// other state, including another category or empty, becomes X_ASC. From empty, two betting
    /// picks give Bet_ASC and then Bet_DESC. An option that matches no label keeps the current
    /// value.
    /// </summary>
    private string GetReverseSortTypeToString(string option)
    {
        string betting = Localization.Get("1000046"); // betting
        string grade = Localization.Get("1000047"); // grade
        string user = Localization.Get("1000048"); // user

        if (option.Equals(betting))
        {
            if (currentSortType.Equals("BETTING_ASC"))
                currentSortType = "BETTING_DESC";
            else
                currentSortType = "BETTING_ASC";
        }

        if(option.Equals(grade))
        {
            if (currentSortType.Equals("GRADE_ASC"))
                currentSortType = "GRADE_DESC";
            else
                currentSortType = "GRADE_ASC";
        }

        if(option.Equals(user))
        {
            if (currentSortType.Equals("USER_ASC"))
                currentSortType = "USER_DESC";
            else
                currentSortType = "USER_ASC";
        }

        return ChangeSortType(currentSortType);
    }

    /// <summary>
    /// Selects a category without toggling. X_ASC stays X_ASC, and any other state becomes X_DESC,
    /// so a fresh grade pick returns UserGrade_DESC and repeating it keeps that result.
    /// </summary>
    private string GetSortTypeToString(string option)
    {
        string betting = Localization.Get("1000046"); // betting
        string grade = Localization.Get("1000047"); // grade
        string user = Localization.Get("1000048"); // user

        if (option.Equals(betting))
        {
            if (!currentSortType.Equals("BETTING_ASC"))
                currentSortType = "BETTING_DESC";
            else
                currentSortType = "BETTING_ASC";
        }

        if (option.Equals(grade))
        {
            if (!currentSortType.Equals("GRADE_ASC"))
                currentSortType = "GRADE_DESC";
            else
                currentSortType = "GRADE_ASC";
        }

        if (option.Equals(user))
        {
            if (!currentSortType.Equals("USER_ASC"))
                currentSortType = "USER_DESC";
            else
                currentSortType = "USER_ASC";
        }

        return ChangeSortType(currentSortType);
    }

    /// <summary>
    /// Maps the stored state to the key string it returns. The bare category names map like their
    /// _ASC forms, and anything unmatched, including an empty value, falls back to Bet_ASC.
    /// </summary>
    private string ChangeSortType(string str)
    {
        Debug.Log("ChangeSortType : " + str);

        switch (str)
        {
            case "BETTING":
            case "BETTING_ASC":
                return "Bet_ASC";
            case "GRADE":
            case "GRADE_ASC":
                return "UserGrade_ASC";
            case "USER":
            case "USER_ASC":
                return "PlayerCount_ASC";

            case "BETTING_DESC":
                return "Bet_DESC";
            case "GRADE_DESC":
                return "UserGrade_DESC";
            case "USER_DESC":
                return "PlayerCount_DESC";
        }

        return "Bet_ASC";
    }
    #endregion
}
