using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    /// <summary>
    /// Result of sending an emoticon; the balances for both users are in sendEmoticonDetails.
    /// </summary>
    public class Res_SendEmoticon
    {
        /// <summary>
        /// Request code
        /// </summary>        
        public string requestCode;
        /// <summary>
        /// Back to the server status (normal when GES1000)
        /// </summary>        
        public string serverStatus;
        /// <summary>
        /// Detail response code
        /// </summary>        
        public string statusDesc;
        /// <summary>
        /// Response time (yyyyMMddHHmmss)
        /// </summary>        
        public string responseDate;
        /// <summary>
        /// Error message
        /// </summary>        
        public string message;
        /// <summary>
        /// User ID
        /// </summary>        
        public long userId;
        
        /// <summary>
        /// serverStatus values: GES1000 is success, and GES1001 to GES1007 are failures named by
        /// their constants.
        /// </summary>
        public static readonly string ResCodeSuccess = "GES1000";
        public static readonly string ResCodeNoChip = "GES1001";
        public static readonly string ResCodeNotFind = "GES1002";
        public static readonly string ResCodeNotTable = "GES1003";
        public static readonly string ResCodeNoUser = "GES1004";
        public static readonly string ResCodeNoGold = "GES1005";
        public static readonly string ResCodeNoExp = "GES1006";
        public static readonly string ResCodeNoSend = "GES1007";

        /// <summary>
        /// Balances of sender and receiver plus three point movements. Each movement is a type and
        /// an amount: what the sender uses, what the sender gets, and what is given.
        /// </summary>
        public class SendEmoticonDetail
        {
            /// <summary>
            /// Transmiting user ID
            /// </summary>            
            public long sendUserId;
            /// <summary>
            /// User to receive ID
            /// </summary>            
            public long targetUserId;
            /// <summary>
            /// Emoticon item code
            /// </summary>            
            public string emoticonId;
            /// <summary>
            /// Emoticon image path
            /// </summary>            
            public string emoticonImage;
            /// <summary>
            /// Emoticon item name
            /// </summary>            
            public string emoticonName;
            /// <summary>
            /// Transmitting user holding chip amount
            /// </summary>            
            public long userChip;
            /// <summary>
            /// Transmitting user holding gold amount
            /// </summary>            
            public long userMoney;
            /// <summary>
            /// Transmitting user holding EXP amount
            /// </summary>            
            public long userExperience;
            /// <summary>
            /// Receiving user holding chip amount
            /// </summary>            
            public long targetUserChip;
            /// <summary>
            /// Receiving user holding gold amount
            /// </summary>            
            public long targetUserMoney;
            /// <summary>
            /// Receiving user holding EXP amount
            /// </summary>            
            public long targetUserExperience;
            /// <summary>
            /// Consumption point type
            /// </summary>            
            public int usePointType;
            /// <summary>
            /// Point of Consumption
            /// </summary>            
            public long usePoint;
            /// <summary>
            /// Get point type
            /// </summary>            
            public int getPointType;
            /// <summary>
            /// Point acquisition
            /// </summary>            
            public long getPoint;
            /// <summary>
            /// Give point type
            /// </summary>            
            public int givePointType;
            /// <summary>
            /// Point Provision
            /// </summary>            
            public long givePoint;

            /// <summary>
            /// All seventeen keys must exist or the lookup throws. JSON null yields 0 or an empty
            /// string, and non-numeric text in a number field throws FormatException.
            /// </summary>
            public void ReadFromJson(Dictionary<string, object> items)
            {
                this.sendUserId = System.Convert.ToInt64(items["sendUserId"]);
                this.targetUserId = System.Convert.ToInt64(items["targetUserId"]);
                this.emoticonId = System.Convert.ToString(items["emoticonId"]);
                this.emoticonImage = System.Convert.ToString(items["emoticonImage"]);
                this.emoticonName = System.Convert.ToString(items["emoticonName"]);
                this.userChip = System.Convert.ToInt64(items["userChip"]);
                this.userMoney = System.Convert.ToInt64(items["userMoney"]);
                this.userExperience = System.Convert.ToInt64(items["userExperience"]);
                this.targetUserChip = System.Convert.ToInt64(items["targetUserChip"]);
                this.targetUserMoney = System.Convert.ToInt64(items["targetUserMoney"]);
                this.targetUserExperience = System.Convert.ToInt64(items["targetUserExperience"]);
                this.usePointType = System.Convert.ToInt32(items["usePointType"]);
                this.usePoint = System.Convert.ToInt64(items["usePoint"]);
                this.getPointType = System.Convert.ToInt32(items["getPointType"]);
                this.getPoint = System.Convert.ToInt64(items["getPoint"]);
                this.givePointType = System.Convert.ToInt32(items["givePointType"]);
                this.givePoint = System.Convert.ToInt64(items["givePoint"]);     
            }
        }

        /// <summary>
        /// Never null after ReadFromJson, even when the response holds no detail object.
        /// </summary>
        public Res_SendEmoticon.SendEmoticonDetail sendEmoticonDetails;

        /// <summary>
        /// The top-level keys must all be present, but the detail object may be null or absent in
        /// value.
        /// </summary>
        public void ReadFromJson(string json)
        {
            var serializedObject = (Dictionary<string, object>)Json.Deserialize(json);

            requestCode = serializedObject["requestCode"] + string.Empty; ;
            serverStatus = serializedObject["serverStatus"] + string.Empty;
            statusDesc = serializedObject["statusDesc"] + string.Empty;
            responseDate = serializedObject["responseDate"] + string.Empty;
            message = serializedObject["message"] + string.Empty;
            userId = System.Convert.ToInt64(serializedObject["userId"]);

            // A null or non-object "sendEmoticonDetail" leaves every detail value at its default:
            // 0 for numbers and null for strings.
            var items = serializedObject["sendEmoticonDetail"] as Dictionary<string, object>;
            sendEmoticonDetails = new Res_SendEmoticon.SendEmoticonDetail();
            if (items != null)
            {
                sendEmoticonDetails.ReadFromJson(items);
            }               
        }
    }
}
