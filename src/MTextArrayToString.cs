using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 문장 목록을 한 라벨에 이어 붙인다. 공지 한 줄은 {"type":..., "value":문장} 이다.
/// </summary>
public class MTextArrayToString : MonoBehaviour
{
	public UILabel label;
	public string separator = "    ";
	public List<string> textLine;

	public void UpdateText()
	{
		label.text = (textLine == null) ? string.Empty : string.Join(separator, textLine.ConvertAll(Text).ToArray());
	}

	public static string Text(string line)
	{
		Dictionary<string, object> item = MiniJSON.Json.Deserialize(line) as Dictionary<string, object>;
		return item == null ? line : System.Convert.ToString(item["value"]);
	}
}
