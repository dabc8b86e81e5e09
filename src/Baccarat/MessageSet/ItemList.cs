/*
 * Item listing over item/list. Req_ItemList sends only the header fields, with the caller storing
 * either ReqCode or ReqCodeGameMode in requestCode. Res_ItemList reads the header back and
 * converts each object in the itemLists array into an ItemDetailInfo, which is declared at
 * namespace level rather than nested.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    public class Req_ItemList
    {
        public static readonly string TargetUrl = "item/list";
        public static readonly string ReqCode = "EZC0000";
        /// <summary>
        /// This is a second request code for the same URL. The class never picks between the two
        /// codes, so the caller must store one of them in requestCode.
        /// </summary>
        public static readonly string ReqCodeGameMode = "EZC0001";

        public string clientStatus;    // 요청단말정보
        public string requestCode;     // 요청처리코드
        public string userId;   // 이용식별자
        public string requestDate;     // 요청일시

        /// <summary>
        /// No item or paging field is sent; the dictionary holds exactly four keys.
        /// </summary>
        public string WriteToJson()
        {
            string strResult = null;
            Dictionary<string, object> dicJson = new Dictionary<string, object>();

            dicJson.Add("clientStatus", clientStatus);
            dicJson.Add("requestCode", requestCode);
            dicJson.Add("securedUserId", userId);
            dicJson.Add("requestDate", requestDate);

            strResult = Json.Serialize(dicJson);

            return strResult;
        }
    }

    public class Res_ItemList
    {
        public static readonly string ResCodeSuccess = "EZS0000";
        public static readonly string ResCodeNoList = "EZS0001";

        public string requestCode;     // 요청처리코드
        public string serverStatus;     // 처리결과코드
        public string statusDesc;       // 처리결과메세지
        public string responseDate;     // 응답전문전송시간
        public string message;          // 공지사항
        public long userId;           // 이용자식별자
        public List<ItemDetailInfo> itemDetails; // 아이템 상세
        
        public void ReadFromJson(string json)
        {
            Dictionary<string, object> dataObjects = (Dictionary<string, object>)Json.Deserialize(json);

            requestCode = dataObjects["requestCode"] + string.Empty;
            serverStatus = dataObjects["serverStatus"] + string.Empty;
            statusDesc = dataObjects["statusDesc"] + string.Empty;
            responseDate = dataObjects["responseDate"] + string.Empty;
            message = dataObjects["message"] + string.Empty;
            userId = Convert.ToInt64(dataObjects["userId"]);
            
            // The list is built locally and assigned last. A failure on any element leaves
            // itemDetails as it was, and a null or non-array itemLists value yields an empty list,
            // never null.
            List<ItemDetailInfo> itemDetailsItem = new List<ItemDetailInfo>();
            List<object> items = dataObjects["itemLists"] as List<object>;

            if (items != null)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    // A non-object element turns into null, and ItemDetailInfo.ReadFromJson then
                    // throws on its first lookup.
                    Dictionary<string, object> itemObjects = items[i] as Dictionary<string, object>;
                    var itemDetail = new ItemDetailInfo();
                    itemDetail.ReadFromJson(itemObjects);
                    itemDetailsItem.Add(itemDetail);
                }
            }

            itemDetails = itemDetailsItem;
        }
    }

    /// <summary>
    /// One entry of the itemLists array, and all twelve of its keys must be present. Strings use
    /// Convert.ToString, so null becomes an empty string. Numbers use Convert.ToInt32, so null
    /// becomes 0 and a fractional value is rounded to the nearest even integer; for example, 2.5
    /// gives 2.
    /// </summary>
    public class ItemDetailInfo
    {
        public string itemCode;           // 아이템코드
        public string itemName;           // 아이템이름
        public string itemDesc;           // 아이템 내용
        public int itemCondition;       // 아이템상태
        public int buyItemType;         // 구매 아이템 타입
        public int buyItemPrice;        // 구매 아이템 가격
        public int buyItemCount;        // 구매 아이템 개수
        /// <summary>
        /// This is held as an int rather than a bool. The value is copied as sent, with no mapping
        /// to true or false.
        /// </summary>
        public int isUsingItem;         // 사용유무
        public int count;               // 수량
        public int remainTime;          // 남은시간
        public string itemImage;          // 아이템이미지
        public string itemIconImage;          // 아이템아이콘이미지

        public void ReadFromJson(Dictionary<string, object> items)
        {
            itemCode = Convert.ToString(items["itemCode"]);
            itemName = Convert.ToString(items["itemName"]);
            itemDesc = Convert.ToString(items["itemDesc"]);
            itemCondition = Convert.ToInt32(items["itemCondition"]);
            buyItemType = Convert.ToInt32(items["buyItemType"]);
            buyItemPrice = Convert.ToInt32(items["buyItemPrice"]);
            buyItemCount = Convert.ToInt32(items["buyItemCount"]);
            isUsingItem = Convert.ToInt32(items["isUsingItem"]);
            count = Convert.ToInt32(items["count"]);
            remainTime = Convert.ToInt32(items["remainTime"]);
            itemImage = Convert.ToString(items["itemImage"]);
            itemIconImage = Convert.ToString(items["itemIconImage"]);
        }
    }
}
