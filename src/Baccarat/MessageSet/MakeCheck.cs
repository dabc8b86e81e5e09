/*
 * Messages for check/make, which name an item by itemCode. Req_MakeCheck serializes the request.
 * Res_MakeCheck reads back the user's chip balance, the item code and two counts, checkCount and
 * checkPaperCount. The check/exchange reply in the same namespace also carries a checkCount.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    public class Req_MakeCheck
    {
        public static readonly string TargetUrl = "check/make";
        public static readonly string ReqCode = "ERC1000";

        public string clientStatus;        // 요청단말정보
        public string requestCode;         // 요청처리코드
        public string userId;       // 사용자 식별자
        public string requestDate;         // 요청일시
        public string itemCode;            // 아이템코드

        /// <summary>
        /// This uses the same key set as the exchange request: the header fields, securedUserId
        /// filled from userId, and itemCode.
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

    /// <summary>
    /// Three failure codes follow the success code. The class only stores serverStatus as text, and
    /// nothing here compares it with these codes.
    /// </summary>
    public class Res_MakeCheck
    {
        public static readonly string ResCodeSuccess = "ERS1000";
        public static readonly string ResCodeNoChip = "ERS1001";
        public static readonly string ResCodeNoCheck = "ERS1002";
        public static readonly string ResCodeNoItem = "ERS1003";

        public string requestCode;          // 요청처리코드
        public string serverStatus;         // 처리결과코드
        public string statusDesc;           // 처리결과메시지
        public string responseDate;         // 응답전문전송시간
        public string message;              // 공지사항

        public long userId;             // 이용자식별자
        public long userChip;           // 사용자칩
        public string itemCode;         // 아이템코드
        public int checkCount;         // 수표 개수
        public int checkPaperCount;    // 종이 개수

        /// <summary>
        /// userChip is read as long. Both counts are narrowed to int, so they throw past int range
        /// and give 0 for a JSON null. itemCode goes through Convert.ToString, so null becomes an
        /// empty string. The four result codes above are not consulted here.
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
            userChip = Convert.ToInt64(dataObjects["userChip"]);
            itemCode = Convert.ToString(dataObjects["itemCode"]);
            checkCount = Convert.ToInt32(dataObjects["checkCount"]);
            checkPaperCount = Convert.ToInt32(dataObjects["checkPaperCount"]);
        }
    }
}
