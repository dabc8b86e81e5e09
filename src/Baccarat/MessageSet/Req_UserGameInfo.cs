/*
 * Fetches the signed-in user's game state. Req_UserGameInfo sends only the request envelope
 * (status, code, secured id, date) to user/gameinfo. Res_UserGameInfo.ReadFromJson copies the
 * reply into flat fields for chips, gold, level, experience, the bonus timer, gift and message
 * counts, the current table, and the sound and push settings. No nested objects or arrays are
 * parsed.
 */
using System;
using System.Collections.Generic;

using MiniJSON;


namespace Baccarat.MessageSet
{
	public class Req_UserGameInfo
	{
		public static readonly string TargetUrl = "user/gameinfo";
		public static readonly string ReqCode = "WDC1000";
		
		public string clientStatus;
		public string requestCode;
		/// <summary>
		/// Sent under the JSON key securedUserId.
		/// </summary>
		public string userId;
		public string requestDate;
		
		public string WriteToJson()
		{
			var reqDic = new Dictionary<string, object> { 
				{"clientStatus", clientStatus}, 
				{"requestCode", requestCode}, 
				{"securedUserId", userId},
				{"requestDate", requestDate},
			};
			
			return Json.Serialize(reqDic);
		}
	}
	
	public class Res_UserGameInfo
	{
		public static readonly string ResCodeSuccess = "WDS1000";            //정상
		
		public string requestCode;
		public string serverStatus;
		public string statusDesc;
		public string responseDate;
		
		public string message;          //mConnResult
		
		public long userId;                   //유저아이디
		public int newMessageCount;           //신규쪽지 갯수
		public long remainTime; //나머지 보너스 시간
		public long jackpotChip;             //잭팟유래 칩
		public int luckyBoxType;          //상자종류
		
		public int achieveGiftCount; //보유한 선물 갯수
		
		
		public string tableId;                //접속한 테이블 아이디 없으면 빈값
		
		
		public long bonusChip;            //보너스 칩 값
		public long userChip;             //보유 칩
		public long userGold;               //보유 골드
		public int userLevel;                 //유저 레벨
		public int userGrade;             //유저 등급
		public long userExperience;       //유저 경험치
		public long totalExperience;      //레벨 합산 경험치
		
		public int isSoundOn;             //사운드 사용여부
		public string language;        //언어 번호
		public int pushNotice;            //공지 푸시 여부
		public int pushBuddy;             //친구 요청 푸시 여부
		public int pushSendChip;          //칩주고받기 푸시 여부
		
		public int isAttendanceReward; //보상 수령여부 0 이벤트 기간 없음/ 1 수령하기/ 2 이벤트 탈락 수령하기/ 3 보상 수령함
		
		public void ReadFromJson(String json) {
			// Every key read below must be present or the indexer throws KeyNotFoundException;
			// null values give 0 or an empty string.
			Dictionary<string, object> resDic = (Dictionary<string, object>) Json.Deserialize(json);
			serverStatus = string.Concat(resDic["serverStatus"], string.Empty);
			requestCode = string.Concat(resDic["requestCode"], string.Empty);
			statusDesc = string.Concat(resDic["statusDesc"], string.Empty);
			responseDate = string.Concat(resDic["responseDate"], string.Empty);
			message = string.Concat(resDic["message"], string.Empty);
			
			userId = Convert.ToInt64(resDic["userId"]);
			newMessageCount = Convert.ToInt32(resDic["newMessageCount"]);
			// Filled from the JSON key remainBonusTime; renaming this field does not change the
			// key it reads.
			remainTime = Convert.ToInt64(resDic["remainBonusTime"]);
			jackpotChip = Convert.ToInt64(resDic["jackpotChip"]);
			luckyBoxType = Convert.ToInt32(resDic["luckyBoxType"]);
			achieveGiftCount = Convert.ToInt32(resDic["achieveGiftCount"]);
			// A null value and an empty string both leave tableId empty, which the field comment
			// treats as being at no table.
			tableId = Convert.ToString(resDic["tableId"]);
			
			
			bonusChip = Convert.ToInt64(resDic["bonusChip"]);
			userChip = Convert.ToInt64(resDic["userChip"]);
			userGold = Convert.ToInt64(resDic["userGold"]);
			userLevel = Convert.ToInt32(resDic["userLevel"]);
			userGrade = Convert.ToInt32(resDic["userGrade"]);
			userExperience = Convert.ToInt64(resDic["userExperience"]);
			totalExperience = Convert.ToInt64(resDic["totalExperience"]);
			// These flags are kept as ints; a JSON true or false would convert to 1 or 0 through
			// Convert.ToInt32.
			isSoundOn = Convert.ToInt32(resDic["isSoundOn"]);
			language = Convert.ToString(resDic["language"]);
			pushNotice = Convert.ToInt32(resDic["pushNotice"]);
			pushBuddy = Convert.ToInt32(resDic["pushBuddy"]);
			pushSendChip = Convert.ToInt32(resDic["pushSendChip"]);
			isAttendanceReward = Convert.ToInt32(resDic["isAttendanceReward"]);
		}
	}
}
