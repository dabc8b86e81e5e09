using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 문장 목록을 한 라벨에 이어 붙인다.
/// </summary>
public class MTextArrayToString : MonoBehaviour
{
	public UILabel label;
	public string separator = "    ";
	public List<string> textLine;

	public void UpdateText()
	{
		label.text = (textLine == null) ? string.Empty : string.Join(separator, textLine.ToArray());
	}
}
