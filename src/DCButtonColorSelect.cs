using UnityEngine;

// Tab buttons: tabSelect(i) colours button i as selected and the others as normal.
public class DCButtonColorSelect : MonoBehaviour
{
	public UIWidget[] buttons = new UIWidget[0];
	public Color selectColor = Color.white;
	public Color normalColor = new Color(0.5f, 0.5f, 0.5f);

	public void tabSelect(int index)
	{
		for (int i = 0; i < buttons.Length; i++)
			buttons[i].color = i == index ? selectColor : normalColor;
	}
}
