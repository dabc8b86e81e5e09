/*
 * Parses the check list reply. ReadFromJson copies the header strings and userId, then converts
 * each element of checkLists into a CheckDetailInfo through that class's own ReadFromJson. Every
 * key read at both levels must exist in the JSON, or the dictionary indexer throws
 * KeyNotFoundException. ResCodeSuccess and ResCodeNoList are constants for comparing against a
 * reply's status.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;
using Baccarat.Common;
using Baccarat.Manager;

namespace Baccarat.MessageSet
{
    public class Res_CheckList
    {
        public static readonly string ResCodeSuccess = "ERS0000";
        public static readonly string ResCodeNoList = "ERS0001";
 
        public string requestCode;
        public string serverStatus;
        public string statusDesc;
        public string responseDate;
        public string message;
        public List<CheckDetailInfo> checkDetails;
        public long userId;

        //1차원 돌아오는 값을. 
        public void ReadFromJson(string json)
        {
            //1. 딕셔너리로 1차 파싱
            var mainDictionary = Json.Deserialize(json) as Dictionary<string, object>;

            //2. 설정!
            this.requestCode = "" + mainDictionary["requestCode"];
            this.serverStatus = "" + mainDictionary["serverStatus"];
            this.statusDesc = "" + mainDictionary["statusDesc"];
            this.responseDate = "" + mainDictionary["responseDate"];
            this.message = "" + mainDictionary["message"];//실패 메시지!           
            // Convert.ToInt64 takes MiniJSON's long or double, gives 0 for a JSON null and rounds
            // a double to nearest even.
            this.userId = Convert.ToInt64(mainDictionary["userId"]);
            
            var checkListArray = new List<CheckDetailInfo>();
            // The key must exist, but a null or non-array value leaves list null. checkDetails
            // then becomes an empty list rather than null.
            var list = mainDictionary["checkLists"] as List<object>;
            if(list != null)
            {
                for(int i = 0; i < list.Count; i++)
                {
                    var checkInfo = list[i] as Dictionary<string, object>;
                    var checkModel = new CheckDetailInfo();
                    
                    checkModel.ReadFromJson(checkInfo);
                    checkListArray.Add(checkModel);
                }
            }
            this.checkDetails = checkListArray;
        }
        public class CheckDetailInfo
        {
            public string itemCode;
            public int checkCount;
            public long itemValue;
            public int checkPaperCount;
            public int exchangeFee;
            public int needPaper;
            public int buyItemType;
            public int buyItemPrice;
            public int buyItemCount;

            /// <summary>
            /// Reads nine keys from one element. Only itemValue is a long; the rest of the numbers
            /// must fit in an int, or Convert.ToInt32 throws OverflowException. A JSON null becomes
            /// 0 for numbers and an empty string for itemCode.
            /// </summary>
            public void ReadFromJson(Dictionary<string,object> items)
            {
                this.itemCode = Convert.ToString(items["itemCode"]);
                this.checkCount = Convert.ToInt32(items["checkCount"]);
                this.itemValue = Convert.ToInt64(items["itemValue"]);
                this.checkPaperCount = Convert.ToInt32(items["checkPaperCount"]);
                this.exchangeFee = Convert.ToInt32(items["exchangeFee"]);
                this.needPaper = Convert.ToInt32(items["needPaper"]);
                this.buyItemType = Convert.ToInt32(items["buyItemType"]);
                this.buyItemPrice = Convert.ToInt32(items["buyItemPrice"]);
                this.buyItemCount = Convert.ToInt32(items["buyItemCount"]);
            }
        }
    }
}
