/*
 * Yes/no dialogue that reports the choice through a callback: startup fills the four labels and
 * stores the callback, and the yes and no buttons call it with 1 and 0.
 */
using UnityEngine;
using System;

public class ReqDialgue : MonoBehaviour {

	public UILabel titleLabel;
	public UILabel messageLabel;
	public UILabel yesLabel;
	public UILabel noLabel;

	protected Action<int> dataRecieveAct;
	

	public void startup( string titleString, string messageString, string yesCaption, string noCaption, Action<int> dataRecieve )
	{
		titleLabel.text = titleString;
		messageLabel.text = messageString;
		yesLabel.text = yesCaption;
		noLabel.text = noCaption;

		dataRecieveAct = dataRecieve;
	}



	public void buttonAct_yes()
	{
		// With no stored callback the buttons do nothing.
		if( dataRecieveAct != null )
			dataRecieveAct(1);
	}


	public void buttonAct_no()
	{
		if( dataRecieveAct != null )
			dataRecieveAct(0);
	}



}
