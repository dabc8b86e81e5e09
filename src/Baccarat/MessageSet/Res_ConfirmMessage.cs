/*
 * Parses the message confirm reply: the header strings, userId, the user's chip and gold totals,
 * then a Rewards object for each element of the rewards array. Every key read at both levels must
 * be present, or the indexer throws. The five ResCode constants are for comparing against a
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
    public class Res_ConfirmMessage
    {
        public static readonly string ResCodeSuccess = "CMS0000";
        public static readonly string ResCodeDelete = "CMS0001";
        public static readonly string ResCodeOK = "CMS0002";
        public static readonly string ResCodeNoMsg = "CMS0003";
        public static readonly string ResCodeNoItem = "CMS0004";
 
        public string requestCode;
        public string serverStatus;
        public string statusDesc;
        public string responseDate;
        public string message;
        public long userId;
        public long userChip;
        public long userGold;
        public List<Rewards> rewardDetails;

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
            this.userId = Convert.ToInt64(mainDictionary["userId"]);          
            this.userChip = Convert.ToInt64(mainDictionary["userChip"]);
            // Here the key and the field are both named userGold. In Rewards, the same kind of
            // total is read from userMoney.
            this.userGold = Convert.ToInt64(mainDictionary["userGold"]);

            var rewardsArray = new List<Rewards>();
            // The key must exist, but a null or non-array value gives an empty rewardDetails
            // instead of null.
            var list = mainDictionary["rewards"] as List<object>;
            if(list != null)
            {
                for(int i = 0; i < list.Count; i++)
                {
                    var checkInfo = list[i] as Dictionary<string, object>;
                    var rewards = new Rewards();
                    
                    rewards.ReadFromJson(checkInfo);
                    rewardsArray.Add(rewards);
                    
                }
            }
            this.rewardDetails = rewardsArray;
        }
        /// <summary>
        /// One reward entry. Each entry carries its own userChip and userMoney, separate from the
        /// top-level userChip and userGold.
        /// </summary>
        public class Rewards
        {
            public int itemType;
            public string itemValue;
            public string itemDesc;
            public long userChip;
            public long userMoney;

            /// <summary>
            /// All five keys are required. itemType must fit in an int, numbers become 0 for a JSON
            /// null, and strings become empty for a JSON null.
            /// </summary>
            public void ReadFromJson(Dictionary<string,object> items)
            {
                this.itemType = Convert.ToInt32(items["itemType"]);
                this.itemValue = Convert.ToString(items["itemValue"]);
                this.itemDesc = Convert.ToString(items["itemDesc"]);
                this.userChip = Convert.ToInt64(items["userChip"]);
                this.userMoney = Convert.ToInt64(items["userMoney"]);
            }
        }
    }
}
