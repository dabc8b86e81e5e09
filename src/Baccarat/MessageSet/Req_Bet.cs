using System;
using System.Collections.Generic;

using MiniJSON;

namespace Baccarat.MessageSet
{
	/// <summary>
	/// Bet request. WriteToJson sends every field, so an unset string goes out as JSON null rather
	/// than being left out.
	/// </summary>
	public class Req_Bet
	{
		public static readonly string ReqCode = "GBC0000";
		
		public string clientStatus;
		public string requestCode;
		
		public string requestDate;
		public string securedUserId;  //유저 식별자
		
		public string tableId;  //테이블 아이디
		public int chairNumber; //자리넘버
		public string betType;//	char	배팅타입(P: 플레이어, B: 뱱커, T: 타이, PP: 플레이어페어, BB: 뱅커페어)
		/// <summary>
		/// betType, chairNumber and betChip are sent exactly as set; nothing here checks them
		/// against the listed types or table limits.
		/// </summary>
		public long betChip;//	int	배팅금액
		
		public string WriteToJson()
		{
			var client = new Dictionary<string, object> { 
				{"requestCode", requestCode},
				{"clientStatus", clientStatus},
				{"requestDate", requestDate},
				{"securedUserId", securedUserId},
				{"tableId", tableId},
				{"chairNumber", chairNumber},
				{"betType", betType},
				{"betChip", betChip}
			};
			
			return Json.Serialize(client);
		}
	}
	
	/// <summary>
	/// Bet response. ReadFromJson needs every key it reads, and a missing key throws
	/// KeyNotFoundException. A JSON null becomes "" for strings and 0 for numbers.
	/// </summary>
	public class Res_Bet
	{
		//배팅성공
		public static readonly string ResCodeSuccess = "GBS0000";
		//배팅실패
		public static readonly string ResCodeFailed = "GBS0001";
		//방 정보가 없음
		public static readonly string ResCodeNoPlayer = "GBS0002";
		//최대베팅금 초과
		public static readonly string ResCodeMaxOver = "GBS0003";
		//최소베팅금 미만
		public static readonly string ResCodeMinUnder = "GBS0004";
		//칩부족
		public static readonly string ResCodeNotEnoughtMoney = "GBS0005";
		//기타 오류
		public static readonly string ResCodeError = "GBS0006";
		
		
		public string serverStatus;
		public string requestCode;
		public string statusDesc;
		
		public string message;						//결과값 메세지
		
		public string securedUserId;  				//유저 식별자
		public long userId;            				//유저 아이디
		
		public string tableId;                  //테이블 Id
		public string betType;					//	char	배팅타입(P: 플레이어, B: 뱱커, T: 타이, PP: 플레이어페어, BB: 뱅커페어)
		public long betChip;					//	int	배팅금액
		
		public int chairNumber;					//자리넘버
		
		public long userChip;					//잔액
		
		public void ReadFromJson(String json) {
			Dictionary<string, object> resDic = (Dictionary<string, object>) Json.Deserialize(json);
			serverStatus = string.Concat(resDic["serverStatus"], string.Empty);
			requestCode = string.Concat(resDic["requestCode"], string.Empty);
			statusDesc = string.Concat(resDic["statusDesc"], string.Empty);
			message = string.Concat(resDic["message"], string.Empty);
			userId = Convert.ToInt64(resDic["userId"]);
			securedUserId = string.Concat(resDic["securedUserId"], string.Empty);
			tableId = string.Concat(resDic["tableId"], string.Empty);
			betType = string.Concat(resDic["betType"], string.Empty);
			betChip = Convert.ToInt64(resDic["betChip"]);
			// Convert.ToInt32 throws OverflowException if chairNumber is beyond int range. The
			// long fields accept any JSON integer.
			chairNumber = Convert.ToInt32(resDic["chairNumber"]);
			userChip = Convert.ToInt64(resDic["userChip"]);
		}
		
		public Res_Bet()
		{
			
		}
		
	}
}
