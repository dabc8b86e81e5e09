/*
 * Sends a note purchase request that carries only the common header fields and reads back the
 * user's gold. WriteToJson emits exactly four keys. Res_NotePurchase.ReadFromJson copies the
 * header strings, then userId and userGold, and throws if any of those keys is missing. Besides
 * success, the response declares ResCodeNoGold as a second code.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
		//노트 구입
		public class Req_NotePurchase
		{
				public static readonly string TargetUrl = "score/notepurchase";
				public static readonly string ReqCode = "SNC0000";

				public string clientStatus;		// 서버 상태
				public string requestCode;		// 요구전문코드
				public string securedUserId;	// 사용자아이디
				public string requestDate;		// 요구시간

				public string WriteToJson()
				{
						Dictionary<string, object> packetDic = new Dictionary<string,object>() {
								{"clientStatus", this.clientStatus},
								{"requestCode", this.requestCode},
								{"securedUserId", this.securedUserId},
								{"requestDate", this.requestDate},
						};

						string json = Json.Serialize(packetDic);

						return json;
				}
		}
		public class Res_NotePurchase
		{
				public static readonly string ResCodeSuccess = "SNS0000";
				public static readonly string ResCodeNoGold = "SNS0001";

				public string requestCode;  		// 요구전문코드
				public string serverStatus;  		// SUCCESS('0000'), FAIL('9999')
				public string statusDesc;			// serverStatus 값 설명
				public string responseDate;			// 서버에서 받은 시간
				public string message;				// 오류값이 발생한 경우 출력할 메시지

				public long userId;					// requestCode 가 WPS9999 인 경우의 DB에 저장 된 아이디
				public long userGold;				// 보유 골드

				public void ReadFromJson(string json)
				{
						var dic = Json.Deserialize(json) as Dictionary<string, object>;

						requestCode = dic["requestCode"] + "";
						serverStatus = dic["serverStatus"] + "";
						statusDesc = dic["statusDesc"] + "";
						responseDate =  dic["responseDate"] + "";
						message =  dic["message"] + "";
						// Both ids and gold are read as long; a JSON null gives 0, so a 0 here
						// does not by itself show that the server reported an empty balance.
						userId = System.Convert.ToInt64(dic["userId"]);
						userGold = System.Convert.ToInt64(dic["userGold"]);
				}
		}
}
