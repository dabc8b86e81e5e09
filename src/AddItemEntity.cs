/*
 * Fills one reward row with icon text, name and count as "x" plus the number, and hides the whole
 * row when the icon string is null or empty.
 */
using UnityEngine;

public class AddItemEntity : MonoBehaviour {

    public UILabel itemIcon;
    public UILabel itemName;
    public UILabel itemNum;

    public void InitData(	string icon , string name = null, int num = 0 ) {
        gameObject.SetActive( !string.IsNullOrEmpty( icon ) );
        itemIcon.text = icon;
        itemName.text = name;
        itemNum.text = string.Format( "x{0}", num );
	}
}
