/*
 * Shows a passed chip amount with digit grouping and plays a sound.
 */
using UnityEngine;

public class BonusChipsDlg : DCAnimateClose {
	public UILabel bonusChipLabel;


	public override void Startup(object arg)
	{
		long chip = (long) arg;
		base.Startup ();
		bonusChipLabel.text = chip.ToString("N0");
		DCUtility.SoundPop("BonusTime");
	}
}
