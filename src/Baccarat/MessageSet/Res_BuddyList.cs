/*
 * Parses one page of the buddy list reply. ReadFromJson copies the header strings and four paging
 * counters, then builds a BuddyDetailInfo for each element of buddyList. Every key read, at both
 * levels, must be present or the indexer throws. Unlike the other replies, no top-level userId is
 * read here. The three ResCode constants are for comparing against a reply's status.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;
using Baccarat.Common;
using Baccarat.Manager;

namespace Baccarat.MessageSet
{
    public class Res_BuddyList
    {
        public static readonly string ResCodeSuccess = "WOS0000";
        public static readonly string ResCodeNoInformation = "WOS0001";
        public static readonly string ResCodeNoList = "WOS0002";

        public string requestCode;
        public string serverStatus;
        public string statusDesc;
        public string responseDate;
        public string message;
        public List<BuddyDetailInfo> buddyDetails;
        public int pageNumber;
        public int pagePerUser;
        public int userCount;
        public int pageCount;


        //1차원 돌아오는 값을. 
        public void ReadFromJson(string json)
        {
            // 1. 딕셔너리로 1차 파싱
            var mainDictionary = Json.Deserialize(json) as Dictionary<string, object>;

            //2. 설정!
            this.requestCode = "" + mainDictionary["requestCode"];
            this.serverStatus = "" + mainDictionary["serverStatus"];
            this.statusDesc = "" + mainDictionary["statusDesc"];
            this.responseDate = "" + mainDictionary["responseDate"];
            this.message = "" + mainDictionary["message"];//실패 메시지!
            
            // Paging counters are converted from MiniJSON's long or double. A JSON null becomes 0,
            // and a value beyond int range throws OverflowException.
            this.pageNumber = Convert.ToInt32(mainDictionary["pageNumber"]);
            this.pagePerUser = Convert.ToInt32(mainDictionary["pagePerUser"]);
            this.userCount = Convert.ToInt32(mainDictionary["userCount"]);
            this.pageCount = Convert.ToInt32(mainDictionary["pageCount"]);
            
            var buddyListArray = new List<BuddyDetailInfo>();
            // The key must exist, but a null or non-array value yields an empty buddyDetails
            // instead of null.
            var list = mainDictionary["buddyList"] as List<object>;
            if(list != null)
            {
                for(int i = 0; i < list.Count; i++)
                {
                    var buddyInfo = list[i] as Dictionary<string, object>;
                    var buddyModel = new BuddyDetailInfo();
                    
                    buddyModel.ReadFromJson(buddyInfo);
                    
                    buddyListArray.Add(buddyModel);
                }
            }
            this.buddyDetails = buddyListArray;
        }
        /// <summary>
        /// One buddy entry. Each field is copied from the element's key of the same name.
        /// </summary>
        public class BuddyDetailInfo
        {
            public long userId;
            public string userName;
            public string userImage;
            public long userChip;
            public int userLevel;
            public int userGrade;
            /// <summary>
            /// The isOnline, isSendChip and isFriend flags stay as the integers the server sent,
            /// not booleans.
            /// </summary>
            public int isOnline;
            public int isSendChip;
            public string socialId;
            public int isFriend;
            public string tableId;

            /// <summary>
            /// Strings go through Convert.ToString, so a JSON null becomes an empty string. Numbers
            /// go through Convert.ToInt64 or Convert.ToInt32, so a null becomes 0. A missing key
            /// throws KeyNotFoundException.
            /// </summary>
            public void ReadFromJson(Dictionary<string,object> items)
            {
                this.userId = Convert.ToInt64(items["userId"]);
                this.userName = Convert.ToString(items["userName"]);
                this.userImage = Convert.ToString(items["userImage"]);
                this.userChip = Convert.ToInt64(items["userChip"]);
                this.userLevel = Convert.ToInt32(items["userLevel"]);
                this.userGrade = Convert.ToInt32(items["userGrade"]);
                this.isOnline = Convert.ToInt32(items["isOnline"]);
                this.isSendChip = Convert.ToInt32(items["isSendChip"]);
                this.socialId = Convert.ToString(items["socialId"]);
                this.isFriend = Convert.ToInt32(items["isFriend"]);
                this.tableId = Convert.ToString(items["tableId"]);
            }
        }
    }
}
