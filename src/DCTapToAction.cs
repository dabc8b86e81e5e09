using UnityEngine;

// A button: a click (NGUI's OnClick message) calls buttonAct. btn is the UIButton on the same object.
public class DCTapToAction : DCObject
{
	protected UIButton btn
	{
		get { return GetComponent<UIButton>(); }
	}

	public virtual void buttonAct()
	{
	}

	void OnClick()
	{
		buttonAct();
	}
}
