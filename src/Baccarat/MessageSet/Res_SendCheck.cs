using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    /// <summary>
    /// Result of sending an item; checkCount is the current quantity of itemCode.
    /// </summary>
    public class Res_SendCheck
    {
        /// <summary>
        /// Request code
        /// </summary>        
        public string requestCode;
        /// <summary>
        /// Back to the server status (normal when ERS2000)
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
        /// Error message
        /// </summary>        
        public string message;
        /// <summary>
        /// Send users number
        /// </summary>        
        public long sendUser;
        /// <summary>
        /// User number to receive
        /// </summary>        
        public long targetUser;
        /// <summary>
        /// Item code
        /// </summary>        
        public string itemCode;
        /// <summary>
        /// Returns the current quantity Item
        /// </summary>        
        public int checkCount;

        public static readonly string ResCodeSuccess = "ERS2000";          
        /// <summary>
        /// 보유 체크가 없음
        /// </summary>
        public static readonly string ResCodeNoCheck = "ERS2001";
        /// <summary>
        /// 상대가 내 버디에 포함 되어 있지 
        /// </summary>        
        public static readonly string ResCodeNoBuddy = "ERS2002";        

        /// <summary>
        /// All nine keys are required even on ERS2001 or ERS2002, or the lookup throws. JSON null
        /// yields 0 or an empty string, and non-numeric text in a number field throws
        /// FormatException.
        /// </summary>
        public void ReadFromJson(string json)
        {
            var serializedObject = (Dictionary<string, object>)Json.Deserialize(json);

            requestCode = serializedObject["requestCode"] + string.Empty;
            serverStatus = serializedObject["serverStatus"] + string.Empty;
            statusDesc = serializedObject["statusDesc"] + string.Empty;
            responseDate = serializedObject["responseDate"] + string.Empty; ;
            message = serializedObject["message"] + string.Empty;            
            sendUser = System.Convert.ToInt64(serializedObject["sendUser"]);
            targetUser = System.Convert.ToInt64(serializedObject["targetUser"]);
            itemCode = System.Convert.ToString(serializedObject["itemCode"]);
            checkCount = System.Convert.ToInt32(serializedObject["checkCount"]);
        }
    }
}
