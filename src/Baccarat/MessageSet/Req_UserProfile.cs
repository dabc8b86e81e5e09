/*
 * Looks up one user's profile. Req_UserProfile sends the caller's secured id with targetUser, the
 * numeric id of the user being viewed, to user/profile. Res_UserProfile.ReadFromJson reads the
 * status fields, chips, ranks, game and win counts, relationship flags and the current table. It
 * then builds itemDetails from the items array through ItemSimpleInfo.ReadFromJson, which keeps
 * just a code and a name per item.
 */
using System;
using System.Collections.Generic;

using MiniJSON;


namespace Baccarat.MessageSet
{
    //유저 프로필 조회
	public class Req_UserProfile
	{
		public static readonly string TargetUrl = "user/profile";
		public static readonly string ReqCode = "WDC0000";
		
		public string clientStatus;
		public string requestCode;
		/// <summary>
		/// A string sent under the key securedUserId, while targetUser goes out as a number.
		/// </summary>
		public string userId;
		public long targetUser;   //호출한 대상
		public string requestDate;
		
		public string WriteToJson()
		{
			var reqDic = new Dictionary<string, object> { 
				{"clientStatus", clientStatus}, 
				{"requestCode", requestCode}, 
				{"securedUserId", userId},
				{"targetUser", targetUser},
				{"requestDate", requestDate}
			};
			
			return Json.Serialize(reqDic);
		}
	}
	
    //유저 프로필 조회
	public class Res_UserProfile
	{
		public static readonly string ResCodeSuccess = "WDS0000";  								//정상
		public static readonly string ResCodeNoInformation = "WDS0001";  						//유저 정보 없음
		
		public string statusDesc;
		
		public string serverStatus;
		public string requestCode;
		public string message;
		public string responseDate;
		
		public long userId;											//유저 아이디
		public long userGold;										//골드
		public string userImage;									//유저 썸네일 이미지
		public string userName;										//유저명
		public int userLevel;										//유저레벨
		public long userExperience;                                 //유저 경험치
		public long totalExperience;                                //레벨별 총 경험치
		public long userChip;										//유저 칩 양
		public int gameCount;										//게임횟수
		public int winCount;										//승리횟수
		public int allRanking;										//전체유저 순위
		public int weeklyRanking;									//주별 순위
		public int todayRanking;									//오늘 순위
		public int userGrade;										//유저 등급
		public int userBuddyCount;								//유저 친구수
		public int tieCount;										//무승부 횟수(비김)
		public int pairCount;										//_페어 승리횟수 조회 (예쁜짝)
		public int winningStreak;									//연승횟수
		public string facebookUrl;									//페이스북 프로필값
		public int isOnline;										//온라인 여부
		public int isSendChip;										//칩선물하기 친구여부
		public int isFriend;										//친구여부
		public int isFacebookFriend;								//페이스북 여부
		public string tableId;                                     //현재 접속 테이블
		/// <summary>
		/// Always set to a list, possibly empty, once ReadFromJson finishes.
		/// </summary>
		public List<ItemSimpleInfo> itemDetails;						//장착한 아이템
		
		public void ReadFromJson(String json) {
			// Every scalar key must exist or the indexer throws; Convert turns null values into
			// empty strings or 0.
			Dictionary<string, object> resDic = (Dictionary<string, object>) Json.Deserialize(json);
			statusDesc = Convert.ToString(resDic["statusDesc"]);
			serverStatus = Convert.ToString(resDic["serverStatus"]);
			requestCode = Convert.ToString(resDic["requestCode"]);
			message = Convert.ToString(resDic["message"]);
			responseDate = Convert.ToString(resDic["responseDate"]);
			userId = Convert.ToInt64(resDic["userId"]);
			userChip = Convert.ToInt64(resDic["userChip"]);
			userGold = Convert.ToInt64(resDic["userGold"]);
			userImage = Convert.ToString(resDic["userImage"]);
			userName = Convert.ToString(resDic["userName"]);
			userLevel = Convert.ToInt32(resDic["userLevel"]);
			userExperience = Convert.ToInt64(resDic["userExperience"]);
			totalExperience = Convert.ToInt64(resDic["totalExperience"]);
			gameCount = Convert.ToInt32(resDic["gameCount"]);
			winCount = Convert.ToInt32(resDic["winCount"]);
			isOnline = Convert.ToInt32(resDic["isOnline"]);
			allRanking = Convert.ToInt32(resDic["allRanking"]);
			weeklyRanking = Convert.ToInt32(resDic["weeklyRanking"]);
			todayRanking = Convert.ToInt32(resDic["todayRanking"]);
			isFriend = Convert.ToInt32(resDic["isFriend"]);
			isFacebookFriend = Convert.ToInt32(resDic["isFacebookFriend"]);
			userGrade = Convert.ToInt32(resDic["userGrade"]);
			userBuddyCount = Convert.ToInt32(resDic["userBuddyCount"]);
			tieCount = Convert.ToInt32(resDic["tieCount"]);
			pairCount = Convert.ToInt32(resDic["pairCount"]);
			winningStreak = Convert.ToInt32(resDic["winningStreak"]);
			facebookUrl = Convert.ToString(resDic["facebookUrl"]);
			isSendChip = Convert.ToInt32(resDic["isSendChip"]);
			tableId = Convert.ToString(resDic["tableId"]);
			
			// A null or non-array items value gives an empty list, never null; entries keep the
			// server's order.
			List<object> arrayObj = resDic["items"] as List<object>;
			List<ItemSimpleInfo> datas = new List<ItemSimpleInfo>();
			if(arrayObj != null) {
				for (int i = 0; i < arrayObj.Count; i++)
				{
					// An entry that is not a JSON object becomes null, and its ReadFromJson then
					// throws NullReferenceException.
					Dictionary<string, object> o = arrayObj[i] as Dictionary<string, object>;
					ItemSimpleInfo data = new ItemSimpleInfo();
					data.ReadFromJson(o);
					datas.Add(data);
				}
			}
			// Assigned only after the loop, so a failure partway keeps the previous list while the
			// scalar fields above are already replaced.
			itemDetails = datas;
		}
	}
	
    //칩충전 아이템 상세
	public class ItemSimpleInfo
	{
		public string itemCode;		//아이템 코드값
		public string itemName;		//아이템 명칭
		
		/// <summary>
		/// Needs a dictionary with both keys; a null value becomes an empty string.
		/// </summary>
		public void ReadFromJson(Dictionary<string, object> items)
		{
			itemCode = string.Concat(items["itemCode"], string.Empty);              //아이템코드
			itemName = string.Concat(items["itemName"], string.Empty);              //아이템명
		}
	}
}
