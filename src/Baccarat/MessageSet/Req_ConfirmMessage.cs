/*
 * Builds the JSON body of the message confirm request, with two request codes offered as
 * constants: ReqCode and ReqDelCode. The caller chooses the one to put in requestCode. The message
 * id and rewardType are value types, so they always serialize as numbers and default to 0.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using Baccarat.Common;
using Baccarat.Manager;

namespace Baccarat.MessageSet
{
    public class Req_ConfirmMessage
    {
        public static readonly string TargetUrl = "message/confirm";
        public static readonly string ReqCode = "CMC0000";
        public static readonly string ReqDelCode = "CMC0001";

        public string clientStatus;
        public string requestCode;
        public string securedUserId;
        public string requestDate;
        public long id;
        public int rewardType;

 
        public string WriteToJson()
        {
            var dictionary = new Dictionary<string,object>();
            dictionary["clientStatus"] = this.clientStatus as object;
            dictionary["requestCode"] = this.requestCode as object;
            dictionary["securedUserId"] = this.securedUserId as object;
            dictionary["requestDate"] = this.requestDate as object;         
            // The long id is boxed and written as a JSON number.
            dictionary["id"] = this.id as object;
            dictionary["rewardType"] = this.rewardType as object;

            return Json.Serialize(dictionary);
        }
    }
}
