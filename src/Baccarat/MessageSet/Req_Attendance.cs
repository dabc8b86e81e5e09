/*
 * Request body for attendance info: the caller fills the public fields and WriteToJson turns them
 * into one JSON object string.
 */
using System.Collections.Generic;

namespace Baccarat.MessageSet {

	public class Req_Attendance {
		public static readonly string TargetUrl = "attendance/info";
		public static readonly string ReqCode = "ATC0000";

		public string clientStatus;
		public string requestCode;
		public string securedUserId;
		public string requestDate;
		public long userId;

		/// <summary>
		/// Keys match the field names; ReqCode is not copied in, so requestCode goes out only as
		/// the caller set it.
		/// </summary>
		public string WriteToJson () {
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add("clientStatus", clientStatus);
			dict.Add("requestCode", requestCode);
			dict.Add("securedUserId", securedUserId);
			dict.Add("requestDate", requestDate);
			dict.Add("userId", userId);

			return MiniJSON.Json.Serialize(dict);
		}
	}
}
