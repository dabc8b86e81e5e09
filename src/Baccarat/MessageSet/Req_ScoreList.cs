namespace Baccarat.MessageSet
{
    /// <summary>
    /// Request body for the saved score list; it carries only the four common header fields.
    /// </summary>
    public class Req_ScoreList
    {
        /// <summary>
        /// Client status (1. Start, 2. Update required, 3. Daily inspection required (always 1 on first request))
        /// </summary>        
        public string clientStatus; 
        /// <summary>
        /// Request code (SLC0000)
        /// </summary>        
        public string requestCode;
        /// <summary>
        /// User id
        /// </summary>        
        public string securedUserId;
        /// <summary>
        /// Request time (yyyyMMddHHmmss)
        /// </summary>        
        public string requestDate;

        public static readonly string TargetUrl = "score/list";

        public static readonly string ReqCode = "SLC0000";

        public string WriteToJson()
        {
            // The field is already named securedUserId, so field name and JSON key match here.
            return MiniJSON.Json.Serialize(new System.Collections.Generic.Dictionary<string, object>()
                {
                    { "clientStatus", clientStatus },
                    { "requestCode", requestCode },
                    { "securedUserId", securedUserId },
                    { "requestDate", requestDate }
                });
        }
    }
}
