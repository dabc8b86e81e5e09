using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    /// <summary>
    /// Represents reseveive Lucky Box.
    /// </summary>
    [System.Serializable]
    public class Res_ReceiveLuckyBox
    {
        public string requestCode;

        public string serverStatus;

        public string statusDesc;

        public string responseDate;

        public string message;

        public long userId;

        /// <summary>
        /// LuckyBox popup title.
        /// </summary>
        public string title;
        
        /// <summary>
        /// LuckyBox popup description.
        /// </summary>        
        public string desc;
        
        /// <summary>
        /// Position of the selected buttons.
        /// </summary>        
        public int itemNumber;
        
        /// <summary>
        /// Selected button reward type (1.Chip, 2.Gold, 3.Ticket).
        /// </summary>        
        public int giftType;
        
        /// <summary>
        /// Selected button reward number.       
        /// </summary>        
        public long giftValue;
        
        /// <summary>
        /// Cash holdings.
        /// </summary>                
        public long userChip;
        
        /// <summary>
        /// Gold holdings.
        /// </summary>        
        public long userMoney;
        
        /// <summary>
        /// Try again fee type (1.chip, 2.gold, 3.ticket, 4.free and retry count exceeded).
        /// </summary>        
        public int tryAgainFeeType;
        
        /// <summary>
        /// Try again fee.
        /// </summary>        
        public int tryAgainFee;
        
        /// <summary>
        /// Cash or gold received counts
        /// </summary>        
        public int rewardCount;
        
        /// <summary>
        /// Random event popup description.
        /// </summary>        
        public string reDesc;
        
        /// <summary>
        /// Next type of odds index.
        /// </summary>        
        public int nextItemNumber;

        /// <summary>
        /// Luckybox event unique key for ticket payout check.
        /// </summary>        
        public string uniqueId;
      
        /// <summary>
        /// LuckyBox Reward Information.
        /// </summary>        
        public List<ItemDetailInfo> itemDetails;

        /// <summary>
        /// One reward slot of the lucky box. OrderReward matches its itemId against itemNumber.
        /// </summary>
        [System.Serializable]
        public class ItemDetailInfo
        {
            public int itemId;
            public int itemType;
            public string itemCode;
            public string itemName;
            public int itemValue;

            /// <summary>
            /// Every key must exist or the indexer throws; JSON null becomes 0 for numbers and an
            /// empty string for text. An entry that was not a JSON object arrives here as null and
            /// throws.
            /// </summary>
            public void ReadFromJson(Dictionary<string, object> items)
            {
                this.itemId = System.Convert.ToInt32(items["itemId"]);
                this.itemType = System.Convert.ToInt32(items["itemType"]);
                this.itemCode = items["itemCode"] + string.Empty;
                this.itemName = items["itemName"] + string.Empty;
                this.itemValue = System.Convert.ToInt32(items["itemValue"]);
            }
        }

        public static readonly string ResCodeSuccess = "ENS0000";

        /// <summary>
        /// 무 이벤트
        /// </summary>
        public static readonly string ResCodeNoEvent = "ENS0001";

        /// <summary>
        /// 이벤트 처리 오류
        /// </summary>
        public static readonly string ResCodeEventError = "ENS0002";
        
        /// <summary>
        /// 보유머니 부족
        /// </summary>
        public static readonly string ResCodeNoMoney = "ENS0003";        
        
        /// <summary>
        /// Parses the whole response. Every listed key must be present, whatever serverStatus says,
        /// or the dictionary lookup throws. The cast throws if the top-level value is not an
        /// object.
        /// </summary>
        public void ReadFromJson(string json)
        {
            var serializedObject = (Dictionary<string, object>) Json.Deserialize(json);

            requestCode = serializedObject["requestCode"] + string.Empty;
            serverStatus = serializedObject["serverStatus"] + string.Empty;
            statusDesc = serializedObject["statusDesc"] + string.Empty;
            responseDate = serializedObject["responseDate"] + string.Empty; ;
            message = serializedObject["message"] + string.Empty;
            // MiniJSON yields long or double for numbers. Convert rounds fractional values to the
            // nearest integer and throws OverflowException when a value does not fit the field.
            userId = System.Convert.ToInt64(serializedObject["userId"]);
            title = serializedObject["title"] + string.Empty;
            desc = serializedObject["desc"] + string.Empty;
            itemNumber = System.Convert.ToInt32(serializedObject["itemNumber"]);
            giftType = System.Convert.ToInt32(serializedObject["giftType"]);
            giftValue = System.Convert.ToInt64(serializedObject["giftValue"]);
            userChip = System.Convert.ToInt64(serializedObject["userChip"]);
            userMoney = System.Convert.ToInt64(serializedObject["userMoney"]);
            tryAgainFeeType = System.Convert.ToInt32(serializedObject["tryAgainFeeType"]);
            tryAgainFee = System.Convert.ToInt32(serializedObject["tryAgainFee"]);
            rewardCount = System.Convert.ToInt32(serializedObject["rewardCount"]);
            // Convert.ToString also turns JSON null into an empty string, matching the fields
            // built with "+ string.Empty".
            reDesc = System.Convert.ToString(serializedObject["reDesc"]);
            nextItemNumber = System.Convert.ToInt32(serializedObject["nextItemNumber"]);
            uniqueId = System.Convert.ToString(serializedObject["uniqueId"]);

            var itemList = new List<ItemDetailInfo>();
            // The list comes from the key "items". A null or non-array value leaves itemDetails
            // empty rather than null.
            List<object> listItems = serializedObject["items"] as List<object>;
            if (listItems != null)
            {
                for (int i = 0; i < listItems.Count; ++i)
                {
                    var items = listItems[i] as Dictionary<string, object>;
                    var itemDetail = new ItemDetailInfo();

                    itemDetail.ReadFromJson(items);

                    itemList.Add(itemDetail);
                }
            }
            
            // itemDetails is replaced with a fresh list on every parse, so earlier entries never
            // carry over.
            itemDetails = itemList;
        }        
        
        /// <summary>
        /// Returns the slot index, 0 to 2, whose itemId equals itemNumber. Only the first three
        /// entries are searched, and at least three must be present or indexing throws. No match
        /// also returns 0, the same as a match in the first slot.
        /// </summary>
        public int OrderReward()
        {
            for (int i = 0; i < 3; ++i)
            {
                if (itemDetails[i].itemId == itemNumber)
                {
                    return i;
                }
            }

            return 0;
        }
    }
}
