/*
 * Serializable data for one table: identifiers, state, betting limits, lock info, a
 * comma-separated scoreboard string and a fixed array of user slots. The scoreboard helpers split
 * that string on commas and count entries by their first character, and the pair helpers also by a
 * marker character after it. The user helpers scan userList by slot index and map between slot
 * index and each user's chairNumber. When nothing matches they return -1, 0, null or an empty
 * string.
 */
using UnityEngine;

[System.Serializable]
public class TableListData
{
    public string tableID;                                              // id
    public string gameState;                                            // gameState
    public int lev;
    public int userCount;                                               // user count
    public int currnetScoreType;
    public int userGrade;
    public int roundCount;
    public long minBetting;                                             // min betting
    public long maxBetting;                                             // max betting
    public long minPairBetting;                                         // min bet
    public long maxPairBetting;                                         // max bet
    public bool isLock;                                                 // is lock table
    public int lockType;                                                // lock type
    public string scoreboardString;                                     // scoreboard string
    /// <summary>
    /// Five slots by default, where the slot index is the position that GetUserPlace returns. A
    /// slot counts as empty when it is null or its userID is empty or "0".
    /// </summary>
    public UserInfo[] userList = new UserInfo[5];                       // user list

	#region Public Type
    /// <summary>
    /// Counts entries starting with '-'; e.g. "-1B,1P,0" gives 1. Each entry must be non-empty for
    /// Substring(0, 1).
    /// </summary>
    public int getBankerWinCount()
    {
        if (string.IsNullOrEmpty(scoreboardString))
        {
            return 0;
        }

        string[] stateArr = scoreboardString.Split(',');

        int result = 0;

        foreach (string state in stateArr)
        {
            if (state.Substring(0, 1) == "-")
            {
                result++;
            }
        }

        return result;
    }
    /// <summary>
    /// Same scan as getBankerWinCount, counting entries that start with '1'.
    /// </summary>
    public int getPlayerWinCount()
    {
        if (string.IsNullOrEmpty(scoreboardString))
        {
            return 0;
        }

        string[] stateArr = scoreboardString.Split(',');

        int result = 0;

        foreach (string state in stateArr)
        {
            if (state.Substring(0, 1) == "1")
            {
                result++;
            }
        }

        return result;
    }
    /// <summary>
    /// Counts entries starting with '0'; together with the two methods above, each non-empty entry
    /// is counted by at most one of the three.
    /// </summary>
    public int getTieCount()
    {
        if (string.IsNullOrEmpty(scoreboardString))
        {
            return 0;
        }

        string[] stateArr = scoreboardString.Split(',');

        int result = 0;

        foreach (string state in stateArr)
        {
            if (state.Substring(0, 1) == "0")
            {
                result++;
            }
        }

        return result;
    }
    /// <summary>
    /// The marker is at index 2 for entries starting with '-' and at index 1 otherwise, and B, D
    /// and J count here. '-' entries need three characters and '1' entries two, while other
    /// one-character entries are skipped by the Length check. E.g. "-1B,1D,0,0J" gives 3.
    /// </summary>
    public int getBankPairCount()
    {
        if (string.IsNullOrEmpty(scoreboardString))
        {
            return 0;
        }

        string[] stateArr = scoreboardString.Split(',');

        int result = 0;

        string tempString;

        foreach (string state in stateArr)
        {
            if (state.Substring(0, 1) == "-")
            {
                tempString = state.Substring(2, 1);

                if (tempString == "B" || tempString == "D" || tempString == "J")
                {
                    result++;
                }
            }
            else if (state.Substring(0, 1) == "1")
            {
                tempString = state.Substring(1, 1);

                if (tempString == "B" || tempString == "D" || tempString == "J")
                {
                    result++;
                }
            }
            else if (state.Length > 1)
            {
                tempString = state.Substring(1, 1);

                if (tempString == "B" || tempString == "D" || tempString == "J")
                {
                    result++;
                }
            }
        }

        return result;
    }
    /// <summary>
    /// Mirrors getBankPairCount with P, D and J, so D and J count toward both pair totals;
    /// "-1B,1D,0,0J" gives 2 here.
    /// </summary>
    public int getPlayerPairCount()
    {
        if (string.IsNullOrEmpty(scoreboardString))
        {
            return 0;
        }

        string[] stateArr = scoreboardString.Split(',');

        int result = 0;

        string tempString;

        foreach (string state in stateArr)
        {
            if (state.Substring(0, 1) == "-")
            {
                tempString = state.Substring(2, 1);

                if (tempString == "P" || tempString == "D" || tempString == "J")
                {
                    result++;
                }
            }
            else if (state.Substring(0, 1) == "1")
            {
                tempString = state.Substring(1, 1);

                if (tempString == "P" || tempString == "D" || tempString == "J")
                {
                    result++;
                }
            }
            else if (state.Length > 1)
            {
                tempString = state.Substring(1, 1);

                if (tempString == "P" || tempString == "D" || tempString == "J")
                {
                    result++;
                }
            }
        }

        return result;
    }
	#endregion

	#region Public User Function
	/// <summary>
	/// A slot counts only when it is non-null and its userID is neither empty nor "0".
	/// </summary>
	public int GetSitUserCount()
    {
        if (userList == null)
        {
                return 0;
        }

        int count = 0;

        for (int i = 0; i < userList.Length; i++)
        {
            if (userList[i] != null 
                && !string.IsNullOrEmpty(userList[i].userID) 
                && userList[i].userID != "0")
            {
                count+= 1;
            }
        }

        return count;
    }

    /// <summary>
    /// Slot index of the local player, found by the userID in ServerControl.Instance.playerInfo; -1
    /// when that player is not in userList.
    /// </summary>
    public int GetPlayerPlace()
    {
        return GetUserPlace(ServerControl.Instance.playerInfo.userID);
    }
    /// <summary>
    /// Applies the GetSitUserCount emptiness rule to the PlayerSeat.SELF slot only; userList must
    /// be non-null and long enough for that index.
    /// </summary>
    public bool IsEmptySit()
    {
        return (userList[(int)PlayerSeat.SELF] == null 
                    || string.IsNullOrEmpty(userList[(int)PlayerSeat.SELF].userID) 
                    || userList[(int)PlayerSeat.SELF].userID == "0");
    }
    /// <summary>
    /// num must be a valid index. A null slot gives string.Empty; a filled slot gives its userID as
    /// stored, which may itself be empty or "0".
    /// </summary>
    public string GetUserID(int num)
    {
        if(userList[num] != null)
        {
            return userList[num].userID;
        }
        return string.Empty;
    }

    // finds one user given their id
    public UserInfo GetUserInfo(string userID)
    {
        if (userList == null)
        { 
                return null; 
        }

        // Exact string comparison, and the first matching slot wins.
        for (int i = 0; i < userList.Length; i++)
        {
            if (userList[i] != null && userList[i].userID == userID)
            {
                return userList[i];
            }
        }

        return null;
    }

	// could return -1 if not found
    public int GetUserPlace(string userID)
    {
        if (userList == null)
        {
                return -1;
        }

        // With duplicate IDs the lowest slot index is returned.
        for (int i = 0; i < userList.Length; i++)
        {
            if (userList[i] != null && userList[i].userID == userID)
            {
                return i;
            }
        }

        return -1;
    }
    /// <summary>
    /// Returns 0 both for an absent user and for a user holding 0 chips.
    /// </summary>
    public long GetUserChips(string userID)
    {
        if (userList == null)
        { 
                return 0; 
        }

        for (int i = 0; i < userList.Length; i++)
        {
            if (userList[i] != null && userList[i].userID == userID)
            {
                return userList[i].userChips;
            }
        }

        return 0;
    }

	// given a dealing position index, get which chair number assigned.
    public int GetPosNumToChairNum(int posNum)
    {
        if (userList == null)
        {
                return 0;
        }
        // Only a null list is guarded; posNum must index a non-null slot.
        return userList[posNum].chairNumber;
    }

	
	// given some chair number, get dealing position index.
    public int GetChairNumToPosNum(int chairNum)
    {
        if (userList == null)
        { 
            return -1;
        }

        // The first slot whose chairNumber equals chairNum wins, and null slots are skipped.
        // Unlike GetPosNumToChairNum, a miss or a null list gives -1, not 0.
        for (int i = 0; i < userList.Length; i++)
        {
            if (userList[i] != null && userList[i].chairNumber == chairNum)
            {
                return i;
            }
        }

        return -1;
    }
    #endregion
}
