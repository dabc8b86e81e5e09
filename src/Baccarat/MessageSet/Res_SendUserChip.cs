using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    /// <summary>
    /// Result of sending chips: sendChip holds the amount, and userChip the chips held by the user.
    /// </summary>
    public class Res_SendUserChip
    {
        /// <summary>
        /// Request code
        /// </summary>        
        public string requestCode;
        /// <summary>
        /// Back to the server status (normal when EYS0000)
        /// </summary>        
        public string serverStatus;
        /// <summary>
        /// Detail response code
        /// </summary>        
        public string statusDesc;
        /// <summary>
        /// Response time(yyyyMMddHHmmss)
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
        /// Receiving users number
        /// </summary>        
        public long targetUser;
        /// <summary>
        /// Qty count received
        /// </summary>        
        public long sendChip;
        /// <summary>
        /// Chips held by the user
        /// </summary>        
        public long userChip;

        public static readonly string ResCodeSuccess = "EYS0000";
        /// <summary>
        /// Coin possessed lacking
        /// </summary>
        public static readonly string ResCodeNoMoney = "EYS0001";
        /// <summary>
        /// Data does not exist (user)
        /// </summary>
        public static readonly string ResCodeNoInformation = "EYS0002";
        /// <summary>
        /// No target event
        /// </summary>
        public static readonly string ResCodeNoEvent = "EYS0003";

        /// <summary>
        /// All nine keys are required, and JSON null yields 0 or an empty string. Convert throws
        /// OverflowException for numbers beyond long and FormatException for non-numeric text.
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
            sendChip = System.Convert.ToInt64(serializedObject["sendChip"]);
            userChip = System.Convert.ToInt64(serializedObject["userChip"]);
        }
    }
}
