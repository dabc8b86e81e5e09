/*
 * Fetches and caches scoreboard, shop item, lucky box, check, achievement and game item data for
 * the UI, and keeps the chat log. Most server-backed methods follow one pattern. When GameControl
 * reports a server connection, they fill a request object with masterManager.RequestCode, the SID
 * and the current date, and send its JSON through masterManager.httpManager.RequestHtml. Inside
 * the reply handler they parse the response and, on success, copy its fields into shared members
 * such as currentScoreboard, itemData, luckyboxItem, achievementData or gameItemData before
 * calling back. Offline, they pass back the cached member or null without contacting the server.
 * The lucky box exchange calls read luckyRewardCount and luckyBoxKey, which are set by the lucky
 * box info call and replaced after each successful exchange.
 */
using UnityEngine;
using System.Collections.Generic;

using Baccarat.Support;
using M = Baccarat.MessageSet;

public partial class ServerControl : MonoBehaviour {

	//============================================================

	/// <summary>
	/// 점수표 데이터 가져오기
	/// </summary>
	/// <param name="dataReceive">Data receive.</param>
	public void GetScoreboardInfo ( System.Action<ScoreboardData> dataReceive ) {
		// A type of 0 selects the live board in slot 0. Any other value is routed to slot 1, the
		// history board, and that path does not go to the server.
		if ( selectedTable.currnetScoreType == 0 ) {
			GetCurrentScoreboardInfo(dataReceive);
		}
		else {
			GetOldScoreboardBuyInfo (dataReceive);	// 배팅중 상세정보 가져오기
		}
	}

	/// <summary>
	/// 현재게임 점수표 가져오기
	/// </summary>
	/// <param name="dataReceive">Data receive.</param>
	public void GetCurrentScoreboardInfo ( System.Action<ScoreboardData> dataReceive ) {
		// Forcing the type back to 0 keeps later GetScoreboardInfo calls on the live board after a
		// history view has set it to 1.
		selectedTable.currnetScoreType = 0;

        // Only the pattern string is refreshed from the selected table on each call, so the
        // callback sees the latest results. The other fields of slot 0 keep whatever they held
        // before.
        currentScoreboard[selectedTable.currnetScoreType].scoreboardString = selectedTable.scoreboardString;
		dataReceive (currentScoreboard[ selectedTable.currnetScoreType ]);
	}

	/// <summary>
	/// 이전게임 점수표 가져오기
	/// </summary>
	/// <param name="dataReceive">Data receive.</param>
	public void GetOldScoreboardBuyInfo ( System.Action<ScoreboardData> dataReceive ) {
		// Returns slot 1 exactly as GetOldScoreboardInfo last left it, without a request. If that
		// call has not succeeded yet, slot 1 still holds unloaded data with isRead false.
		selectedTable.currnetScoreType = 1;
        dataReceive (currentScoreboard[ 1 ]);
	}

	/// <summary>
	/// Loads the history board into slot 1 at most once per successful read. The isRead flag acts
	/// as the cache key, and nothing in this file clears it.
	/// </summary>
	public void GetOldScoreboardInfo ( System.Action<ScoreboardData> dataReceive ) {
		// set.
		selectedTable.currnetScoreType = 1;

		if ( GameControl.Instance.isConnectServer ) {
			// A board already loaded is returned straight away, so repeated history views cost no
			// request.
			if ( currentScoreboard[ 1 ].isRead ) {
				dataReceive ( currentScoreboard[ 1 ] );
				return;
			}

			M.Req_OldScore data_ = new M.Req_OldScore ();
			data_.clientStatus = M.Req_OldScore.ReqCode;
			data_.requestCode = masterManager.RequestCode;
			data_.userId = masterManager.SID;
			data_.requestDate = Helper.NowDate();
			data_.tableId = selectedTable.tableID;
			data_.itemCode = "I_1000000";

			// The handler runs when RequestHtml delivers the reply, so dataReceive is invoked from
			// inside it rather than before this method returns.
			masterManager.httpManager.RequestHtml( M.Req_OldScore.TargetUrl, data_.WriteToJson(), ( string response ) => {
				M.Res_OldScore response_ = new M.Res_OldScore ();
				response_.ReadFromJson ( response );

				if ( response_.serverStatus == M.Res_OldScore.ResCodeSuccess ) {
					Debug.Log ( masterManager.Log ( "OldScoreboard Success_" + selectedTable.currnetScoreType ) );

					// tableId fills both tableID and tableName, and scoreboardName is set to the
					// fixed label "HISTORY" rather than taken from the reply.
					currentScoreboard[ 1 ].scoreboardString = response_.scorePattern;
					currentScoreboard[ 1 ].tableID = response_.tableId;
					currentScoreboard[ 1 ].scoreboardName = "HISTORY";
					currentScoreboard[ 1 ].roomName = response_.roomId;
					currentScoreboard[ 1 ].tableName = response_.tableId;
					currentScoreboard[ 1 ].dateText = response_.createDate;
					// gameSetId arrives as a non-string value and is converted with ToString so
					// that it can be shown as gameName.
					currentScoreboard[ 1 ].gameName = response_.gameSetId.ToString();

					currentScoreboard[ 1 ].tieCount = response_.scoreDetails.tieCount;
					currentScoreboard[ 1 ].playerCount = response_.scoreDetails.playerCount;
					currentScoreboard[ 1 ].bankerCount = response_.scoreDetails.bankerCount;
					currentScoreboard[ 1 ].pPairCount = response_.scoreDetails.pPairCount;
					currentScoreboard[ 1 ].bPairCount = response_.scoreDetails.bPairCount;

					// The flag is set only after every field is copied, and only on success. A
					// failed reply leaves it false, so the next call asks the server again.
					currentScoreboard[ 1 ].isRead = true;

					dataReceive ( currentScoreboard[ 1 ] );
				} else {
					Debug.Log ( "OldScoreboard Failed - " + response_.serverStatus + ":" + response_.statusDesc );
					ShowErrorMsg ( response_.serverStatus, response_.statusDesc, response_.message );

					// On a failed reply the callback gets null and slot 1 is left untouched, so an
					// older successful read is not lost but is also not returned.
					dataReceive ( null );
				}
			}, true );
		} else {
			dataReceive ( null );
		}
	}

	/// <summary>
	/// 점수표 리스트 불러오기
	/// </summary>
	/// <param name="dataReceive">Data receive.</param>
	public void GetLoadScoreboardInfo ( System.Action<UserScoreboardData> dataReceive ) {
		// In every branch, including failure and offline, the callback receives the same shared
		// userScoreboardData object. A failure hands back an empty standardData list, never null.
		if ( GameControl.Instance.isConnectServer ) {
			M.Req_ScoreList data_ = new M.Req_ScoreList ();
			
			// 공통 부분
			data_.clientStatus = M.Req_ScoreList.ReqCode;
			data_.requestCode = masterManager.RequestCode;
			data_.securedUserId = masterManager.SID;
			data_.requestDate = Helper.NowDate();

			masterManager.httpManager.RequestHtml ( M.Req_ScoreList.TargetUrl, data_.WriteToJson(), ( string response ) => {
				M.Res_ScoreList response_ = new M.Res_ScoreList ();
				response_.ReadFromJson ( response );
			
				if ( response_.serverStatus == M.Res_ScoreList.ResCodeSuccess ) {
					Debug.Log ( masterManager.Log ( "LoadScoreboard Success" + response_.historyNoteSize ) );
					// additionActive is true only when historyNoteSize is exactly 6. For example,
					// 5 or 7 both give false.
					userScoreboardData.additionActive = response_.historyNoteSize == 6 ? true : false;
					Debug.Log ( userScoreboardData.additionActive );
					// The list is cleared before it is refilled, so repeated loads replace the
					// entries instead of appending duplicates.
					userScoreboardData.standardData.Clear();

					foreach ( M.Res_ScoreList.ScoreDetailInfo info in response_.scoreDetails ) {
						ScoreboardData data = new ScoreboardData();
						data.tableID = info.tableId;
						// tableId serves as both the ID and the display name. tableName and
						// gameName below are fixed literals for every entry, not reply data.
						data.scoreboardName = info.tableId;
						data.roomName = info.roomId;;
						data.tableName = "001(100/1000)";
						data.dateText = info.createDate;
						data.gameName = "01";		// 어떤 게임인지는 알수 없음
						data.gameSetId = info.gameSetId;
						data.scoreboardString = info.pattern;
						userScoreboardData.standardData.Add( data );
					}

					dataReceive ( userScoreboardData );
				}
				else {
					Debug.Log ( "LoadScoreboard Failed - " + response_.serverStatus + ":" + response_.statusDesc );

					ShowErrorMsg (response_.serverStatus, response_.statusDesc, response_.message );

					userScoreboardData.standardData.Clear();
					dataReceive ( userScoreboardData );
				}
			}, true );
		} else {
			// Offline, the list from the last successful load is returned. It is empty if nothing
			// has been loaded yet.
			dataReceive ( userScoreboardData );
		}
    }

	/// <summary>
	/// 아이템 가져오기
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="flag">Flag.</param>
	/// <param name="dataReceive">Data receive.</param>
	public void GetItemData( int type, int flag, System.Action<ItemData[]> dataReceive ) {
		// type selects the icon and path naming below (1 for chips, 2 for gold) and is also sent
		// to the server. flag is only passed through in the request.
		if ( GameControl.Instance.isConnectServer ) {
			M.Req_PurchaseItemList data_ = new M.Req_PurchaseItemList ();

			// 공통 부분
			data_.clientStatus = M.Req_PurchaseItemList.ReqCode;
			data_.requestCode = masterManager.RequestCode;
			data_.securedUserId = masterManager.SID;
			data_.requestDate = Helper.NowDate();

			data_.itemType = type;
			data_.itemFlag = flag;

			masterManager.httpManager.RequestHtml ( M.Req_PurchaseItemList.TargetUrl, data_.WriteToJson(), ( string response ) => {
				M.Res_PurchaseItemList response_ = new M.Res_PurchaseItemList ();
				response_.ReadFromJson ( response );
				
				if ( response_.serverStatus == M.Res_PurchaseItemList.ResCodeSuccess ) {
					Debug.Log ( masterManager.Log ( "GetItemData Success" ) );
					// purchaseKey is replaced on every successful list fetch with the key from
					// this reply.
					purchaseKey = response_.purchaseKey;
					// A new array sized to the reply's item count is built each time and then
					// replaces itemData as a whole.
					ItemData[] data = new ItemData[ response_.itemDetails.Count ];
					for ( int i = 0; i < response_.itemDetails.Count; i++ ) {
						data[i] = new ItemData();
						data[i].itemID = response_.itemDetails[i].itemCode;
						data[i].itemName = response_.itemDetails[i].itemName;
						// The cost is built from the discounted price. The discount rate is stored
						// separately, and the undiscounted price is not read here.
						data[i].itemCost = new DCCost(response_.itemDetails[i].discountItemPrice);
						data[i].discountRate = response_.itemDetails[i].discountRate;
						data[i].payMagntude = response_.itemDetails[i].purchaseCount;
						data[i].bonusRate = response_.itemDetails[i].bonusRate;
						data[i].totalPayMagntude = response_.itemDetails[i].totalPurchaseCount;
						data[i].AddPoint ( response_.itemDetails[i].addChip, response_.itemDetails[i].addGold, response_.itemDetails[i].addExperience, response_.itemDetails[i].addVIPPoint );
						// The three bonus strings are comma lists read in parallel, with the name
						// list deciding how many entries are made. For example, names "A,B",
						// descriptions "x,y" and counts "1,2" give two bonus items, (A,x,1) and
						// (B,y,2). An empty or null name string leaves addBonusItem unset.
						if ( !string.IsNullOrEmpty ( response_.itemDetails[i].addItemName ) ) {
							data[i].addBonusItem = new List<AddBonusItem>();
							string[] itemNames = response_.itemDetails[i].addItemName.Split ( ',' );
							string[] itemDescs = response_.itemDetails[i].addItemDesc.Split ( ',' );
							string[] itemCounts = response_.itemDetails[i].addItemCount.Split ( ',' );
							for ( int j = 0; j < itemNames.Length; j++ ) {
								data[i].addBonusItem.Add( new AddBonusItem (itemNames[j], itemDescs[j], System.Convert.ToInt32 ( itemCounts[j] ) ) );
							}
						}
						// Both flags are reset first. addEffect 1 marks the item new, 2 marks it
						// wow, and any other value leaves both false.
						data[i].isNew = false;
						data[i].isWow = false;
						if ( response_.itemDetails[i].addEffect == 1 ) {
							data[i].isNew = true;
						} else if ( response_.itemDetails[i].addEffect == 2 ) {
							data[i].isWow = true;
						}

						// Icon numbers are one-based and resource paths are zero-based, with the
						// index appended as is and no padding. For type 1 and i = 0 this gives
						// "buy_chips_001_icon" and "item/p_1100"; for i = 9 it gives
						// "buy_chips_0010_icon" and "item/p_1109". Types other than 1 or 2 leave
						// the icon, the path and payType unset.
						if ( type == 1 ) {
							data[i].itemIcon = "buy_chips_00" + ( i + 1 ) + "_icon";
							data[i].referencePath = "item/p_110" + i ;
							data[i].payType = ItemData.PayType.ChipsIncrease;
						} else if ( type == 2 ) {
							data[i].itemIcon = "buy_gold_00" + ( i + 1 ) + "_icon";
							data[i].referencePath = "item/p_210" + i ;
							data[i].payType = ItemData.PayType.GoldsIncrease;
						}
						data[i].slotIndex = i;
						// tabIndex records the requested type, so each item can be matched to the
						// shop tab it came from.
						data[i].tabIndex = type;
						data[i].windowIndex = ItemData.PaymentUIIndex.MainUI;
					}

					itemData = data;
					dataReceive ( itemData );
				}
				else {
					Debug.Log ( "LoadScoreboard Failed - " + response_.serverStatus + ":" + response_.statusDesc );
					
					ShowErrorMsg (response_.serverStatus, response_.statusDesc, response_.message );

					userScoreboardData.standardData.Clear();
					// On failure the previously cached itemData array is returned unchanged. It is
					// null if no list has been loaded yet.
					dataReceive ( itemData );
				}
			}, true );
		} else {
			// Offline, the cached array from the last successful fetch is returned, or null if
			// there was none.
			dataReceive ( itemData );
		}
	}

	/// <summary>
	/// 럭키 박스 아이템 리스트 불러오기
	/// </summary>
	/// <param name="dataReceive">Data receive.</param>
	public void GetLuckyBoxItem( System.Action<M.Res_LuckyBoxInfo> dataReceive ) {
		// Seeds luckyRewardCount and luckyBoxKey, which both exchange overloads send back. This
		// call therefore needs to succeed before either exchange is made.
		if ( GameControl.Instance.isConnectServer ) {
			M.Req_LuckyBoxInfo data_ = new M.Req_LuckyBoxInfo ();
			
			// 공통 부분
			data_.clientStatus = M.Req_LuckyBoxInfo.ReqCode;
			data_.requestCode = masterManager.RequestCode;
			data_.userId = masterManager.SID;
			data_.requestDate = Helper.NowDate();

			masterManager.httpManager.RequestHtml ( M.Req_LuckyBoxInfo.TargetUrl, data_.WriteToJson(), ( string response ) => {
				M.Res_LuckyBoxInfo response_ = new M.Res_LuckyBoxInfo ();
				response_.ReadFromJson ( response );
				
				if ( response_.serverStatus == M.Res_LuckyBoxInfo.ResCodeSuccess ) {

					Debug.Log ( masterManager.Log ( "LuckyBoxInfo Success" ) );
					luckyRewardCount = response_.rewardCount;
					playerInfo.userChips = response_.userChip;
					playerInfo.userGold = response_.userMoney;
					// The key is taken from the reply's message field and is sent as uniqueId by
					// the next exchange request.
					luckyBoxKey = response_.message;
					// The display is refreshed after chips and gold are overwritten with the
					// server's values, so the UI shows the new balances before the callback runs.
					RefreshAllDisplay ();

					dataReceive ( response_ );
				}
				else {
					Debug.Log ( "LuckyBoxInfoFailed - " + response_.serverStatus + ":" + response_.statusDesc );
					
					ShowErrorMsg (response_.serverStatus, response_.statusDesc, response_.message );

					dataReceive ( null );
				}
			}, true );
		} else {
			dataReceive ( null );
		}
	}

	/// <summary>
	/// 럭키 박스 아이템으로 교체하기 (1차)
	/// </summary>
	public void GetLuckyBoxItem (System.Action<ItemData[], int >dataReceive, int selectNum ) {
		// Sends the exchange request, then rearranges the three displayed boxes so that the won
		// item appears in the slot the player picked. For example, with selectNum = 0 and the
		// winning itemId at index 2, slot 0 ends up showing the prize and slot 2 shows what the
		// server listed at index 0.
		if ( GameControl.Instance.isConnectServer ) {
			M.Req_ReceiveLuckyBox data_ = new M.Req_ReceiveLuckyBox ();
			
			// 공통 부분
			data_.clientStatus = M.Req_ReceiveLuckyBox.ReqCode;
			data_.requestCode = masterManager.RequestCode;
			data_.userId = masterManager.SID;
			data_.requestDate = Helper.NowDate();

			data_.rewardCount = luckyRewardCount;
			data_.uniqueId = luckyBoxKey;

			masterManager.httpManager.RequestHtml ( M.Req_ReceiveLuckyBox.TargetUrl, data_.WriteToJson(), ( string response ) => {
				M.Res_ReceiveLuckyBox response_ = new M.Res_ReceiveLuckyBox ();
				response_.ReadFromJson ( response );
				
				if ( response_.serverStatus == M.Res_ReceiveLuckyBox.ResCodeSuccess ) {
					Debug.Log ( masterManager.Log ( "LuckyBoxItem Success" ) );
					luckyRewardCount = response_.rewardCount;

					// 리스트에 당첨된 숫자 찾아서 나온 아이템과 선택한 아이템 교체시키기
					int targetNum = -1;
					// The loop count is fixed at three, so both the reply's itemDetails and
					// luckyboxItem must hold at least three entries.
					for ( int i = 0; i < 3; i ++ ) {
						luckyboxItem[i].itemName = response_.itemDetails[i].itemName;
						luckyboxItem[i].referencePath = GetItemCodeToString( response_.itemDetails[i].itemType );

						// The winner is the entry whose itemId equals itemNumber. If several
						// match, the last one wins.
						if ( response_.itemDetails[i].itemId == response_.itemNumber ) {
							targetNum = i;
						}
					}

					// Only the name and the resource path are swapped; every other field of the
					// two slots stays in place. When targetNum equals selectNum, the swap leaves
					// both unchanged.
					string changeName = luckyboxItem[targetNum].itemName;
					string changeRef = luckyboxItem[targetNum].referencePath;
					luckyboxItem[targetNum].itemName = luckyboxItem[selectNum].itemName;
					luckyboxItem[targetNum].referencePath = luckyboxItem[selectNum].referencePath;
					luckyboxItem[selectNum].itemName = changeName;
					luckyboxItem[selectNum].referencePath = changeRef;

					// The key from this reply replaces the old one, so the next exchange sends the
					// new uniqueId.
					luckyBoxKey = response_.uniqueId;

					dataReceive ( luckyboxItem, selectNum );
				}
				else {
					Debug.Log ( "LuckyBoxItem Failed - " + response_.serverStatus + ":" + response_.statusDesc );
					
					ShowErrorMsg (response_.serverStatus, response_.statusDesc, response_.message );
					// On failure the boxes are returned unchanged along with the caller's
					// selection, and the key and count keep their old values.
					dataReceive ( luckyboxItem, selectNum );
				}
			}, true );
		} else {
			dataReceive ( luckyboxItem, selectNum );
		}
	}

	/// <summary>
	/// 럭키 박스 아이템으로 교체하기 (2차)
	/// </summary>
	public void GetLuckyBoxItem (System.Action<M.Res_ReceiveLuckyBox> dataReceive ) {
		// Uses the same request as the first-pass overload, but on success it updates chips and
		// gold, refreshes the display, and passes the raw reply instead of rearranging
		// luckyboxItem.
		if ( GameControl.Instance.isConnectServer ) {
			M.Req_ReceiveLuckyBox data_ = new M.Req_ReceiveLuckyBox ();
			
			// 공통 부분
			data_.clientStatus = M.Req_ReceiveLuckyBox.ReqCode;
			data_.requestCode = masterManager.RequestCode;
			data_.userId = masterManager.SID;
			data_.requestDate = Helper.NowDate();

			data_.rewardCount = luckyRewardCount;
			data_.uniqueId = luckyBoxKey;

			masterManager.httpManager.RequestHtml ( M.Req_ReceiveLuckyBox.TargetUrl, data_.WriteToJson(), ( string response ) => {
				M.Res_ReceiveLuckyBox response_ = new M.Res_ReceiveLuckyBox ();
				response_.ReadFromJson ( response );
				
				if ( response_.serverStatus == M.Res_ReceiveLuckyBox.ResCodeSuccess ) {
					Debug.Log ( masterManager.Log ( "LuckyBoxItem Success" ) );
					luckyRewardCount = response_.rewardCount;

					playerInfo.userChips = response_.userChip;
					playerInfo.userGold = response_.userMoney;
					RefreshAllDisplay ();

					luckyBoxKey = response_.uniqueId;

					dataReceive ( response_ );
					// The lucky box counter is lowered only on success, and only after the
					// callback has run.
					BonusChipsControl bonusChip = GameObjectProvider.Instance.GetObject("bonusChips").GetComponent<BonusChipsControl>();
					bonusChip.DownLuckBoxCount();
				}
				else {
					Debug.Log ( "LuckyBoxItem Failed - " + response_.serverStatus + ":" + response_.statusDesc );
					
					ShowErrorMsg (response_.serverStatus, response_.statusDesc, response_.message );
					// On failure the callback receives null, and the key and count stay as they
					// were for a retry.
					dataReceive ( null );
				}
			}, true );
		} else {
			dataReceive ( null );
		}
	}

	/// <summary>
	/// 카드이미지 정보 입력하기
	/// </summary>
	/// <param name="dataReceive">Data receive.</param>
	public void GetCardData( System.Action<List<CardData>> dataReceive ) {
		// The cached list object itself is passed, so changes the caller makes to it also change
		// cardData.
		dataReceive ( cardData );
	}

	/// <summary>
	/// 채팅창 입력값 가져오기
	/// </summary>
	/// <param name="dataReceive">Data receive.</param>
	public void GetChattingData( System.Action<List<ChattingData>> dataReceive ) {
		// The live chat list is passed as is, so it reflects every line ReceiveChattingData has
		// added so far.
		dataReceive ( chattingDataList );
	}

	/// <summary>
	/// 채팅창 입력값 보내기
	/// </summary>
	/// <param name="chattingData">Chatting data.</param>
	/// <param name="chattingComplete">Chatting complete.</param>
	public void SendChattingData( ChattingData chattingData, System.Action<ChattingData> chattingComplete) {
		if ( GameControl.Instance.isConnectServer ) {
			// Online, only the message text goes to masterManager, which decides when
			// chattingComplete runs. Offline, the same object is echoed back at once.
			masterManager.RequestGameChat ( chattingData.message, chattingComplete );
		} else {
			chattingComplete ( chattingData );
		}
	}

	/// <summary>
	/// 채팅창 입력값 받기
	/// </summary>
	/// <param name="chattingData">Chatting data.</param>
	public void ReceiveChattingData( ChattingData chattingData ) {
		chattingDataList.Add ( chattingData );

		// The list is trimmed from the front, so the oldest lines go first. For example, with
		// chattingMaxLine 30 and 32 lines, two RemoveAt(0) calls leave the newest 30.
		if ( chattingDataList.Count > chattingMaxLine ) {
			int count = chattingDataList.Count - chattingMaxLine;
			for ( int i = 0; i < count; i++ ) {
				chattingDataList.RemoveAt ( 0 );
			}
		}

		// The chatting object is looked up on every call, and the whole trimmed list is handed to
		// InitChatting rather than just the new line.
		ChattingControl chattingControl = GameObjectProvider.Instance.GetObject ( "chatting" ).GetComponent<ChattingControl>();
		chattingControl.InitChatting( chattingDataList );

		Debug.Log ( "____ ReceiveChattingData  ___" );
	}

	/// <summary>
	/// 현재 테이블 정보 가져오기
	/// </summary>
	/// <param name="dataReceive">Data receive.</param>
	public void GetCurrentTableData( System.Action<TableListData> dataReceive ) {
		dataReceive ( selectedTable );
	}

	/// <summary>
	/// 입장해 있는 유저의 숫자를 뱉음
	/// </summary>
	/// <returns>The count from current table data.</returns>
	public int GetCountFromCurrentTableData() {
		int count = 0;
		// Exactly five seats are checked, so userList must hold at least five entries. A seat
		// counts only when its userID is neither null, empty nor "0".
		for ( int i = 0; i < 5; i++ ) {
			if ( !string.IsNullOrEmpty ( selectedTable.userList[i].userID ) ) {
				if ( selectedTable.userList[i].userID != "0" ) {
					count ++;
				}
			}
		}
		return ( count );
	}

	/// <summary>
	/// 체크 리스트를 받아옴
	/// </summary>
	/// <param name="dataReceive">Data receive.</param>
	public void GetCheckList ( System.Action<M.Res_CheckList> dataReceive ) {
		// Unlike most calls here, a failed reply shows no error message; the callback simply gets
		// null.
		if ( GameControl.Instance.isConnectServer ) {
			M.Req_CheckList data_ = new M.Req_CheckList ();
			
			// 공통 부분
			data_.clientStatus = M.Req_CheckList.ReqCode;
			data_.requestCode = masterManager.RequestCode;
			data_.userId = masterManager.SID;
			data_.requestDate = Helper.NowDate();
			
			masterManager.httpManager.RequestHtml ( M.Req_CheckList.TargetUrl, data_.WriteToJson(), ( string response ) => {
				M.Res_CheckList response_ = new M.Res_CheckList ();
				response_.ReadFromJson ( response );
				
				if ( response_.serverStatus == M.Res_CheckList.ResCodeSuccess ) {
					Debug.Log ( masterManager.Log ( "GetCheckList Success" ) );
					dataReceive (response_);
				}
				else {
					Debug.Log ( "GetCheckList Failed - " + response_.serverStatus + ":" + response_.statusDesc);
					dataReceive (null);
				}
			}, true );
		} else {
			dataReceive (null);
		}
	}

	/// <summary>
	/// 체크 하나를 받아옴
	/// </summary>
	/// <param name="checkID">Game.</param>
	/// <param name="dataReceive">Data receive.</param>
	public void GetMakeCheck ( string checkID, System.Action<M.Res_MakeCheck> dataReceive ) {
		if ( GameControl.Instance.isConnectServer ) {
			M.Req_MakeCheck data_ = new M.Req_MakeCheck ();
			
			// 공통 부분
			data_.clientStatus = M.Req_MakeCheck.ReqCode;
			data_.requestCode = masterManager.RequestCode;
			data_.userId = masterManager.SID;
			data_.requestDate = Helper.NowDate();
			data_.itemCode = checkID;

			masterManager.httpManager.RequestHtml ( M.Req_MakeCheck.TargetUrl, data_.WriteToJson(), ( string response ) => {
				M.Res_MakeCheck response_ = new M.Res_MakeCheck ();
				response_.ReadFromJson ( response );
				
				if ( response_.serverStatus == M.Res_MakeCheck.ResCodeSuccess ) {
					Debug.Log ( masterManager.Log ( "GetMakeCheck Success" ) );
					playerInfo.userChips = response_.userChip;
					RefreshAllDisplay ();
					dataReceive (response_);
				}
				else {
					Debug.Log ( "GetMakeCheck Failed - " + response_.serverStatus + ":" + response_.statusDesc);
					dataReceive (null);
				}

				// ShowErrorMsg runs after the callback for both outcomes, using whatever status,
				// description and message the reply carried.
				ShowErrorMsg (response_.serverStatus, response_.statusDesc, response_.message );
			}, true );
		} else {
			dataReceive (null);
		}
	}

	/// <summary>
	/// 유저에게 자신의 체크 보냄
	/// </summary>
	/// <param name="userID">User I.</param>
	/// <param name="checkID">Check I.</param>
	/// <param name="dataReceive">Data receive.</param>
	public void SendUserCheck ( string userID, string checkID, System.Action<M.Res_SendCheck> dataReceive ) {
		// If the string cannot be parsed, TryParse leaves userID_ at 0, and the request is still
		// sent with 0 as the target.
		long userID_ = 0;
		long.TryParse ( userID, out userID_ );

		SendUserCheck ( userID_, checkID, dataReceive );
	}

	/// <summary>
	/// Sends the check to the numeric user and calls ShowErrorMsg after the callback whether or not
	/// the reply succeeded. On success the local chip count is left unchanged.
	/// </summary>
	public void SendUserCheck ( long userID, string checkID, System.Action<M.Res_SendCheck> dataReceive ) {
		if ( GameControl.Instance.isConnectServer ) {
			M.Req_SendCheck data_ = new M.Req_SendCheck ();
			
			// 공통 부분
			data_.clientStatus = M.Req_SendCheck.ReqCode;
			data_.requestCode = masterManager.RequestCode;
			data_.userId = masterManager.SID;
			data_.requestDate = Helper.NowDate();
			data_.itemCode = checkID;
			data_.targetUser = userID;
			
			masterManager.httpManager.RequestHtml ( M.Req_SendCheck.TargetUrl, data_.WriteToJson(), ( string response ) => {
				M.Res_SendCheck response_ = new M.Res_SendCheck ();
				response_.ReadFromJson ( response );
				
				if ( response_.serverStatus == M.Res_SendCheck.ResCodeSuccess ) {
					Debug.Log ( masterManager.Log ( "GetMakeCheck Success" ) );
					dataReceive (response_);
				}
				else {
					Debug.Log ( "GetMakeCheck Failed - " + response_.serverStatus + ":" + response_.statusDesc);
					dataReceive (null);
				}
				ShowErrorMsg (response_.serverStatus, response_.statusDesc, response_.message );
			}, true );
		} else {
			dataReceive (null);
		}
	}

	/// <summary>
	/// 칩으로 교환
	/// </summary>
	/// <param name="checkID">Check I.</param>
	/// <param name="dataReceive">Data receive.</param>
	public void ExchangeUserCheck ( string checkID, System.Action<M.Res_ExchangeCheck> dataReceive ) {
		if ( GameControl.Instance.isConnectServer ) {
			M.Req_ExchangeCheck data_ = new M.Req_ExchangeCheck ();
			
			// 공통 부분
			data_.clientStatus = M.Req_ExchangeCheck.ReqCode;
			data_.requestCode = masterManager.RequestCode;
			data_.userId = masterManager.SID;
			data_.requestDate = Helper.NowDate();
			data_.itemCode = checkID;
			
			// On success the chip count from the reply overwrites the local one and the display is
			// refreshed before the callback runs.
			masterManager.httpManager.RequestHtml ( M.Req_ExchangeCheck.TargetUrl, data_.WriteToJson(), ( string response ) => {
				M.Res_ExchangeCheck response_ = new M.Res_ExchangeCheck ();
				response_.ReadFromJson ( response );
				
				if ( response_.serverStatus == M.Res_ExchangeCheck.ResCodeSuccess ) {
					Debug.Log ( masterManager.Log ( "GetMakeCheck Success" ) );
					playerInfo.userChips = response_.userChip;
					RefreshAllDisplay ();
					dataReceive (response_);
				}
				else {
					Debug.Log ( "GetMakeCheck Failed - " + response_.serverStatus + ":" + response_.statusDesc);
					dataReceive (null);
				}
				ShowErrorMsg (response_.serverStatus, response_.statusDesc, response_.message );
			}, true );
		} else {
			dataReceive (null);
		}
	}


	/// <summary>
	/// 도전 과제 불러오기
	/// </summary>
	/// <param name="dataReceive">Data receive.</param>
	public void GetAchievementData( System.Action<List<AchievementData>> dataReceive ) {
		// Rebuilds the shared achievementData list from the reply. A failed reply clears it and
		// passes the empty list, and offline the cached list is returned unchanged.
		if ( GameControl.Instance.isConnectServer ) {
			M.Req_AchieveList data_ = new M.Req_AchieveList ();
			
			// 공통 부분
			data_.clientStatus = M.Req_AchieveList.ReqCode;
			data_.requestCode = masterManager.RequestCode;
			data_.userId = masterManager.SID;
			data_.requestDate = Helper.NowDate();

			masterManager.httpManager.RequestHtml ( M.Req_AchieveList.TargetUrl, data_.WriteToJson(), ( string response ) => {
				M.Res_AchieveList response_ = new M.Res_AchieveList ();
				response_.ReadFromJson ( response );

				if ( response_.serverStatus == M.Res_AchieveList.ResCodeSuccess ) {
					Debug.Log ( masterManager.Log ( "GetAchievementData Success" ) );

					// Clearing first keeps a repeated load from appending duplicates to the shared
					// list.
					achievementData.Clear();

					foreach ( M.Res_AchieveList.AchieveDetailInfo info in response_.achieveDetails ) {
						AchievementData data = new AchievementData();
						// 이벤트 고유 넘버
						data.eventSetID 				= info.missionNo;
						// 업적명
						data.achievementName 			= info.missionName;
						// 업적 설명
						data.achievementDescIndex		= info.missionDesc;
						// 이벤트 등급 제한
						data.restrictGrade 				= -1;
						// 이벤트 레벨 제한
						data.restrictLevels 			= -1;
						// 업적 아이콘
						data.achievementIcon			= info.missionIcon;
						// 업적 조건 현위치
						data.currentStep				= info.resultCount;
						// 업적 조건 목표
						data.goalStep					= info.completeCount;
						// 보상종류 ( 1:칩, 2 : 골드, 3 : 아이템)
						data.prizeType 					= info.giftType;
						// 보상 아이템 코드
						if ( info.giftType == 3 ) {
							// For item prizes, giftValue holds an item code instead of an amount,
							// so the cost is fixed at 1.
							data.prizeItemType 				= info.giftValue;
							data.prizeCost					= 1;
						}
						// 보상비용
						else {
							// For chip or gold prizes, giftValue is parsed as a number; for
							// example, "500" gives prizeCost 500. Convert.ToInt32 throws
							// FormatException on a non-numeric string.
							data.prizeCost 					= System.Convert.ToInt32 ( info.giftValue );
						}
						// 받았는지 여부
						data.prizeAccepted 				= info.isReward == 1 ? true : false;
						// 달성되었는지 여부
						data.isSuccess 					= info.isSuccess == 1 ? true : false;

						achievementData.Add ( data );
					}

					dataReceive ( achievementData );
				}
				else {
					Debug.Log ( "GetAchievementData Failed - " + response_.serverStatus + ":" + response_.statusDesc );
					achievementData.Clear();
					dataReceive ( achievementData );
				}
			}, true );
		} else {
			dataReceive ( achievementData );
		}
	}

	/// <summary>
	/// 도전과제 보상 받기
	/// </summary>
	/// <param name="achieveID">Achieve I.</param>
	/// <param name="dataReceive">Data receive.</param>
	public void GetAchieveReward( string achieveID, System.Action<bool> dataReceive ) {
		// Offline, the reward is reported as received (true) without changing any balances.
		if ( GameControl.Instance.isConnectServer ) {
			M.Req_AchieveResult data_ = new M.Req_AchieveResult ();
			
			// 공통 부분
			data_.clientStatus = M.Req_AchieveResult.ReqCode;
			data_.requestCode = masterManager.RequestCode;
			data_.userId = masterManager.SID;
			data_.requestDate = Helper.NowDate();

			data_.missionNo = achieveID;

			masterManager.httpManager.RequestHtml ( M.Req_AchieveResult.TargetUrl, data_.WriteToJson(), ( string response ) => {
				M.Res_AchieveResult response_ = new M.Res_AchieveResult ();
				response_.ReadFromJson ( response );

				// Both the success code and ResCodeClear count as a received reward.
				if ( response_.serverStatus == M.Res_AchieveResult.ResCodeSuccess || response_.serverStatus == M.Res_AchieveResult.ResCodeClear ) {
					Debug.Log ( masterManager.Log ( "GetAchieveReward Success" ) );
					// The callback runs before chips and gold are updated. The display is not
					// refreshed here but left to the coroutine started below.
					dataReceive ( true );
					playerInfo.userGold = response_.userMoney;
					playerInfo.userChips = response_.userChip;
					// Starting the coroutine by name requires a coroutine method called
					// WaitForSecAndUpdate on this component, which receives 1.4f as its argument.
					StartCoroutine ( "WaitForSecAndUpdate", 1.4f );

					BonusChipsControl bonusChip = GameObjectProvider.Instance.GetObject("bonusChips").GetComponent<BonusChipsControl>();
					// The achievement counter is lowered only after a reward is accepted.
					bonusChip.DownAchieveCount();
				}
				else {
					Debug.Log ( "GetAchieveReward Failed - " + response_.serverStatus + ":" + response_.statusDesc );
					ShowErrorMsg (response_.serverStatus, response_.statusDesc, response_.message );
					dataReceive ( false );
				}
			}, true );
		} else {
			dataReceive ( true );
		}
	}

	/// <summary>
	/// 게임 아이템 리스트 불러오기
	/// </summary>
	/// <param name="dataReceive">Data receive.</param>
	public void GetGameItemData( System.Action<List<GameItemData>> dataReceive ) {
		if ( GameControl.Instance.isConnectServer ) {
			M.Req_ItemList data_ = new M.Req_ItemList ();
			
			// 공통 부분
			data_.clientStatus = GameControl.Instance.GameState == GameState.GameMain ? M.Req_ItemList.ReqCodeGameMode : M.Req_ItemList.ReqCode;
			data_.requestCode = masterManager.RequestCode;
			data_.userId = masterManager.SID;
			data_.requestDate = Helper.NowDate();

			masterManager.httpManager.RequestHtml ( M.Req_ItemList.TargetUrl, data_.WriteToJson(), ( string response ) => {
				M.Res_ItemList response_ = new M.Res_ItemList ();
				response_.ReadFromJson ( response );
				
				if ( response_.serverStatus == M.Res_ItemList.ResCodeSuccess ) {
					Debug.Log ( masterManager.Log ( "GetItemList Success" ) );

					// Cleared only on success. A failed reply leaves the old list in place but
					// passes null, while offline passes the cached list.
					gameItemData.Clear();
					
					foreach ( M.ItemDetailInfo info in response_.itemDetails ) {
						GameItemData data = new GameItemData();
						// Q_ITEM_ID
						data.itemID 					= info.itemCode;
						// Q_ITEM_IMG
						data.itemIconImg 				= info.itemIconImage;
						// Q_ITEM_DESC
						data.itemDescText 				= info.itemDesc;
						// Q_ITEM_NAME
						data.itemName 					= info.itemName;
						// Q_ITEM_USE_TP
						data.buyType 					= info.buyItemType;
						// Q_ITEM_PRICE
						data.buyCost 					= info.buyItemPrice;
						// Q_ITEM_USE_CNT
						data.buyUnit 					= info.buyItemCount;
						// Q_ITEM_BASIS_DATE
						data.usePeriod 					= info.itemCondition;
						// Q_ITEM_BASIS_CNT
						data.useTime 					= info.count;
						// Q_ITEM_EXPIRE_DATE
						data.activeOverTime 			= info.remainTime;
						// userItemStatus
						data.isActived 					= info.isUsingItem == 1 ? true : false;

						gameItemData.Add ( data );
					}

					dataReceive ( gameItemData );
				}
				else {
					Debug.Log ( "GetItemList Failed - " + response_.serverStatus + ":" + response_.statusDesc );
					dataReceive ( null );
				}
			}, true );
		} else {
			dataReceive ( gameItemData );
		}
	}

	/// <summary>
	/// 아이템 개수 변경하기
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="count">Count.</param>
	public void SetGameItemData ( string id, int count ) {
		// Adds count to useTime of the first item whose ID matches, so a negative count lowers it.
		// For example, useTime 3 with count -1 becomes 2. An unknown ID changes nothing.
		for ( int i = 0; i < gameItemData.Count; i++ ) {
			if ( gameItemData[i].itemID == id ) {
				gameItemData[i].useTime += count;
				return;
			}
		}
	}
}
