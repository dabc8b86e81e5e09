/*
 * Parses the achievement list reply into public fields. ReadFromJson copies the common header
 * strings and userId, then turns each element of achievementLists into an AchieveDetailInfo
 * through that class's own ReadFromJson. The reply must be a JSON object containing every key read
 * here. ResCodeSuccess and ResCodeNoList are constants for comparing against a reply's status.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;
using Baccarat.Common;
using Baccarat.Manager;

namespace Baccarat.MessageSet
{
    public class Res_AchieveList
    {
        public static readonly string ResCodeSuccess = "WGS0000";
        public static readonly string ResCodeNoList = "WGS0001";
 
        public string requestCode;
        public string serverStatus;
        public string statusDesc;
        public string responseDate;
        public string message;
        public long userId;
        public List<AchieveDetailInfo> achieveDetails;

        //1차원 돌아오는 값을 . 
        public void ReadFromJson(string json)
        {
            //1. 딕셔너리로 1차 파싱
            var mainDictionary = Json.Deserialize(json) as Dictionary<string, object>;

            //2. 설정!
            this.requestCode = "" + mainDictionary["requestCode"];
            // Each header key is required, because the dictionary indexer throws
            // KeyNotFoundException when one is missing. A JSON null becomes an empty string
            // through the concatenation.
            this.serverStatus = "" + mainDictionary["serverStatus"];
            this.statusDesc = "" + mainDictionary["statusDesc"];
            this.responseDate = "" + mainDictionary["responseDate"];
            this.message = "" + mainDictionary["message"];//실패 메시지!
            
            // Convert.ToInt64 accepts the long or double that MiniJSON produces and turns a JSON
            // null into 0. A double is rounded to nearest even, so 2.5 becomes 2.
            this.userId = Convert.ToInt64(mainDictionary["userId"]);
            
            var achieveListArray = new List<AchieveDetailInfo>();
            // The key must exist, but a null or non-array value leaves list null. In that case
            // achieveDetails is set to an empty list rather than null.
            var list = mainDictionary["achievementLists"] as List<object>;
            if(list != null)
            {
                for(int i = 0; i < list.Count; i++)
                {
                    var achieveInfo = list[i] as Dictionary<string, object>;
                    var achieveModel = new AchieveDetailInfo();
                    
                    achieveModel.ReadFromJson(achieveInfo);
                    achieveListArray.Add(achieveModel);
                }
            }
            this.achieveDetails = achieveListArray;
        }
        public class AchieveDetailInfo
        {
            public string missionNo;
            public string missionName;
            public string missionDesc;
            public long completeCount;
            public long resultCount;
            public int giftType;
            public string giftValue;
            public int isSuccess;
            public int isReward;
            public string missionIcon;

            /// <summary>
            /// Every key must be present. Numeric fields go through Convert, so a JSON null becomes
            /// 0, and Convert.ToString turns a null into an empty string. The isSuccess and
            /// isReward flags keep the integer the server sent.
            /// </summary>
            public void ReadFromJson(Dictionary<string,object> items)
            {
                this.missionNo = "" + items["missionNo"];
                this.missionName = "" + items["missionName"];
                this.missionDesc = "" + items["missionDesc"];
                this.completeCount = Convert.ToInt64(items["completeCount"]);
                this.resultCount = Convert.ToInt64(items["resultCount"]);             
                this.giftType = Convert.ToInt32(items["giftType"]);
                this.giftValue = Convert.ToString(items["giftValue"]);
                this.isSuccess = Convert.ToInt32(items["isSuccess"]);
                this.isReward = Convert.ToInt32(items["isReward"]);
                this.missionIcon = Convert.ToString(items["missionIcon"]);
            }
        }
    }
}
