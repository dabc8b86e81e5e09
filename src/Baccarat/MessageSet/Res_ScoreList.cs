/*
 * Parses the saved score-board list reply into status strings, the historyNoteSize count and a
 * list of saved entries. ReadFromJson deserializes with MiniJSON, then builds one ScoreDetailInfo
 * for each element of the scoreList array through its own ReadFromJson. Each call replaces
 * scoreDetails.
 */
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    public class Res_ScoreList
    {
        /// <summary>
        /// Request code
        /// </summary>        
        public string requestCode;
        /// <summary>
        /// Back to the server status (normal when SLS0000)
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
        /// Game history registration
        /// </summary>        
        public int historyNoteSize;
        /// <summary>
        /// Score Board List
        /// </summary>
        public List<ScoreDetailInfo> scoreDetails;

        /// <summary>
        /// Only the success code is defined for this reply; no other serverStatus value has a named
        /// constant here.
        /// </summary>
        public static readonly string ResCodeSuccess = "SLS0000";
        
        /// <summary>
        /// One saved entry. All fields are read through Convert, so a JSON null becomes "" for
        /// strings and 0 for numbers.
        /// </summary>
        public class ScoreDetailInfo
        {
            public string tableId;
            public string roomId;
            public string createDate;
            public string pattern;
            /// <summary>
            /// gameSetId is kept as a string here, while Req_ScoreDelete sends gameSetId as a long.
            /// A caller must parse it, e.g. "42" to 42L.
            /// </summary>
            public string gameSetId;
            public int minUserLevel;
            public long minBettingChip;
            public long maxBettingChip;

            public void ReadFromJson(Dictionary<string, object> items)
            {
                tableId = System.Convert.ToString(items["tableId"]);
                roomId = System.Convert.ToString(items["roomId"]);
                createDate = System.Convert.ToString(items["createDate"]);
                pattern = System.Convert.ToString(items["pattern"]);
                gameSetId = System.Convert.ToString(items["gameSetId"]);
                // minUserLevel goes through Int32, so a value above Int32.MaxValue throws
                // OverflowException; the chip limits below use Int64.
                minUserLevel = System.Convert.ToInt32(items["minUserLevel"]);
                minBettingChip = System.Convert.ToInt64(items["minBettingChip"]);
                maxBettingChip = System.Convert.ToInt64(items["maxBettingChip"]);
            }
        }

        public void ReadFromJson(string json)
        {
            var serializedObject = (Dictionary<string, object>)Json.Deserialize(json);

            requestCode = serializedObject["requestCode"] + string.Empty;
            serverStatus = serializedObject["serverStatus"] + string.Empty;
            statusDesc = serializedObject["statusDesc"] + string.Empty;
            responseDate = serializedObject["responseDate"] + string.Empty;
            message = serializedObject["message"] + string.Empty;
            // A null historyNoteSize converts to 0.
            historyNoteSize = System.Convert.ToInt32(serializedObject["historyNoteSize"]);

            var scoreList = new List<ScoreDetailInfo>();
            // A null or non-array scoreList yields an empty scoreDetails list rather than null.
            List<object> scores = serializedObject["scoreList"] as List<object>;
            if (scores != null)
            {
                for (int i = 0; i < scores.Count; ++i)
                {
                    // Elements must be JSON objects. A non-object gives null here, and the entry's
                    // ReadFromJson then fails on its first key.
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
