// Stand-in for IPTextPicker (Interactive Picker plug-in for NGUI), plain: the text of the picked label.
using UnityEngine;

public class IPTextPicker : MonoBehaviour
{
	public string CurrentLabelText = "";
}
