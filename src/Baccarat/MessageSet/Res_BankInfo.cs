/*
 * Bank-info response parsed from the server's JSON. ReadFromJson fills every field from the key of
 * the same name, and callers compare serverStatus with the static result codes to decide success.
 * BankPanel copies the limit, charge, box number and check code from it for later deposit and
 * withdrawal requests.
 */
using System.Collections.Generic;

namespace Baccarat.MessageSet {

	public class Res_BankInfo {
		public static readonly string ResCodeSuccess = "BAS0000";
		public static readonly string ResCodeAlreadyUseTheBank = "BAS0001";
		public static readonly string ResCodeNoInfo = "BAS0002";

		public string requestCode;
		public string serverStatus;
		public string message;
		public long userId;
		public long userBoxNum;
		public int boxType;
		public long minValue;
		public long limitValue;
		public int charge;
		public long bankValue;
		public long bizUserId;
		public string checkCode;
		public long upgradeMoney;
		public long upgradeLimitValue;
		public int upgradeCharge;
		public long userMoney;

		/// <summary>
		/// Every key must be present or the dictionary indexer throws KeyNotFoundException; JSON
		/// that is not an object makes the cast or the indexing fail.
		/// </summary>
		public void ReadFromJson(string json) {
			var dict = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);
			// Appending an empty string turns a JSON null into "" instead of leaving the field
			// null.
			serverStatus = dict["serverStatus"] + "";
			requestCode = dict["requestCode"] + "";
			message = dict["message"] + "";
			userId = System.Convert.ToInt64(dict["userId"]);
			userBoxNum = System.Convert.ToInt64(dict["userBoxNum"]);
			boxType = System.Convert.ToInt32(dict["boxType"]);
			minValue = System.Convert.ToInt64(dict["minValue"]);
			limitValue = System.Convert.ToInt64(dict["limitValue"]);
			charge = System.Convert.ToInt32(dict["charge"]);
			bankValue = System.Convert.ToInt64(dict["bankValue"]);
			bizUserId = System.Convert.ToInt64(dict["bizUserId"]);
			checkCode = dict["checkCode"] + "";
			upgradeMoney = System.Convert.ToInt64(dict["upgradeMoney"]);
			upgradeLimitValue = System.Convert.ToInt64(dict["upgradeLimitValue"]);
			upgradeCharge = System.Convert.ToInt32(dict["upgradeCharge"]);
			userMoney = System.Convert.ToInt64(dict["userMoney"]);
		}
	}
}
