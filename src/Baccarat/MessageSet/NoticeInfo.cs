/*
 * Fetches a notice text. Req_NoticeInfo serializes the four header fields, with userId sent under
 * the key "securedUserId". Res_NoticeInfo.ReadFromJson copies the header and the single
 * description string. Each string is read by concatenating with "", so JSON nulls become empty
 * strings. A missing key, or a reply that is not a JSON object, still throws.
 */
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
		//Notice API
		public class Req_NoticeInfo
		{
				public static readonly string TargetUrl = "game/noticeinfo";
				public static readonly string ReqCode = "NIC0000";

				public string clientStatus;		// 서버 상태
				public string requestCode;		// 요구전문코드
				public string userId;			// 사용자아이디
				public string requestDate;		// 요구시간

				public string WriteToJson()
				{
						Dictionary<string, object> packetDic = new Dictionary<string,object>() {
								{"clientStatus", this.clientStatus},
								{"requestCode", this.requestCode},
								{"securedUserId", this.userId},
								{"requestDate", this.requestDate},
						};

						string json = Json.Serialize(packetDic);

						return json;
				}
		}
		public class Res_NoticeInfo
		{
				public static readonly string ResCodeSuccess = "NIS0000";

				public string requestCode;  		// 요구전문코드
				public string serverStatus;  		// SUCCESS('0000'), FAIL('9999')
				public string statusDesc;			// serverStatus 값 설명
				public string responseDate;			// 서버에서 받은 시간
				public string message;				// 오류값이 발생한 경우 출력할 메시지

				public string description;			

				public void ReadFromJson(string json)
				{
						var dic = Json.Deserialize(json) as Dictionary<string, object>;

						requestCode = dic["requestCode"] + "";
						serverStatus = dic["serverStatus"] + "";
						statusDesc = dic["statusDesc"] + "";
						responseDate =  dic["responseDate"] + "";
						message =  dic["message"] + "";
						// An empty description results both when the server sends "" and when it
						// sends null; the code cannot tell the two apart.
						description = dic["description"] + "";
				}
		}
}
