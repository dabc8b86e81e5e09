/*
 * Messages for item/use. Req_ItemUse names the item by itemCode and can add a tableId. Res_ItemUse
 * returns the same item code with its itemCondition and the user identifier.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    public class Req_ItemUse
    {
        public static readonly string TargetUrl = "item/use";
        public static readonly string ReqCode = "EZC2000";

        public string clientStatus;    // 요청단말정보
        public string requestCode;     // 요청처리코드
        public string userId;   // 이용식별자
        public string requestDate;     // 요청일시
        public string itemCode;        // 아이템코드
        public string tableId;        // 테이블 식별자 (선택)

        /// <summary>
        /// tableId is added even when it is unset, so the key always appears and carries null when
        /// the caller left the field empty. userId is written as securedUserId.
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
            dicJson.Add("tableId", tableId);

            strResult = Json.Serialize(dicJson);

            return strResult;
        }
    }

    public class Res_ItemUse
    {
        public static readonly string ResCodeSuccess = "EZS2000";
        public static readonly string ResCodeNoItem = "EZS2001";
        public static readonly string ResCodeUseItem = "EZS2002";

        public string requestCode;     // 요청처리코드
        public string serverStatus;     // 처리결과코드
        public string statusDesc;       // 처리결과메시지
        public string responseDate;     // 응답전문전송시간
        public string message;          // 공지사항

        public long userId;           // 이용자식별자
        public string itemCode;           // 아이템코드
        public int itemCondition;       // 아이템상태(등록, 사용)

        /// <summary>
        /// Header fields become strings through concatenation, which turns a JSON null into an
        /// empty string. itemCondition is narrowed to int and throws OverflowException past int
        /// range. The three result codes above are not checked here.
        /// </summary>
        public void ReadFromJson(string json)
        {
            Dictionary<string, object> dataObjects = (Dictionary<string, object>)Json.Deserialize(json);

            requestCode = dataObjects["requestCode"] + string.Empty;
            serverStatus = dataObjects["serverStatus"] + string.Empty;
            statusDesc = dataObjects["statusDesc"] + string.Empty;
            responseDate = dataObjects["responseDate"] + string.Empty;

            message = dataObjects["message"] + string.Empty;
            userId = Convert.ToInt64(dataObjects["userId"]);
            itemCode = Convert.ToString(dataObjects["itemCode"]);
            itemCondition = Convert.ToInt32(dataObjects["itemCondition"]);
        }
    }
}
