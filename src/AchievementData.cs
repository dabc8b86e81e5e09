/// <summary>
/// Serializable record of one achievement: progress as currentStep toward goalStep, grade and level
/// restrictions, and its prize with claimed and success flags.
/// </summary>
[System.Serializable]
public class AchievementData
{
	public string eventSetID;
	public string achievementName;
	public string achievementDescIndex;
	public string achievementIcon;
	public int restrictGrade;
	public int restrictLevels;
	public long currentStep;
	public long goalStep;
	public int prizeType;			// 보상종류 (1: 칩, 2: 골드, 3: 아이템)
	public string prizeItemType;
	public int prizeCost;
	public bool prizeAccepted;
	public bool isSuccess;
}
