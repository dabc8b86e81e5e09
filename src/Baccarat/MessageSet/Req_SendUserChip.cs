namespace Baccarat.MessageSet
{
    /// <summary>
    /// Request body that sends chips to the user numbered targetUser.
    /// </summary>
    public class Req_SendUserChip
    {
        /// <summary>
        /// Client status (1.first start, 2.update required, 3.daily this time all should be done (when requesting it first time, always put as 1)
        /// </summary>        
        public string clientStatus;
        /// <summary>
        /// Request code(EYC0000)
        /// </summary>        
        public string requestCode;
        /// <summary>
        /// User id
        /// </summary>        
        public string securedUserId;
        /// <summary>
        /// Request time(yyyyMMddHHmmss)
        /// </summary>        
        public string requestDate;
        /// <summary>
        /// Receiving users number
        /// </summary>        
        public long targetUser;
        public static readonly string TargetUrl = "sendchip/senduserchip";

        public static readonly string ReqCode = "EYC0000";

        /// <summary>
        /// Second request code beside ReqCode; only requestCode decides which one is sent.
        /// </summary>
        public static readonly string ReqFaceCode = "EYC0001";

        public string WriteToJson()
        {
            // No chip amount is part of this request. Res_SendUserChip reports sendChip and
            // userChip for the call.
            return MiniJSON.Json.Serialize(new System.Collections.Generic.Dictionary<string, object>()
                {
                    { "clientStatus", clientStatus },
                    { "requestCode", requestCode },
                    { "securedUserId", securedUserId },
                    { "requestDate", requestDate },
                    { "targetUser", targetUser }
                });
        }
    }
}
