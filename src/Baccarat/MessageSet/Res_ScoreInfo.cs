/*
 * Parses a score-info reply into status fields and a list of per-round results. ReadFromJson
 * deserializes the JSON text, copies the status strings, then turns each element of the scoreList
 * array into a ScoreDetailInfo through that type's own ReadFromJson. The list is rebuilt on every
 * call.
 */
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    public class Res_ScoreInfo
    {
        /// <summary>
        /// Request code
        /// </summary>        
        public string requestCode;
        /// <summary>
        /// Back to the server status (normal when ESS0000)
        /// </summary>        
        public string serverStatus;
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
        /// Score List
        /// </summary>
        public List<ScoreDetailInfo> scoreDetails;

        public static readonly string ResCodeSuccess = "ESS0000";
        public static readonly string ResCodeNoScore = "ESS0001";
        
        /// <summary>
        /// One round's result. winner is kept as the raw integer the server sends, and the two pair
        /// flags are kept as booleans.
        /// </summary>
        public class ScoreDetailInfo
        {
            public int round;
            public int winner;
            public bool playerPair;
            public bool bankerPair;
            
            public void ReadFromJson(Dictionary<string, object> items)
            {
                // Every key must be present; a missing one makes the dictionary indexer throw
                // KeyNotFoundException.
                round = System.Convert.ToInt32(items["round"]);
                winner = System.Convert.ToInt32(items["winner"]);
                // Convert.ToBoolean on a JSON null yields false, so a null pair value reads as no
                // pair.
                playerPair = System.Convert.ToBoolean(items["playerPair"]);
                bankerPair = System.Convert.ToBoolean(items["bankerPair"]);
            }
        }

        public void ReadFromJson(string json)
        {
            var serializedObject = (Dictionary<string, object>)Json.Deserialize(json);

            requestCode = serializedObject["requestCode"] + string.Empty;
            serverStatus = serializedObject["serverStatus"] + string.Empty;
            statusDesc = serializedObject["statusDesc"] + string.Empty;
            responseDate = serializedObject["responseDate"] + string.Empty; ;
            message = serializedObject["message"] + string.Empty;

            var scoreList = new List<ScoreDetailInfo>();
            // A null or non-array scoreList leaves scoreDetails as an empty list, never null.
            List<object> scores = serializedObject["scoreList"] as List<object>;
            if (scores != null)
            {
                for (int i = 0; i < scores.Count; ++i)
                {
                    // Each element is expected to be a JSON object; the as-cast gives null for
                    // anything else.
                    var items = scores[i] as Dictionary<string, object>;
                    var scoreDetailInfo = new ScoreDetailInfo();

                    scoreDetailInfo.ReadFromJson(items);

                    scoreList.Add(scoreDetailInfo);
                }
            }

            scoreDetails = scoreList;
        }
    }
}
