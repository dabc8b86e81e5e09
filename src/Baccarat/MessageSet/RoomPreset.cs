/*
 * Builds the room-creation request, parses its reply and holds the allowed room sizes.
 * Req_CreateRoom serializes the title, password, grade, chip amounts, bet limits, player count and
 * auto-buy-in flag. Res_CreateRoom reads back the room number, seat, invested chip, remaining
 * balance and auto-buy-in setting. RoomPreset.PlayersIndex lists the room sizes 4, 6, 8 and 10.
 */
using System;
using System.Collections.Generic;

using MiniJSON;

namespace Baccarat.MessageSet
{
	public class Req_CreateRoom
	{
		public static readonly string ReqCode = "WTC0000";

		public string clientStatus;
		public string requestCode;

		/// <summary>
		/// Sent as a number under the key userId, not as a secured id string.
		/// </summary>
		public long userId;

		public string roomTitle;		//룸타이틀
		public string password;			//암호
		public int roomGrade;			//방등급 (0: 에메탈. 1: 브론즈, 2: 실버, 3: 골드, 4: 플레티넘, 5: 다이아몬드)
		
		public long roomChip;			//칩
		public long investChip;			//투자칩
		public long minBettingChip;		//최소배팅금
		public long maxBettingChip;		//최대배팅금
		
		public int allowPlayer;			//참여가능인원
		
		public int autoBuyin;			//(0: 미사용 1: 사용)  자동칩추가 
		public string requestDate;
		

		public string WriteToJson()
		{
			// A null roomTitle or password is written as JSON null.
			var client = new Dictionary<string, object> { 
				{"requestCode", requestCode},
				{"clientStatus", clientStatus},
				{"userId", userId},
				{"roomTitle", roomTitle},
				{"password", password},
				{"roomGrade", roomGrade},
				{"roomChip", roomChip},
				{"investChip", investChip},
				{"minBettingChip", minBettingChip},
				{"maxBettingChip", maxBettingChip},
				{"allowPlayer", allowPlayer},
				{"autoBuyin", autoBuyin},
				{"requestDate", requestDate}
			};
			
			return Json.Serialize(client);
		}
	}
	
	public class Res_CreateRoom
	{
		public static readonly string ResCodeSuccess = "WTS0000";			//정상
		public static readonly string ResCodeNotEnoughtMoney = "WTS0001";	//칩부족
		public static readonly string ResCodeAlreadyPlaying = "WTS0002";	//이미 게임중인 방이 있음
		
		public string serverStatus;
		public string requestCode;
		
		public string message;								//결과값 메세지	
		
		public long userId;									//유저아이디
		public long roomNumber;								//방번호
		public int chairNumber;								//배팅자리
		public long investChip;								//투자칩
		public long totalChip;								//잔액
		public int autoBuyin;                               //자동추가 여부 0: 미사용 1: 사용 
		
		public void ReadFromJson(String json) {
			// Each key must be present or the indexer throws; null values read as empty strings or
			// 0.
			Dictionary<string, object> resDic = (Dictionary<string, object>) Json.Deserialize(json);
			serverStatus = string.Concat(resDic["serverStatus"], string.Empty);
			requestCode = string.Concat(resDic["requestCode"], string.Empty);
			message = string.Concat(resDic["message"], string.Empty);
			userId = Convert.ToInt64(resDic["userId"]);
			roomNumber = Convert.ToInt64(resDic["roomNumber"]);
			chairNumber = Convert.ToInt32(resDic["chairNumber"]);
			investChip = Convert.ToInt64(resDic["investChip"]);
			totalChip = Convert.ToInt64(resDic["totalChip"]);
			autoBuyin = Convert.ToInt32(resDic["autoBuyin"]);
		}
	}
	
	/// <summary>
	/// In PlayersIndex, index i gives 4 + 2*i players, e.g. index 2 gives 8.
	/// </summary>
	public class RoomPreset
	{
		//최대 방인원 4~10명, 좌석수 2개씩 증가
			public static readonly int[] PlayersIndex = {4,6,8,10};
	}
}
