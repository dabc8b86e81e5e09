/*
 * Serializable per-user settings: sound flag, language and profile.
 */
using System;
[Serializable]
public class UserData
{
    public bool enableSound;
    public string language;

    public UserProfile userProfile;
}
