/*
 * Request body for claiming an attendance reward, serialized by WriteToJson into one JSON object
 * string.
 */
using System.Collections.Generic;

namespace Baccarat.MessageSet {

	public class Req_AttendanceReward {
		public static readonly string TargetUrl = "attendance/reward";
		public static readonly string ReqCode = "ATC1000";

		public string clientStatus;
		public string requestCode;
		public string securedUserId;
		public string requestDate;
		public long userId;
		/// <summary>
		/// Sent as a JSON number next to the same identity and date fields that the attendance info
		/// request carries.
		/// </summary>
		public int attendanceCount;

		public string WriteToJson () {
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add("clientStatus", clientStatus);
			dict.Add("requestCode", requestCode);
			dict.Add("securedUserId", securedUserId);
			dict.Add("requestDate", requestDate);
			dict.Add("userId", userId);
			dict.Add("attendanceCount", attendanceCount);

			return MiniJSON.Json.Serialize(dict);
		}
	}
}
