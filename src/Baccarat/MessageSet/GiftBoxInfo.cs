/*
 * Request and response shapes for giftbox/info. Req_GiftBoxInfo serializes its fields, including
 * an event identifier, into a JSON object. Res_GiftBoxInfo parses the reply's header fields, then
 * turns each object in the boxDetails array into a BoxDetailInfo through that class's own
 * ReadFromJson.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    public class Req_GiftBoxInfo
    {
        public static readonly string TargetUrl = "giftbox/info";
        public static readonly string ReqCode = "EFC0000";

        public string clientStatus;        // 요청단말정보
        public string requestCode;         // 요청처리코드
        public string securedUserId;       // 이용자암호키
        public string requestDate;         // 요청일시
        public string eventId;             // 이벤트 식별자

        /// <summary>
        /// Builds a fresh dictionary on each call and serializes it with MiniJSON. Unlike several
        /// other requests in this namespace, the field here is already named securedUserId,
        /// matching its key.
        /// </summary>
        public string WriteToJson()
        {
            string strResult = null;
            Dictionary<string, object> dicJson = new Dictionary<string, object>();

            dicJson.Add("clientStatus", clientStatus);
            dicJson.Add("requestCode", requestCode);
            dicJson.Add("securedUserId", securedUserId);
            dicJson.Add("requestDate", requestDate);
            dicJson.Add("eventId", eventId);

            strResult = Json.Serialize(dicJson);

            return strResult;
        }

    }

    public class Res_GiftBoxInfo
    {
        public static readonly string ResCodeSuccess = "EFS0000";
        public static readonly string ResCodeNoBox = "EFS0001";

        public string requestCode;  // 요청처리코드
        public string serverStatus; // 처리결과코드
        public string statusDesc;   // 처리결과메시지
        public string responseDate; // 응답전문전송시간
        public string message;      // 공지사항
        public List<BoxDetailInfo> boxDetails; // 상자내역
        public long userId;           // 이용자식별자

        public class BoxDetailInfo
        {
            public string itemCode;       // 보상 아이템 코드
            public int itemId;      // 보상 아이템 식별자
            public int itemType;    // 보상 아이템 타입
            public string itemName;       // 보상 아이템 이름
            public long itemValue;     // 보상 아이템 가치

            /// <summary>
            /// Reads one array element. Convert.ToString turns a null into an empty string and
            /// Convert.ToInt32/ToInt64 turn null into 0. An absent key throws KeyNotFoundException,
            /// and a number outside int range throws OverflowException.
            /// </summary>
            public void ReadFromJson(Dictionary<string, object> items)
            {
                itemCode = Convert.ToString(items["itemCode"]);
                itemId = Convert.ToInt32(items["itemId"]);
                itemType = Convert.ToInt32(items["itemType"]);
                itemName = Convert.ToString(items["itemName"]);
                itemValue = Convert.ToInt64(items["itemValue"]);
            }
        }

        public void ReadFromJson(string json)
        {
            Dictionary<string, object> dataObjects = (Dictionary<string, object>)Json.Deserialize(json);

            requestCode = dataObjects["requestCode"] + string.Empty;
            serverStatus = dataObjects["serverStatus"] + string.Empty;
            statusDesc = dataObjects["statusDesc"] + string.Empty;
            responseDate = dataObjects["responseDate"] + string.Empty;
            message = dataObjects["message"] + string.Empty;

            userId = Convert.ToInt64(dataObjects["userId"]);

            // The list is built locally and assigned only at the end. If any element throws,
            // boxDetails keeps its previous value while the header fields above have already been
            // overwritten.
            List<BoxDetailInfo> boxDetailsItem = new List<BoxDetailInfo>();
            // The key itself must exist. If its value is null or not an array, the cast gives null
            // and boxDetails ends up as an empty list rather than null.
            List<object> items = dataObjects["boxDetails"] as List<object>;

            if (items != null)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    // An element that is not a JSON object becomes null here, and
                    // BoxDetailInfo.ReadFromJson then throws when it indexes it.
                    Dictionary<string, object> itemObjects = items[i] as Dictionary<string, object>;
                    var boxDetail = new BoxDetailInfo();
                    boxDetail.ReadFromJson(itemObjects);
                    boxDetailsItem.Add(boxDetail);
                }
            }

            boxDetails = boxDetailsItem;
        }
    }
}
