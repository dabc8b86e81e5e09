/*
 * One item shop entry, filled from an already decoded JSON object.
 */
using System.Collections.Generic;

namespace Baccarat.MessageSet {

	// 아이템 상점의 아이템 하나
	public class ItemStore {
		public string itemCode;
		public string itemName;
		public string itemImage;
		public int buyItemType;		// 0: 무료, 1: 칩, 2: 골드
		public long buyItemPrice;
		public int buyItemCount;

		/// <summary>
		/// Every key must exist or the dictionary indexer throws; null text values become empty
		/// strings, and Convert turns a null number into 0.
		/// </summary>
		public void ReadFromJson (Dictionary<string, object> items) {
			itemCode = items["itemCode"] + string.Empty;
			itemName = items["itemName"] + string.Empty;
			itemImage = items["itemImage"] + string.Empty;
			buyItemType = System.Convert.ToInt32(items["buyItemType"]);
			buyItemPrice = System.Convert.ToInt64(items["buyItemPrice"]);
			buyItemCount = System.Convert.ToInt32(items["buyItemCount"]);
		}
	}
}
