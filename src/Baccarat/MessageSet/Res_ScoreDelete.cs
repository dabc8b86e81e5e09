using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    /// <summary>
    /// Result of a score delete, carrying the user number and the game set id.
    /// </summary>
    public class Res_ScoreDelete
    {
        /// <summary>
        /// Request code
        /// </summary>        
        public string requestCode;
        /// <summary>
        /// Back to the server status (normal when SMS0000)
        /// </summary>        
        public string serverStatus;
        /// <summary>
        /// Detailed response code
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
        /// User Number
        /// </summary>        
        public long userId;
        /// <summary>
        /// Game set ID.
        /// </summary>        
        public long gameSetId;

        public static readonly string ResCodeSuccess = "SMS0000";
        public static readonly string ResCodeTime = "SDS0001";
        
        /// <summary>
        /// All seven keys are required. gameSetId is read as a long, matching Req_ScoreDelete,
        /// while Res_ScoreList keeps the same id as a string.
        /// </summary>
        public void ReadFromJson(string json)
        {
            var serializedObject = (Dictionary<string, object>)Json.Deserialize(json);

            requestCode = serializedObject["requestCode"] + string.Empty;
            serverStatus = serializedObject["serverStatus"] + string.Empty;
            statusDesc = serializedObject["statusDesc"] + string.Empty; ;
            responseDate = serializedObject["responseDate"] + string.Empty;
            message = serializedObject["message"] + string.Empty;
            userId = System.Convert.ToInt64(serializedObject["userId"]);
            gameSetId = System.Convert.ToInt64(serializedObject["gameSetId"]);
        }
    }
}
