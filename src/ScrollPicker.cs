/*
 * Wheel picker that shows a list of strings on the child labels of itemAnchor and reports the
 * value that scrolls to the center. Awake caches the labels, and InitPicker writes the values and
 * centers on a starting item. The center callback compares the centered text with the last one
 * reported and calls OnValueChange only when it differs.
 */
using UnityEngine;

public class ScrollPicker : MonoBehaviour {

    public Transform itemAnchor;
    public UICenterOnChild centerComponent;

    public DCAction<string> OnValueChange;

    UILabel[] itemLabel;

    Transform selectItem;

    string selectName;

    void Awake() {
        // Child labels are collected once, so children added later are never used.
        itemLabel = new UILabel[itemAnchor.childCount];

        int i = 0;
        foreach( Transform child in itemAnchor ) {
            itemLabel[i++] = child.GetComponent<UILabel>();
        }
        
    }

    void OnEnable() {
        centerComponent.onCenter += OnCenterChange;
    }
    void OnDisable() {
        centerComponent.onCenter -= OnCenterChange;
    }

    public void InitPicker( string[] pickerValue, int lev = 1 ) {
      
        for( int i = 0; i < Mathf.Min( itemLabel.Length, pickerValue.Length ) ; i++ ) {
            itemLabel[i].gameObject.SetActive( true );
            itemLabel[i].text = pickerValue[i];

        }

        // Labels beyond the supplied values are hidden. For example, 5 labels and 3 values hide
        // labels 3 and 4.
        for( int i = Mathf.Min( itemLabel.Length, pickerValue.Length ) ; i < itemLabel.Length ; i++ ) {     // disable item label
            itemLabel[i].gameObject.SetActive( false );
        }

        selectName = string.Empty; // for onCenter Callback

        // lev counts from 1 and must lie between 1 and the label count.
        selectItem = itemLabel[lev - 1].transform;
        centerComponent.CenterOn( selectItem );

        centerComponent.changeSelectNum = lev - 1;

        Debug.Log( "InitPicker[" +lev+ "]:" + selectItem.name );
    }

    public void OnCenterChange( GameObject centerObj ) {
        if( selectItem == null ) return;
        
        // Repeated center events on the same text are ignored, so listeners hear each value only
        // once.
        if( selectItem != null && centerObj.transform.GetComponent<UILabel>().text == selectName ) return;

        selectName = centerObj.transform.GetComponent<UILabel>().text;
        selectItem = centerObj.transform;

        Debug.Log( "OnCenterChange:" + selectItem.GetComponent<UILabel>().text );

        OnValueChange.DoAction( selectItem.GetComponent<UILabel>().text );
    }


    public string GetCurrentItem() {
        if( selectItem == null ) return null;
        return selectItem.GetComponent<UILabel>().text;
    }
}
