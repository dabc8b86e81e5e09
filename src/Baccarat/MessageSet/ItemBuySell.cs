/*
 * Messages for the item/store call, which name one item by itemCode. Req_ItemBuySell writes the
 * request JSON. Res_ItemBuySell reads back the item's code, type, price and count, together with
 * the user's chip and money balances. The four response codes are only constants; nothing in this
 * file interprets serverStatus.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    public class Req_ItemBuySell
    {
        public static readonly string TargetUrl = "item/store";
        public static readonly string ReqCode = "EZC1000";

        public string clientStatus;    // 요청단말정보
        public string requestCode;     // 요청처리코드
        public string userId;   // 이용식별자
        public string requestDate;     // 요청일시
        public string itemCode;        // 아이템코드

        /// <summary>
        /// The request carries only the header fields and itemCode. The userId string is written
        /// under securedUserId.
        /// </summary>
        public string WriteToJson()
        {
            string strResult = null;
            Dictionary<string, object> dicJson = new Dictionary<string, object>();

            dicJson.Add("clientStatus", clientStatus);
            dicJson.Add("requestCode", requestCode);
            dicJson.Add("securedUserId", userId);
            dicJson.Add("requestDate", requestDate);
            dicJson.Add("itemCode", itemCode);

            strResult = Json.Serialize(dicJson);

            return strResult;
        }
    }

    public class Res_ItemBuySell
    {
        public static readonly string ResCodeSuccess = "EZS1000";
        public static readonly string ResCodeNoItem = "EZS1001";
        public static readonly string ResCodeNoChip = "EZS1002";
        public static readonly string ResCodeNoBuy = "EZS1003";

        public string requestCode;     // 요청처리코드
        public string serverStatus;     // 처리결과코드
        public string statusDesc;       // 처리결과메시지
        public string responseDate;     // 응답전문전송시간
        public string message;          // 공지사항

        public long userId;           // 이용자식별자
        public string itemCode;        // 아이템코드
        public int itemType;        // 아이템타입
        public int itemPrice;       // 아이템가격
        public long userChip;         // 사용자칩
        public long userMoney;        // 사용자머니
        public int itemCount;       // 아이템수량
        
        /// <summary>
        /// The balances userChip and userMoney are read as long, while itemPrice, itemType and
        /// itemCount are narrowed to int, so a price of 3000000000 would throw OverflowException
        /// here. itemCode uses Convert.ToString, which gives an empty string for a JSON null.
        /// </summary>
        public void ReadFromJson(string json)
        {
            // The reply must parse to a JSON object that has every key below; otherwise the cast
            // or the indexer throws.
            Dictionary<string, object> dataObjects = (Dictionary<string, object>)Json.Deserialize(json);

            requestCode = dataObjects["requestCode"] + string.Empty;
            serverStatus = dataObjects["serverStatus"] + string.Empty;
            statusDesc = dataObjects["statusDesc"] + string.Empty;
            responseDate = dataObjects["responseDate"] + string.Empty;

            message = dataObjects["message"] + string.Empty;
            userId = Convert.ToInt64(dataObjects["userId"]);
            itemCode = Convert.ToString(dataObjects["itemCode"]);
            itemType = Convert.ToInt32(dataObjects["itemType"]);
            itemPrice = Convert.ToInt32(dataObjects["itemPrice"]);
            userChip = Convert.ToInt64(dataObjects["userChip"]);
            userMoney = Convert.ToInt64(dataObjects["userMoney"]);
            itemCount = Convert.ToInt32(dataObjects["itemCount"]);
        }
    }
}
