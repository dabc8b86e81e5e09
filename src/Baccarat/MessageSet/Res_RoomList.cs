/*
 * Parses the server's room-list reply from JSON text into status fields, paging numbers and a list
 * of rooms. ReadFromJson deserializes with MiniJSON, copies the top-level fields, then hands each
 * element of the roomList array to RoomDetailInfo.ReadFromJson. Each call replaces roomDetails
 * with a freshly built list.
 */
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    public class Res_RoomList
    {
        /// <summary>
        /// Request code
        /// </summary>        
        public string requestCode;
        /// <summary>
        /// Back to the server status (normal when WAS0000)
        /// </summary>        
        public string serverStatus;
        /// <summary>
        /// Response time (yyyyMMddHHmmss)
        /// </summary>
        public string responseDate;
        /// <summary>
        /// Error message
        /// </summary>        
        public string message;
        /// <summary>
        /// Detail content
        /// </summary>        
        public string statusDesc;
        
        /// <summary>
        /// Request room list
        /// </summary>        
        public List<RoomDetailInfo> roomDetails;
        
        /// <summary>
        /// Page index
        /// </summary>        
        public int pageNumber;
        
        /// <summary>
        /// Total page count
        /// </summary>        
        public int totalPage;

        /// <summary>
        /// These are the serverStatus values this reply type defines: success and the no-room case.
        /// </summary>
        public static readonly string ResCodeSuccess = "WAS0000";
        public static readonly string ResCodeNoRoom = "WAS0001";
        
        /// <summary>
        /// One room entry. Every key read in its ReadFromJson must exist in the element, or the
        /// dictionary indexer throws KeyNotFoundException.
        /// </summary>
        public class RoomDetailInfo
        {
            public string roomId;
            public string roomTitle;
            /// <summary>
            /// Required game level
            /// </summary>            
            public int level;
            public int tableCount;            
            public long minBettingChip;
            public long maxBettingChip;            
            public int playerCount;
            public int userGrade;
            public string eventId;
            public string eventImageUrl;
            public string eventMobileImageUrl;
            public bool isLock;
            
            public void ReadFromJson(Dictionary<string, object> items)
            {
                roomId = items["roomId"] + string.Empty;
                roomTitle = items["roomTitle"] + string.Empty;
                // The JSON key is minUserLevel, not level, so renaming either side breaks this
                // mapping.
                level = System.Convert.ToInt32(items["minUserLevel"]);
                tableCount = System.Convert.ToInt32(items["tableCount"]);
                minBettingChip = System.Convert.ToInt64(items["minBettingChip"]);
                maxBettingChip = System.Convert.ToInt64(items["maxBettingChip"]);
                playerCount = System.Convert.ToInt32(items["playerCount"]);
                userGrade = System.Convert.ToInt32(items["userGrade"]);
                // Convert.ToString turns a null event value into an empty string, so a room
                // without an event gets "" rather than null.
                eventId = System.Convert.ToString(items["eventId"]);
                eventImageUrl = System.Convert.ToString(items["eventImageUrl"]);
                eventMobileImageUrl = System.Convert.ToString(items["eventMobileImageUrl"]);
                // Convert.ToBoolean accepts a JSON true or false and also converts numbers, so 0
                // reads as false and 1 as true.
                isLock = System.Convert.ToBoolean(items["isLock"]);
            }
        }       
        
        public void ReadFromJson(string json)
        {
            // The top-level JSON must be an object; anything else makes this cast throw
            // InvalidCastException.
            var serializedObject = (Dictionary<string, object>)Json.Deserialize(json);

            // Appending string.Empty turns a JSON null into "", so these string fields are never
            // null.
            serverStatus = serializedObject["serverStatus"] + string.Empty;
            requestCode = serializedObject["requestCode"] + string.Empty; ;
            message = serializedObject["message"] + string.Empty;
            responseDate = serializedObject["responseDate"] + string.Empty; ;
            statusDesc = serializedObject["statusDesc"] + string.Empty; ;
            // The paging values go through Int32, so a number beyond the Int32 range throws
            // OverflowException.
            pageNumber = System.Convert.ToInt32(serializedObject["pageNumber"]);
            totalPage = System.Convert.ToInt32(serializedObject["totalPage"]);

            var roomList = new List<RoomDetailInfo>();
            // If roomList is null or not an array, the as-cast yields null and roomDetails ends up
            // an empty list rather than null.
            List<object> rooms = serializedObject["roomList"] as List<object>;
            if (rooms != null)
            {
                for (int i = 0; i < rooms.Count; ++i)
                {
                    var items = rooms[i] as Dictionary<string, object>;
                    var roomDetailInfo = new RoomDetailInfo();

                    roomDetailInfo.ReadFromJson(items);

                    roomList.Add(roomDetailInfo);
                }
            }

            roomDetails = roomList;
        }
    }
}
