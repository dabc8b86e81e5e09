/*
 * Builds the JSON body of the emoticon purchase request. Here the field is already named
 * securedUserId, so field and key match. The emoticonSetId to buy is sent as a string, and any
 * field left null serializes as JSON null.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using Baccarat.Common;
using Baccarat.Manager;

namespace Baccarat.MessageSet
{
    public class Req_BuyEmoticon
    {
        public static readonly string TargetUrl = "emoticon/buy";
        public static readonly string ReqCode = "GEC2000";

        public string clientStatus;
        public string requestCode;
        public string securedUserId;
        public string requestDate;
        public string emoticonSetId;
 
 
        public string WriteToJson()
        {
            var dictionary = new Dictionary<string,object>();
            dictionary["clientStatus"] = this.clientStatus as object;
            dictionary["requestCode"] = this.requestCode as object;
            dictionary["securedUserId"] = this.securedUserId as object;
            dictionary["requestDate"] = this.requestDate as object;
			dictionary["emoticonSetId"] = this.emoticonSetId  as object;

            return Json.Serialize(dictionary);
        }
    }
}
