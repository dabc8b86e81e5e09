/*
 * Request body for mini-slot info with the bet amount, serialized by WriteToJson into one JSON
 * object string.
 */
using System.Collections.Generic;

namespace Baccarat.MessageSet {

	public class Req_MiniSlotInfo {
		public static readonly string TargetUrl = "minislot/info";
		public static readonly string ReqCode = "MSC0000";

		public string clientStatus;
		public string requestCode;
		public string userId;
		public string requestDate;
		public long betChip;

		public string WriteToJson () {
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add("clientStatus", clientStatus);
			dict.Add("requestCode", requestCode);
			// The userId field is sent under the key securedUserId; its string value passes
			// through unchanged.
			dict.Add("securedUserId", userId);
			dict.Add("requestDate", requestDate);
			dict.Add("betChip", betChip);

			return MiniJSON.Json.Serialize(dict);
		}
	}
}
