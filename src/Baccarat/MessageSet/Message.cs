/*
 * Requests one page of messages and turns the reply into a list of detail records.
 * Req_MessageList.WriteToJson serializes the message type and the paging values.
 * Res_MessageList.ReadFromJson reads the header and page counters, then walks "messageList" and
 * hands each entry to MessageDetailInfo.ReadFromJson. Every lookup uses the dictionary indexer, so
 * a missing key stops the parse with an exception and leaves the fields set before it in place.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
		//메시지 리스트
		public class Req_MessageList
		{
				public static readonly string TargetUrl = "message/list";
				public static readonly string ReqCode = "WKC0000";

				public string clientStatus;		// 서버 상태
				public string requestCode;		// 요구전문코드
				public string userId;			// 사용자아이디
				public string requestDate;		// 요구시간
				public int messageType;			// 요청타입
				public int pageNumber;			// 페이지번호
				public int pagePerUser;			// 페이지 적용 카운트

				/// <summary>
				/// The userId field goes out under the key "securedUserId", the same key the other
				/// requests use, even though the field name differs.
				/// </summary>
				public string WriteToJson()
				{
						Dictionary<string, object> packetDic = new Dictionary<string,object>() {
								{"clientStatus", this.clientStatus},
								{"requestCode", this.requestCode},
								{"securedUserId", this.userId},
								{"requestDate", this.requestDate},
								{"messageType", this.messageType},
								{"pageNumber", this.pageNumber},
								{"pagePerUser", this.pagePerUser},
						};

						string json = Json.Serialize(packetDic);

						return json;
				}
		}

		public class Res_MessageList
		{
				public static readonly string ResCodeSuccess = "WKS0000";
				public static readonly string ResCodeNoList = "WKS0001";

				public string requestCode;  		// 요구전문코드
				public string serverStatus;  		// SUCCESS('0000'), FAIL('9999')
				public string statusDesc;			// serverStatus 값 설명
				public string responseDate;			// 서버에서 받은 시간
				public string message;				// 오류값이 발생한 경우 출력할 메시지

				public long userId;
				public List<MessageDetailInfo> messageDetails;
				public int pageNumber;
				public int pagePerUser;
				public int pageCount;
				public int messageType;

				public void ReadFromJson(string json)
				{
						var dic = Json.Deserialize(json) as Dictionary<string, object>;

						requestCode = dic["requestCode"] + "";
						serverStatus = dic["serverStatus"] + "";
						statusDesc = dic["statusDesc"] + "";
						responseDate =  dic["responseDate"] + "";
						message =  dic["message"] + "";
						userId = System.Convert.ToInt64(dic["userId"]);
						// Convert.ToInt32 throws OverflowException for any number outside Int32
						// range, such as 3000000000, rather than wrapping it.
						pageNumber = System.Convert.ToInt32(dic["pageNumber"]);
						pagePerUser = System.Convert.ToInt32(dic["pagePerUser"]);
						pageCount = System.Convert.ToInt32(dic["pageCount"]);
						messageType = System.Convert.ToInt32(dic["messageType"]);

						// A new list is built on every call, so messageDetails never keeps entries
						// from an earlier parse, and it is empty rather than null when there are
						// no messages.
						List<MessageDetailInfo> items = new List<MessageDetailInfo>();

						// A JSON null or a non-array value gives null here and leaves the list
						// empty; only an absent key throws.
						List<object> messageList = dic["messageList"] as List<object>;
						if (messageList != null)
						{
								for(int i=0; i < messageList.Count; i++)
								{
										// Each element must be a JSON object; anything else yields
										// null, and MessageDetailInfo.ReadFromJson then throws on
										// its first lookup.
										var carddic = messageList[i] as Dictionary<string, object>;
										var info = new MessageDetailInfo();
										info.ReadFromJson(carddic);

										items.Add(info);
								}
						}

						messageDetails = items;
				}

				public class MessageDetailInfo
				{
						public long id;
						public long targetUser;
						public string userName;
						public string userImage;
						public int userLevel;
						public string userComment;
						public int isAccept;
						public string sendDate;
						public int requestType;
						public int giftType;
						public string giftValue;
						public int isRead;
						public int isSendChip;
		
						/// <summary>
						/// Fills one record from a single "messageList" entry; every key must be
						/// present, and a null numeric value such as isRead becomes 0.
						/// </summary>
						public void ReadFromJson(Dictionary<string, object> items)
						{
								id = System.Convert.ToInt64(items["id"]);
								targetUser = System.Convert.ToInt64(items["targetUser"]);
								userName = items["userName"] + "";
								userImage = items["userImage"] + "";
								userComment = items["userComment"] + "";
								userLevel = System.Convert.ToInt32(items["userLevel"]);
								// Convert.ToString also turns a null into an empty string, so it
								// gives the same result as the concatenation used for the name
								// fields.
								sendDate = System.Convert.ToString(items["sendDate"]);
								requestType = System.Convert.ToInt32(items["requestType"]);
								giftType = System.Convert.ToInt32(items["giftType"]);
								giftValue = System.Convert.ToString(items["giftValue"]);
								isAccept =  System.Convert.ToInt32(items["isAccept"]);
								isRead =  System.Convert.ToInt32(items["isRead"]);
								isSendChip =  System.Convert.ToInt32(items["isSendChip"]);
						}
				}
		}
}
