using UnityEngine;

// Tabs: the children of its object. tabSelect(i) shows child i and hides the others (-1 hides all).
public class DCTabSelect : MonoBehaviour
{
	public void tabSelect(int index)
	{
		for (int i = 0; i < transform.childCount; i++)
			transform.GetChild(i).gameObject.SetActive(i == index);
	}
}
