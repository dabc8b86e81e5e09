/*
 * Message pair for facebook/invitefriendresult. The request names one friend by friendSocialId,
 * and the response returns the user's chip total and the giftChip count. Each class works on its
 * own: the request is serialized with MiniJSON and the reply is parsed back into public fields.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    public class Req_InviteFriendResult
    {
        public static readonly string TargetUrl = "facebook/invitefriendresult";
        public static readonly string ReqCode = "EKC0000";

        public string clientStatus;      // 요청단말정보
        public string requestCode;       // 요청처리코드
        public string userId;      // 이용자암호키
        public string requestDate;       // 요청일시
        public string friendSocialId;    // 페이스북 친구 식별자 (선택)

        /// <summary>
        /// friendSocialId is added even when it is left null, so the key is always present in the
        /// output. userId goes out as securedUserId.
        /// </summary>
        public string WriteToJson()
        {
            string strResult = null;
            Dictionary<string, object> dicJson = new Dictionary<string, object>();

            dicJson.Add("clientStatus", clientStatus);
            dicJson.Add("requestCode", requestCode);
            dicJson.Add("securedUserId", userId);
            dicJson.Add("requestDate", requestDate);
            dicJson.Add("friendSocialId", friendSocialId);

            strResult = Json.Serialize(dicJson);

            return strResult;
        }
    }

    public class Res_InviteFriendResult
    {
        public static readonly string ResCodeSuccess = "EKS0000";
        public static readonly string ResCodeInvite = "EKS0001";
        public static readonly string ResCodeClose = "EKS0002";

        public string requestCode;     // 요청처리코드
        public string serverStatus;     // 처리결과코드
        public string statusDesc;       // 처리결과메시지
        public string responseDate;     // 응답전문전송시간
        public string message;          // 공지사항

        public long userId;           // 이용자식별자
        public long userChip;           // 사용자칩
        public int giftChip;           // 선물을 받은 횟수
       
        /// <summary>
        /// Three result codes are declared above, but this method does not compare serverStatus
        /// with them; it only copies values. userChip is read as long while giftChip is narrowed to
        /// int, so a giftChip beyond int range throws OverflowException.
        /// </summary>
        public void ReadFromJson(string json)
        {
            Dictionary<string, object> dataObjects = (Dictionary<string, object>)Json.Deserialize(json);

            requestCode = dataObjects["requestCode"] + string.Empty;
            serverStatus = dataObjects["serverStatus"] + string.Empty;
            statusDesc = dataObjects["statusDesc"] + string.Empty;
            responseDate = dataObjects["responseDate"] + string.Empty;

            message = dataObjects["message"] + string.Empty;
            userId = Convert.ToInt64(dataObjects["userId"]);
            userChip = Convert.ToInt64(dataObjects["userChip"]);
            giftChip = Convert.ToInt32(dataObjects["giftChip"]);
        }
    }
}
