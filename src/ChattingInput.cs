/*
 * Forwards the input's select state to handlerName on sendObject, and sends it even if no receiver
 * exists.
 */
using UnityEngine;

public class ChattingInput : MonoBehaviour {
	
	public	GameObject	sendObject;
	public	string		handlerName;
	
	void OnSelect( bool isSelected )
	{
		sendObject.SendMessage(this.handlerName, isSelected, SendMessageOptions.DontRequireReceiver);
	}
}
