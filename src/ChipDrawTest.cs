/*
 * Button hook that activates the ChipDrawControl and places chipAmount for owner on the configured
 * bet type and table. Activation runs OnEnable, which clears existing chips when the object was
 * inactive.
 */
using UnityEngine;

public class ChipDrawTest : MonoBehaviour {

    public ChipDrawControl chipDraw;
    public BettingType bettingType;
    public int tableNumber =1;
    public string owner = "p1";
    public long chipAmount = 500;

    public void ButtonActChipAct()
    {
        chipDraw.gameObject.SetActive(true);
        chipDraw.AddChip(tableNumber, bettingType, owner, chipAmount);
    }
}
