/*
 * Builds the JSON body for a daily lucky box claim. Next to the common header it sends the chosen
 * reward index and a unique id, with userId sent under the key "securedUserId".
 */
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
		//Lucky Box Receive
		public class Req_ReceiveLuckyBox
		{
				public static readonly string TargetUrl = "luckybox/dailyreceive";
				public static readonly string ReqCode = "ENC0000";

				public string clientStatus;		// 서버 상태
				public string requestCode;		// 요구전문코드
				public string userId;			// 사용자아이디
				public string requestDate;		// 요구시간
				public int rewardCount;			// 보상 선택 인덱스
				public string uniqueId;			// 유니크 아이디

				/// <summary>
				/// rewardCount goes out as a JSON number and uniqueId as a string, or as null if it
				/// is unset; no range check on the index happens here.
				/// </summary>
				public string WriteToJson()
				{
						Dictionary<string, object> packetDic = new Dictionary<string,object>() {
								{"clientStatus", this.clientStatus},
								{"requestCode", this.requestCode},
								{"securedUserId", this.userId},
								{"requestDate", this.requestDate},
								{"rewardCount", this.rewardCount},
								{"uniqueId", this.uniqueId},
						};

						string json = Json.Serialize(packetDic);

						return json;
				}
		}
}
