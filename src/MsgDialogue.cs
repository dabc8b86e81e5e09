/*
 * Plain message popup: startup copies a title and a message into its two labels.
 */
using UnityEngine;

public class MsgDialogue : MonoBehaviour {

	public UILabel titleLabel;
	public UILabel messageLabel;
	

	public void startup( string titleString, string messageString )
	{
		titleLabel.text = titleString;
		messageLabel.text = messageString;
	}



}
