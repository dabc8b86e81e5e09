using System;
using System.Collections.Generic;

using MiniJSON;


namespace Baccarat.MessageSet
{
    public class Req_TableList
	{
		public static readonly string TargetUrl = "game/tablelist";
		public static readonly string ReqCode = "WAC0001";
		
		public string clientStatus;
		public string requestCode;
		public string userId;
		public string requestDate;

		public string roomId;			//방아이디
		/// <summary>
		/// Codes are case-sensitive: uppercase sorts ascending and lowercase descending, e.g. "L"
		/// versus "l".
		/// </summary>
		public string gameSortType;		//배팅타입 (L 최소배팅 오름차순 / l 최소배팅 내림차순/ M 최대배팅 오름차순 / m 최대배팅 내림차순/ U 게임유저수 오름차순 / u 게임유저수 내림차순 / G 테이블 등급 오름차순 / g 테이블 등급 내림차순)
		/// <summary>
		/// pageNumber and rowCount are sent as given, with no range check here.
		/// </summary>
		public int pageNumber;		//페이지번호
		public int rowCount;		//페이지당 보여지는 수		
		

		public string WriteToJson()
		{
			var reqDic = new Dictionary<string, object> { 
				{"clientStatus", clientStatus}, 
				{"requestCode", requestCode}, 
				{"securedUserId", userId},
				{"requestDate", requestDate},
				{"roomId", roomId},
				{"gameSortType", gameSortType},
				{"pageNumber", pageNumber},
				{"rowCount", rowCount},
			};
			
			return Json.Serialize(reqDic);
		}
	}
	
	/// <summary>
	/// Response for one page of tables, e.g. pageNumber 2 of totalPage 5. Both values come from the
	/// server.
	/// </summary>
	public class Res_TableList
	{
		public static readonly string ResCodeSuccess = "WAS0002";            //정상
		public static readonly string ResCodeNoList = "WAS0003";             //방 정보 없음
		
		public string requestCode;
		public string serverStatus;
		public string statusDesc;		
		public string responseDate;
		
		public string message;          //mConnResult
		
		public int pageNumber;           //현재 페이지 넘버
		public int totalPage;//	int	전체 페이지수
		public List<TableDetailInfo> tableDetails;

		
		public class TableDetailInfo 
		{
			public string tableId;	     	//테이블Id
			public long minBettingChip;			//최소베팅금
			public long maxBettingChip;			//최대베팅금
			public int userGrade;		//유저등급
			public bool isLock;		//잠김여부 (true 잠김/ false 안잠김)
			public string scores;			//승수결과 (C: 승리없음 B: 뱅커승 BP: 뱅커페어 BB: 뱅커 내츄럴 P: 플레이어승 PP: 플레이어페어 PP: 플레이어내츄럴 T: 타이)
			/// <summary>
			/// Read as a string, so any count in it must be parsed before arithmetic.
			/// </summary>
			public string userList;          		//접속중인 유저 수
			public int minUserLevel;         //최소 입장 레벨
			public int lockType;
			
			public void ReadFromJson(Dictionary<string, object> items)
			{
				tableId = string.Concat(items["tableId"], string.Empty);            
				minBettingChip = Convert.ToInt64(items["minBettingChip"]);
				maxBettingChip = Convert.ToInt64(items["maxBettingChip"]);
				userGrade = Convert.ToInt32(items["userGrade"]); 
				// A JSON bool converts directly and null gives false. A string other than "true"
				// or "false" (any case) throws FormatException.
				isLock = Convert.ToBoolean(items["isLock"]); 
				scores = Convert.ToString(items["scores"]);            
				userList = Convert.ToString(items["userList"]); 
				minUserLevel = Convert.ToInt32(items["minUserLevel"]);				
				lockType = Convert.ToInt32(items["lockType"]);				
			}
		}
		
		
		public void ReadFromJson(String json) {
			Dictionary<string, object> resDic = (Dictionary<string, object>) Json.Deserialize(json);
			requestCode = string.Concat(resDic["requestCode"], string.Empty);
			serverStatus = string.Concat(resDic["serverStatus"], string.Empty);
			statusDesc = string.Concat(resDic["statusDesc"], string.Empty);			
			responseDate = string.Concat(resDic["responseDate"], string.Empty);
			message = string.Concat(resDic["message"], string.Empty);
			
			pageNumber = Convert.ToInt32(resDic["pageNumber"]);
			totalPage = Convert.ToInt32(resDic["totalPage"]);
			// The JSON key is "tableList". A null value gives an empty list, and a non-object
			// element throws inside ReadFromJson.
			List<object> arrayObj = resDic["tableList"] as List<object>;
			List<TableDetailInfo> datas = new List<TableDetailInfo>();
			if(arrayObj != null) {
				for (int i = 0; i < arrayObj.Count; i++)
				{
					Dictionary<string, object> o = arrayObj[i] as Dictionary<string, object>;
					TableDetailInfo data = new TableDetailInfo();
					data.ReadFromJson(o);
					datas.Add(data);
				}
			}
			tableDetails = datas;
		}
	}
	
}
