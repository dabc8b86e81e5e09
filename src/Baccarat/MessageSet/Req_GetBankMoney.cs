/*
 * Withdrawal request message: a caller fills the public fields, then WriteToJson turns them into a
 * JSON object whose keys match the field names. TargetUrl and ReqCode are static values sent
 * alongside it; BankPanel puts ReqCode into clientStatus.
 */
using System.Collections.Generic;

namespace Baccarat.MessageSet {

	public class Req_GetBankMoney {
		public static readonly string TargetUrl = "userbank/getbankmoney";
		public static readonly string ReqCode = "BCC0000";

		public string requestCode;
		public string clientStatus;
		public long userId;
		public string securedUserId;
		public long userBoxNum;
		public long getValue;
		public long chkUserId;
		public string checkCode;
		public string requestDate;

		/// <summary>
		/// Long fields go into the dictionary boxed as numbers, and a null string field is passed
		/// to MiniJSON as null.
		/// </summary>
		public string WriteToJson() {
			return MiniJSON.Json.Serialize( 
				new Dictionary<string, object> {
					{ "requestCode", requestCode },
					{ "clientStatus", clientStatus },
					{ "userId", userId },
					{ "securedUserId", securedUserId },
					{ "userBoxNum", userBoxNum },
					{ "getValue", getValue },
					{ "chkUserId", chkUserId },
					{ "checkCode", checkCode },
					{ "requestDate", requestDate }
				}
			);
		}
	}
}
