/*
 * Parses the achievement receive reply into public fields: the common header strings, then userId,
 * the gift and the user's updated chip and money totals. The reply must be a JSON object holding
 * every key read, or the indexer throws. The ResCode constants are for comparing against a reply's
 * status.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;
using Baccarat.Common;
using Baccarat.Manager;

namespace Baccarat.MessageSet
{
    public class Res_AchieveResult
    {
        public static readonly string ResCodeSuccess = "WHS0000";
        public static readonly string ResCodeNoComplete = "WHS0001";
        public static readonly string ResCodeEnd = "WHS0002";
        public static readonly string ResCodeClear = "WHS0003";
 
        public string requestCode;
        public string serverStatus;
        public string statusDesc;
        public string responseDate;
        public string message;
        public long userId;
        public int giftType;
        public string giftValue;
        public long userChip;
        public long userMoney;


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
            
            // Numeric keys go through Convert, so a JSON null gives 0 and a double is rounded.
            // giftType must fit in an int, or Convert.ToInt32 throws OverflowException.
            this.userId = Convert.ToInt64(mainDictionary["userId"]);          
            this.giftType = Convert.ToInt32(mainDictionary["giftType"]);
            this.giftValue = Convert.ToString(mainDictionary["giftValue"]);
            this.userChip = Convert.ToInt64(mainDictionary["userChip"]);
            this.userMoney = Convert.ToInt64(mainDictionary["userMoney"]);
        }
    }
}
