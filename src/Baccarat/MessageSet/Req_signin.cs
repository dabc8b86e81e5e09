/*
 * Builds the sign-in request as a URL-encoded form body rather than JSON.
 */
namespace Baccarat.MessageSet
{
    public class Req_signin
    {
        public string password;
        public string userName;
        
        public static readonly string TargetUrl = "signinprocess";

        public string WriteToForm()
        {
            // Each value is percent-encoded, so "a&b" becomes "a%26b"; a null value throws.
            var data = "password=" + System.Uri.EscapeDataString(password) + "&" + "userName=" + System.Uri.EscapeDataString(userName);
            
            return data;
        }
    }
}
