using UnityEngine;

/// <summary>
/// 게임 상단: 새 채팅 표시, 사용 중인 아이템 표시
/// </summary>
public class GameTopControl : MonoBehaviour
{
	public GameObject chattingMark;
	public GameItemDisplay itemDisplay;

	public void OnChattingMark()
	{
		chattingMark.SetActive(true);
	}

	public void OffChattingMark()
	{
		chattingMark.SetActive(false);
	}

	public void UpdateItemDisplay()
	{
		itemDisplay.UpdateEntity();
	}
}
