/*
 * Requests one table's details and turns the reply into typed objects. Req_TableDetail serializes
 * the caller's secured id and a tableId. Res_TableDetail.ReadFromJson reads the top-level counts,
 * then builds three nested results from the tableDetail object, the users array and the
 * scoreDetail object, each through its own nested class's ReadFromJson. The two nested objects and
 * the list are always newly created, so callers get defaults or an empty list instead of null when
 * a section is null or the wrong JSON type.
 */
using System;
using System.Collections.Generic;

using MiniJSON;


namespace Baccarat.MessageSet
{
	public class Req_TableDetail
	{
		public static readonly string TargetUrl = "game/tabledetail";
		public static readonly string ReqCode = "WAC1000";
		
		public string clientStatus;
		public string requestCode;
		/// <summary>
		/// Holds the secured user id string; WriteToJson sends it under the key securedUserId.
		/// </summary>
		public string userId;
		public string requestDate;
		
		
		public string tableId;			//테이블아이디
		
		public string WriteToJson()
		{
			var reqDic = new Dictionary<string, object> { 
				{"clientStatus", clientStatus}, 
				{"requestCode", requestCode}, 
				{"securedUserId", userId},
				{"requestDate", requestDate},
				{"tableId", tableId},
			};
			
			return Json.Serialize(reqDic);
		}
	}

	public class Res_TableDetail
	{
		public static readonly string ResCodeSuccess = "WAS1000";            //정상
		public static readonly string ResCodeNoList = "WAS1001";             //테이블 정보 없음
		
		public string requestCode;
		public string serverStatus;
		public string statusDesc;
		public string responseDate;
		
		public string message;          //mConnResult
		/// <summary>
		/// The reply's userId is parsed as a number, unlike the string userId on the request.
		/// </summary>
		public long userId;
		
		public int tableUser;           //테이블에 참여중인 유저수
		public int gameUser;		            //게임에 참여중인 유저수
		
		public TableDetailInfo tableDetails;
		public List<UserDetailInfo> userDetails;
		public ScoreDetailInfo scoreDetails;
		
		public class TableDetailInfo 
		{
			public string roomId;		//방아이디
			public int minUserLevel;	//최소입장레벨
			public string tableId;		//테이블아이디
			public int userGrade;		//테이블등급
			public long minBettingChip;	//최소배팅칩
			public long maxBettingChip;	//최대배팅칩
			public string scorePattern;	//테이블 점수판(C: 승리없음 B: 뱅커승 BP: 뱅커페어 BB: 뱅커 내츄럴 P: 플레이어승 PP: 플레이어페어 PP: 플레이어내츄럴 T: 타이)
			public int roundCount;		//라운드수
			
			
			
			/// <summary>
			/// Needs a non-null dictionary holding every key, or the indexer throws; null values
			/// read as 0 or an empty string.
			/// </summary>
			public void ReadFromJson(Dictionary<string, object> items)
			{
				roomId = Convert.ToString(items["roomId"]);
				minUserLevel = Convert.ToInt32(items["minUserLevel"]);
				tableId = Convert.ToString(items["tableId"]);
				userGrade = Convert.ToInt32(items["userGrade"]);
				minBettingChip = Convert.ToInt64(items["minBettingChip"]);
				maxBettingChip = Convert.ToInt64(items["maxBettingChip"]);
				scorePattern = Convert.ToString(items["scorePattern"]);
				roundCount = Convert.ToInt32(items["roundCount"]);
			}
		}
		
		/// <summary>
		/// One seated user, with chairNumber giving the seat.
		/// </summary>
		public class UserDetailInfo
		{
			public int chairNumber;
			public long userId;			
			public string userName;
			public string userImage;
			public long userChip;
			public int userLevel;
			
			public void ReadFromJson(Dictionary<string, object> items)
			{
				// Each of these six keys must exist in the entry; a null userName or userImage
				// becomes an empty string.
				chairNumber = Convert.ToInt32(items["chairNumber"]);
				userId = Convert.ToInt64(items["userId"]);
				userName = string.Concat(items["userName"], string.Empty);
				userImage = string.Concat(items["userImage"], string.Empty);               
				userChip = Convert.ToInt64(items["userChip"]);
				userLevel = Convert.ToInt32(items["userLevel"]);
			}
		}
		
		public class ScoreDetailInfo
		{
			public int tieCount;
			public int playerCount;
			public int bankerCount;
			public int pPairCount;
			public int bPairCount;
			
			
			public void ReadFromJson(Dictionary<string, object> items)
			{
				// All five counters must be present; a null value reads as 0.
				tieCount = Convert.ToInt32(items["tieCount"]);
				playerCount = Convert.ToInt32(items["playerCount"]);
				bankerCount = Convert.ToInt32(items["bankerCount"]);
				pPairCount = Convert.ToInt32(items["pPairCount"]);
				bPairCount = Convert.ToInt32(items["bPairCount"]);
			}
		}
		
		public void ReadFromJson(String json) {
			// The cast throws InvalidCastException if the reply's top level is a JSON array rather
			// than an object.
			Dictionary<string, object> resDic = (Dictionary<string, object>) Json.Deserialize(json);
			requestCode = string.Concat(resDic["requestCode"], string.Empty);
			serverStatus = string.Concat(resDic["serverStatus"], string.Empty);
			statusDesc = string.Concat(resDic["statusDesc"], string.Empty);
			responseDate = string.Concat(resDic["responseDate"], string.Empty);			
			message = string.Concat(resDic["message"], string.Empty);
			
			userId = Convert.ToInt64(resDic["userId"]);
			tableUser = Convert.ToInt32(resDic["tableUser"]);
			gameUser = Convert.ToInt32(resDic["gameUser"]);

			// The JSON key is tableDetail, singular; if its value is null or not an object,
			// tableDetails keeps default values (null strings, zero numbers).
			Dictionary<string, object> obj = resDic["tableDetail"] as Dictionary<string, object>;
			tableDetails = new TableDetailInfo();
			if(obj != null) {
				tableDetails.ReadFromJson(obj); 
			}
			
			// Entries keep the server's order; a null or non-array users value gives an empty
			// list, but the key itself must exist.
			List<object> arrayObj = resDic["users"] as List<object>;
			List<UserDetailInfo> datas = new List<UserDetailInfo>();
			if(arrayObj != null) {
				for (int i = 0; i < arrayObj.Count; i++)
				{
					// An entry that is not a JSON object becomes null here, and the ReadFromJson
					// call below then throws NullReferenceException.
					Dictionary<string, object> o = arrayObj[i] as Dictionary<string, object>;
					UserDetailInfo data = new UserDetailInfo();
					data.ReadFromJson(o);
					datas.Add(data);
				}
			}
			// Assigned only after the loop, so an exception partway keeps the previous
			// userDetails, although the scalar fields above have already been overwritten.
			userDetails = datas;
			
			// Same rule as tableDetail: a null or non-object scoreDetail leaves every counter at
			// 0.
			obj = resDic["scoreDetail"] as Dictionary<string, object>;
			scoreDetails = new ScoreDetailInfo();
			if(obj != null) {
				scoreDetails.ReadFromJson(obj); 
			}
		}
	}
	
}
