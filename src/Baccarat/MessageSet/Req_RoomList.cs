namespace Baccarat.MessageSet
{
    /// <summary>
    /// Request body for the room list endpoint. It asks for one page of rooms, with pageNumber
    /// counted from 1 and rowCount rows per page.
    /// </summary>
    public class Req_RoomList
    {
        /// <summary>
        /// Client status (1.First booting, 2.Update required, 3.Daily check needed (always 1 on first request)
        /// </summary>        
        public string clientStatus;
        /// <summary>
        /// Request code (WAC0000)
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
        /// Game type
        /// </summary>
        public string gameSortType;
        /// <summary>
        /// Page index (to start with 1)
        /// </summary>
        public int pageNumber;
        /// <summary>
        /// Rows per page (to start with 20)
        /// </summary>
        public int rowCount;

        public static readonly string TargetUrl = "game/roomlist";

        public static readonly string ReqCode = "WAC0000";

        public string WriteToJson()
        {
            // Keys are wire names, so userId goes out as "securedUserId" and renaming the field
            // leaves the payload unchanged. pageNumber and rowCount are written as JSON numbers.
            return MiniJSON.Json.Serialize(new System.Collections.Generic.Dictionary<string, object>()
                {
                    { "requestCode", requestCode },
                    { "clientStatus", clientStatus },
                    { "securedUserId", userId },
                    { "requestDate", requestDate },
                    { "gameSortType", gameSortType },
                    { "pageNumber", pageNumber },
                    { "rowCount", rowCount },
                });
        }
    }
}
