/*
 * Hooks this object's button to a back action that plays a window-close sound unless muted, then
 * asks the game controller to navigate back.
 */
using UnityEngine;

public class BackAct : MonoBehaviour {
    
    public bool mute = false;

    void OnEnable()
    {
        UIButton but = gameObject.GetComponent<UIButton>();
        EventDelegate e = new EventDelegate(this, "buttonAct_back");
        if (but.onClick == null || !but.onClick.Contains(e))
        {
            but.onClick.Add(e);
        }
    }

	public void buttonAct_back(){
        if(!mute){
        	DCUtility.SoundPop("WindowClose");	
        }
		GameControl.Instance.NaviBackState();
	}
}
