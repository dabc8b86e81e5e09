/*
 * Test harness that fills a ScrollPicker with the inspector items, starting at the first, and logs
 * each value change while enabled.
 */
using UnityEngine;

public class TestScrollPicker : MonoBehaviour {

    public ScrollPicker scrollPicker;

    public string[] items;

    void OnEnable() {

        scrollPicker.InitPicker( items, 1 );
        scrollPicker.OnValueChange.OnAction += PickerChange;

        Debug.Log( ">Start item Val change : " + scrollPicker.GetCurrentItem() );
    }

    void OnDisable() {
        scrollPicker.OnValueChange.OnAction -= PickerChange; ;
    }

    void PickerChange( string itemValue ) {

        Debug.Log( "item Val change : " + itemValue );

    }
}
