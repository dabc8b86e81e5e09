/*
 * Lets an emoticon label be dragged or tapped. Pressing raises the label and its panel to higher
 * depths, and releasing restores them and moves the label back to the position recorded on enable.
 * A release within clickDistance of that position counts as a tap. It sends the emoticon to the
 * local player's own user ID, only when the player has a place at the table and the emoticon
 * window is not in its delay.
 */
using UnityEngine;
using Core;
using Baccarat;

public class EmoticonItemDrag : MonoBehaviour
{
	public float clickDistance = 5f;
	public UIPanel emoPanel;
	
	UILabel emoLabel;
	
	Vector3 originalPos;
	int depthBackup;
    
	
	void OnEnable() {
		originalPos = transform.localPosition;
		emoLabel = GetComponent<UILabel>();
		depthBackup = emoLabel.depth;
	}
	
	void OnPress(bool isPress) {
		collider.enabled = !isPress;
		
		
		if (isPress) {
			if (emoPanel != null) {
				emoPanel.depth = 10;
			}
			emoLabel.depth = 50;
		}
		else {
			if (emoPanel != null) {
				emoPanel.depth = 5;
			}
			emoLabel.depth = depthBackup;
		}
		
		if (!isPress) {
			if (Vector3.Distance(transform.localPosition, originalPos) < clickDistance) {
				
				if( ServerControl.Instance.selectedTable.GetPlayerPlace() == -1 ) { return; }
				
				EmoticonWindowControl pageControl = GameObjectProvider.Instance.GetObject("emoticon").GetComponent<EmoticonWindowControl>();
				if ( pageControl.isDelayCount ) { return; }
				EmoticonProperty emp = gameObject.GetComponent<EmoticonProperty>();
				if ( emp != null ) {
					pageControl.StartDelayEmoticon();
					ServerControl.Instance.SendEmoticon(ServerControl.Instance.playerInfo.userID,emp.currentEmoticonData.emoticonID, (success) => {
		      
				    });
				}
			}
			
			transform.localPosition = originalPos;
		}
	}
}
