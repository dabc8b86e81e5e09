/*
 * Asks the server what it takes to unlock one table. Req_UnlockInfo sends the secured user id and
 * tableId to game/tableunlock. Res_UnlockInfo.ReadFromJson fills the status fields, the fee type
 * and fee, the counts of unlock items held and required, web and mobile event image URLs, and a
 * purchase type and price.
 */
using System;
using System.Collections.Generic;

using MiniJSON;


namespace Baccarat.MessageSet
{
	public class Req_UnlockInfo
	{
		public static readonly string TargetUrl = "game/tableunlock";
		public static readonly string ReqCode = "WAC2000";
		
		public string clientStatus;
		public string requestCode;
		public string securedUserId;
		public string requestDate;
		
		
		public string tableId;			//테이블아이디
		
		public string WriteToJson()
		{
			// Uses the same envelope keys as the other requests in this namespace, plus tableId.
			var reqDic = new Dictionary<string, object> { 
				{"clientStatus", clientStatus}, 
				{"requestCode", requestCode}, 
				{"securedUserId", securedUserId},
				{"requestDate", requestDate},
				{"tableId", tableId},
			};
			
			return Json.Serialize(reqDic);
		}
	}
	
	
	
	public class Res_UnlockInfo
	{
		public static readonly string ResCodeSuccess = "WAS2000";            //정상
		public static readonly string ResCodeNoScore = "WAS2001";             //테이블 정보 없음
		
		public string requestCode;
		public string serverStatus;
		public string statusDesc;
		public string responseDate;
		
		public string message;          //mConnResult
		public long userId;
		
		public string tableId;			//테이블아이디		
		public string feeType; //수수료 타입
		public string fee; //해정수수료
		public int itemCount; //소지중인 해제 아이템 갯수
		public int count; //해제아이템에 요구되는 갯수
		public string eventImageUrl; //웹 전용 이벤트 이미지 URL
		public string eventMobileImageUrl; //모바일 전용 이벤트 이미지 URL
		public int buyItemType; //특정 이미지 구매 타입
		public int buyItemPrice; //특정 테이블 아이템 구매 가격
		
		public void ReadFromJson(String json) {
			// Each of the fifteen keys read below must be present or the indexer throws; null
			// values become empty strings or 0.
			Dictionary<string, object> resDic = (Dictionary<string, object>) Json.Deserialize(json);
			requestCode = string.Concat(resDic["requestCode"], string.Empty);
			serverStatus = string.Concat(resDic["serverStatus"], string.Empty);
			statusDesc = string.Concat(resDic["statusDesc"], string.Empty);
			responseDate = string.Concat(resDic["responseDate"], string.Empty);	
			message = string.Concat(resDic["message"], string.Empty);
			
			userId = Convert.ToInt64(resDic["userId"]);
			tableId = Convert.ToString(resDic["tableId"]);
			feeType = Convert.ToString(resDic["feeType"]);
			// fee stays text even when the server sends a number: a JSON 500 becomes the string
			// "500".
			fee = Convert.ToString(resDic["fee"]);
			itemCount = Convert.ToInt32(resDic["itemCount"]);
			count = Convert.ToInt32(resDic["count"]);
			eventImageUrl = Convert.ToString(resDic["eventImageUrl"]);
			eventMobileImageUrl = Convert.ToString(resDic["eventMobileImageUrl"]);
			buyItemType = Convert.ToInt32(resDic["buyItemType"]);
			// buyItemPrice is an int, so a price above the int range throws OverflowException
			// here.
			buyItemPrice = Convert.ToInt32(resDic["buyItemPrice"]);
		}
	}	
}
