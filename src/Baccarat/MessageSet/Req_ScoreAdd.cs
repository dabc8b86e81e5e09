namespace Baccarat.MessageSet
{
    /// <summary>
    /// Request body that adds a score entry for one table; it is posted to TargetUrl.
    /// </summary>
    public class Req_ScoreAdd
    {
        /// <summary>
        /// Client status of(1.first start,2.update required,3.Daily this confirmation is required,processing this continuously status 1 in the first request))
        /// </summary>        
        public string clientStatus;
        /// <summary>
        /// Request code(SCC0001)
        /// </summary>        
        public string requestCode;
        /// <summary>
        /// Secured userId
        /// </summary>        
        public string securedUserId;
        /// <summary>
        /// Request time(yyyyMMddHHmmss)
        /// </summary>        
        public string requestDate;
        /// <summary>
        /// Table ID
        /// </summary>        
        public string tableId;

        public static readonly string TargetUrl = "score/add";

        public static readonly string ReqCode = "SCC0001";

        /// <summary>
        /// Second request code kept beside ReqCode. WriteToJson sends whatever the caller put in
        /// requestCode, so choosing between the two codes is up to the caller.
        /// </summary>
        public static readonly string ReqPrevCode = "SCC0002";

        public string WriteToJson()
        {
            // Only these five keys are sent; a null tableId is written as JSON null.
            return MiniJSON.Json.Serialize(new System.Collections.Generic.Dictionary<string, object>()
                {
                    { "clientStatus", clientStatus },
                    { "requestCode", requestCode },
                    { "securedUserId", securedUserId },
                    { "requestDate", requestDate },
                    { "tableId", tableId }
                });
        }
    }
}
