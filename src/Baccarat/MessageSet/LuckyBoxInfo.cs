/*
 * Messages for luckybox/dailyinfo. Req_LuckyBoxInfo sends an again counter with the header fields.
 * Res_LuckyBoxInfo reads the user's chip and money balances, the reward count, and the type and
 * amount of the try-again fee. The four result codes are only constants; nothing here checks
 * serverStatus against them.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    public class Req_LuckyBoxInfo
    {
        public static readonly string TargetUrl = "luckybox/dailyinfo";
        public static readonly string ReqCode = "EMC0000";

        public string clientStatus;        // 요청단말정보
        public string requestCode;         // 요청처리코드
        public string userId;       // 이용자암호키
        public string requestDate;         // 요청일시
        /// <summary>
        /// This is sent as a JSON number and goes out as 0 if left unset.
        /// </summary>
        public int again;         // 횟수 체크

        public string WriteToJson()
        {
            string strResult = null;
            Dictionary<string, object> dicJson = new Dictionary<string, object>();

            dicJson.Add("clientStatus", clientStatus);
            dicJson.Add("requestCode", requestCode);
            dicJson.Add("securedUserId", userId);
            dicJson.Add("requestDate", requestDate);
            dicJson.Add("again", again);

            strResult = Json.Serialize(dicJson);

            return strResult;
        }

    }

    public class Res_LuckyBoxInfo
    {
        public static readonly string ResCodeSuccess = "EMS0000";
        public static readonly string ResCodeNoEvent = "EMS0001";
        public static readonly string ResCodeEventError = "EMS0002";
        public static readonly string ResCodeNoMoney = "EMS0003";

        public string requestCode;          // 요청처리코드
        public string serverStatus;         // 처리결과코드
        public string statusDesc;           // 처리결과메시지
        public string responseDate;         // 응답전문전송시간
        public string message;              // 공지사항

        public long userId;             // 이용자식별자
        public long userChip;           // 사용자칩
        public long userMoney;           // 사용자머니
        public int rewardCount;         // 보상물을 받을 횟수
        /// <summary>
        /// The value is copied as a plain int; this class does not define what each number means.
        /// </summary>
        public int tryAgainFeeType;     // 다시하기 가격 타입
        public int tryAgainFee;         // 다시하기 가격
        
        /// <summary>
        /// Balances are read as long, while rewardCount, tryAgainFeeType and tryAgainFee are
        /// narrowed to int, so a fee of 3000000000 throws OverflowException. A JSON null in any of
        /// them becomes 0, and every key must be present or the indexer throws.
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
            userMoney = Convert.ToInt64(dataObjects["userMoney"]);
            rewardCount = Convert.ToInt32(dataObjects["rewardCount"]);
            tryAgainFeeType = Convert.ToInt32(dataObjects["tryAgainFeeType"]);
            tryAgainFee = Convert.ToInt32(dataObjects["tryAgainFee"]);
            
        }
    }
}
