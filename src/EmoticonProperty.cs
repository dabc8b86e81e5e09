/*
 * Binds one emoticon's data to its label, hiding the object when given null, and lets callers tint
 * that label.
 */
using UnityEngine;
using Core;
using Baccarat;

public class EmoticonProperty : MonoBehaviour {

	public EmoticonData currentEmoticonData;
	
	public UILabel emoticonLabel;
	
	public void InitEntity(EmoticonData data)
	{
		if (data == null)
		{
			gameObject.SetActive(false);
			return;
		}
		currentEmoticonData = data;
		emoticonLabel.text = data.emoticonImg;
	}
	
	public void SetEmoticonColor( Color color ) {
		emoticonLabel.color = color;
	}
}
