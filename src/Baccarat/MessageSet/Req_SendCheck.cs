namespace Baccarat.MessageSet
{
    /// <summary>
    /// Request body that sends one item, chosen by itemCode, to targetUser.
    /// </summary>
    public class Req_SendCheck
    {
        /// <summary>
        /// Client status (1.first start, 2.update required, 3.daily this time all should be done (when requesting it first time, always put as 1)
        /// </summary>        
        public string clientStatus;
        /// <summary>
        /// Request code(ERC2000)
        /// </summary>        
        public string requestCode;
        /// <summary>
        /// User id
        /// </summary>        
        public string userId;
        /// <summary>
        /// Request time(yyyyMMddHHmmss)
        /// </summary>        
        public string requestDate;
        /// <summary>
        /// Target user number
        /// </summary>        
        public long targetUser;
        /// <summary>
        /// Item code("ERK0001":Crazy like, "ERK0002":Chip charger, "ERK0003":Buster, "ERK0004":Dynamite, "ERK0005":Thund, "ERK0006":Firebird).
        /// </summary>        
        public string itemCode;
        public static readonly string TargetUrl = "check/send";
        
        public static readonly string ReqCode = "ERC2000";

        public string WriteToJson()
        {
            // itemCode must be one of the "ERK" codes listed on the field and is sent as a string.
            // targetUser is a numeric user number, while the caller is identified by the string
            // sent as "securedUserId".
            return MiniJSON.Json.Serialize(new System.Collections.Generic.Dictionary<string, object>()
                {
                    { "clientStatus", clientStatus },
                    { "requestCode", requestCode },
                    { "securedUserId", userId },
                    { "requestDate", requestDate },
                    { "targetUser", targetUser },
                    { "itemCode", itemCode }                    
                });
        }
    }
}
