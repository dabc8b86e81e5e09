namespace Baccarat.MessageSet
{
    /// <summary>
    /// Request body that saves the user's settings. Every setting is sent on each call, so a field
    /// left at its default goes out as 0, or as null for language.
    /// </summary>
    public class Req_SettingChange
    {
        /// <summary>
        /// Client status (1.first start, 2.update required, 3.daily this time all should be done (when requesting it first time, always put as 1)
        /// </summary>        
        public string clientStatus;
        /// <summary>
        /// Request code(ZQC0000)
        /// </summary>        
        public string requestCode;
        /// <summary>
        /// User ID.
        /// </summary>        
        public string userId;
        /// <summary>
        /// Request time(yyyyMMddHHmmss)
        /// </summary>        
        public string requestDate;
        /// <summary>
        /// The sound effects ON/OFF
        /// </summary>        
        public int isSoundOn;
        /// <summary>
        /// Language(KR : Korean, EN : English, JA : Japanese, ZH : Chinese)
        /// </summary>        
        public string language;
        /// <summary>
        /// Push notification of ON / OFF
        /// </summary>        
        public int pushNotice;
        /// <summary>
        /// Notification ON/OFF push
        /// </summary>        
        public int pushBuddy;
        /// <summary>
        /// Push notification of ON / OFF
        /// </summary>        
        public int pushSendChip;
        
        public static readonly string TargetUrl = "setting/change";

        public static readonly string ReqCode = "ZQC0000";

        public string WriteToJson()
        {
            // The ON/OFF flags are ints, not bools, so they go out as JSON numbers. language
            // should be one of the two-letter codes listed on its field. userId is sent as
            // "securedUserId".
            return MiniJSON.Json.Serialize(new System.Collections.Generic.Dictionary<string, object>()
                {
                    { "clientStatus", clientStatus },
                    { "requestCode", requestCode },
                    { "securedUserId", userId },
                    { "requestDate", requestDate },
                    { "isSoundOn", isSoundOn },
                    { "language", language },
                    { "pushNotice", pushNotice },
                    { "pushBuddy", pushBuddy},
                    { "pushSendChip", pushSendChip},
                });
        }
    }
}
