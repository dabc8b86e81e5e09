using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    /// <summary>
    /// Result of adding a score, including the user's gold in userGold.
    /// </summary>
    public class Res_ScoreAdd
    {
        /// <summary>
        /// Request code
        /// </summary>        
        public string requestCode;
        /// <summary>
        /// Back to the server status (normal when SCS0000)
        /// </summary>        
        public string serverStatus;
        /// <summary>
        /// Detail response code
        /// </summary>        
        public string statusDesc;
        /// <summary>
        /// Response time (yyyyMMddHHmmss)
        /// </summary>        
        public string responseDate;
        /// <summary>
        /// Message
        /// </summary>        
        public string message;
        /// <summary>
        /// User ID
        /// </summary>        
        public long userId;
        public long userGold;

        public static readonly string ResCodeSuccess = "SCS0000";
        /// <summary>
        /// 이미 저장되어 있음
        /// </summary>
        public static readonly string ResCodeAlready = "SCS0001";
        /// <summary>
        /// 음드을 기록하기 실패
        /// </summary>
        public static readonly string ResCodeFailed = "SCS0002";
        /// <summary>
        /// 금화 부족 
        /// </summary>
        public static readonly string ResCodeNoGold = "SCS0003";
        /// <summary>
        /// 히스토리 공간 부족
        /// </summary>
        public static readonly string ResCodeNoStorage = "SCS0004";
        /// <summary>
        /// 당첨업체 티켓이 부족
        /// </summary>        
        public static readonly string ResCodeNoTicket = "SCS0005";

        /// <summary>
        /// All seven keys must be in the JSON or the lookup throws. JSON null yields an empty
        /// string or 0, and non-numeric text in userId or userGold throws FormatException.
        /// </summary>
        public void ReadFromJson(string json)
        {
            var serializedObject = (Dictionary<string, object>)Json.Deserialize(json);

            requestCode = serializedObject["requestCode"] + string.Empty;
            serverStatus = serializedObject["serverStatus"] + string.Empty;
            statusDesc = serializedObject["statusDesc"] + string.Empty;
            responseDate = serializedObject["responseDate"] + string.Empty;
            message = serializedObject["message"] + string.Empty;
            userId = System.Convert.ToInt64(serializedObject["userId"]);
            userGold = System.Convert.ToInt64(serializedObject["userGold"]);
        }
    }
}
