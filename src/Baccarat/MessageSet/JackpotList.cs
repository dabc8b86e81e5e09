/*
 * Paged jackpot listing over jackpot/list. Req_JackpotList sends a page number and page size, with
 * either ReqCode or ReqCodeBuddy in requestCode. Res_JackpotList reads the page position, a set of
 * top-level jackpot fields and the jackpotUsers array, turning each array object into a
 * JackpotDetailInfo. The reply therefore carries jackpotCards both at top level and once per
 * entry.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    public class Req_JackpotList
    {
        public static readonly string TargetUrl = "jackpot/list";
        public static readonly string ReqCode = "EOC0000";
        /// <summary>
        /// This is an alternative request code for the same URL. The request class does not choose
        /// between it and ReqCode; the caller sets requestCode.
        /// </summary>
        public static readonly string ReqCodeBuddy = "EOC1000";

        public string clientStatus;        // 요청단말정보
        public string requestCode;         // 요청처리코드
        public string userId;       // 사용자 식별자
        public string requestDate;         // 요청일시
        public int pageNumber;     // 페이지 번호
        public int pagePerUser;    // 페이지당 팬인원

        /// <summary>
        /// pageNumber and pagePerUser are written as numbers and default to 0 when the caller does
        /// not set them.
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

    public class Res_JackpotList
    {
        public static readonly string ResCodeSuccess = "EOS0000"; // 성공
        public static readonly string ResCodeNoList = "EOS0001"; // 기록 없음

        public string requestCode;  // 요청처리코드
        public string serverStatus; // 처리결과코드
        public string statusDesc;   // 처리결과메시지
        public string responseDate; // 응답전문전송시간
        public string message;      // 공지사항
        public List<JackpotDetailInfo> jackpotDetails; // 잭팟 상세
        public int pageNumber; // 패이지 번호
        public int totalPage;  // 총 페이지 수
        
        public long userId;        // 사용자 식별자
        public long jackpotChip;   // 잭팟 칩
        public string jackpotCards;// 해당 카드
        public string jackpotDesc; // 잭팟 내용

        public class JackpotDetailInfo
        {
            public long userId;         // 사용자 식별자
            public string userName;     // 이용자명
            public int userLevel;       // 사용자 레벨
            public string userImage;    // 이용자이미지
            public long giftChip;       // 잭팟 칩
            public string createDate;   // 잭팟 일시
            public string jackpotCards; // 해당 카드

            /// <summary>
            /// userName and userImage use concatenation while createDate and jackpotCards use
            /// Convert.ToString; both turn a JSON null into an empty string. createDate stays a raw
            /// string and is not parsed as a date. A missing key throws KeyNotFoundException.
            /// </summary>
            public void ReadFromJson(Dictionary<string, object> items)
            {
                userId = Convert.ToInt64(items["userId"]);
                userName = items["userName"] + string.Empty;
                userImage = items["userImage"] + string.Empty;
                userLevel = Convert.ToInt32(items["userLevel"]);
                giftChip = Convert.ToInt64(items["giftChip"]);
                createDate = Convert.ToString(items["createDate"]);
                jackpotCards = Convert.ToString(items["jackpotCards"]);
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
            // This reply names its page count totalPage, not pageCount as the friend list does.
            // Both are narrowed to int.
            pageNumber = Convert.ToInt32(dataObjects["pageNumber"]);
            totalPage = Convert.ToInt32(dataObjects["totalPage"]);

            userId = Convert.ToInt64(dataObjects["userId"]);
            jackpotChip = Convert.ToInt64(dataObjects["jackpotChip"]);
            jackpotCards = Convert.ToString(dataObjects["jackpotCards"]);
            jackpotDesc = Convert.ToString(dataObjects["jackpotDesc"]);

            // The list is assigned to jackpotDetails only after the loop, so an exception on one
            // entry leaves the previous list in place. A null or non-array jackpotUsers value
            // gives an empty list.
            List<JackpotDetailInfo> jackpotDetailsItem = new List<JackpotDetailInfo>();
            List<object> items = dataObjects["jackpotUsers"] as List<object>;

            if (items != null)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    // A non-object entry becomes null here, and JackpotDetailInfo.ReadFromJson
                    // throws on it.
                    Dictionary<string, object> itemObjects = items[i] as Dictionary<string, object>;
                    var jackpotDetail = new JackpotDetailInfo();
                    jackpotDetail.ReadFromJson(itemObjects);
                    jackpotDetailsItem.Add(jackpotDetail);
                }
            }

            jackpotDetails = jackpotDetailsItem;
        }
    }
}
