// Stand-in for NGUI's interaction and layout components (NGUI UI toolkit), plain: only the members the client calls.
using System.Collections.Generic;
using UnityEngine;

// The host's click (Host.Click) runs onClick only when isEnabled is true.
public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}

	// A click flips the toggle, as NGUI's does.
	void OnClick()
	{
		if (enabled) value = !value;
	}
}

public class UIInput : MonoBehaviour
{
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public bool isSelected;
	string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public bool isLocalized;
	public string value;

	public void Clear()
	{
		items.Clear();
	}

	public void AddItem(string text)
	{
		items.Add(text);
	}
}

public class UISlider : MonoBehaviour
{
	public float value;
}

// Lays out the active children of its transform in a grid, sorted by name when sorting is on.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform)
		{
			if (t.gameObject.activeSelf) list.Add(t);
		}
		if (sorting != Sorting.None) list.Sort((a, b) => string.Compare(a.name, b.name));
		return list;
	}

	public void Reposition()
	{
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; i++)
		{
			int line = maxPerLine > 0 ? i / maxPerLine : 0;
			int pos = maxPerLine > 0 ? i % maxPerLine : i;
			float z = list[i].localPosition.z;
			list[i].localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * pos, -cellHeight * line, z)
				: new Vector3(cellWidth * line, -cellHeight * pos, z);
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public OnDragNotification onDragFinished;

	/// <summary>
	/// Empty here: NGUI's ResetPosition moves the content back to the scroll view's start.
	/// </summary>
	public void ResetPosition()
	{
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;
	public GameObject centeredObject;
	public int changeSelectNum;

	/// <summary>
	/// NGUI's CenterOn springs the panel until the target sits at its center; here nothing moves
	/// and onCenter runs at once.
	/// </summary>
	public void CenterOn(Transform target)
	{
		centeredObject = target != null ? target.gameObject : null;
		if (onCenter != null) onCenter(centeredObject);
	}
}
