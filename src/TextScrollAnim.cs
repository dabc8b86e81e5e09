/*
 * Cycles through textLine, showing one entry every interval seconds, decoded by
 * MTextArrayToString.Text.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 문장 목록을 차례로 한 줄씩 보여준다.
/// </summary>
public class TextScrollAnim : MonoBehaviour
{
	public UILabel label;
	public float interval = 5f;
	public List<string> textLine;

	int index = -1;
	float elapsed;

	void Update()
	{
		if (textLine == null || textLine.Count == 0)
			return;

		elapsed += Time.deltaTime;
		// An empty label skips the wait, so the first entry (index -1 becomes 0) shows on the
		// first frame.
		if (elapsed < interval && !string.IsNullOrEmpty(label.text))
			return;

		elapsed = 0f;
		index = (index + 1) % textLine.Count;
		label.text = MTextArrayToString.Text(textLine[index]);
	}
}
