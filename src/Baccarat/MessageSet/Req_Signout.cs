/*
 * Sign-out request: a fixed target path and an always-empty body string.
 */
using MiniJSON;

namespace Baccarat.MessageSet
{
    public class Req_Signout
    {
        public static readonly string TargetUrl = "signout";
        
        public string WriteToJson()
        {
            return string.Empty;
        }
    }
}
