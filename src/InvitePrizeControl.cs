/*
 * Dialog for the friend-invite reward; Startup reads the chip amount argument and logs it.
 */
using UnityEngine;

public class InvitePrizeControl : DCAnimateClose {
	public UILabel descLabel;
	
	int	giftChips;
	public override void Startup (object arg) {
		base.Startup();
		
		// The cast throws unless arg is a boxed int.
		giftChips = (int) arg;
		Debug.Log("giftChips(friends invite):"+giftChips);
	}
}
