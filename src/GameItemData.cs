/// <summary>
/// Serializable plain data; the ranges in the field notes are not checked here.
/// </summary>
[System.Serializable]
public class GameItemData
{
	public string itemID;
	public string itemName;
	public string itemIconImg;
	public string itemDescText;
	public int buyType;				// 구매 아이템 타입 (1: 칩, 2: 골드)
	public int buyCost;
	public int buyUnit;				// 구매 단위 개수
	public int usePeriod;			// 사용 기간 (초, 0 보다 작으면 기간 없음)
	public int useTime;				// 보유 개수
	public int activeOverTime;		// 남은 시간 (초)
	public bool isActived;			// 사용 중
}
