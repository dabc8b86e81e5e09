/*
 * Paged friend-list exchange for facebook/invitefriendlist. Req_InviteFriendList sends a page
 * number and page size along with the usual header fields. Res_InviteFriendList reads back paging
 * counters and turns each object of the reply's facebookFriends array into an InviteDetailInfo.
 * The reply echoes pageNumber and pagePerUser next to pageCount and userCount.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
        public class Req_InviteFriendList
        {
            public static readonly string TargetUrl = "facebook/invitefriendlist";
            public static readonly string ReqCode = "EJC0000";

            public string clientStatus;        // 요청단말정보
            public string requestCode;         // 요청처리코드
            public string userId;        // 이용자식별자
            public string requestDate;         // 요청일시
            public int pageNumber;     // 페이지 번호
            public int pagePerUser;    // 페이지당 팬인원

            /// <summary>
            /// pageNumber and pagePerUser are ints, so they go into the JSON as numbers, and they
            /// are sent as 0 if left unset. The userId string is sent under securedUserId.
            /// </summary>
            public string WriteToJson()
            {
                string strResult = null;
                Dictionary<string, object> dicJson = new Dictionary<string, object>();

                dicJson.Add("clientStatus", clientStatus);
                dicJson.Add("requestCode", requestCode);
                dicJson.Add("securedUserId", userId);
                dicJson.Add("requestDate", requestDate);
                dicJson.Add("pageNumber", pageNumber);
                dicJson.Add("pagePerUser", pagePerUser);

                strResult = Json.Serialize(dicJson);

                return strResult;
            }
        }

        public class Res_InviteFriendList
        {
            public static readonly string ResCodeSuccess = "EJS0000";
            public static readonly string ResCodeNoList = "EJS0001";

            public string requestCode;     // 요청처리코드
            public string serverStatus;     // 처리결과코드
            public string statusDesc;       // 처리결과메세지
            public string responseDate;     // 응답전문전송시간
            public string message;          // 공지사항
            public List<InviteDetailInfo> inviteDetails; // 초대 친구 상세

            public long userId;           // 이용자식별자
            public int pageNumber;     // 페이지 번호
            public int pagePerUser;    // 페이지당 팬인원
            public int pageCount;      // 페이지 수
            public int userCount;      // 페이지 인원 수

            public class InviteDetailInfo
            {
                public string userName;       // 이용자명
                public string userImage;      // 이용자이미지
                public string userProviderId; // 이용자 페이스북 식별자

                /// <summary>
                /// All three values go through string concatenation. A JSON null arrives as an
                /// empty string and a numeric provider id arrives as its text. A missing key throws
                /// KeyNotFoundException.
                /// </summary>
                public void ReadFromJson(Dictionary<string, object> items)
                {
                    userName = items["userName"] + string.Empty;
                    userImage = items["userImage"] + string.Empty;
                    userProviderId = items["userProviderId"] + string.Empty;
                }
            }

            public void ReadFromJson(string json)
            {
                Dictionary<string, object> dataObjects = (Dictionary<string, object>)Json.Deserialize(json);

                requestCode = dataObjects["requestCode"] + string.Empty;
                serverStatus = dataObjects["serverStatus"] + string.Empty;
                statusDesc = dataObjects["statusDesc"] + string.Empty;
                responseDate = dataObjects["responseDate"] + string.Empty;
                message = dataObjects["message"] + string.Empty;

                // The counters are narrowed to int with Convert.ToInt32, which gives 0 for a JSON
                // null and throws OverflowException for a value beyond int range, such as
                // 3000000000.
                userId = Convert.ToInt64(dataObjects["userId"]);
                pageNumber = Convert.ToInt32(dataObjects["pageNumber"]);
                pagePerUser = Convert.ToInt32(dataObjects["pagePerUser"]);
                pageCount = Convert.ToInt32(dataObjects["pageCount"]);
                userCount = Convert.ToInt32(dataObjects["userCount"]);

                // The JSON key is facebookFriends even though the field is inviteDetails. The list
                // is assigned only after every element parses, so a throw midway leaves the old
                // list in place.
                List<InviteDetailInfo> inviteDetailsItem = new List<InviteDetailInfo>();
                // The key must be present. A null or non-array value gives an empty list.
                List<object> items = dataObjects["facebookFriends"] as List<object>;

                if (items != null)
                {
                    for (int i = 0; i < items.Count; i++)
                    {
                        // A non-object element becomes null and makes
                        // InviteDetailInfo.ReadFromJson throw.
                        Dictionary<string, object> itemObjects = items[i] as Dictionary<string, object>;
                        var inviteDetail = new InviteDetailInfo();
                        inviteDetail.ReadFromJson(itemObjects);
                        inviteDetailsItem.Add(inviteDetail);
                    }
                }

                inviteDetails = inviteDetailsItem;
            }
        }
}
