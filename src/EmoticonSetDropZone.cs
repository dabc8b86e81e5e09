/*
 * Handles a set icon dropped onto a slot. Icons flagged dontMove or holding no data are ignored. A
 * set already in the fixed row is swapped with this slot; otherwise this slot takes the dropped
 * set and the emoticon window switches to it.
 */
using UnityEngine;

public class EmoticonSetDropZone : MonoBehaviour {

	public EmoticonSetPageControl emoticonControl;
	public EmoticonWindowControl emoticonWindowControl;
	
	
	public void OnDrop(GameObject dropped)
	{
		EmoticonSetProperty esp = dropped.GetComponent<EmoticonSetProperty>();
		
		if (esp != null)
		{
		    if (esp.dontMove || esp.currentEmoticonData == null) { return; }
			Debug.Log("--");
			
			if (emoticonControl.IsExistInCommon(esp))
			{
				emoticonControl.ChangePostionEmoticon( gameObject.GetComponent<EmoticonSetProperty>(), esp);
			
			}
			else
			{
				gameObject.GetComponent<EmoticonSetProperty>().InitEntity(esp.currentEmoticonData);
				emoticonWindowControl.ChangeEmoticonSet(esp.currentEmoticonData);
			}
		}
	}
}
