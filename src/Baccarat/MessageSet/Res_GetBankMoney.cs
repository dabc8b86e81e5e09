/*
 * Withdrawal response: ReadFromJson copies the status, message, moved amount, new bank balance and
 * the user's chip, gold and point totals out of the JSON object. Callers compare serverStatus with
 * the static codes, and the check code is kept so the next bank request can send it.
 */
using System.Collections.Generic;

namespace Baccarat.MessageSet {

	public class Res_GetBankMoney {
		public static readonly string ResCodeSuccess = "BCS0000";
		public static readonly string ResCodeShortageOfBankChips = "BCS0001";
		public static readonly string ResCodeUIdError = "BCS0002";
		public static readonly string ResCodeTimeOutError = "BCS0003";
		public static readonly string ResCodeSaveError = "BCS0004";

		public string requestCode;
		public string serverStatus;
		public string message;
		public long userId;
		public long userBoxNum;
		public long getValue;
		public long bankValue;
		public long userChip;
		public long userGold;
		public long userPoint;
		public string checkCode;

		public void ReadFromJson(string json) {
			var dict = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);
			requestCode = dict["requestCode"] + "";
			serverStatus = dict["serverStatus"] + "";
			message = dict["message"] + "";

			// Convert.ToInt64 returns 0 for a JSON null, but a missing key still throws.
			userId = System.Convert.ToInt64(dict["userId"]);
			userBoxNum = System.Convert.ToInt64(dict["userBoxNum"]);
			getValue = System.Convert.ToInt64(dict["getValue"]);
			bankValue = System.Convert.ToInt64(dict["bankValue"]);
            userChip = System.Convert.ToInt64(dict["userChip"]);
            userGold = System.Convert.ToInt64(dict["userGold"]);
            userPoint = System.Convert.ToInt64(dict["userPoint"]);
			// The check code arrives under the key "chkCode", not "checkCode" as in the bank-info
			// response.
			checkCode = dict["chkCode"] + "";
		}
	}
}
