/*
 * Static, process-wide map from user ID string to picture Texture. The long overload converts the
 * ID to its decimal string, so both overloads use the same keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserInfoCache : MonoBehaviour
{
    #region Public UserPcitrueDic
    public static Dictionary<string, Texture> userPictureDic = new Dictionary<string, Texture>();
    #endregion

    #region Public Static Function
    public static Texture GetUserPicture(long userID)
    {
        return GetUserPicture(System.Convert.ToString(userID));
    }
    public static Texture GetUserPicture(string userID)
    {
        // Null or empty IDs return null before the lookup, since a null key would make ContainsKey
        // throw.
        if (string.IsNullOrEmpty(userID))
            return null;

        if(userPictureDic.ContainsKey(userID))
        {
            return userPictureDic[userID];
        }
        return null;
    }

    public static void SetUserPicture(string userID, Texture pic)
    {
        userPictureDic[userID] = pic;
    }
    #endregion
}
