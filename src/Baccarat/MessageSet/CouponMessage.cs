/*
 * Request and response payloads for redeeming a coupon code. Req_Coupon copies its five public
 * fields into a string-keyed dictionary and serializes it with MiniJSON. Res_Coupon does the
 * reverse: it parses a MiniJSON object and copies five keys back into fields. The ResCode
 * constants hold the status values that callers compare results against.
 */
using System.Collections.Generic;

namespace Baccarat.MessageSet {
	
	public class Req_Coupon {
		public string clientStatus;
		public string requestCode;
		public string securedUserId;
		public string requestDate;
		public string couponCode;
		
		public static readonly string TargetUrl = "itemstore/coupon";
		public static readonly string ReqCode = "ICC0000";
		
		public string WriteToJson () {
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add("clientStatus", clientStatus);
			dict.Add("requestCode", requestCode);
			dict.Add("securedUserId", securedUserId);
			dict.Add("requestDate", requestDate);
			dict.Add("couponCode", couponCode);
			
			// Key names here must match what the server reads at TargetUrl; a null field is still
			// added, so its key is always present in the output.
			return MiniJSON.Json.Serialize(dict);
		}
	}
	
	public class Res_Coupon {
		public long userId;
		public string serverStatus;
		public string message;
		public string responseDate;
		public string statusDesc;
		
		public static readonly string ResCodeSuccess = "ICS0000";
		public static readonly string ResCodeCouponCodeDifferent = "ICS0001";
		public static readonly string ResCodeAlreadyUsed = "ICS0002";
		public static readonly string ResCodeOverPeriod = "ICS0003";
		
		public void ReadFromJson (string json) {
			// The cast throws if the JSON root is not an object, and each indexer below throws
			// KeyNotFoundException if its key is absent.
			Dictionary<string, object> dict = (Dictionary<string, object>) MiniJSON.Json.Deserialize(json);
			
			userId = System.Convert.ToInt64(dict["userId"]);
			// Appending string.Empty turns any value, including null, into a string, so a null
			// value becomes "" rather than null.
			serverStatus = dict["serverStatus"] + string.Empty;
			message = dict["message"] + string.Empty;
			statusDesc = dict["statusDesc"] + string.Empty;
			responseDate = dict["responseDate"] + string.Empty;
		}
	}
}
