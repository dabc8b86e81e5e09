/*
 * Reads a shop purchase reply: the status texts and the user's chip and gold amounts.
 */
using System.Collections.Generic;

namespace Baccarat.MessageSet {

	public class Res_StoreItemBuy {
		public static readonly string ResCodeSuccess = "IBS0000";

		public string serverStatus;
		public string statusDesc;
		public string message;
		public long userChip;
		public long userGold;

		public void ReadFromJson (string json) {
			Dictionary<string, object> dict = (Dictionary<string, object>) MiniJSON.Json.Deserialize(json);

			serverStatus = dict["serverStatus"] + string.Empty;
			statusDesc = dict["statusDesc"] + string.Empty;
			message = dict["message"] + string.Empty;
			// Every listed key must exist; a null amount converts to 0, and a non-numeric string
			// throws FormatException.
			userChip = System.Convert.ToInt64(dict["userChip"]);
			userGold = System.Convert.ToInt64(dict["userGold"]);
		}
	}
}
