/*
 * Yes/no dialogue with an icon. Startup fills the inherited labels, destroys every child of the
 * icon anchor and loads the prefab at iconPath under it. It then stores the callback that the
 * inherited yes and no buttons call.
 */
using UnityEngine;
using System;

public class ReqIconDialogue : ReqDialgue {

	public GameObject iconAnchor;
	

	public void startup( string titleString, string messageString, string iconPath, string yesCaption, string noCaption, Action<int> dataRecieve )
	{
		titleLabel.text = titleString;
		messageLabel.text = messageString;
		yesLabel.text = yesCaption;
		noLabel.text = noCaption;

		// Clearing first keeps a reused dialogue from stacking icons.
		foreach( Transform child in iconAnchor.transform )
		{
			Destroy(child.gameObject);
		}
		GameObjectProvider.Instance.InstanceResourceNGUI(iconPath, Vector3.zero, Quaternion.identity, null, null, iconAnchor);

		dataRecieveAct = dataRecieve;
	}



}
