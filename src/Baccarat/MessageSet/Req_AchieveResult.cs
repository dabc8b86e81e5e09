/*
 * Builds the JSON body of the achievement receive request. It uses the same four header keys as
 * the list request, with userId written as securedUserId, plus the missionNo of the achievement.
 * Any field left null serializes as JSON null.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using Baccarat.Common;
using Baccarat.Manager;

namespace Baccarat.MessageSet
{
    public class Req_AchieveResult
    {
        public static readonly string TargetUrl = "achievement/receive";
        public static readonly string ReqCode = "WHC0000";

        public string clientStatus;
        public string requestCode;
        public string userId;
        public string requestDate;
        public string missionNo;
 
        public string WriteToJson()
        {
            var dictionary = new Dictionary<string,object>();
            dictionary["clientStatus"] = this.clientStatus as object;
            dictionary["requestCode"] = this.requestCode as object;
            dictionary["securedUserId"] = this.userId as object;
            dictionary["requestDate"] = this.requestDate as object;
			// Sent as a JSON string, even when it holds digits.
			dictionary["missionNo"] = this.missionNo as object;
            return Json.Serialize(dictionary);
        }
    }
}
