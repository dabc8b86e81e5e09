/*
 * Shows one emoticon set's icon on a label, with a lock icon when the set is not purchased, or a
 * "(sBlank)" placeholder when the data is null. Tapping a locked set plays a sound and opens the
 * unlock dialog with that set's data.
 */
using UnityEngine;
using Core;
using Baccarat;

public class EmoticonSetProperty : MonoBehaviour {
	public EmoticonSetData currentEmoticonData;
	
	public UILabel emoticonLabel;
	
	public GameObject lockIcon;
	
	public bool dontMove = false;
	
	public void InitEntity(EmoticonSetData data) 
	{
		if (data == null) {
			emoticonLabel.text = "(sBlank)";
			currentEmoticonData = null;
			return;
		}
		
		Debug.Log("esData.setIcon="+ data.setIcon);
		Debug.Log("esData.isPurchased=" + data.isPurchased);
		currentEmoticonData = data;
		emoticonLabel.text = data.setIcon;
		lockIcon.SetActive(data.isPurchased == false);
	}
	
	public void ButtonActTapEmotionSet () {
		
		if (currentEmoticonData != null && currentEmoticonData.isPurchased == false) {
			DCUtility.SoundPop("WindowOpen");
			GameObjectProvider.Instance.InstancePrefabNGUI("unlockEmoticon", currentEmoticonData, null, null);
        }
		
		
	}

}
