/*
 * Keeps two rows of set slots in step with the server's emoticon set list. One is a fixed row
 * filled from the first entries; the other shows every set and hides its extra slots. It checks
 * whether a set already sits in the fixed row, and swaps two entries of the shared server list
 * before redrawing that row. It also routes the three set buttons either to the unlock dialog or
 * to the emoticon window.
 */
using UnityEngine;
using Core;
using Baccarat;

public class EmoticonSetPageControl : MonoBehaviour {
	public EmoticonWindowControl emoticonWindow;
	public EmoticonSetProperty[] emoticonSetEntity;
	public EmoticonSetProperty[] emoticonAllSetEntity;
	
	void OnEnable() {
		
	}
	
	public void UpdateEntity() 
	{    
		for (int i = 0; i < emoticonSetEntity.Length; ++i)
		{		
			// Reads one set per fixed slot, so the server list must hold at least as many entries
			// as there are fixed slots.
			emoticonSetEntity[i].InitEntity(ServerControl.Instance.emoticonSetData[i]);
		}
		
		int dataCount = ServerControl.Instance.emoticonSetData.Count;
		for (int i =0; i < emoticonAllSetEntity.Length; ++i) {
			if (i >= dataCount) {
				emoticonAllSetEntity[i].gameObject.SetActive(false);
				continue;
			}
			emoticonAllSetEntity[i].gameObject.SetActive(true);
			emoticonAllSetEntity[i].InitEntity(ServerControl.Instance.emoticonSetData[i]);
		}
	}
	
	public bool IsExistInCommon(EmoticonSetProperty prop)
	{
		foreach (EmoticonSetProperty eSetProps in emoticonSetEntity)
		{
			if (eSetProps.currentEmoticonData != null &&
			eSetProps.currentEmoticonData.emoticonSetID == prop.currentEmoticonData.emoticonSetID)
			{
				return true;
			}
		}
		return false;
	}
	
	public void ChangePostionEmoticon( EmoticonSetProperty myProp, EmoticonSetProperty prop) {
		if (myProp == prop) { return; }
					
		// Both indexes start at 0, so a set or slot that is not found makes the swap use the first
		// entry.
		int myIndex = 0, yourIndex = 0;
		for (int i =0 ; i < emoticonSetEntity.Length; ++i) {
			if (emoticonSetEntity[i].currentEmoticonData != null &&
			emoticonSetEntity[i].currentEmoticonData.emoticonSetID == prop.currentEmoticonData.emoticonSetID) {
				yourIndex = i;
			}
			if (emoticonSetEntity[i] == myProp) {
				myIndex  = i;
			}
		}
		
		
	    // The backup copy keeps the first entry's data while it is overwritten. The loop below
	    // then redraws the fixed row from the swapped server list.
	    EmoticonSetData backupData = DCUtility.DeepCopy<EmoticonSetData>(ServerControl.Instance.emoticonSetData[yourIndex]);
		ServerControl.Instance.emoticonSetData[yourIndex] = DCUtility.DeepCopy<EmoticonSetData>(ServerControl.Instance.emoticonSetData[myIndex]);
		ServerControl.Instance.emoticonSetData[myIndex] = DCUtility.DeepCopy<EmoticonSetData>(backupData);
		
		for (int i = 0; i < emoticonSetEntity.Length; ++i)
		{		
			emoticonSetEntity[i].InitEntity(ServerControl.Instance.emoticonSetData[i]);
		}
	}
	
	public void ButtonActSet1() {
		ChangeSet(0);
	}
	public void ButtonActSet2() {
		ChangeSet(1);
	}
	public void ButtonActSet3() {
		ChangeSet(2);
	}
	
	/// <summary>
	/// num is 0 to 2 from the buttons, so the fixed row needs at least three slots.
	/// </summary>
	void ChangeSet(int num) {
		if (emoticonSetEntity[num].currentEmoticonData == null) {
		   return;
		}
		
		if (emoticonSetEntity[num].currentEmoticonData.isPurchased == false) {
			GameObjectProvider.Instance.InstancePrefabNGUI("unlockEmoticon", emoticonSetEntity[num].currentEmoticonData, null, null);
			return;
		}
		else {
		   emoticonWindow.ChangeEmoticonSet(emoticonSetEntity[num].currentEmoticonData);
		}
	}
}
