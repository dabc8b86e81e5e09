using UnityEngine;

/// <summary>
/// 새 항목 개수 표시 (0 이면 숨긴다)
/// </summary>
public class NewMarkControl : MonoBehaviour
{
	public UILabel countLabel;

	int markCount;

	public void SetNewMarkCount(int count)
	{
		markCount = count;
		countLabel.text = markCount.ToString();
		gameObject.SetActive(markCount > 0);
	}

	public void DownMarkCount()
	{
		SetNewMarkCount(Mathf.Max(0, markCount - 1));
	}
}
