/*
 * Requests the list of items offered for purchase and turns each entry of the reply's "items"
 * array into a PurchaseItemDetailInfo. The request selects an item kind and a flag. The response
 * carries header fields, securedUserId, itemFlag, a purchaseKey and the item list. itemDetails is
 * rebuilt on each parse and is empty rather than null when "items" is null or not an array. Prices
 * are floats; counts, rates and bonus figures are ints.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
		//Item 리스트
		public class Req_PurchaseItemList
		{
				public static readonly string TargetUrl = "purchase/purchaseitemlist";
				public static readonly string ReqCode = "WBC0000";

				public string clientStatus;		// 서버 상태
				public string requestCode;		// 요구전문코드
				public string securedUserId;	// 사용자아이디
				public string requestDate;		// 요구시간
				/// <summary>
				/// itemType and itemFlag are both sent as plain ints; no check limits them to the
				/// values listed in their comments.
				/// </summary>
				public int itemType;			// 아이템구분[1:칩항목,2:골드항목]
				public int itemFlag;			// 0 항목이 구매 가능항목만 구매[0:전체]

				public string WriteToJson()
				{
						Dictionary<string, object> packetDic = new Dictionary<string,object>() {
								{"clientStatus", this.clientStatus},
								{"requestCode", this.requestCode},
								{"securedUserId", this.securedUserId},
								{"requestDate", this.requestDate},
								{"itemType", this.itemType},
								{"itemFlag", this.itemFlag},
						};

						string json = Json.Serialize(packetDic);

						return json;
				}
		}
		public class Res_PurchaseItemList
		{
				public static readonly string ResCodeSuccess = "WBS0000";
				public static readonly string ResCodeNoList = "WBS0001";

				public string requestCode;  		// 요구전문코드
				public string serverStatus;  		// SUCCESS('0000'), FAIL('9999')
				public string statusDesc;			// serverStatus 값 설명
				public string responseDate;			// 서버에서 받은 시간
				public string message;				// 오류값이 발생한 경우 출력할 메시지

				public string securedUserId;
				public int itemFlag;				// Item 표시 타입[0:표시,1:숨김]
				public string purchaseKey;			//구매에 필요한 Key 값
				public List<PurchaseItemDetailInfo> itemDetails;

				public void ReadFromJson(string json)
				{
						var dic = Json.Deserialize(json) as Dictionary<string, object>;
		
						requestCode = dic["requestCode"] + "";
						serverStatus = dic["serverStatus"] + "";
						statusDesc = dic["statusDesc"] + "";
						responseDate =  dic["responseDate"] + "";
						message =  dic["message"] + "";
						
						securedUserId = System.Convert.ToString(dic["securedUserId"]);
						itemFlag = System.Convert.ToInt32(dic["itemFlag"]);
						purchaseKey = System.Convert.ToString(dic["purchaseKey"]);

						List<PurchaseItemDetailInfo> items = new List<PurchaseItemDetailInfo>();
						
						// An absent "items" key throws, while a null or non-array value leaves the
						// list empty; each element must be an object, or its ReadFromJson throws
						// on the null dictionary.
						List<object> itemsList = dic["items"] as List<object>;
						if (itemsList != null)
						{
								for(int i=0; i < itemsList.Count; i++)
								{
										var carddic = itemsList[i] as Dictionary<string, object>;
										var info = new PurchaseItemDetailInfo();
										info.ReadFromJson(carddic);
										items.Add(info);
								}
						}

						itemDetails = items;
				}

				public class PurchaseItemDetailInfo
				{
						public string itemCode;				// ItemCode
						public string itemName;				// Item 이름 
						public string itemImage;			// 이미지Key
						public int purchaseCount;			// 구입개수
						/// <summary>
						/// Prices pass through Convert.ToSingle, so a value such as 4.99 is stored
						/// as the nearest float, and exact equality tests on prices can fail.
						/// </summary>
						public float itemPrice;				// Item 가격
						public int discountRate;			// 할인율
						public float discountItemPrice;		// 할인된 가격
						public int bonusRate;				// 보너스율
						public int totalPurchaseCount;		// 총 구입 칩
						public int addEffect;				// 부스터사용[0:사용안함,1:사용중]
						public int addChip;					// 칩추가 비율
						public int addGold;					// 골드 추가 비율
						public int addExperience;			// 경험치 추가 비율
						public string addItemName;			// 아이템 이름
						/// <summary>
						/// This field is read with Convert.ToString, so a JSON number like 1
						/// becomes the text "1"; callers that need arithmetic must parse it.
						/// </summary>
						public string addItemCount;			// + 1
						public int addVIPPoint;				// VIP 포인트 추가 비율
						public string addItemDesc;			// 아이템설명
		
						/// <summary>
						/// Fills one record from one entry; all seventeen keys must be present, a
						/// null numeric value becomes 0 and a null text value becomes "".
						/// </summary>
						public void ReadFromJson(Dictionary<string, object> items)
						{
								itemCode = System.Convert.ToString(items["itemCode"]);
								itemName = System.Convert.ToString(items["itemName"]);
								itemImage = System.Convert.ToString(items["itemImage"]);
								purchaseCount = System.Convert.ToInt32(items["purchaseCount"]);
								itemPrice = System.Convert.ToSingle(items["itemPrice"]);
								discountRate = System.Convert.ToInt32(items["discountRate"]);
								// The discounted price is read as sent and is not computed from
								// itemPrice and discountRate here; for example, a price of 10 with
								// a rate of 20 shows 8 only if the server sends 8.
								discountItemPrice = System.Convert.ToSingle(items["discountItemPrice"]);
								bonusRate = System.Convert.ToInt32(items["bonusRate"]);
								totalPurchaseCount = System.Convert.ToInt32(items["totalPurchaseCount"]);
								addEffect = System.Convert.ToInt32(items["addEffect"]);
								addChip = System.Convert.ToInt32(items["addChip"]);
								addGold = System.Convert.ToInt32(items["addGold"]);
								addExperience = System.Convert.ToInt32(items["addExperience"]);
								addItemName = System.Convert.ToString(items["addItemName"]);
								addItemCount = System.Convert.ToString(items["addItemCount"]);
								addVIPPoint = System.Convert.ToInt32(items["addVIPPoint"]);
								addItemDesc = System.Convert.ToString(items["addItemDesc"]);
						}
				}
		}
}
