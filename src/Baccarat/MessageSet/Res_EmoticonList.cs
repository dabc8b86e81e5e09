/*
 * Parses an emoticon listing reply. Res_EmoticonList reads the header fields, then two independent
 * arrays: emoticons into EmoticonDetailInfo and emoticonSets into EmoticonSetDetailInfo. Entries
 * are related only by the emoticonSetId string they share, and this class does no matching between
 * them.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    public class Res_EmoticonList
    {
        public static readonly string ResCodeSuccess = "GES0000";
        public static readonly string ResCodeNoList = "GES0001";

        public string requestCode;                          // 요청처리 코드
        public string serverStatus;                         // 처리 결과 코드
        public string statusDesc;                           // 처리 결과 메시지
        public string responseDate;                         // 응답 전문 전송 시간
        public string message;                              // 공지사항
        public long userId;                                 // 사용자 식별자
        public List<EmoticonDetailInfo> emoticonDetails;    // 이모티콘 상세
        public List<EmoticonSetDetailInfo> emoticonSetDetails;    // 이모티콘 세트 상세

        /// <summary>
        /// One emoticon, with all five keys required. Strings go through Convert.ToString, so null
        /// becomes an empty string. lockType is copied as the raw int, with no check that it is one
        /// of the listed values.
        /// </summary>
        public class EmoticonDetailInfo
        {
            public string emoticonSetId;                    // 이모티콘 세트 식별자
            public string emoticonId;                       // 이모티콘 식별자
            public string emoticonName;                     // 이모티콘 이름
            public string emoticonImage;                    // 이모티콘 이미지 표시명
            public int lockType;                       // 잠김 유무 1 = 합격 2 = 잠김 3 = 잠김(체험가능)

            public void ReadFromJson(Dictionary<string, object> items)
            {
                emoticonSetId = Convert.ToString(items["emoticonSetId"]);
                emoticonId = Convert.ToString(items["emoticonId"]);
                emoticonName = Convert.ToString(items["emoticonName"]);
                emoticonImage = Convert.ToString(items["emoticonImage"]);
                lockType = Convert.ToInt32(items["lockType"]);
            }
        }

        /// <summary>
        /// One emoticon set, whose lockType adds a fourth value to the three an emoticon uses.
        /// buyCost is read as long while useTime, buyType and iconCount are ints, so a cost beyond
        /// int range still parses.
        /// </summary>
        public class EmoticonSetDetailInfo
        {
            public string emoticonSetId;                        // 이모티콘 세트 코드
            public string emoticonSetName;                     // 이모티콘 세트 제목
            public string emoticonSetIcon;                     // 이모티콘 세트 아이콘
            public int useTime;                     // 쓸 수 있는 시간(일단위)
            public int buyType;                      // 결재통화코드 1.단가코인
            public long buyCost;                   // 결재금액
            public int iconCount;                      // 안에 들어있는 이모티콘 개수
            public int lockType;                       // 잠김 유무 1 = 합격 2 = 잠김 3 = 잠김(체험가능) 4 = 잠김 (VIP구매만 가능)

            public void ReadFromJson(Dictionary<string, object> items)
            {
                emoticonSetId = Convert.ToString(items["emoticonSetId"]);
                emoticonSetIcon = Convert.ToString(items["emoticonSetIcon"]);
                emoticonSetName = Convert.ToString(items["emoticonSetName"]);
                useTime = Convert.ToInt32(items["useTime"]);
                buyType = Convert.ToInt32(items["buyType"]);
                buyCost = Convert.ToInt64(items["buyCost"]);
                iconCount = Convert.ToInt32(items["iconCount"]);
                lockType = Convert.ToInt32(items["lockType"]);
            }
        }

        public void ReadFromJson(string json)
        {
            Dictionary<string, object> dataObjects = (Dictionary<string, object>)Json.Deserialize(json);

            // The top-level JSON must be an object that contains every header key. Text values
            // become strings by concatenation, so a null arrives as an empty string.
            requestCode = dataObjects["requestCode"] + string.Empty;
            serverStatus = dataObjects["serverStatus"] + string.Empty;
            statusDesc = dataObjects["statusDesc"] + string.Empty;
            responseDate = dataObjects["responseDate"] + string.Empty;
            message = dataObjects["message"] + string.Empty;

            userId = Convert.ToInt64(dataObjects["userId"]);

            // Each list is built locally and assigned after its own loop. If the sets loop throws,
            // emoticonDetails already holds the new emoticons while emoticonSetDetails keeps its
            // old value.
            List<EmoticonDetailInfo> emoticonDetailsItem = new List<EmoticonDetailInfo>();
            // Both array keys must be present. A null or non-array value for either one yields an
            // empty list, not null.
            List<object> items = dataObjects["emoticons"] as List<object>;

            if (items != null)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    // A non-object element becomes null, and EmoticonDetailInfo.ReadFromJson
                    // throws when it indexes it.
                    Dictionary<string, object> itemObjects = items[i] as Dictionary<string, object>;
                    var emoticonDetail = new EmoticonDetailInfo();
                    emoticonDetail.ReadFromJson(itemObjects);
                    emoticonDetailsItem.Add(emoticonDetail);
                }
            }

            emoticonDetails = emoticonDetailsItem;

            List<EmoticonSetDetailInfo> emoticonSetDetailsItem = new List<EmoticonSetDetailInfo>();
            List<object> sets = dataObjects["emoticonSets"] as List<object>;

            if (sets != null)
            {
                for (int i = 0; i < sets.Count; i++)
                {
                    // The same rule holds for sets: a non-object element leads to an exception in
                    // EmoticonSetDetailInfo.ReadFromJson.
                    Dictionary<string, object> setObjects = sets[i] as Dictionary<string, object>;
                    var emoticonSetDetail = new EmoticonSetDetailInfo();
                    emoticonSetDetail.ReadFromJson(setObjects);
                    emoticonSetDetailsItem.Add(emoticonSetDetail);
                }
            }

            emoticonSetDetails = emoticonSetDetailsItem;
        }

    }
}
