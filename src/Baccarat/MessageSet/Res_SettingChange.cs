using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    /// <summary>
    /// Settings returned after a change. It has the same fields as Req_SettingChange, but userId is
    /// a number here.
    /// </summary>
    public class Res_SettingChange
    {
        /// <summary>
        /// Request code
        /// </summary>        
        public string requestCode;
        /// <summary>
        /// Back to the server status (normal when ZQS0000)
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
        /// User ID.
        /// </summary>        
        public long userId;
        /// <summary>
        /// The sound effects ON/OFF
        /// </summary>        
        public int isSoundOn;
        /// <summary>
        /// Language information
        /// </summary>        
        public string language;
        /// <summary>
        /// Push notification of ON / OFF
        /// </summary>        
        public int pushNotice;
        /// <summary>
        /// Notification ON/OFF push
        /// </summary>        
        public int pushBuddy;
        /// <summary>
        /// Push notification of ON / OFF
        /// </summary>        
        public int pushSendChip;

        public static readonly string ResCodeSuccess = "ZQS0000";

        /// <summary>
        /// Every key must exist or the lookup throws. Flags are read with Convert.ToInt32, so JSON
        /// true/false becomes 1/0 and a fractional number is rounded. language is kept as sent, or
        /// empty if null.
        /// </summary>
        public void ReadFromJson(string json)
        {
            var serializedObject = (Dictionary<string, object>)Json.Deserialize(json);

            requestCode = serializedObject["requestCode"] + string.Empty;
            serverStatus = serializedObject["serverStatus"] + string.Empty;
            statusDesc = serializedObject["statusDesc"] + string.Empty;
            responseDate = serializedObject["responseDate"] + string.Empty; ;
            message = serializedObject["message"] + string.Empty;
            userId = System.Convert.ToInt64(serializedObject["userId"]);
            isSoundOn = System.Convert.ToInt32(serializedObject["isSoundOn"]);
            language = System.Convert.ToString(serializedObject["language"]);
            pushNotice = System.Convert.ToInt32(serializedObject["pushNotice"]);
            pushBuddy = System.Convert.ToInt32(serializedObject["pushBuddy"]);
            pushSendChip = System.Convert.ToInt32(serializedObject["pushSendChip"]);
        }
    }
}
