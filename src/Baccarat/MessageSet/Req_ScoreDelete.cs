namespace Baccarat.MessageSet
{
    /// <summary>
    /// Request body that deletes one saved game set, identified by gameSetId.
    /// </summary>
    public class Req_ScoreDelete
    {
        /// <summary>
        /// Client status (1. Start, 2. Update Required, 3. Daily inspection required (always 1 on first request))
        /// </summary>        
        public string clientStatus;
        /// <summary>
        /// Request code (SDC0000)
        /// </summary>        
        public string requestCode;
        /// <summary>
        /// User id
        /// </summary>        
        public string userId;
        /// <summary>
        /// Request time (yyyyMMddHHmmss)
        /// </summary>        
        public string requestDate;
        /// <summary>
        /// Game set ID (SEQ value of game set list)
        /// </summary>        
        public long gameSetId;

        public static readonly string TargetUrl = "score/delete";

        public static readonly string ReqCode = "SDC0000";
        
        public string WriteToJson()
        {
            // gameSetId is a long here and goes out as a JSON number, but Res_ScoreList holds it
            // as a string. It must be converted before it is copied from a list entry. userId
            // travels as "securedUserId".
            return MiniJSON.Json.Serialize(new System.Collections.Generic.Dictionary<string, object>()
                {
                    { "clientStatus", clientStatus },
                    { "requestCode", requestCode },
                    { "securedUserId", userId },
                    { "requestDate", requestDate },
                    { "gameSetId", gameSetId }
                });
        }
    }
}
