/*
 * Requests one page of a user ranking and parses the reply into RankDetailInfo records. The
 * request carries the period type and paging values. The response echoes those values, adds
 * pageCount and the "rankingList" array, and RankDetailInfo.ReadFromJson converts each element of
 * that array. rankDetails is replaced by a new list on every parse.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
		//유저랭킹 리스트
		public class Req_RankingList
		{
				public static readonly string TargetUrl = "game/rankinglist";
				public static readonly string ReqCode = "WUC0000"; //Unique Code

				public string clientStatus;	// 서버 상태
				public string requestCode;	// 요구전문코드
				public string userId;		// 사용자아이디
				public string requestDate;	// 요구시간
				public int periodType;		// 랭킹구분[1:오늘,2:이번주,3:이번달,4:최고]
				public int pageNumber;		// 페이지번호
				public int pagePerUser;		// 페이지 적용 카운트

				/// <summary>
				/// requestCode comes first here, which changes only the order of keys in the JSON
				/// text, not its content; userId is sent under "securedUserId".
				/// </summary>
				public string WriteToJson()
				{
						Dictionary<string, object> packetDic = new Dictionary<string,object>() {
								{"requestCode", this.requestCode},
								{"clientStatus", this.clientStatus},
								{"securedUserId", this.userId},
								{"requestDate", this.requestDate},
								{"periodType", this.periodType},
								{"pageNumber", this.pageNumber},
								{"pagePerUser", this.pagePerUser},
						};

						string json = Json.Serialize(packetDic);

						return json;
				}
		}
		public class Res_RankingList
		{
				public static readonly string ResCodeSuccess = "WUS0000";
				public static readonly string ResCodeNoList = "WUS0001";

				public string requestCode;  				// 요구전문코드
				public string serverStatus;  				// SUCCESS('0000'), FAIL('9999')
				public string statusDesc;					// serverStatus 값 설명
				public string responseDate;					// 서버에서 받은 시간
				public string message;						// 오류값이 발생한 경우 출력할 메시지

				public List<RankDetailInfo> rankDetails;
				public int pageNumber;			// 페이지번호
				public int pagePerUser;			// 페이지 적용 카운트
				public int periodType;		// 랭킹구분[1:오늘,2:이번주,3:이번달,4:최종]
				public int pageCount;

				public void ReadFromJson(string json)
				{
						var dic = Json.Deserialize(json) as Dictionary<string, object>;

						requestCode = dic["requestCode"] + "";
						serverStatus = dic["serverStatus"] + "";
						statusDesc = dic["statusDesc"] + "";
						responseDate =  dic["responseDate"] + "";
						message =  dic["message"] + "";
						pageNumber = System.Convert.ToInt32(dic["pageNumber"]);
						pagePerUser = System.Convert.ToInt32(dic["pagePerUser"]);
						periodType = System.Convert.ToInt32(dic["periodType"]);
						// pageCount is taken from the reply as given; it is not computed from
						// pageNumber or pagePerUser.
						pageCount = System.Convert.ToInt32(dic["pageCount"]);

						List<RankDetailInfo> items = new List<RankDetailInfo>();
						
						// A null or non-array value leaves rankDetails empty; a missing key
						// throws, and so does an element that is not a JSON object, once its
						// ReadFromJson runs.
						List<object> rankingList = dic["rankingList"] as List<object>;
						if (rankingList != null)
						{
								for(int i=0; i < rankingList.Count; i++)
								{
										var carddic = rankingList[i] as Dictionary<string, object>;
										var info = new RankDetailInfo();
										info.ReadFromJson(carddic);
										items.Add(info);
								}
						}
						
						rankDetails = items;

				}

				public class RankDetailInfo
				{
						public long userId;		//유저아이디
						public string userName;		//유저명
						public string userImage;	//암호화된 이미지정보
						public int userRanking;		// 현재 Rank
						public long userChip;		// 칩의양
						public bool isFriend;		// 친구여부[true:친구,false:없음]
						public int userLevel;
						public long getUserChip;
		
						/// <summary>
						/// Fills one ranking row; every key must be present, and a null numeric
						/// value becomes 0.
						/// </summary>
						public void ReadFromJson(Dictionary<string, object> items)
						{
								userId = System.Convert.ToInt64(items["userId"]);
								userName = items["userName"] + "";
								userImage = items["userImage"] + "";
								userRanking = System.Convert.ToInt32(items["userRanking"]);
								userChip = System.Convert.ToInt64(items["userChip"]);
								// The flag is read from the key "friend", not "isFriend"; JSON
								// true gives true, while 0 or null gives false.
								isFriend = System.Convert.ToBoolean(items["friend"]);
								userLevel = System.Convert.ToInt32(items["userLevel"]);
								// getUserChip is a separate long read from its own key; nothing
								// here relates it to userChip.
								getUserChip = System.Convert.ToInt64(items["getUserChip"]);
						}
				}
		}
}
