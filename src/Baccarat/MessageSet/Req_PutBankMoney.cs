/*
 * Deposit request message, shaped like the withdrawal request except that putValue replaces
 * getValue. WriteToJson serializes the fields under keys equal to their names, and BankPanel pairs
 * the result with TargetUrl.
 */
using System.Collections.Generic;

namespace Baccarat.MessageSet {

	public class Req_PutBankMoney {
		public static readonly string TargetUrl = "userbank/putbankmoney";
		public static readonly string ReqCode = "BBC0000";

		public string requestCode;
		public string clientStatus;
		public long userId;
		public string securedUserId;
		public long userBoxNum;
		public long putValue;
		public long chkUserId;
		public string checkCode;
		public string requestDate;

		/// <summary>
		/// Key order in the initializer has no effect on meaning, since the server reads a JSON
		/// object by key.
		/// </summary>
		public string WriteToJson() {
			return MiniJSON.Json.Serialize( 
				new Dictionary<string, object> {
					{ "requestCode", requestCode },
					{ "clientStatus", clientStatus },
					{ "userId", userId },
					{ "securedUserId", securedUserId },
					{ "userBoxNum", userBoxNum },
					{ "putValue", putValue },
					{ "chkUserId", chkUserId },
					{ "checkCode", checkCode },
					{ "requestDate", requestDate }
				}
			);
		}
	}
}
