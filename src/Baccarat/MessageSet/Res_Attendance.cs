/*
 * Reads an attendance reply; a missing key throws, and a null value becomes an empty string.
 */
using System.Collections.Generic;

namespace Baccarat.MessageSet {

	public class Res_Attendance {
		public static readonly string ResCodeSuccess = "ATS0000";

		public string serverStatus;
		public string message;

		public void ReadFromJson (string json) {
			Dictionary<string, object> dict = (Dictionary<string, object>) MiniJSON.Json.Deserialize(json);

			serverStatus = dict["serverStatus"] + string.Empty;
			message = dict["message"] + string.Empty;
		}
	}
}
