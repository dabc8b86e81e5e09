/*
 * Builds the JSON body of the buddy list request. It holds the usual four header strings, with
 * userId written as securedUserId, plus two paging values. Unlike the strings, the paging values
 * are never null and default to 0 when unset.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using Baccarat.Common;
using Baccarat.Manager;

namespace Baccarat.MessageSet
{
    public class Req_BuddyList
    {
        public static readonly string TargetUrl = "buddy/list";
        public static readonly string ReqCode = "WOC0000";

        public string clientStatus;
        public string requestCode;
        public string userId;
        public string requestDate;
        public int pageNumber;
        public int pagePerUser;
 
 
        public string WriteToJson()
        {
            var dictionary = new Dictionary<string,object>();
            dictionary["clientStatus"] = this.clientStatus as object;
            dictionary["requestCode"] = this.requestCode as object;
            dictionary["securedUserId"] = this.userId as object;
            dictionary["requestDate"] = this.requestDate as object;
            // The ints are boxed and serialized as JSON numbers, not strings.
            dictionary["pageNumber"] = this.pageNumber as object;
            dictionary["pagePerUser"] = this.pagePerUser as object;

            return Json.Serialize(dictionary);
        }
    }
}
