/*
 * Message popup filled with a title and message; its close button closes the server socket through
 * ServerControl.
 */
using UnityEngine;

public class MsgLobbyDialogue : MonoBehaviour {

	public UILabel titleLabel;
	public UILabel messageLabel;
	

	public void startup( string titleString, string messageString )
	{
		titleLabel.text = titleString;
		messageLabel.text = messageString;
	}
	
	public void ButtonActClose()
	{
		ServerControl.Instance.CloseSocket();
	}
	
}
