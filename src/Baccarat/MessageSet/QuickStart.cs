using System;
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
		//퀵스타트
		public class Req_QuickStart
		{
				public static readonly string TargetUrl = "game/quickstart";
				public static readonly string ReqCode = "GLC0000";

				public string clientStatus;		// 서버 상태
				public string requestCode;		// 요구전문코드
				public string securedUserId;	// 사용자아이디
				public string requestDate;		// 요구시간
				public int userLevel;			// 유저레벨
				public long minBettingChip;		// 최소 배팅 가능액
				public long maxBettingChip;		// 최대 배팅 가능액

				/// <summary>
				/// userLevel and both betting limits are always written, and unset ones go out as
				/// 0.
				/// </summary>
				public string WriteToJson()
				{
						Dictionary<string, object> packetDic = new Dictionary<string,object>() {
								{"clientStatus", this.clientStatus},
								{"requestCode", this.requestCode},
								{"securedUserId", this.securedUserId},
								{"requestDate", this.requestDate},
								{"userLevel", this.userLevel},
								{"minBettingChip", this.minBettingChip},
								{"maxBettingChip", this.maxBettingChip},
						};

						string json = Json.Serialize(packetDic);

						return json;
				}
		}
		public class Res_QuickStart
		{
				public static readonly string ResCodeSuccess = "GLS0000";
				public static readonly string ResCodeNoRoom = "GLS0001";
				public static readonly string ResCodeNoEnter = "GLS0002";

				public string requestCode;  		// 요구전문코드
				public string serverStatus;  		// SUCCESS('0000'), FAIL('9999')
				public string statusDesc;			// serverStatus 값 설명
				public string responseDate;			// 서버에서 받은 시간
				public string message;				// 오류값이 발생한 경우 출력할 메시지

				public string securedUserId;		// requestCode 가 GLS9999 인 경우의 DB에 저장 된 아이디
				public string tableId;				// 할당된 테이블 Id

				/// <summary>
				/// All seven keys must exist or the indexer throws. A JSON null tableId or
				/// securedUserId reads as an empty string, never null.
				/// </summary>
				public void ReadFromJson(string json)
				{
						var dic = Json.Deserialize(json) as Dictionary<string, object>;

						requestCode = dic["requestCode"] + "";
						serverStatus = dic["serverStatus"] + "";
						statusDesc = dic["statusDesc"] + "";
						responseDate =  dic["responseDate"] + "";
						message =  dic["message"] + "";
						securedUserId = System.Convert.ToString(dic["securedUserId"]);
						tableId = System.Convert.ToString(dic["tableId"]);
				}
		}
}
