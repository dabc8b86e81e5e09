/*
 * Reads the item shop list reply and turns each element of storeItems into an ItemStore.
 */
using System.Collections.Generic;

namespace Baccarat.MessageSet {

	public class Res_StoreItemList {
		public static readonly string ResCodeSuccess = "IAS0000";

		public string serverStatus;
		public string statusDesc;
		public string message;
		public List<ItemStore> storeItems;

		public void ReadFromJson (string json) {
			Dictionary<string, object> dict = (Dictionary<string, object>) MiniJSON.Json.Deserialize(json);

			serverStatus = dict["serverStatus"] + string.Empty;
			statusDesc = dict["statusDesc"] + string.Empty;
			message = dict["message"] + string.Empty;

			// The list is rebuilt on each call; a storeItems value that is null or not a list
			// leaves it empty, but the key itself must exist.
			storeItems = new List<ItemStore>();
			List<object> items = dict["storeItems"] as List<object>;
			if (items != null) {
				foreach (object item in items) {
					ItemStore info = new ItemStore();
					// Each element must be a JSON object, or the cast throws.
					info.ReadFromJson((Dictionary<string, object>) item);
					storeItems.Add(info);
				}
			}
		}
	}
}
