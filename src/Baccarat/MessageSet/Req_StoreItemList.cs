/*
 * Request body for the item shop list of one tab, serialized by WriteToJson into a JSON object
 * string.
 */
using System.Collections.Generic;

namespace Baccarat.MessageSet {

	public class Req_StoreItemList {
		public static readonly string TargetUrl = "itemstore/list";
		public static readonly string ReqCode = "IAC0000";
		/// <summary>
		/// The tab index value 0, ready to be put in tabIndex.
		/// </summary>
		public static readonly int Tab_00 = 0;

		public string clientStatus;
		public string requestCode;
		public string userId;
		public string requestDate;
		public int tabIndex;

		public string WriteToJson () {
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add("clientStatus", clientStatus);
			dict.Add("requestCode", requestCode);
			// userId is sent under the key securedUserId.
			dict.Add("securedUserId", userId);
			dict.Add("requestDate", requestDate);
			dict.Add("tabIndex", tabIndex);

			return MiniJSON.Json.Serialize(dict);
		}
	}
}
