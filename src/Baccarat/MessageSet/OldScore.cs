/*
 * Fetches a stored score record for a table and item code. Req_OldScore sends the header, tableId
 * and itemCode, with userId sent under "securedUserId". Res_OldScore.ReadFromJson copies the
 * header, then the room and game settings. It then builds a ScoreDetailInfo from the nested
 * "scoreDetail" object and fills its five outcome counters. scoreDetails gets a new object on
 * every parse, so callers can read it without a null check.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
		// 점수표 가져오기
		public class Req_OldScore
		{
				public static readonly string TargetUrl = "score/oldscore";
				public static readonly string ReqCode = "SLC1000";

				public string clientStatus;		// 서버 상태
				public string requestCode;		// 요구전문코드
				public string userId;			// 사용자아이디
				public string requestDate;		// 요구시간
				public string tableId;
				public string itemCode;

				public string WriteToJson()
				{
						Dictionary<string, object> packetDic = new Dictionary<string,object>() {
								{"clientStatus", this.clientStatus},
								{"requestCode", this.requestCode},
								{"securedUserId", this.userId},
								{"requestDate", this.requestDate},
								{"tableId", this.tableId},	
								{"itemCode", this.itemCode},	
						};

						string json = Json.Serialize(packetDic);

						return json;
				}
		}
		public class Res_OldScore
		{
				public static readonly string ResCodeSuccess = "SLS1000";
				public static readonly string ResCodeTime= "SLS1001";

				public string requestCode;  		// 요구전문코드
				public string serverStatus;  		// SUCCESS('0000'), FAIL('9999')
				public string statusDesc;			// serverStatus 값 설명
				public string responseDate;			// 서버에서 받은 시간
				public string message;				// 오류값이 발생한 경우 출력할 메시지

				public long userId;					// requestCode 가 WPS9999 인 경우의 DB에 저장 된 아이디
				public string scorePattern;			// 점수 결과
				public ScoreDetailInfo scoreDetails;
				public string roomId;
				public int minUserLevel;
				public string tableId;
				public long minBettingChip;
				public long maxBettingChip;
				public string createDate;
				public long gameSetId;
				public int roundCount;

				public void ReadFromJson(string json)
				{
						var dic = Json.Deserialize(json) as Dictionary<string, object>;

						requestCode = dic["requestCode"] + "";
						serverStatus = dic["serverStatus"] + "";
						statusDesc = dic["statusDesc"] + "";
						responseDate =  dic["responseDate"] + "";
						message =  dic["message"] + "";
						userId = System.Convert.ToInt64(dic["userId"]);
						// scorePattern stays a raw string; nothing here parses its contents.
						scorePattern = System.Convert.ToString(dic["scorePattern"]);
						roomId = System.Convert.ToString(dic["roomId"]);
						minUserLevel = System.Convert.ToInt32(dic["minUserLevel"]);
						tableId = System.Convert.ToString(dic["tableId"]);
						// The two betting limits are read independently; nothing here enforces
						// minBettingChip <= maxBettingChip.
						minBettingChip = System.Convert.ToInt64(dic["minBettingChip"]);
						maxBettingChip = System.Convert.ToInt64(dic["maxBettingChip"]);
						createDate = System.Convert.ToString(dic["createDate"]);
						gameSetId = System.Convert.ToInt64(dic["gameSetId"]);
						roundCount = System.Convert.ToInt32(dic["roundCount"]);

						// The object is created before the lookup, so when "scoreDetail" is a JSON
						// null or not an object, all counters stay 0 instead of the field being
						// null; the key itself must still exist.
						scoreDetails = new ScoreDetailInfo();

						// The key on the wire is "scoreDetail", singular, while the field is named
						// scoreDetails.
						var roomItem = dic["scoreDetail"] as Dictionary<string,object>;
						if(roomItem != null)
						{
								scoreDetails.ReadFromJson(roomItem);
						}
				}

				public class ScoreDetailInfo
				{
		
						public int tieCount;
						public int playerCount;
						public int bankerCount;
						public int pPairCount;
						public int bPairCount;
		
						/// <summary>
						/// Reads the five counters from the nested object; a missing key throws and
						/// a null value becomes 0.
						/// </summary>
						public void ReadFromJson(Dictionary<string, object> items)
						{
								tieCount = System.Convert.ToInt32(items["tieCount"]);
								playerCount = System.Convert.ToInt32(items["playerCount"]);
								bankerCount = System.Convert.ToInt32(items["bankerCount"]);
								pPairCount = System.Convert.ToInt32(items["pPairCount"]);
								bPairCount = System.Convert.ToInt32(items["bPairCount"]);
						}
				}

		}
}
