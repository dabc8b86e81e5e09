/// <summary>
/// A serializable plain-data record of one jackpot win and its winner.
/// </summary>
[System.Serializable]
public class JackpotRecordData
{
	public string userID;
	public string userName;
	public int userLevel;
	public string userPicUrl;
	public string jackpotDate;
	public long jackpotReward;
	public string jackpotCards;
}
