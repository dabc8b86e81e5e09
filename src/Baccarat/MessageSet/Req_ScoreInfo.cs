namespace Baccarat.MessageSet
{
    /// <summary>
    /// Request body for the score board, where scoreType selects which roads are returned.
    /// </summary>
    public class Req_ScoreInfo
    {
        /// <summary>
        /// Client status (1.first start, 2.update required, 3.daily this time all should be done (when requesting it first time, always put as 1)
        /// </summary>        
        public string clientStatus;
        /// <summary>
        /// Request code (ESC0000)
        /// </summary>        
        public string requestCode;
        /// <summary>
        /// User ID
        /// </summary>        
        public string userId;
        /// <summary>
        /// Request time (yyyyMMddHHmmss)
        /// </summary>        
        public string requestDate;
        /// <summary>
        /// Score format (1. Treat Big Road as Big eye, small road, cockroach, 2. Only the big road, 3. Big road, bead road, 4 Bead road only; None) alias : scoreBoardType
        /// </summary>        
        public int scoreType;

        public static readonly string TargetUrl = "game/scoreinfo";

        public static readonly string ReqCode = "ESC0000";  

        public string WriteToJson()
        {
            // scoreType is sent as a number, so use the numeric values listed on the field, not
            // their names. userId travels under the key "securedUserId".
            return MiniJSON.Json.Serialize(new System.Collections.Generic.Dictionary<string, object>()
                {
                    { "clientStatus", clientStatus },
                    { "requestCode", requestCode },
                    { "securedUserId", userId },
                    { "requestDate", requestDate },
                    { "scoreType", scoreType }
                });
        }
    }
}
