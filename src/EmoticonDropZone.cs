/*
 * Handles an emoticon dropped onto a friend slot. If the dropped object carries emoticon data, the
 * local player has a place at the selected table and the shared emoticon window is not in its
 * delay, it starts that delay and sends the emoticon to the user this object's FriendEntity
 * returns.
 */
using UnityEngine;
using Core;
using Baccarat;

public class EmoticonDropZone : MonoBehaviour {

	public void OnDrop(GameObject dropped)
	{
		EmoticonProperty emp = dropped.GetComponent<EmoticonProperty>();
		
		FriendEntity friendEntity = gameObject.GetComponent<FriendEntity>();
		
		if (emp != null)
		{
			Debug.Log(":emo : " + emp.currentEmoticonData.emoticonID);
			
			if( ServerControl.Instance.selectedTable.GetPlayerPlace() == -1 ) { return; }
			
			EmoticonWindowControl pageControl = GameObjectProvider.Instance.GetObject("emoticon").GetComponent<EmoticonWindowControl>();
			if ( pageControl.isDelayCount ) { return; }
			pageControl.StartDelayEmoticon();
			
		    ServerControl.Instance.SendEmoticon(friendEntity.GetUserID(),emp.currentEmoticonData.emoticonID, (success) => {
		      
		    });
		}
	}
}
