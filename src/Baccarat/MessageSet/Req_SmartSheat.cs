/*
 * Builds the JSON request that sends a selection, a user level and a minimum bet to
 * game/smartsheat, and parses the reply into status fields plus two lists of allowed minimum and
 * maximum bet amounts. A caller fills Req_SmartSheat's public fields and sends the string from
 * WriteToJson. The reply text then goes to Res_SmartSheat.ReadFromJson. The GMS constants name the
 * two outcomes the reply can report.
 */
using System;
using System.Collections.Generic;

using MiniJSON;

namespace Baccarat.MessageSet
{
	public class Req_SmartSheat
	{
		public static readonly string TargetUrl = "game/smartsheat";
		public static readonly string ReqCode = "GMC0000";

		public string clientStatus;
		public string requestCode;
		public string securedUserId;
		public string requestDate;

		public int selection;  // 0: 에메랄드, 1: 다이아몬드
		public int userLevel;
		public long minBettingChip;

		public string WriteToJson()
		{
			// Keys are the JSON names the server reads; selection and userLevel go out as numbers,
			// and a null string field is written as JSON null.
			var reqDic = new Dictionary<string, object> { 
				{"clientStatus", clientStatus}, 
				{"requestCode", requestCode}, 
				{"securedUserId", securedUserId},
				{"requestDate", requestDate},
				{"selection", selection},
				{"userLevel", userLevel},
				{"minBettingChip", minBettingChip},
			};
			
			return Json.Serialize(reqDic);
		}
	}
	
	public class Res_SmartSheat
	{
		//방참여.
		public static readonly string ResCodeSuccess = "GMS0000";
		//참여가능한 방이 없음.
		public static readonly string ResCodeNoRoom = "GMS0001";
		
		public string requestCode;
		public string serverStatus;
		public string statusDesc;
		public string responseDate;
		
		public string message; //0(: success, 1:방없음)
		
		public string securedUserId;                    //암호화 유저 식별자
		public List<long> minBettingChips; 				//최소배팅 가능 칩 5000 10000 20000 50000 이렇게 4가지
		public List<long> maxBettingChips;				//최대배팅 가능 칩 500000 1000000 2000000 5000000 이렇게 4가지
		
		public void ReadFromJson(String json) {
			// The cast fails if the reply's top level is not a JSON object, and each indexer below
			// throws KeyNotFoundException when its key is absent; a key that is present but null
			// becomes an empty string.
			Dictionary<string, object> resDic = (Dictionary<string, object>) Json.Deserialize(json);
			requestCode = string.Concat(resDic["requestCode"], string.Empty);
			serverStatus = string.Concat(resDic["serverStatus"], string.Empty);
			statusDesc = string.Concat(resDic["statusDesc"], string.Empty);
			responseDate = string.Concat(resDic["responseDate"], string.Empty);			
			message = string.Concat(resDic["message"], string.Empty);
			
			// Convert.ToString on a null object also yields an empty string, so the result matches
			// the string.Concat lines above.
			securedUserId = Convert.ToString(resDic["securedUserId"]);
			
			// A fresh list is made on every call, so a null or non-array value leaves it empty
			// rather than null; the key itself must still exist.
			minBettingChips = new List<long>();
			List<object> arrayObj = resDic["minBettingChips"] as List<object>;
			if(arrayObj != null) {
				for (int i = 0; i < arrayObj.Count; i++)
				{
					// MiniJSON hands integers over as long, so they pass through unchanged; a
					// fractional value is rounded, e.g. 5000.6 becomes 5001, and a null entry
					// becomes 0.
					long minBettingChip = Convert.ToInt64(arrayObj[i]);
					minBettingChips.Add(minBettingChip);
				}
			}
			
			maxBettingChips = new List<long>();
			// arrayObj is reused here; the same empty-when-absent rule applies to the maximum
			// list.
			arrayObj = resDic["maxBettingChips"] as List<object>;
			if(arrayObj != null) {
				for (int i = 0; i < arrayObj.Count; i++)
				{
					long maxBettingChip = Convert.ToInt64(arrayObj[i]);
					maxBettingChips.Add(maxBettingChip);
				}
			}
		}
		
		/// <summary>
		/// Reads one pair of bet limits from an already parsed object, using the keys
		/// minBettingChips (plural) and maxBettingChip (singular).
		/// </summary>
		public class SheatDetailInfo 
		{
			public long minBettingChips;				//최소배팅 가능 칩 5000 10000 20000 50000 이렇게 4가지
			public long maxBettingChip;				//최대배팅 가능 칩 500000 1000000 2000000 5000000 이렇게 4가지
			
			
			public void ReadFromJson(Dictionary<string, object> items)
			{
				minBettingChips = Convert.ToInt64(items["minBettingChips"]);
				maxBettingChip = Convert.ToInt64(items["maxBettingChip"]);
			}
		}
	}
	
}
