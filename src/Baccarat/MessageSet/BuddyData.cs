/*
 * Builds the JSON body of a buddy change request and reads the server's reply back into plain
 * public fields. The caller fills the Req_ModifyBuddy fields and calls WriteToJson. The reply text
 * goes to Res_ModifyBuddy.ReadFromJson, which overwrites every field that class declares. Neither
 * class checks any value; MiniJSON handles the text format on both sides.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
		//찿구 추가 삭제
		public class Req_ModifyBuddy
		{
				public static readonly string TargetUrl = "buddy/modify";
				public static readonly string ReqCode = "WPC0000";

				public string clientStatus;		// 서버 상태
				public string requestCode;		// 요구전문코드
				public string securedUserId;	// 로그인 사용자아이디
				public string requestDate;		// 요구시간
				public long targetUser;			// 목표 사용자 
				public int actionCode;			// 요청코드

				/// <summary>
				/// Every field is written, even when it is null; targetUser and actionCode go out
				/// as JSON numbers and the strings go out as given.
				/// </summary>
				public string WriteToJson()
				{
						Dictionary<string, object> packetDic = new Dictionary<string,object>() {
								{"clientStatus", this.clientStatus},
								{"requestCode", this.requestCode},
								{"securedUserId", this.securedUserId},
								{"requestDate", this.requestDate},
								{"targetUser", this.targetUser},
								{"actionCode", this.actionCode},
						};

						string json = Json.Serialize(packetDic);

						return json;
				}
		}

		public class Res_ModifyBuddy
		{
				public static readonly string ResCodeSuccess = "WPS0000";
				public static readonly string ResCodeDeleteSuccess = "WPS0001";

				public string requestCode;  		// 요구전문코드
				public string serverStatus;  		// SUCCESS('0000'), FAIL('9999')
				public string statusDesc;			// serverStatus 값 설명
				public string responseDate;			// 서버에서 받은 시간
				public string message;				// 오류값이 발생한 경우 출력할 메시지

				public long userId;					// requestCode 가 WPS9999 인 경우의 DB에 저장 된 아이디
				public long targetUser;
				public int actionCode;				// 응답코드

				public void ReadFromJson(string json)
				{
						// If the text is not a JSON object, dic is null and the first lookup
						// throws; a missing key throws KeyNotFoundException from the indexer.
						var dic = Json.Deserialize(json) as Dictionary<string, object>;

						// Concatenating with "" turns a JSON null into an empty string instead of
						// null.
						requestCode = dic["requestCode"] + "";
						serverStatus = dic["serverStatus"] + "";
						statusDesc = dic["statusDesc"] + "";
						responseDate =  dic["responseDate"] + "";
						message =  dic["message"] + "";
						// Convert.ToInt64 gives 0 for a JSON null and parses numeric text, so "15"
						// becomes 15.
						userId = System.Convert.ToInt64(dic["userId"]);
						targetUser = System.Convert.ToInt64(dic["targetUser"]);
						actionCode = System.Convert.ToInt32(dic["actionCode"]);
				}
		}
}
