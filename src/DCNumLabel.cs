using UnityEngine;

// A label that shows a number with thousands separators (Val), or any text (Text).
public class DCNumLabel : MonoBehaviour
{
	public UILabel label;
	long val;

	public long Val
	{
		get { return val; }
		set
		{
			val = value;
			label.text = value.ToString("N0");
		}
	}

	public string Text
	{
		get { return label.text; }
		set { label.text = value; }
	}
}
