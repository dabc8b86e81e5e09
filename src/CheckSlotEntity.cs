/*
 * Shows a check slot's counts, capping each at "99+" above 99, either alone or as made/empty with
 * the second in yellow markup; a tap sends serial to the activator's CheckSlotSelected handler.
 */
using UnityEngine;

public class CheckSlotEntity : MonoBehaviour {

	public	GameObject	activator;
	public	bool		onlyMakedCheck	=	false;
	public	string		serial;
	public	UILabel		checkLabel;
	
	public	void	InitEntity(int makedCheck,int emptyCheck)
	{
		if(onlyMakedCheck)
		{
			checkLabel.text	=	makedCheck > 99 ? "99+" : makedCheck.ToString();
		}
		else
			checkLabel.text	=	string.Format("{0}/[ffee00]{1}[-]",
				makedCheck > 99 ? "99+" : makedCheck.ToString(),
				emptyCheck > 99 ? "99+" : emptyCheck.ToString());
	}
	
	public	void	ButtonActTap()
	{
		// Plain SendMessage requires a receiver, so activator must have a CheckSlotSelected
		// method.
		activator.SendMessage("CheckSlotSelected",serial);
	}
}
