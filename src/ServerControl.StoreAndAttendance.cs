/*
 * Loads user pictures, replays a previous bet, and sends store, coupon, mini-slot and attendance
 * requests to the server. The picture coroutines download an image, fall back to a bundled
 * default, store the result in UserInfoCache and then hand it to the caller. Each server request
 * first checks GameControl's connection flag, fills a request object with masterManager's request
 * code, session id and current date, and posts it as JSON through masterManager.httpManager. The
 * response is parsed into the matching type; on success it goes to the callback, otherwise the
 * wait message is closed, an error is shown and the callback gets null. The Press methods only
 * open a named NGUI prefab.
 */
using System;
using System.Collections;

using Baccarat.Manager;
using Baccarat.Support;
using Baccarat.MessageSet;

using UnityEngine;

//======================================================
//================== Server Communication ==============
//======================================================
public partial class ServerControl : MonoBehaviour
{
	/// <summary>
	/// Coroutine that yields until the download ends, then produces a texture for userID. Any
	/// download error gives the bundled default picture. returnNum is passed back unchanged so the
	/// caller can tell which request the texture belongs to.
	/// </summary>
	private IEnumerator LoadImageInUserID(string url, string userID, int returnNum, Action<int, Texture> textureReceive)
	{
		WWW www = new WWW(url);
		yield return www;

		Texture tex;
		if(www.isDone && www.error == null)
		{
			// A downloaded texture of exactly 8 by 8 pixels is treated as no picture and replaced
			// with the default.
			if(www.texture.width == 8 && www.texture.height == 8)
			{
				tex = Resources.Load("userPic-default", typeof(Texture)) as Texture;
			}
			else
			{
				Debug.Log("UserInfoCache_userID" + userID);
				tex = www.texture;
			}
		}
		else
		{
			tex = Resources.Load("userPic-default", typeof(Texture)) as Texture;
		}

		// The picture is cached before the callback runs, so code reached from the callback can
		// already read it from UserInfoCache.
		UserInfoCache.SetUserPicture(userID, tex);
		textureReceive(returnNum, tex);
	}

	/// <summary>
	/// Same flow as LoadImageInUserID, but the callback receives the texture together with userID
	/// instead of a slot number.
	/// </summary>
	private IEnumerator LoadImageAIDInUserID(string url, string userID, Action<Texture, string> textureReceive)
	{
		WWW www = new WWW(url);
		yield return www;

		Texture tex;
		if(www.isDone && www.error == null)
		{
			if(www.texture.width == 8 && www.texture.height == 8)
			{
				tex = Resources.Load("userPic-default", typeof(Texture)) as Texture;
			}
			else
			{
				tex = www.texture;
			}
		}
		else
		{
			tex = Resources.Load("userPic-default", typeof(Texture)) as Texture;
		}

		UserInfoCache.SetUserPicture(userID, tex);
		textureReceive(tex, userID);
	}

	/// <summary>
	/// Coroutine that re-sends a previous round's bets for the local seat, waiting 0.3 seconds
	/// after each request. Every step checks the shared rebetLevel field first, so if it drops to 0
	/// during a wait, the remaining bets are not sent.
	/// </summary>
	private IEnumerator RebetDelay(BettingChip rebet)
	{
		rebetLevel = 1;

		// Banker and player bets are exclusive here: when both are positive, only the banker
		// amount is re-sent.
		if(rebet.bankerChips > 0L && rebetLevel > 0)
		{
			userBettingControl.RequestBetting(rebet.bankerChips, BettingType.Banker, selectedTable.userList[(int)PlayerSeat.SELF].chairNumber);
			yield return new WaitForSeconds(0.3f);
		}
		else if(rebet.playerChips > 0L && rebetLevel > 0)
		{
			userBettingControl.RequestBetting(rebet.playerChips, BettingType.Player, selectedTable.userList[(int)PlayerSeat.SELF].chairNumber);
			yield return new WaitForSeconds(0.3f);
		}

		if(rebet.tieChips > 0L && rebetLevel > 0)
		{
			userBettingControl.RequestBetting(rebet.tieChips, BettingType.Tie, selectedTable.userList[(int)PlayerSeat.SELF].chairNumber);
			yield return new WaitForSeconds(0.3f);
		}

		if(rebet.bankerPairChips > 0L && rebetLevel > 0)
		{
			userBettingControl.RequestBetting(rebet.bankerPairChips, BettingType.BankerPair, selectedTable.userList[(int)PlayerSeat.SELF].chairNumber);
			yield return new WaitForSeconds(0.3f);
		}

		if(rebet.playerPairChips > 0L && rebetLevel > 0)
		{
			userBettingControl.RequestBetting(rebet.playerPairChips, BettingType.PlayerPair, selectedTable.userList[(int)PlayerSeat.SELF].chairNumber);
			yield return new WaitForSeconds(0.3f);
		}

		// If rebetLevel is 2 at this point, NoMoreDeal is called after another half second.
		if(rebetLevel == 2)
		{
			yield return new WaitForSeconds(0.5f);
			Instance.NoMoreDeal();
		}
		// Resetting to 0 marks the replay as finished for any code that reads rebetLevel.
		rebetLevel = 0;

		yield break;
	}

	#region Login & LoginParse
	/// <summary>
	/// Reports a login attempt, identified by uniqueCode, loginSeq and isSuccess, as query
	/// parameters on a GET request. The base address comes from an environment variable, with a
	/// built-in default when that variable is unset.
	/// </summary>
	public void SendLoginLogToServer(int loginSeq, int isSuccess)
	{
		string targetUrl = Environment.GetEnvironmentVariable("BACCARAT_SERVER_URL") ?? "http://baccarat.example/";

		// The base address is moved from http to https and from port 9000 to 8443 before the path
		// is added.
		targetUrl = targetUrl.Replace("http://", "https://");
		targetUrl = targetUrl.Replace(":9000", ":8443");

		string scriptPath = targetUrl + "loginlog?uniqueCode=" + uniqueCode + "&loginSeq=" + loginSeq.ToString() + "&isSuccess=" + isSuccess.ToString();

		Debug.Log(scriptPath);
		
		// Creating the WWW object starts the request; nothing waits for it or reads its result.
		WWW www = new WWW(scriptPath);
	}
	#endregion

	#region STORE
	/// <summary>
	/// Asks the server for the store items of the first tab and passes the parsed list to
	/// dataReceive.
	/// </summary>
	public void GetStoreItemData(Action<Res_StoreItemList> dataReceive)
	{
		// When not connected the method returns without calling dataReceive, so callers must not
		// count on a callback.
		if(!GameControl.Instance.isConnectServer)
			return;
			
		GameObjectProvider.Instance.QuitObject("waitMessage");
		
		Req_StoreItemList req_storeList = new Req_StoreItemList();
		
		req_storeList.clientStatus = Req_StoreItemList.ReqCode;
		req_storeList.requestCode = masterManager.RequestCode;
		req_storeList.userId = masterManager.SID;
		req_storeList.requestDate = Helper.NowDate();
		req_storeList.tabIndex = Req_StoreItemList.Tab_00;

		masterManager.httpManager.RequestHtml(Req_StoreItemList.TargetUrl, req_storeList.WriteToJson(), (string json) =>
		{
			Res_StoreItemList resData = new Res_StoreItemList();
			resData.ReadFromJson(json);
			if(resData.serverStatus == Res_StoreItemList.ResCodeSuccess)
			{
				dataReceive(resData);
				Debug.Log("StoreItemList_Request_Success");
			}
			else
			{
				GameObjectProvider.Instance.QuitObject("waitMessage");
				Debug.Log("GetGameInfo Failed - " + resData.serverStatus + ":" + resData.statusDesc);
				ShowErrorMsg(resData.serverStatus, resData.statusDesc, resData.message);
				// A failed status still calls dataReceive, with null, so callers must check for
				// null.
				dataReceive(null);
			}
		}, true);
	}

	/// <summary>
	/// Sends a purchase for buyItemCode and follows the same connection check, error handling and
	/// null-on-failure rule as GetStoreItemData.
	/// </summary>
	public void BuyStoreItemData(string buyItemCode, Action<Res_StoreItemBuy> dataReceive)
	{
		if(!GameControl.Instance.isConnectServer)
			return;
			
		GameObjectProvider.Instance.QuitObject("waitMessage");
		
		Req_StoreItemBuy req_storeBuy = new Req_StoreItemBuy();
		
		req_storeBuy.clientStatus = Req_StoreItemBuy.ReqCode;
		req_storeBuy.requestCode = masterManager.RequestCode;
		req_storeBuy.userId = masterManager.SID;
		req_storeBuy.requestDate = Helper.NowDate();
		req_storeBuy.itemCode = buyItemCode;

		masterManager.httpManager.RequestHtml(Req_StoreItemBuy.TargetUrl, req_storeBuy.WriteToJson(), (string json) =>
		{
			Res_StoreItemBuy resData = new Res_StoreItemBuy();
			resData.ReadFromJson(json);
			if(resData.serverStatus == Res_StoreItemBuy.ResCodeSuccess)
			{
				dataReceive(resData);
				Debug.Log("Res_StoreItemBuy_Success");
			}
			else
			{
				GameObjectProvider.Instance.QuitObject("waitMessage");
				Debug.Log("GetGameInfo Failed - " + resData.serverStatus + ":" + resData.statusDesc);
				ShowErrorMsg(resData.serverStatus, resData.statusDesc, resData.message);
				Debug.Log("res_StoreItemBuy.message" + resData.message);
				dataReceive(null);
			}
		}, true);
	}
	#endregion

	#region COUPON

	/// <summary>
	/// Redeems a coupon code. The session id goes in securedUserId here, not userId as in the store
	/// requests.
	/// </summary>
	public void RequestCoupon(string code, Action<Res_Coupon> dataReceive)
	{
		if(!GameControl.Instance.isConnectServer)
			return;
			
		GameObjectProvider.Instance.QuitObject("waitMessage");
		
		Req_Coupon req_coupon = new Req_Coupon();
		
		req_coupon.clientStatus = Req_Coupon.ReqCode;
		req_coupon.requestCode = masterManager.RequestCode;
		req_coupon.securedUserId = masterManager.SID;
		req_coupon.requestDate = Helper.NowDate();
		req_coupon.couponCode = code;

		masterManager.httpManager.RequestHtml(Req_Coupon.TargetUrl, req_coupon.WriteToJson(), (string json) =>
		{
			Res_Coupon resData = new Res_Coupon();
			resData.ReadFromJson(json);
			if(resData.serverStatus == Res_Coupon.ResCodeSuccess)
			{
				dataReceive(resData);
				Debug.Log("Res_Coupon_Success");
			}
			else
			{
				GameObjectProvider.Instance.QuitObject("waitMessage");
				Debug.Log("GetGameInfo Failed - " + resData.serverStatus + ":" + resData.statusDesc);
				ShowErrorMsg(resData.serverStatus, resData.statusDesc, resData.message);
				Debug.Log("res_StoreItemBuy.message" + resData.message);
				dataReceive(null);
			}
		}, true);	
	}

	#endregion

	#region MiniSlot
	/// <summary>
	/// Requests mini-slot data for a bet of chip. On failure an empty status description goes to
	/// ShowErrorMsg with the server message.
	/// </summary>
	public void RequestMiniSlotInfo(long chip, Action<Res_MiniSlotInfo> dataReceive)
	{
		if(!GameControl.Instance.isConnectServer)
			return;
			
		GameObjectProvider.Instance.QuitObject("waitMessage");
		
		Req_MiniSlotInfo req_MiniSlotInfo = new Req_MiniSlotInfo();
		
		req_MiniSlotInfo.clientStatus = Req_MiniSlotInfo.ReqCode;
		req_MiniSlotInfo.requestCode = masterManager.RequestCode;
		req_MiniSlotInfo.userId = masterManager.SID;
		req_MiniSlotInfo.requestDate = Helper.NowDate();
		req_MiniSlotInfo.betChip = chip;

		masterManager.httpManager.RequestHtml(Req_MiniSlotInfo.TargetUrl, req_MiniSlotInfo.WriteToJson(), (string json) =>
		{
			Res_MiniSlotInfo resData = new Res_MiniSlotInfo();
			resData.ReadFromJson(json);
			if(resData.serverStatus == Res_MiniSlotInfo.ResCodeSuccess)
			{
				dataReceive(resData);
				Debug.Log("Res_MiniSlot_Success");
			}
			else
			{
				GameObjectProvider.Instance.QuitObject("waitMessage");
				Debug.Log("GetGameInfo Failed - " + resData.serverStatus);
				ShowErrorMsg(resData.serverStatus, string.Empty, resData.message);
				Debug.Log("res_StoreItemBuy.message" + resData.message);
				dataReceive(null);
			}
		}, true);	
	}

	/// <summary>
	/// Opens the mini-slot window prefab; no server request is made here.
	/// </summary>
	public void PressMiniSlot()
	{
		GameObjectProvider.Instance.InstancePrefabNGUI("miniSlot", null, null, null);
	}
	#endregion

	#region BANK
	public void PressBank()
	{
		GameObjectProvider.Instance.InstancePrefabNGUI("bank", null, null, null);
	}
	#endregion

	#region Attendance
	public void PressAttendance()
	{
		GameObjectProvider.Instance.InstancePrefabNGUI("attendance-CheckIn", null, null, null);
	}

	/// <summary>
	/// Requests attendance data, sending both the session id and masterManager.UID. The wait
	/// message is not closed before sending, only when the request fails.
	/// </summary>
	public void RequestAttendanceInfo(Action<Res_Attendance> dataReceive)
	{
		if(!GameControl.Instance.isConnectServer)
			return;
			
		Req_Attendance req_Attendance = new Req_Attendance();
		
		req_Attendance.clientStatus = Req_Attendance.ReqCode;
		req_Attendance.requestCode = masterManager.RequestCode;
		req_Attendance.securedUserId = masterManager.SID;
		req_Attendance.requestDate = Helper.NowDate();
		req_Attendance.userId = masterManager.UID;

		masterManager.httpManager.RequestHtml(Req_Attendance.TargetUrl, req_Attendance.WriteToJson(), (string json) =>
		{
			Res_Attendance resData = new Res_Attendance();
			resData.ReadFromJson(json);
			if(resData.serverStatus == Res_Attendance.ResCodeSuccess)
			{
				dataReceive(resData);
				Debug.Log("Res_Attendance_Success");
			}
			else
			{
				GameObjectProvider.Instance.QuitObject("waitMessage");
				Debug.Log("GetGameInfo Failed - " + resData.serverStatus);
				ShowErrorMsg(resData.serverStatus, string.Empty, resData.message);
				Debug.Log("res_StoreItemBuy.message" + resData.message);
				dataReceive(null);
			}
		}, true);	
	}

	/// <summary>
	/// Claims the attendance reward for count, using the same fields and failure handling as
	/// RequestAttendanceInfo.
	/// </summary>
	public void RequestAttendanceReward(int count, Action<Res_AttendanceReward> dataReceive)
	{
		if(!GameControl.Instance.isConnectServer)
			return;
			
		Req_AttendanceReward req_AttendanceReward = new Req_AttendanceReward();
		
		req_AttendanceReward.clientStatus = Req_AttendanceReward.ReqCode;
		req_AttendanceReward.requestCode = masterManager.RequestCode;
		req_AttendanceReward.securedUserId = masterManager.SID;
		req_AttendanceReward.requestDate = Helper.NowDate();
		req_AttendanceReward.userId = masterManager.UID;
		req_AttendanceReward.attendanceCount = count;

		masterManager.httpManager.RequestHtml(Req_AttendanceReward.TargetUrl, req_AttendanceReward.WriteToJson(), (string json) =>
		{
			Res_AttendanceReward resData = new Res_AttendanceReward();
			resData.ReadFromJson(json);
			if(resData.serverStatus == Res_AttendanceReward.ResCodeSuccess)
			{
				dataReceive(resData);
				Debug.Log("Res_AttendanceReward_Success");
			}
			else
			{
				GameObjectProvider.Instance.QuitObject("waitMessage");
				Debug.Log("GetGameInfo Failed - " + resData.serverStatus);
				ShowErrorMsg(resData.serverStatus, string.Empty, resData.message);
				Debug.Log("res_StoreItemBuy.message" + resData.message);
				dataReceive(null);
			}
		}, true);	
	}
	#endregion

}
