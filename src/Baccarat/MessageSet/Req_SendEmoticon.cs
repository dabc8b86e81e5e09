namespace Baccarat.MessageSet
{
    /// <summary>
    /// Request body that sends an emoticon from sendUser to targetUser at tableId.
    /// </summary>
    public class Req_SendEmoticon
    {
        /// <summary>
        /// Client status
        /// </summary>        
        public string clientStatus;
        /// <summary>
        /// Request code (GEC1000)
        /// </summary>        
        public string requestCode;
        /// <summary>
        /// Secured user ID
        /// </summary>        
        public string securedUserId;
        /// <summary>
        /// Request time (yyyyMMddHHmmss)
        /// </summary>        
        public string requestDate;
        /// <summary>
        /// Table ID
        /// </summary>        
        public string tableId;
        /// <summary>
        /// Transmitting user Number
        /// </summary>        
        public long sendUser;
        /// <summary>
        /// User number of the recipient
        /// </summary>        
        public long targetUser;
        /// <summary>
        /// Emoticon item code
        /// </summary>        
        public string emoticonId;
        
        public static readonly string TargetUrl = "emoticon/send";
        
        public static readonly string ReqCode = "GEC1000";

        public string WriteToJson()
        {
            // Sender and receiver go out as numbers, and the caller is also identified by
            // securedUserId. The reply's SendEmoticonDetail reports chip, gold and experience for
            // both sides.
            return MiniJSON.Json.Serialize(new System.Collections.Generic.Dictionary<string, object>()
                {
                    { "clientStatus", clientStatus },
                    { "requestCode", requestCode },
                    { "securedUserId", securedUserId },
                    { "requestDate", requestDate },
                    { "tableId", tableId },
                    { "sendUser", sendUser },
                    { "targetUser", targetUser },
                    { "emoticonId", emoticonId }                    
                });
        }
    }
}
