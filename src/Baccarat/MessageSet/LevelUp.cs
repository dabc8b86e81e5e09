/*
 * Messages for levelup/reward. Req_LevelUp sends a rewardType choice with the header fields.
 * Res_LevelUp returns the reward granted in chips, gold and VIP points, together with the user's
 * totals of each, all read as long.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    public class Req_LevelUp
    {
        public static readonly string TargetUrl = "levelup/reward";
        public static readonly string ReqCode = "EHC0000";

        public string clientStatus;        // 요청단말정보
        public string requestCode;         // 요청처리코드
        public string securedUserId;       // 이용자암호키
        public string requestDate;         // 요청일시
        public int rewardType;            // 보상 수령 타입

        /// <summary>
        /// This request's field is named securedUserId, like its key. rewardType is an int and goes
        /// out as 0 if it is never set.
        /// </summary>
        public string WriteToJson()
        {
            string strResult = null;
            Dictionary<string, object> dicJson = new Dictionary<string, object>();

            dicJson.Add("clientStatus", clientStatus);
            dicJson.Add("requestCode", requestCode);
            dicJson.Add("securedUserId", securedUserId);
            dicJson.Add("requestDate", requestDate);
            dicJson.Add("rewardType", rewardType);

            strResult = Json.Serialize(dicJson);

            return strResult;
        }
    }

    /// <summary>
    /// This reply has only two result codes, ResCodeSuccess and ResCodeError. Nothing in the class
    /// compares serverStatus with them.
    /// </summary>
    public class Res_LevelUp
    {
        public static readonly string ResCodeSuccess = "EHS0000";
        public static readonly string ResCodeError = "EHS0001";

        public string requestCode;  // 요청처리코드
        public string serverStatus; // 처리결과코드
        public string statusDesc;   // 처리결과메시지
        public string responseDate; // 응답전문전송시간
        public string message;      // 공지사항

        public long userId;           // 이용자식별자
        public long giftChip;         // 레벨업 보상 칩
        public long giftGold;         // 레벨업 보상 골드
        public long giftVipPoint;     // 레벨업 보상 Vip 포인트
        public long userChip;            // 사용자 칩
        public long userGold;            // 사용자 골드
        public long userVipPoint;        // 사용자 VIP 포인트

        /// <summary>
        /// All seven numeric fields are read with Convert.ToInt64, so a JSON null gives 0 and any
        /// integer in long range fits without overflow. The gift amounts and the user totals are
        /// copied independently and are not checked against each other here.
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
            giftChip = Convert.ToInt64(dataObjects["giftChip"]);
            giftGold = Convert.ToInt64(dataObjects["giftGold"]);
            giftVipPoint = Convert.ToInt64(dataObjects["giftVipPoint"]);
            userChip = Convert.ToInt64(dataObjects["userChip"]);
            userGold = Convert.ToInt64(dataObjects["userGold"]);
            userVipPoint = Convert.ToInt64(dataObjects["userVipPoint"]);
        }
    }
}
