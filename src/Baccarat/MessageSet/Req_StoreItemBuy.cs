/*
 * Request body to buy one shop item by itemCode, serialized by WriteToJson into a JSON object
 * string.
 */
using System.Collections.Generic;

namespace Baccarat.MessageSet {

	public class Req_StoreItemBuy {
		public static readonly string TargetUrl = "itemstore/buy";
		public static readonly string ReqCode = "IBC0000";

		public string clientStatus;
		public string requestCode;
		public string userId;
		public string requestDate;
		public string itemCode;

		public string WriteToJson () {
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add("clientStatus", clientStatus);
			dict.Add("requestCode", requestCode);
			// userId goes out under the key securedUserId, as in the item list request.
			dict.Add("securedUserId", userId);
			dict.Add("requestDate", requestDate);
			dict.Add("itemCode", itemCode);

			return MiniJSON.Json.Serialize(dict);
		}
	}
}
