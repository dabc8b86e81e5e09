/*
 * Request body for bank info, written by WriteToJson as a JSON object built from the five instance
 * fields.
 */
using System.Collections.Generic;

namespace Baccarat.MessageSet {

	public class Req_BankInfo {
		public static readonly string TargetUrl = "userbank/bankinfo";
		public static readonly string ReqCode = "BAC0000";
		/// <summary>
		/// A second request code; the body is the same whichever code is put in requestCode.
		/// </summary>
		public static readonly string ReqCode_BankUpgrade = "BAC1000";

		public string requestCode;
		public string clientStatus;
		public long userId;
		public string securedUserId;
		public string requestDate;

		public string WriteToJson() {
			return MiniJSON.Json.Serialize( 
				new Dictionary<string, object> {
					{ "requestCode", requestCode },
					{ "clientStatus", clientStatus },
					{ "userId", userId },
					{ "securedUserId", securedUserId },
					{ "requestDate", requestDate }
				}
			);
		}
	}
}
