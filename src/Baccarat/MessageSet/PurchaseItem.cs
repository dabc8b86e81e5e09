/*
 * Sends an in-app purchase with the store receipt data and reads back the user's chip, gold,
 * experience and VIP totals from the reply. WriteToJson writes all ten request fields, including
 * orderId, signedData, signature and purchaseKey. Res_PurchaseItem.ReadFromJson copies the header,
 * then the balances and the purchaseKey the server returns. Besides success, the response declares
 * ResCodeClear and ResCodeNoList.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
		//Item 구입
		public class Req_PurchaseItem
		{
				public static readonly string TargetUrl = "purchase/purchaseitem";
				public static readonly string ReqCode = "WCC0000";

				public string clientStatus;		// 서버 상태
				public string requestCode;		// 요구전문코드
				public string securedUserId;	// 사용자아이디
				public string requestDate;		// 요구시간
				public string itemCode;			// ItemCode
				public string orderId;			// google store orderID
				public string signedData;		// google store signeddata
				public string signature;		// google store signature
				public string clientPlatform;	// 단말기 Platform type
				public string purchaseKey;		//구매에 필요한 Key 값

				/// <summary>
				/// The receipt strings pass through unchanged; nothing here checks them, and the
				/// only change applied is MiniJSON's string escaping.
				/// </summary>
				public string WriteToJson()
				{
						Dictionary<string, object> packetDic = new Dictionary<string,object>() {
								{"clientStatus", this.clientStatus},
								{"requestCode", this.requestCode},
								{"securedUserId", this.securedUserId},
								{"requestDate", this.requestDate},
								{"itemCode", this.itemCode},
								{"orderId", this.orderId},
								{"signedData", this.signedData},
								{"signature", this.signature},
								{"clientPlatform", this.clientPlatform},
								{"purchaseKey", this.purchaseKey},
						};

						string json = Json.Serialize(packetDic);

						return json;
				}
		}
		public class Res_PurchaseItem
		{
				public static readonly string ResCodeSuccess = "WCS0000";
				public static readonly string ResCodeClear = "WCS0001";
				public static readonly string ResCodeNoList = "WCS0002";

				public string requestCode;  		// 요구전문코드
				public string serverStatus;  		// SUCCESS('0000'), FAIL('9999')
				public string statusDesc;			// serverStatus 값 설명
				public string responseDate;			// 서버에서 받은 시간
				public string message;				// 오류값이 발생한 경우 출력할 메시지

				public string securedUserId;
				public long userChip;				// 보유칩
				public long userGold;				// 보유골드
				public string itemCode;				// ItemCode
				public long userExperience;			// 경험치
				public long userTotalExperience;	// 총 경험치
				public long userVipPoint;			// VIP Point
				public string purchaseKey;			//구매에 필요한 Key 값

				public void ReadFromJson(string json)
				{
						var dic = Json.Deserialize(json) as Dictionary<string, object>;

						requestCode = dic["requestCode"] + "";
						serverStatus = dic["serverStatus"] + "";
						statusDesc = dic["statusDesc"] + "";
						responseDate =  dic["responseDate"] + "";
						message =  dic["message"] + "";
				
						// These fields use Convert.ToString instead of concatenation, but a null
						// still ends up as "" in both cases.
						securedUserId = System.Convert.ToString(dic["securedUserId"]);
						// Each balance is a long; Convert.ToInt64 rounds a fractional JSON number
						// to the nearest even value, so 10.5 becomes 10 and 11.5 becomes 12.
						userChip = System.Convert.ToInt64(dic["userChip"]);
						userGold = System.Convert.ToInt64(dic["userGold"]);
						itemCode = System.Convert.ToString(dic["itemCode"]);
						userExperience = System.Convert.ToInt64(dic["userExperience"]);
						userTotalExperience = System.Convert.ToInt64(dic["userTotalExperience"]);
						userVipPoint = System.Convert.ToInt64(dic["userVipPoint"]);
						// The server returns purchaseKey under the same name as the request field,
						// so the caller can compare the two.
						purchaseKey = System.Convert.ToString(dic["purchaseKey"]);
				}
		}
}
