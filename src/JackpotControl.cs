using UnityEngine;

/// <summary>
/// 로비의 잭팟 금액 표시
/// </summary>
public class JackpotControl : MonoBehaviour
{
	public UILabel jackpotLabel;
	public long jackpotChips;

	public void InitEntity(long chips)
	{
		jackpotChips = chips;
		jackpotLabel.text = jackpotChips.ToString("N0");
	}
}
