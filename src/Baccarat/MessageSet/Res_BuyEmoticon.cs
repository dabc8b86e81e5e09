/*
 * Parses the emoticon purchase reply into public fields: the header strings, then userId, the
 * bought emoticonSetId, useTime and the user's chip and gold totals. The reply must be a JSON
 * object containing every key read. The four ResCode constants are for comparing against a reply's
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
    public partial class Res_BuyEmoticon
    {
        public static readonly string ResCodeSuccess = "GES2000";
        public static readonly string ResCodeNoSet = "GES2001";
        public static readonly string ResCodeNoChip = "GES2002";
        public static readonly string ResCodeNogGold = "GES2003";
 
        public string requestCode;
        public string serverStatus;
        public string statusDesc;
        public string responseDate;
        public string message;
        public long userId;
        public string emoticonSetId;
        public int useTime;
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
            
            this.userId = Convert.ToInt64(mainDictionary["userId"]);          
            this.emoticonSetId = Convert.ToString(mainDictionary["emoticonSetId"]);
            // Must fit in an int, or Convert.ToInt32 throws OverflowException. A JSON null gives
            // 0.
            this.useTime = Convert.ToInt32(mainDictionary["useTime"]);
            this.userChip = Convert.ToInt64(mainDictionary["userChip"]);
            // userMoney is filled from the userGold key, not from a userMoney key.
            this.userMoney = Convert.ToInt64(mainDictionary["userGold"]);
        }
    }
}
