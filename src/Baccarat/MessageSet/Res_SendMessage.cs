using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    /// <summary>
    /// Result of sending a message: sender, receiver, message text and write time.
    /// </summary>
    public class Res_SendMessage
    {
        /// <summary>
        /// Request code
        /// </summary>        
        public string requestCode;
        /// <summary>
        /// Back to the server status (normal when SIS0000)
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
        public long userId;
        /// <summary>
        /// Receive users number
        /// </summary>        
        public long targetUser;
        /// <summary>
        /// Received message
        /// </summary>        
        public string messageDesc;
        /// <summary>
        /// Receive time(yyyyMMddHHmmss)
        /// </summary>        
        public string writeDate;

        public static readonly string ResCodeSuccess = "SIS0000";
        public static readonly string ResCodeNoInformation = "SIS0001";
        public static readonly string ResCodeRefusal = "SIS0002";
        
        /// <summary>
        /// All nine keys must be present or parsing throws, whatever serverStatus says. userId here
        /// is the sender's number, a long, not the string sent as securedUserId. writeDate stays as
        /// yyyyMMddHHmmss text and is not parsed.
        /// </summary>
        public void ReadFromJson(string json)
        {
            var serializedObject = (Dictionary<string, object>)Json.Deserialize(json);

            requestCode = serializedObject["requestCode"] + string.Empty; ;
            serverStatus = serializedObject["serverStatus"] + string.Empty;
            statusDesc = serializedObject["statusDesc"] + string.Empty;
            responseDate = serializedObject["responseDate"] + string.Empty;
            message = serializedObject["message"] + string.Empty;
            userId = System.Convert.ToInt64(serializedObject["userId"]);
            targetUser = System.Convert.ToInt64(serializedObject["targetUser"]);
            messageDesc = System.Convert.ToString(serializedObject["messageDesc"]);
            writeDate = System.Convert.ToString(serializedObject["writeDate"]);
        }
    }
}
