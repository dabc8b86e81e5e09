/*
 * A chip button in the betting strip. Tapping selects its chip in BettingControl, enabling shows
 * its amount, and disabling switches off its button.
 */
using UnityEngine;

public class ChipButtonProperty : DCTapToAction {
	public BettingControl bettingControl;	
	public UILabel chipLable;	
	public int chipAmount;
	
	public override void buttonAct() {
		bettingControl.ButtonActChipSelect(this);
	}
	public override void DoEnable () {
		btn.isEnabled = true;
		chipLable.text = DCUtility.IntToSimple(chipAmount, false);
	}

	void OnDisable () {
		btn.isEnabled = false;
	}
}
