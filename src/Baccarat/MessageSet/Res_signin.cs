/*
 * Parses the sign-in reply JSON into five status strings and defines the AAS codes that
 * serverStatus can be matched against. ReadFromJson casts the MiniJSON result to a dictionary and
 * copies each field, appending string.Empty so that a JSON null becomes "".
 */
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    public class Res_signin
    {
        /// <summary>
        /// Request Code.
        /// </summary>        
        public string requestCode;

        /// <summary>
        /// Returns the server status (Normal: AAS0000)
        /// </summary>        
        public string serverStatus;

        /// <summary>
        /// Message.
        /// </summary>        
        public string message;

        /// <summary>
        /// 응신 일시(yyyyMMddHHmmss).
        /// </summary>        
        public string responseDate;

        /// <summary>
        /// 응답코드.
        /// </summary>        
        public string statusDesc;
        
        public void ReadFromJson(string json)
        {
            // All five keys must be present. A missing key throws KeyNotFoundException, and a
            // non-object top level throws on the cast.
            var serializedObject = (Dictionary<string, object>)Json.Deserialize(json);

            serverStatus = serializedObject["serverStatus"] + string.Empty;
            requestCode = serializedObject["requestCode"] + string.Empty; ;
            message = serializedObject["message"] + string.Empty;
            statusDesc = serializedObject["statusDesc"] + string.Empty;
            responseDate = serializedObject["responseDate"] + string.Empty; ;
        }

        public static readonly string ResCodeSuccess  = "AAS0000";

        public static readonly string ResCodeFailed = "AAS0010";

        /// <summary>
        /// There are two distinct session-ended codes, one plain and one labelled HTTP. A check
        /// against one does not match the other.
        /// </summary>
        public static readonly string ResCodeDestroyedSession = "AAS0011";

        public static readonly string ResCodeHTTPDestroyedSession = "AAS0012";
        
        public static readonly string ResCodeLogoutSuccess = "AAS0013";
    }
}
