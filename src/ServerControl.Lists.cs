/*
 * Fetches lobby lists from the server (rankings, jackpot winners, friends, rooms and tables) and
 * sends a few friend and message actions, turning each JSON reply into client-side data objects.
 * Every method follows the same path: if GameControl reports a server connection, it fills a
 * request message with masterManager's request code, user id and the current date, serializes it,
 * and posts it through masterManager.httpManager.RequestHtml; the reply arrives in a delegate that
 * parses it and calls the caller's dataReceive callback. Without a connection the callback runs at
 * once with cached data or true. The list methods share fields (rankListData, jackpotList,
 * buddyListData, roomListData, currentTableListData). The first-page calls clear and refill these
 * fields, and the matching "Next" calls append to them, so a first-page call must come before its
 * next-page calls.
 */
using UnityEngine;
using System.Collections.Generic;


using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.GZip;
using System.Security.Cryptography;
using System;

public partial class ServerControl : MonoBehaviour {

	/// <summary>
	/// Asks the server to delete one message by building a Req_ConfirmMessage with the delete
	/// status code and a fixed rewardType of 1. Only a ResCodeDelete reply counts as success. Any
	/// other status logs the code and description and reports false.
	/// </summary>
	public void RequestDeleteMessage(long messageID, Action<bool> dataReceive)
	{
		// Every method here branches on this flag. Without a server connection no request is built
		// and the callback runs synchronously, before this method returns.
		if(GameControl.Instance.isConnectServer)
		{
			Baccarat.MessageSet.Req_ConfirmMessage requestMessage = new Baccarat.MessageSet.Req_ConfirmMessage();
			requestMessage.clientStatus		= Baccarat.MessageSet.Req_ConfirmMessage.ReqDelCode;
			requestMessage.requestCode		= masterManager.RequestCode;
			requestMessage.securedUserId	= masterManager.SID;
			requestMessage.requestDate		= Baccarat.Support.Helper.NowDate();
			requestMessage.id				= messageID;
			requestMessage.rewardType		= 1;
			// Serialize only after every field is set, because the JSON string is built from the
			// message's current state.
			string requestString = requestMessage.WriteToJson();
			
			masterManager.httpManager.RequestHtml
			(
				Baccarat.MessageSet.Req_ConfirmMessage.TargetUrl,
				requestString,
				delegate(string response)
				{
					Baccarat.MessageSet.Res_ConfirmMessage resMessage = new Baccarat.MessageSet.Res_ConfirmMessage();
					resMessage.ReadFromJson(response);
					if(resMessage.serverStatus == Baccarat.MessageSet.Res_ConfirmMessage.ResCodeDelete)
					{
						dataReceive(true);
					}
					else
					{
						Debug.Log("ConfirmMessage Failed - " + resMessage.serverStatus + ":" + resMessage.statusDesc);
						dataReceive(false);
					}
					// Runs after dataReceive on both outcomes. The callback's work therefore
					// happens before ShowErrorMsg gets the status, description and message.
					// Whether a popup actually appears is up to ShowErrorMsg.
					ShowErrorMsg(resMessage.serverStatus , resMessage.statusDesc , resMessage.message ); // 팝업 메시지 띄우기
				},
				true
			);
		}
		else
		{
			// In offline mode the deletion is reported as done even though nothing was sent.
			dataReceive(true);
		}
	}
	
	/// <summary>
	/// Converts the id with Convert.ToInt64 before delegating. Non-numeric text throws
	/// FormatException before any request is made, and a null string becomes 0.
	/// </summary>
	public void SendUserChipMessage(string targetID, bool isFaceFriend, Action<bool> dataReceive)// 친구에게 칩 전송
	{
		SendUserChipMessage(System.Convert.ToInt64(targetID), isFaceFriend, dataReceive);
	} 
	/// <summary>
	/// Sends chips to another user. The request status code depends on whether the target is a
	/// social friend, and a reply counts as success only when its status is ResCodeSuccess.
	/// </summary>
	public void SendUserChipMessage(long targetID, bool isFaceFriend, Action<bool> dataReceive)// 친구에게 칩 전송
	{
		if(GameControl.Instance.isConnectServer)
		{
			Baccarat.MessageSet.Req_SendUserChip requestMessage = new Baccarat.MessageSet.Req_SendUserChip();
			// isFaceFriend true selects ReqFaceCode. false selects the plain ReqCode.
			requestMessage.clientStatus		= isFaceFriend ? Baccarat.MessageSet.Req_SendUserChip.ReqFaceCode : Baccarat.MessageSet.Req_SendUserChip.ReqCode;
			requestMessage.requestCode		= masterManager.RequestCode;
			requestMessage.securedUserId	= masterManager.SID;
			requestMessage.requestDate		= Baccarat.Support.Helper.NowDate();
			requestMessage.targetUser		= targetID;
			
			
			string requestString = requestMessage.WriteToJson();
			
			masterManager.httpManager.RequestHtml
			(
				Baccarat.MessageSet.Req_SendUserChip.TargetUrl,
				requestString,
				delegate(string response)
				{
					Baccarat.MessageSet.Res_SendUserChip resMessage = new Baccarat.MessageSet.Res_SendUserChip();
					resMessage.ReadFromJson(response);
					if(resMessage.serverStatus == Baccarat.MessageSet.Res_SendUserChip.ResCodeSuccess)
					{
						dataReceive(true);
					}
					else
					{
						Debug.LogWarning("ConfirmMessage Failed - " + resMessage.serverStatus + ":" + resMessage.statusDesc);
						dataReceive(false);
						// Unlike RequestDeleteMessage and RequestModifyBuddy, ShowErrorMsg is
						// reached here only on the failure branch.
						ShowErrorMsg(resMessage.serverStatus , resMessage.statusDesc , resMessage.message ); // 팝업 메시지 띄우기
					}
				},
				true
			);
		}
		else
		{
			// Offline, the transfer is reported as successful without contacting the server.
			dataReceive(true);
		}
	}
	
	


	
	/// <summary>
	/// Loads page 1 of a leaderboard into rankListData[leaderboardType], replacing what that slot
	/// held. All three paths index rankListData with leaderboardType, so it must be a valid index
	/// even when offline.
	/// </summary>
	public void GetRankListData(Action<RankListData> dataReceive, int leaderboardType, int entityPerPage){
		if(GameControl.Instance.isConnectServer)
		{
			Baccarat.MessageSet.Req_RankingList requestMessage = new Baccarat.MessageSet.Req_RankingList();
			requestMessage.clientStatus		= Baccarat.MessageSet.Req_RankingList.ReqCode;
			requestMessage.requestCode		= masterManager.RequestCode;
			requestMessage.userId			= masterManager.SID;
			requestMessage.requestDate		= Baccarat.Support.Helper.NowDate();
			// The server's period type is offset by one from the client index: leaderboardType 0
			// is sent as periodType 1, and 2 is sent as 3.
			requestMessage.periodType		= leaderboardType + 1;
			requestMessage.pageNumber		= 1;
			requestMessage.pagePerUser		= entityPerPage;
			
			string requestString = requestMessage.WriteToJson();
			
			masterManager.httpManager.RequestHtml
			(
				Baccarat.MessageSet.Req_RankingList.TargetUrl,
				requestString,
				delegate(string response)
				{
					Baccarat.MessageSet.Res_RankingList serverResult = new Baccarat.MessageSet.Res_RankingList();
					serverResult.ReadFromJson(response);
					if(serverResult.serverStatus == Baccarat.MessageSet.Res_RankingList.ResCodeSuccess)
					{
						Debug.Log(masterManager.Log("RankList Success"));
						// pageCount is overwritten and the entries cleared before refilling, so
						// after this call the slot holds exactly the entries of page 1.
						rankListData[leaderboardType].pageCount 	= serverResult.pageCount; // 받아온 rank 정보들을 순위표에 덮어 씌웁니다
						rankListData[leaderboardType].rankInfo.Clear();
						foreach(Baccarat.MessageSet.Res_RankingList.RankDetailInfo detailInfo in serverResult.rankDetails)
						{
							UserInfo rankInfo     = new UserInfo();
							// userId is converted to a string by concatenating it with an empty
							// string.
							rankInfo.userID       = detailInfo.userId+"";
							rankInfo.userName     = detailInfo.userName;
							rankInfo.userPicUrl   = detailInfo.userImage;
							rankInfo.userRank     = detailInfo.userRanking;
							rankInfo.userChips    = detailInfo.userChip;
							rankInfo.isFBFriend   = detailInfo.isFriend; // 친구임?
							rankInfo.userLevel	  = detailInfo.userLevel;
							rankListData[leaderboardType].rankInfo.Add(rankInfo);
						}
						// The callback receives the shared RankListData object itself. Later calls
						// for the same leaderboardType mutate the instance the caller holds.
						dataReceive(rankListData[leaderboardType]);
					}
					else
					{
						Debug.Log("RankList Failed - " + serverResult.serverStatus + ":" + serverResult.statusDesc);
						// On failure the entries are cleared but pageCount keeps its previous
						// value, and the caller still gets a non-null object.
						rankListData[leaderboardType].rankInfo.Clear();
						dataReceive(rankListData[leaderboardType]);
					}
				},
				true
			);
		}
		else
		{
		 	// Offline, whatever the slot already holds is returned unchanged.
		 	dataReceive(rankListData[leaderboardType]);
		}
	}
	
	

	/// <summary>
	/// Fetches a later leaderboard page and appends its entries to the same slot that
	/// GetRankListData filled.
	/// </summary>
	public void GetNextRankListData(Action<RankListData> dataReceive, int leaderboardType, int pageNum, int entityPerPage){
		Debug.Log("leaderboardType:" + leaderboardType + "   NextPageNum:"+ pageNum);
		if(GameControl.Instance.isConnectServer)
		{
			Baccarat.MessageSet.Req_RankingList requestMessage = new Baccarat.MessageSet.Req_RankingList();
			requestMessage.clientStatus		= Baccarat.MessageSet.Req_RankingList.ReqCode;
			requestMessage.requestCode		= masterManager.RequestCode;
			requestMessage.userId			= masterManager.SID;
			requestMessage.requestDate		= Baccarat.Support.Helper.NowDate();
			requestMessage.periodType		= leaderboardType + 1;
			requestMessage.pageNumber		= pageNum;
			requestMessage.pagePerUser		= entityPerPage;
			
			string requestString = requestMessage.WriteToJson();
			
			masterManager.httpManager.RequestHtml
			(
				Baccarat.MessageSet.Req_RankingList.TargetUrl,
				requestString,
				delegate(string response)
				{
					Baccarat.MessageSet.Res_RankingList serverResult = new Baccarat.MessageSet.Res_RankingList();
					serverResult.ReadFromJson(response);
					if(serverResult.serverStatus == Baccarat.MessageSet.Res_RankingList.ResCodeSuccess)
					{
						Debug.Log(masterManager.Log("RankList Success"));
						// Only pageCount is refreshed. The list is not cleared, so entries build
						// up page after page. Requesting the same page twice adds its rows twice.
						rankListData[leaderboardType].pageCount 	= serverResult.pageCount;
						foreach(Baccarat.MessageSet.Res_RankingList.RankDetailInfo detailInfo in serverResult.rankDetails)
						{
							UserInfo rankInfo     = new UserInfo();
							rankInfo.userID       = detailInfo.userId+"";
							rankInfo.userName     = detailInfo.userName;
							rankInfo.userPicUrl   = detailInfo.userImage;
							rankInfo.userRank     = detailInfo.userRanking;
							rankInfo.userChips    = detailInfo.userChip;
							rankInfo.isFBFriend   = detailInfo.isFriend; // 친구임?
							rankInfo.userLevel	  = detailInfo.userLevel;
							
							rankListData[leaderboardType].rankInfo.Add(rankInfo);
						}
						dataReceive(rankListData[leaderboardType]);
					}
					else
					{
						Debug.Log("RankList Failed - " + serverResult.serverStatus + ":" + serverResult.statusDesc);
						// Failure yields null instead of the slot. The entries gathered so far
						// stay in rankListData untouched.
						dataReceive(null);
					}
				},
				true
			);
		}
		else
		{
			dataReceive(rankListData[leaderboardType]);
		}
	}
	
	
	/// <summary>
	/// Loads page 1 of jackpot records into the shared jackpotList. The callback receives the
	/// jackpot chip total, the total page count and the list.
	/// </summary>
	public void GetJackpotList(int listType, int entityPerPage, Action<long, int, List<JackpotRecordData>> dataReceive) // 잭팟 리스트 받아오기
	{
		Debug.Log("listType:" + listType);
		if(GameControl.Instance.isConnectServer)
		{
			string targetCode = Baccarat.MessageSet.Req_JackpotList.ReqCode;
			// A listType of 1 requests the friends-only list. Every other value, including
			// negative ones, uses the general ReqCode.
			if(listType == 1) targetCode = Baccarat.MessageSet.Req_JackpotList.ReqCodeBuddy;
			
			Baccarat.MessageSet.Req_JackpotList requestMessage = new Baccarat.MessageSet.Req_JackpotList();
			requestMessage.clientStatus		= targetCode;
			requestMessage.requestCode		= masterManager.RequestCode;
			requestMessage.userId			= masterManager.SID;
			requestMessage.requestDate		= Baccarat.Support.Helper.NowDate();
			requestMessage.pageNumber		= 1;
			requestMessage.pagePerUser		= entityPerPage;
			
			string requestString = requestMessage.WriteToJson();
			
			masterManager.httpManager.RequestHtml
			(
				Baccarat.MessageSet.Req_JackpotList.TargetUrl,
				requestString,
				delegate(string response)
				{
					Baccarat.MessageSet.Res_JackpotList serverResult = new Baccarat.MessageSet.Res_JackpotList();
					serverResult.ReadFromJson(response);
					
					// ResCodeNoList is also treated as success. The list is still cleared, and the
					// callback gets whatever jackpotChip and totalPage the reply carries, with a
					// list that is probably empty.
					if(serverResult.serverStatus == Baccarat.MessageSet.Res_JackpotList.ResCodeSuccess || serverResult.serverStatus == Baccarat.MessageSet.Res_JackpotList.ResCodeNoList)
					{
						Debug.Log(masterManager.Log("GetJackpotList Success"));
						// Clearing here makes jackpotList hold only page 1 before
						// GetNextJackpotList appends to it.
						jackpotList.Clear();
						foreach(Baccarat.MessageSet.Res_JackpotList.JackpotDetailInfo detailInfo in serverResult.jackpotDetails)
						{
							JackpotRecordData jackpotData = new JackpotRecordData();
							jackpotData.userID			= detailInfo.userId+"";
							jackpotData.userName		= detailInfo.userName;
							jackpotData.userLevel		= detailInfo.userLevel;
							jackpotData.userPicUrl		= detailInfo.userImage;
							jackpotData.jackpotDate		= detailInfo.createDate;
							jackpotData.jackpotReward	= detailInfo.giftChip;
							jackpotData.jackpotCards	= detailInfo.jackpotCards;
							jackpotList.Add(jackpotData);
						}
						dataReceive(serverResult.jackpotChip, serverResult.totalPage, jackpotList);
					}
					else
					{
						Debug.Log("GetJackpotList Failed - " + serverResult.serverStatus + ":" + serverResult.statusDesc);
						// On failure the chip amount and page count are zero and the list argument
						// is null, so callers must check for null before using it.
						dataReceive(0L, 0, null);
					}
				},
				true
			);
		}
		else
		{
			// Offline, a fixed amount goes in the slot that carries jackpotChip on success, and
			// the current list count is passed where the online path passes totalPage.
			dataReceive(120000000L, jackpotList.Count, jackpotList);
		}
	} 
	/// <summary>
	/// Appends a later page of jackpot records to jackpotList and hands back that same list.
	/// </summary>
	public void GetNextJackpotList(int listType, int pageNum, int entityPerPage, Action<List<JackpotRecordData>> dataReceive) // 잭팟 리스트 추가로 받아오기
	{
		Debug.Log("listType:" + listType);
		if(GameControl.Instance.isConnectServer)
		{
			string targetCode = Baccarat.MessageSet.Req_JackpotList.ReqCode;
			if(listType == 1) targetCode = Baccarat.MessageSet.Req_JackpotList.ReqCodeBuddy;
			
			Baccarat.MessageSet.Req_JackpotList requestMessage = new Baccarat.MessageSet.Req_JackpotList();
			requestMessage.clientStatus		= targetCode;
			requestMessage.requestCode		= masterManager.RequestCode;
			requestMessage.userId			= masterManager.SID;
			requestMessage.requestDate		= Baccarat.Support.Helper.NowDate();
			requestMessage.pageNumber		= pageNum;
			requestMessage.pagePerUser		= entityPerPage;
			
			string requestString = requestMessage.WriteToJson();
			
			masterManager.httpManager.RequestHtml
			(
				Baccarat.MessageSet.Req_JackpotList.TargetUrl,
				requestString,
				delegate(string response)
				{
					Baccarat.MessageSet.Res_JackpotList serverResult = new Baccarat.MessageSet.Res_JackpotList();
					serverResult.ReadFromJson(response);
					
					// Only ResCodeSuccess is accepted here. A ResCodeNoList reply on a later page
					// therefore ends in the failure branch and a null callback.
					if(serverResult.serverStatus == Baccarat.MessageSet.Res_JackpotList.ResCodeSuccess)
					{
						Debug.Log(masterManager.Log("GetJackpotList Success"));
						foreach(Baccarat.MessageSet.Res_JackpotList.JackpotDetailInfo detailInfo in serverResult.jackpotDetails)
						{
							JackpotRecordData jackpotData = new JackpotRecordData();
							jackpotData.userID			= detailInfo.userId+"";
							jackpotData.userName		= detailInfo.userName;
							jackpotData.userLevel		= detailInfo.userLevel;
							jackpotData.userPicUrl		= detailInfo.userImage;
							jackpotData.jackpotDate		= detailInfo.createDate;
							jackpotData.jackpotReward	= detailInfo.giftChip;
							jackpotData.jackpotCards	= detailInfo.jackpotCards;
							// Records are appended without clearing, so the list keeps every page
							// loaded since the last GetJackpotList.
							jackpotList.Add(jackpotData);
						}
						dataReceive(jackpotList);
					}
					else
					{
						Debug.Log("GetJackpotList Failed - " + serverResult.serverStatus + ":" + serverResult.statusDesc);
						dataReceive(null);
					}
				},
				true
			);
		}
		else
		{
			dataReceive(jackpotList);
		}
	}
	/// <summary>
	/// Makes no request and does not check the connection. It hands back the current resultData
	/// field synchronously, even if that field is null.
	/// </summary>
	public void GetJackpotAmount(Action<ResultData> dataReceive) // 잭팟 정보 가져오기
	{
		dataReceive(resultData);
	}
	
	
	
	/// <summary>
	/// Loads page 1 of the friend list into buddyListData, replacing its contents. The callback
	/// receives the list and the server's page count.
	/// </summary>
	public void GetFriendListData(Action<List<UserInfo>, int> dataReceive, int entityPerPage) 
	{
		if(GameControl.Instance.isConnectServer){
			Baccarat.MessageSet.Req_BuddyList requestMessage = new Baccarat.MessageSet.Req_BuddyList();
			requestMessage.clientStatus		= Baccarat.MessageSet.Req_BuddyList.ReqCode;
			requestMessage.requestCode		= masterManager.RequestCode;
			requestMessage.userId			= masterManager.SID;
			requestMessage.requestDate		= Baccarat.Support.Helper.NowDate();
			requestMessage.pageNumber		= 1;
			requestMessage.pagePerUser		= entityPerPage;
			
			string requestString = requestMessage.WriteToJson();
			
			masterManager.httpManager.RequestHtml
			(
				Baccarat.MessageSet.Req_BuddyList.TargetUrl,
				requestString,
				delegate(string response)
				{
					Baccarat.MessageSet.Res_BuddyList serverResult = new Baccarat.MessageSet.Res_BuddyList();
					serverResult.ReadFromJson(response);
					if(serverResult.serverStatus == Baccarat.MessageSet.Res_BuddyList.ResCodeSuccess)
					{
						Debug.Log(masterManager.Log("BuddyList Success"));
						buddyListData.Clear();
						foreach(Baccarat.MessageSet.Res_BuddyList.BuddyDetailInfo detailInfo in serverResult.buddyDetails)
						{
							UserInfo friendInfo = new UserInfo();
							friendInfo.userID      = detailInfo.userId+"";
							friendInfo.userName    = detailInfo.userName;
							friendInfo.userChips   = detailInfo.userChip;
							friendInfo.userLevel   = detailInfo.userLevel;
							friendInfo.userPicUrl  = detailInfo.userImage;
							friendInfo.userGrade   = detailInfo.userGrade;
							friendInfo.tableID     = detailInfo.tableId;
							friendInfo.isOnline    = detailInfo.isOnline;
							// The server sends isFriend and isSendChip as integers. Only the value
							// 1 maps to true, and 0, 2 or any other value maps to false.
							friendInfo.isFBFriend  = detailInfo.isFriend == 1 ? true: false;
							// Every entry built from this reply gets the same constant, 3,
							// whatever the server sent.
							friendInfo.isFriend	   = 3;
							friendInfo.isSendChip  = detailInfo.isSendChip == 1 ? true: false;
							friendInfo.facebookID  = detailInfo.socialId;
							buddyListData.Add(friendInfo);
						}
						dataReceive(buddyListData, serverResult.pageCount);
					}
					else
					{
						Debug.Log("BuddyList Failed - " + serverResult.serverStatus + ":" + serverResult.statusDesc);
						// Failure empties the shared list and reports zero pages instead of
						// passing null, so UI bound to buddyListData shows nothing.
						buddyListData.Clear();
						dataReceive(buddyListData, 0);
					}
				},
				true
			);
		}
		else
		{
			// Offline, the current list count is passed where the online path passes a page count.
			dataReceive(buddyListData, buddyListData.Count);
		}
	}
	
	/// <summary>
	/// Appends a later page of friends to buddyListData and passes that same list on success.
	/// </summary>
	public void GetNextFriendListData(Action<List<UserInfo>> dataReceive, int pageNum, int entityPerPage)
	{
		if(GameControl.Instance.isConnectServer)
		{
			Baccarat.MessageSet.Req_BuddyList requestMessage = new Baccarat.MessageSet.Req_BuddyList();
			requestMessage.clientStatus		= Baccarat.MessageSet.Req_BuddyList.ReqCode;
			requestMessage.requestCode		= masterManager.RequestCode;
			requestMessage.userId			= masterManager.SID;
			requestMessage.requestDate		= Baccarat.Support.Helper.NowDate();
			requestMessage.pageNumber		= pageNum;
			requestMessage.pagePerUser		= entityPerPage;
			
			string requestString = requestMessage.WriteToJson();
			
			masterManager.httpManager.RequestHtml
			(
				Baccarat.MessageSet.Req_BuddyList.TargetUrl,
				requestString,
				delegate(string response)
				{
					Baccarat.MessageSet.Res_BuddyList serverResult = new Baccarat.MessageSet.Res_BuddyList();
					serverResult.ReadFromJson(response);
					if(serverResult.serverStatus == Baccarat.MessageSet.Res_BuddyList.ResCodeSuccess)
					{
						Debug.Log(masterManager.Log("BuddyList Success"));
						foreach(Baccarat.MessageSet.Res_BuddyList.BuddyDetailInfo detailInfo in serverResult.buddyDetails)
						{
							UserInfo friendInfo = new UserInfo();
							friendInfo.userID		= detailInfo.userId+"";
							friendInfo.userName		= detailInfo.userName;
							friendInfo.userChips	= detailInfo.userChip;
							friendInfo.userLevel	= detailInfo.userLevel;
							friendInfo.userPicUrl	= detailInfo.userImage;
							friendInfo.userGrade	= detailInfo.userGrade;
							friendInfo.tableID		= detailInfo.tableId;
							friendInfo.facebookID	= detailInfo.socialId;
							friendInfo.isOnline    = detailInfo.isOnline;
							friendInfo.isFBFriend   = detailInfo.isFriend == 1 ? true: false;
							friendInfo.isFriend		= 3;
							friendInfo.isSendChip  = detailInfo.isSendChip == 1 ? true: false;
							// Friends are appended without clearing, so a page fetched twice
							// produces duplicate entries.
							buddyListData.Add(friendInfo);
						}
						dataReceive(buddyListData);
					}
					else
					{
						Debug.Log("BuddyList Failed - " + serverResult.serverStatus + ":" + serverResult.statusDesc);
						// Failure passes null. The entries already loaded stay in buddyListData.
						dataReceive(null);
					}
				},
				true
			);
		}
		else
		{
			dataReceive(buddyListData);
		}
	}
	/// <summary>
	/// Sends a friend-list change for userID. The type argument is forwarded as the server's
	/// actionCode, and both ResCodeSuccess and ResCodeDeleteSuccess count as success.
	/// </summary>
	public void RequestModifyBuddy(string userID, int type, Action<bool> dataReceive) 
	{
	
		if(GameControl.Instance.isConnectServer)
		{
			Baccarat.MessageSet.Req_ModifyBuddy requestMessage = new Baccarat.MessageSet.Req_ModifyBuddy();
			requestMessage.clientStatus		= Baccarat.MessageSet.Req_ModifyBuddy.ReqCode;
			requestMessage.requestCode		= masterManager.RequestCode;
			requestMessage.securedUserId	= masterManager.SID;
			requestMessage.requestDate		= Baccarat.Support.Helper.NowDate();
			// The string id is converted only on the connected path. Non-numeric text throws
			// FormatException before the request is sent, and a null string becomes 0.
			requestMessage.targetUser		= System.Convert.ToInt64(userID);
			requestMessage.actionCode		= type;
			string requestString = requestMessage.WriteToJson();
			
			masterManager.httpManager.RequestHtml
			(
				Baccarat.MessageSet.Req_ModifyBuddy.TargetUrl,
				requestString,
				delegate(string response)
				{
					Baccarat.MessageSet.Res_ModifyBuddy resMessage = new Baccarat.MessageSet.Res_ModifyBuddy();
					resMessage.ReadFromJson(response);
					if(resMessage.serverStatus == Baccarat.MessageSet.Res_ModifyBuddy.ResCodeSuccess 
						|| resMessage.serverStatus == Baccarat.MessageSet.Res_ModifyBuddy.ResCodeDeleteSuccess)
					{
						Debug.Log("ModifyBuddy Success");
						dataReceive(true);
					}
					else
					{
						Debug.Log("ModifyBuddy Failed - " + resMessage.serverStatus + ":" + resMessage.statusDesc);
						dataReceive(false);
					}
					// Always called after the callback, whether the action succeeded or failed.
					ShowErrorMsg(resMessage.serverStatus , resMessage.statusDesc , resMessage.message ); // 팝업 메시지 띄우기
				},
				true
			);
		}
		else
		{
			// Offline, the change is reported as successful without any request.
			dataReceive(true);
		}
	}
	
	
	
	/// <summary>
	/// Loads page 1 of the room list, sorted by the code that ChangeSortType derives from
	/// searchQuery, and replaces roomListData with the result.
	/// </summary>
	public void GetRoomListData(Action<List<RoomListData>, int> dataReceive, string searchQuery, int entityPerPage) // 서버의 데이터 받아오기
	{
		if(GameControl.Instance.isConnectServer)
		{
			Baccarat.MessageSet.Req_RoomList requestMessage = new Baccarat.MessageSet.Req_RoomList();
			requestMessage.clientStatus		= Baccarat.MessageSet.Req_RoomList.ReqCode;
			requestMessage.requestCode		= masterManager.RequestCode;
			requestMessage.userId			= masterManager.SID;
			requestMessage.requestDate		= Baccarat.Support.Helper.NowDate();
			requestMessage.gameSortType		= ChangeSortType(searchQuery);
			requestMessage.pageNumber		= 1;
			// The page size is sent as rowCount in this request type, unlike pagePerUser in the
			// ranking, jackpot and friend requests.
			requestMessage.rowCount			= entityPerPage;
			string requestString = requestMessage.WriteToJson();
			
			masterManager.httpManager.RequestHtml
			(
				Baccarat.MessageSet.Req_RoomList.TargetUrl,
				requestString,
				delegate(string response) // 서버로부터 방 리스트 정보 받아오기 ( Receive Room List data from server )
				{
					Baccarat.MessageSet.Res_RoomList serverResult = new Baccarat.MessageSet.Res_RoomList();
					serverResult.ReadFromJson(response);
					if(serverResult.serverStatus == Baccarat.MessageSet.Res_RoomList.ResCodeSuccess)
					{
						Debug.Log(masterManager.Log("RoomList Success"));
						// Cleared before refilling so the shared list holds only page 1.
						// GetNextRoomListData then adds to it.
						roomListData.Clear();
						foreach(Baccarat.MessageSet.Res_RoomList.RoomDetailInfo detailInfo in serverResult.roomDetails)
						{
							RoomListData tempData = new RoomListData();
							tempData.roomID				= detailInfo.roomId;
							tempData.titleName			= detailInfo.roomTitle;
							tempData.lev 				= detailInfo.level;
							tempData.tableCount			= detailInfo.tableCount;
							tempData.userCount			= detailInfo.playerCount;
							tempData.minBetting			= detailInfo.minBettingChip;
							tempData.maxBetting 		= detailInfo.maxBettingChip;
							tempData.userGrade			= detailInfo.userGrade;
							tempData.eventId 			= detailInfo.eventId; // 이벤트 아이디
							tempData.eventImageUrl 		= detailInfo.eventImageUrl; // 이벤트 이미지 주소
							tempData.eventMobileImageUrl = detailInfo.eventMobileImageUrl; // 이벤트 모바일 이미지 주소
						
							tempData.isLock				= detailInfo.isLock;
							roomListData.Add(tempData);
						}
						// totalPage from the reply lets callers know how many more pages they may
						// request.
						dataReceive(roomListData, serverResult.totalPage);
					}
					else
					{
						Debug.Log("RoomList Failed - " + serverResult.serverStatus + ":" + serverResult.statusDesc);
						// Failure leaves an empty shared list and reports zero pages.
						roomListData.Clear();
						dataReceive(roomListData, 0);
					}
				},
				true
			);
		}
		else
		{
			// Offline, the cached rooms are returned, with their count in the page-count slot.
			dataReceive(roomListData, roomListData.Count);
		}
	}
	
	
	
	
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// Appends a later page of rooms to roomListData. It uses the same sort mapping as
	/// GetRoomListData, so the same searchQuery should be passed to both for the pages to match.
	/// </summary>
	public void GetNextRoomListData(Action<List<RoomListData>> dataReceive, string searchQuery, int pageNum, int entityPerPage)
	{
		if(GameControl.Instance.isConnectServer)
		{
			Baccarat.MessageSet.Req_RoomList requestMessage = new Baccarat.MessageSet.Req_RoomList();
			requestMessage.clientStatus		= Baccarat.MessageSet.Req_RoomList.ReqCode;
			requestMessage.requestCode		= masterManager.RequestCode;
			requestMessage.userId			= masterManager.SID;
			requestMessage.requestDate		= Baccarat.Support.Helper.NowDate();
			requestMessage.gameSortType		= ChangeSortType(searchQuery);
			requestMessage.pageNumber		= pageNum;
			requestMessage.rowCount			= entityPerPage;
			string requestString = requestMessage.WriteToJson();
			
			masterManager.httpManager.RequestHtml
			(
				Baccarat.MessageSet.Req_RoomList.TargetUrl,
				requestString,
				delegate(string response)
				{
					Baccarat.MessageSet.Res_RoomList serverResult = new Baccarat.MessageSet.Res_RoomList();
					serverResult.ReadFromJson(response);
					if(serverResult.serverStatus == Baccarat.MessageSet.Res_RoomList.ResCodeSuccess)
					{
						Debug.Log(masterManager.Log("RoomList Success"));
						foreach(Baccarat.MessageSet.Res_RoomList.RoomDetailInfo detailInfo in serverResult.roomDetails)
						{
							RoomListData tempData = new RoomListData();
							tempData.roomID				= detailInfo.roomId;
							tempData.titleName			= detailInfo.roomTitle;
							tempData.lev 				= detailInfo.level;
							tempData.tableCount			= detailInfo.tableCount;
							tempData.userCount			= detailInfo.playerCount;
							tempData.minBetting			= detailInfo.minBettingChip;
							tempData.maxBetting 		= detailInfo.maxBettingChip;
							tempData.userGrade			= detailInfo.userGrade;
							tempData.eventId 			= detailInfo.eventId; // 이벤트 아이디
							tempData.eventImageUrl 		= detailInfo.eventImageUrl; // 이벤트 이미지 주소
							tempData.eventMobileImageUrl = detailInfo.eventMobileImageUrl; // 이벤트 모바일 이미지 주소
							tempData.isLock				= detailInfo.isLock;
							// Rooms are appended without clearing, so the list keeps every page
							// loaded since the last GetRoomListData.
							roomListData.Add(tempData);
						}
						dataReceive(roomListData);
					}
					else
					{
						Debug.Log("RoomList Failed - " + serverResult.serverStatus + ":" + serverResult.statusDesc);
						// Failure passes null. The rooms already loaded stay in roomListData.
						dataReceive(null);
					}
				},
				true
			);
		}
		else
		{
			dataReceive(roomListData);
		}
	}
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// Loads page 1 of the tables inside selectedRoom into currentTableListData, replacing its
	/// contents. Each table's seated users and scoreboard string are unpacked along the way.
	/// </summary>
	public void GetTableListData(Action<List<TableListData>, int> dataReceive, string searchQuery, int entityPerPage) // 서버의 데이터 받아오기
	{
		// This guard runs before the connection check. Without a selected room with a non-empty
		// id, the callback gets null and 0 even when offline.
		if(selectedRoom == null ||  string.IsNullOrEmpty(selectedRoom.roomID) ){ dataReceive(null, 0); return; }
		if(GameControl.Instance.isConnectServer)
		{
			Baccarat.MessageSet.Req_TableList requestMessage = new Baccarat.MessageSet.Req_TableList();
			requestMessage.clientStatus		= Baccarat.MessageSet.Req_TableList.ReqCode;
			requestMessage.requestCode		= masterManager.RequestCode;
			requestMessage.userId			= masterManager.SID;
			requestMessage.requestDate		= Baccarat.Support.Helper.NowDate();
			requestMessage.roomId			= selectedRoom.roomID;
			// This first-page fetch maps the query through GetReverseSortTypeToString, while
			// GetTableListReloadData and GetNextTableListData use GetSortTypeToString. The same
			// searchQuery can therefore send a different gameSortType here.
			requestMessage.gameSortType		= GetReverseSortTypeToString(searchQuery);
			requestMessage.pageNumber		= 1;
			requestMessage.rowCount			= entityPerPage;
			string requestString = requestMessage.WriteToJson();
			
			masterManager.httpManager.RequestHtml
			(
				Baccarat.MessageSet.Req_TableList.TargetUrl,
				requestString,
				delegate(string response)
				{
					Baccarat.MessageSet.Res_TableList resMessage = new Baccarat.MessageSet.Res_TableList();
					resMessage.ReadFromJson(response);
					if(resMessage.serverStatus == Baccarat.MessageSet.Res_TableList.ResCodeSuccess)
					{
						Debug.Log(masterManager.Log("TableList Success"));
						currentTableListData.Clear();
						
						foreach(Baccarat.MessageSet.Res_TableList.TableDetailInfo detailInfo in resMessage.tableDetails)
						{
							TableListData tableData		= new TableListData();
							
							tableData.tableID 			= detailInfo.tableId;
							tableData.minBetting 		= detailInfo.minBettingChip;
							tableData.maxBetting 		= detailInfo.maxBettingChip;
							tableData.isLock 			= detailInfo.isLock;
							tableData.userGrade 		= detailInfo.userGrade;
							tableData.lev 				= detailInfo.minUserLevel;
							tableData.lockType			= detailInfo.lockType;
							// Every seat gets an empty UserInfo first. Seats without parsed data
							// are then non-null objects with unset fields, not null.
							for(int i = 0 ; i < tableData.userList.Length ; i++){
								tableData.userList[i]	= new UserInfo();
							}
							
							
							
							if(!string.IsNullOrEmpty(detailInfo.userList)) // 혹시나 값이 비었을때 ( 테이블 사람 리스트 )
							{
								Debug.Log("detailInfo.userList : " + detailInfo.userList);
								// Both separators are regular expressions in which "." matches any
								// one character, so the character before each separator is
								// consumed too. For example, "11x`,p1x`,n1y<,12x`,p2x`,n2" first
								// splits into "11x`,p1x`,n1" and "12x`,p2x`,n2", and the inner
								// split turns the first piece into "11", "p1", "n1".
								string[] splitTableUserInfo = System.Text.RegularExpressions.Regex.Split(detailInfo.userList, ".<,");
								for(int i = 0 ; i < splitTableUserInfo.Length ; i++)
								{
									string[] splitUserInfo = System.Text.RegularExpressions.Regex.Split(splitTableUserInfo[i], ".`,");
									// Entries with fewer than three fields leave their seat as the
									// empty UserInfo. Fields after the third are ignored.
									if(splitUserInfo.Length >= 3)
									{
										// Piece i fills seat i. The number of user entries in the
										// string therefore must not exceed userList.Length, or the
										// index goes out of range.
										tableData.userList[i].userID		= splitUserInfo[0];
										tableData.userList[i].userPicUrl	= splitUserInfo[1];
										tableData.userList[i].userName		= splitUserInfo[2];
									}
								}
							}
							
							// The scoreboard is stored as the raw string from the server. No
							// parsing happens here.
							tableData.scoreboardString	= detailInfo.scores;
							
							currentTableListData.Add(tableData);
						}
						
						// The callback gets the shared list, which later table calls clear or
						// append to.
						dataReceive(currentTableListData, resMessage.totalPage);
					}
					else
					{
						Debug.Log("TableList Failed - " + resMessage.serverStatus + ":" + resMessage.statusDesc);
						// Failure empties the shared table list and reports zero pages instead of
						// passing null.
						currentTableListData.Clear();
						dataReceive(currentTableListData, 0);
					}
				},
				true
			);
		}
		else
		{
			dataReceive(currentTableListData, currentTableListData.Count);
		}
	}
	
	
	/// <summary>
	/// Reloads page 1 of the selected room's tables exactly as GetTableListData does. The only
	/// difference is that the sort code comes from GetSortTypeToString.
	/// </summary>
	public void GetTableListReloadData(Action<List<TableListData>, int> dataReceive, string searchQuery, int entityPerPage) // 서버의 데이터 받아오기
	{
		if(selectedRoom == null ||  string.IsNullOrEmpty(selectedRoom.roomID) ){ dataReceive(null, 0); return; }
		if(GameControl.Instance.isConnectServer)
		{
			Baccarat.MessageSet.Req_TableList requestMessage = new Baccarat.MessageSet.Req_TableList();
			requestMessage.clientStatus		= Baccarat.MessageSet.Req_TableList.ReqCode;
			requestMessage.requestCode		= masterManager.RequestCode;
			requestMessage.userId			= masterManager.SID;
			requestMessage.requestDate		= Baccarat.Support.Helper.NowDate();
			requestMessage.roomId			= selectedRoom.roomID;
			requestMessage.gameSortType		= GetSortTypeToString(searchQuery);
			requestMessage.pageNumber		= 1;
			requestMessage.rowCount			= entityPerPage;
			string requestString = requestMessage.WriteToJson();
			
			masterManager.httpManager.RequestHtml
			(
				Baccarat.MessageSet.Req_TableList.TargetUrl,
				requestString,
				delegate(string response)
				{
					Baccarat.MessageSet.Res_TableList resMessage = new Baccarat.MessageSet.Res_TableList();
					resMessage.ReadFromJson(response);
					if(resMessage.serverStatus == Baccarat.MessageSet.Res_TableList.ResCodeSuccess)
					{
						Debug.Log(masterManager.Log("TableList Success"));
						// Cleared before refilling, so the reloaded page replaces every table
						// loaded before, including pages added by GetNextTableListData.
						currentTableListData.Clear();
						
						foreach(Baccarat.MessageSet.Res_TableList.TableDetailInfo detailInfo in resMessage.tableDetails)
						{
							TableListData tableData		= new TableListData();
							
							tableData.tableID 			= detailInfo.tableId;
							tableData.minBetting 		= detailInfo.minBettingChip;
							tableData.maxBetting 		= detailInfo.maxBettingChip;
							tableData.isLock 			= detailInfo.isLock;
							tableData.userGrade 		= detailInfo.userGrade;
							tableData.lev 				= detailInfo.minUserLevel;
							tableData.lockType			= detailInfo.lockType;
							for(int i = 0 ; i < tableData.userList.Length ; i++){
								tableData.userList[i]	= new UserInfo();
							}
							
							
							
							if(!string.IsNullOrEmpty(detailInfo.userList)) // 혹시나 값이 비었을때 ( 테이블 사람 리스트 )
							{
								Debug.Log("detailInfo.userList : " + detailInfo.userList);
								string[] splitTableUserInfo = System.Text.RegularExpressions.Regex.Split(detailInfo.userList, ".<,");
								for(int i = 0 ; i < splitTableUserInfo.Length ; i++)
								{
									string[] splitUserInfo = System.Text.RegularExpressions.Regex.Split(splitTableUserInfo[i], ".`,");
									if(splitUserInfo.Length >= 3)
									{
										tableData.userList[i].userID		= splitUserInfo[0];
										tableData.userList[i].userPicUrl	= splitUserInfo[1];
										tableData.userList[i].userName		= splitUserInfo[2];
									}
								}
							}
							
							tableData.scoreboardString	= detailInfo.scores;
							
							currentTableListData.Add(tableData);
						}
						
						dataReceive(currentTableListData, resMessage.totalPage);
					}
					else
					{
						Debug.Log("TableList Failed - " + resMessage.serverStatus + ":" + resMessage.statusDesc);
						currentTableListData.Clear();
						dataReceive(currentTableListData, 0);
					}
				},
				true
			);
		}
		else
		{
			// Offline, the cached tables are returned with their count standing in for the page
			// count.
			dataReceive(currentTableListData, currentTableListData.Count);
		}
	}
	
	
	
	
	/// <summary>
	/// Appends a later page of tables for selectedRoom to currentTableListData. It uses
	/// GetSortTypeToString, the same mapping as the reload call.
	/// </summary>
	public void GetNextTableListData(Action<List<TableListData>> dataReceive, string searchQuery, int pageNum, int entityPerPage)
	{
		Debug.Log("searchQuery:" + searchQuery);
		// Same room guard as the first-page calls. Here it reports only null, because this
		// callback has no page-count argument.
		if(selectedRoom == null || string.IsNullOrEmpty(selectedRoom.roomID) ){ dataReceive(null); return; }
		if(GameControl.Instance.isConnectServer)
		{
			Baccarat.MessageSet.Req_TableList requestMessage = new Baccarat.MessageSet.Req_TableList();
			requestMessage.clientStatus		= Baccarat.MessageSet.Req_TableList.ReqCode;
			requestMessage.requestCode		= masterManager.RequestCode;
			requestMessage.userId			= masterManager.SID;
			requestMessage.requestDate		= Baccarat.Support.Helper.NowDate();
			requestMessage.roomId			= selectedRoom.roomID;
			requestMessage.gameSortType		= GetSortTypeToString(searchQuery);
			requestMessage.pageNumber		= pageNum;
			requestMessage.rowCount			= entityPerPage;
			string requestString = requestMessage.WriteToJson();
			
			masterManager.httpManager.RequestHtml
			(
				Baccarat.MessageSet.Req_TableList.TargetUrl,
				requestString,
				delegate(string response)
				{
					Baccarat.MessageSet.Res_TableList resMessage = new Baccarat.MessageSet.Res_TableList();
					resMessage.ReadFromJson(response);
					if(resMessage.serverStatus == Baccarat.MessageSet.Res_TableList.ResCodeSuccess)
					{
						Debug.Log(masterManager.Log("TableList Success"));
						
						foreach(Baccarat.MessageSet.Res_TableList.TableDetailInfo detailInfo in resMessage.tableDetails)
						{
							TableListData tableData		= new TableListData();

							
							tableData.tableID 			= detailInfo.tableId;
							tableData.minBetting 		= detailInfo.minBettingChip;
							tableData.maxBetting 		= detailInfo.maxBettingChip;
							tableData.isLock 			= detailInfo.isLock;
							tableData.userGrade 		= detailInfo.userGrade;
							tableData.lev 				= detailInfo.minUserLevel;
							tableData.lockType			= detailInfo.lockType;
							for(int i = 0 ; i < tableData.userList.Length ; i++){
								tableData.userList[i]	= new UserInfo();
							}
							

							
							if(!string.IsNullOrEmpty(detailInfo.userList)) // 혹시나 값이 비었을때 ( 테이블 사람 리스트 )
							{
								string[] splitTableUserInfo = System.Text.RegularExpressions.Regex.Split(detailInfo.userList, ".<,");
								for(int i = 0 ; i < splitTableUserInfo.Length ; i++)
								{
									string[] splitUserInfo = System.Text.RegularExpressions.Regex.Split(splitTableUserInfo[i], ".`,");
									if(splitUserInfo.Length >= 3)
									{
										tableData.userList[i].userID		= splitUserInfo[0];
										tableData.userList[i].userPicUrl	= splitUserInfo[1];
										tableData.userList[i].userName		= splitUserInfo[2];
									}
								}
							}
			
			
							tableData.scoreboardString	= detailInfo.scores;
							
							// Tables are appended without clearing, so the list grows with each
							// page fetched.
							currentTableListData.Add(tableData);
						}
						
						dataReceive(currentTableListData);
					}
					else
					{
						Debug.Log("TableList Failed - " + resMessage.serverStatus + ":" + resMessage.statusDesc);
						// Failure passes null. The tables already loaded stay in
						// currentTableListData.
						dataReceive(null);
					}
				},
				true
			);
		}
		else
		{
			// Offline, the cached table list is returned as it is.
			dataReceive(currentTableListData);
		}
	}
	
}
