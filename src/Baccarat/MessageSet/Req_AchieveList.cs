/*
 * Builds the JSON body of the achievement list request from four public strings that the caller
 * fills in. The userId field is written under the key securedUserId. A null field serializes as
 * JSON null. TargetUrl and ReqCode are constants for the caller to use.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using Baccarat.Common;
using Baccarat.Manager;

namespace Baccarat.MessageSet
{
    public class Req_AchieveList
    {
        public static readonly string TargetUrl = "achievement/list";
        public static readonly string ReqCode = "WGC0001";

        public string clientStatus;
        public string requestCode;
        public string userId;
        public string requestDate;
 
 
        public string WriteToJson()
        {
            var dictionary = new Dictionary<string,object>();
            dictionary["clientStatus"] = this.clientStatus as object;
            dictionary["requestCode"] = this.requestCode as object;
            dictionary["securedUserId"] = this.userId as object;
            dictionary["requestDate"] = this.requestDate as object;

            return Json.Serialize(dictionary);
        }
    }
}
