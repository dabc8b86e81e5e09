/*
 * Drives the betting bar: it opens and closes the betting area with animator triggers, picks the
 * current chip in a centered scrolling chip strip, and runs the clear, bet and rebet buttons.
 * InitSetting runs from Awake and looks up the dealer, chip drawing, betting place and game table
 * objects that the other methods use, so it has to run first. The chosen chip is kept in
 * currentChip and broadcast through OnChipChange, which BettingPlaceControl listens to so it knows
 * the amount of each bet. UseRebet decides whether the deal button requests a rebet or ends
 * betting, and dealBtnLabel tab 0 or 1 shows which one.
 */
using UnityEngine;
using System.Collections;
using Baccarat.MessageSet;

public class BettingControl : DCAnimateClose {
	#region 변수
	/// <summary>
	/// Chip buttons in strip order. Their array indexes drive centering and arrow visibility, and
	/// the centered index is kept between 1 and Length-2.
	/// </summary>
	public ChipButtonProperty[] chipButtons;
	public UIButton clearButton, betButton;
	public DCTabSelect chipSelect;
	public DCTabSelect dealBtnLabel;
	public GameObject bettingAreaObject;
	public GameObject nextButton, prevButton;
	/// <summary>
	/// Raised with the newly chosen chip each time currentChip is set.
	/// </summary>
	public DCAction<ChipButtonProperty> OnChipChange;


    public UICenterOnChild gridCenter;

    /// <summary>
    /// True while a saved previous bet may be replayed. It makes ButtonActDeal request a rebet
    /// instead of ending betting.
    /// </summary>
    private bool _useRebet;
	private DealerControl dealerControl;
	private ChipDrawControl chipDraw;
	private ChipButtonProperty currentChip;
	private BettingPlaceControl bettingPlace;
	private GameTableControl gameTableControl;
	private Animator bettingBarAnim;
	#endregion

    public bool UseRebet
    {
        get { return _useRebet; }
        set { _useRebet = value; }
    }

    public UIScrollView scrollView;

	#region 인터페이스
	void Awake() {
		InitSetting();
        // When a drag ends the strip settles on a chip, so arrow visibility is worked out again
        // from the centered chip after a short delay.
        scrollView.onDragFinished += DragFinished;        
	}

	void OnEnable () {
		// Each time the bar is enabled, the betting area starts out closed.
		ShowBettingAreaSelect(false);        
	}

	// 배팅 선택지들을 보여주거나 숨깁니다.
	public void ShowBettingAreaSelect(bool displayPanel) {	

		// The animator is fetched in InitSetting. Without it, neither branch runs.
		if(bettingBarAnim == null)
			return;		
		
		if(displayPanel) {			
			bettingBarAnim.SetTrigger("enterBetting");
			GameObjectProvider.Instance.StartupObject("bettingPlace", null);
			bettingPlace.EnterPlace();
			
			gameTableControl.GetComponent<Animator>().SetTrigger("enterBetting");
			chipDraw.GetComponent<Animator>().SetTrigger("enterBetting");

			// Reselects the last chip. On the first open currentChip is null, so
			// ButtonActChipSelect falls back to the minimum chip.
			ButtonActChipSelect(currentChip);

			// Resets the rebet level and either offers a rebet or moves the strip to the minimum
			// chip.
			CheckUseRebet();
		}
		else {
			Debug.Log("배팅 선택지를 닫습니다. ");
			bettingBarAnim.SetTrigger("enterNormal");
			GameObjectProvider.Instance.QuitObject("bettingPlace");
			chipDraw.GetComponent<Animator>().SetTrigger("enterNormal");
			gameTableControl.GetComponent<Animator>().SetTrigger("enterNormal");

			// Tab -1 clears the chip highlight.
			chipSelect.tabSelect(-1);
		}
	}

    /// <summary>
    /// Disabling each chip component runs its OnDisable, which also switches off that chip's
    /// UIButton.
    /// </summary>
    public void DisableBettingButton(){
        Debug.Log("버튼을 끕니다. BettingControl. DisableBettingButton ");
		clearButton.isEnabled = false;
		betButton.isEnabled = false;
		foreach(ChipButtonProperty properties in chipButtons) {
			properties.enabled = false;
		}
	}

	public void UpdateBettingButton() {
		foreach(ChipButtonProperty properties in chipButtons) {
            properties.enabled = true;			
            // A chip worth more than the table maximum is disabled. With maxBetting 5000, a 10000
            // chip is disabled and a 5000 chip stays enabled, because the test is strictly
            // greater.
            if (properties.chipAmount > ServerControl.Instance.selectedTable.maxBetting) {
                properties.enabled = false;
            }
            else
            {
                properties.enabled = true;
            }
		}
	}

    /// <summary>
    /// Fills the references that every other method dereferences. Awake calls it before any use.
    /// </summary>
    public void InitSetting() {        
		bettingBarAnim = gameObject.GetComponent<Animator>();
		dealerControl = GameObjectProvider.Instance.GetObject("dealer").GetComponent<DealerControl>();
		chipDraw = GameObjectProvider.Instance.GetObject("chipDraw").GetComponent<ChipDrawControl>();
		bettingPlace = GameObjectProvider.Instance.GetObject("bettingPlace").GetComponent<BettingPlaceControl>();
		gameTableControl = GameObjectProvider.Instance.GetObject("gameTable").GetComponent<GameTableControl>();		
    }

	/// <summary>
	/// Removes the user's drawn chips and refreshes the seat markers. For the local player it shows
	/// both side buttons again. It then resets the dealer's backup data at that user's seat place
	/// and has server control clear the user's socket bet data.
	/// </summary>
	public void ClearChips(string userID) {
		chipDraw.RemoveChip(userID);		
		bettingPlace.UpdateBettingPlace();
		if(userID == ServerControl.Instance.playerInfo.userID)
			bettingPlace.InitBetButton();
		int pos = ServerControl.Instance.selectedTable.GetUserPlace(userID);
		dealerControl.InitBackupSocketData(pos);
		ServerControl.Instance.SetSocketBetClearData(userID);
	}

	/// <summary>
	/// 리벳을 숨깁니다.
	/// </summary>
    public void RebetHide() {
        // Once a bet is placed, bet and clear become usable. The label only switches from rebet
        // (tab 0) to normal (tab 1) if a rebet was being offered.
        betButton.isEnabled = true;
		clearButton.isEnabled = true;
        if (UseRebet){
            UseRebet = false;
            dealBtnLabel.tabSelect(1);
		}
    }
	#endregion

	#region 내부함수
	private void CheckUseRebet() {
		Debug.Log("CheckUseRebet");
		// Level 0 at each opening. ButtonActDeal later treats level 1 specially.
		ServerControl.Instance.rebetLevel = 0;		
		// A rebet is offered when server control accepts the dealer's saved rebet chips. Otherwise
		// the strip jumps to the smallest chip that meets the table minimum.
		if(ServerControl.Instance.CheckRebetUse(dealerControl.GetRebetChipSave())) {
			UseRebet = true;
		}
		else {
			UseRebet = false;
			ChipButtonProperty chipBtn = getMinimumChip();
			FirstMoveBettingChip(chipBtn);
		}
		// On opening, bet is usable only when there is something to rebet. Clear starts off
		// because nothing has been placed yet.
		betButton.isEnabled = UseRebet;
		clearButton.isEnabled = false;
		dealBtnLabel.tabSelect(UseRebet ? 0 : 1);
	}
	/// <summary>
	/// Returns the first chip in array order whose amount meets minBetting, or null if none does.
	/// With chips [100, 500, 1000, 5000] and a minimum of 1000, it returns the 1000 chip.
	/// </summary>
	private ChipButtonProperty getMinimumChip() {
		foreach(ChipButtonProperty properties in chipButtons) {			
			if(properties.chipAmount >= ServerControl.Instance.selectedTable.minBetting) {				
				return properties;
			}
		}
		return null;
	}

	void ButtonEnable(int index) {
		Debug.Log("index:" + index);
        // With 8 chips, index 6 or more hides next, and index 1 or less hides prev.
        nextButton.SetActive(index >= chipButtons.Length - 2 ? false : true);
        prevButton.SetActive(index <= 1 ? false : true);
	}

    void DragFinished()
    {
        Debug.Log("DragFinished");
        StartCoroutine("ButtonEnableDelay");
    }
    IEnumerator ButtonEnableDelay()
    {
        // Waits 0.2 seconds before reading centeredObject, giving the centering a moment to settle
        // after the drag.
        yield return new WaitForSeconds(0.2f);
        int index = DCUtility.GetArrayIndex<ChipButtonProperty>(chipButtons, gridCenter.centeredObject.GetComponent<ChipButtonProperty>());
        ButtonEnable(index);
    }

	/// <summary>
	/// Centers the strip on the chip, falling back to the minimum chip when null, but clamps the
	/// centered index to 1..Length-2. With 8 chips, index 0 centers chip 1 and index 7 centers chip
	/// 6, and the clamped chip becomes current and is broadcast. The highlight, however, uses the
	/// unclamped index.
	/// </summary>
	public void FirstMoveBettingChip(ChipButtonProperty chipBtn) {
        if (chipBtn == null)
        {
            chipBtn = getMinimumChip();
        }
		int index = DCUtility.GetArrayIndex<ChipButtonProperty>(chipButtons, chipBtn);
		chipSelect.tabSelect(index);
		if(index < 1)
		{
			gridCenter.CenterOn(chipButtons[1].transform);
			currentChip = chipButtons[1];
			OnChipChange.DoAction(chipButtons[1]);
			ButtonEnable(1);
		}
		else if(index > chipButtons.Length - 2)
		{
			gridCenter.CenterOn(chipButtons[chipButtons.Length - 2].transform);
			currentChip = chipButtons[chipButtons.Length - 2];
			OnChipChange.DoAction(chipButtons[chipButtons.Length - 2]);
			ButtonEnable(chipButtons.Length - 2);
		}
		else
		{
            gridCenter.CenterOn(chipBtn.transform);
			currentChip = chipBtn;
			OnChipChange.DoAction(chipBtn);
			ButtonEnable(index);
		}
    }
	#endregion

	#region 인터페이스
	//BettingBar Refreash 호출
	public void RefreshButton() {
        // Clears the tab before selecting the one that matches UseRebet.
        dealBtnLabel.tabSelect(-1);
        dealBtnLabel.tabSelect(UseRebet ? 0 : 1);
	}

    public void ButtonActClear(){
		// Clearing only works while the time gauge is active.
		if(!GameObjectProvider.Instance.GetObject("timeGauge").activeSelf)
			return;

		// Both buttons stay off while the server request is pending. The callback turns them back
		// on according to the result.
		clearButton.isEnabled = false;
		betButton.isEnabled = false;

		ServerControl.Instance.rebetLevel = 0;
		ServerControl.Instance.ClearBettingChip(false, delegate(int result)
		{
			// Result 1 means the bets were cleared: the chips are removed, chip limits are
			// refreshed and a rebet is offered if possible. Result 0 keeps clear usable. Any other
			// result leaves both buttons disabled.
			if(result == 1)
			{
                ClearChips(ServerControl.Instance.playerInfo.userID);
				UpdateBettingButton();
				clearButton.isEnabled = false;
				if(ServerControl.Instance.CheckRebetUse(dealerControl.GetRebetChipSave()))
				{
					Debug.Log("ButtonActClear");
					UseRebet =  true;
					betButton.isEnabled = true;
					dealBtnLabel.tabSelect(0);
				}
				else
				{
					betButton.isEnabled = false;
					dealBtnLabel.tabSelect(1);
				}
			}
			else if(result == 0)
			{
				clearButton.isEnabled = true;
				if(ServerControl.Instance.CheckRebetUse(dealerControl.GetRebetChipSave()))
				{
					Debug.Log("ButtonActClear");
					UseRebet =  true;
					betButton.isEnabled = true;
					dealBtnLabel.tabSelect(0);
				}
				else
				{
					betButton.isEnabled = false;
					dealBtnLabel.tabSelect(1);
				}
			}
		});
    }
    
    public void ButtonActChipSelect(ChipButtonProperty chipBtn) {
		if(chipBtn == null)
		{
			chipBtn = getMinimumChip();
		}
		int index = DCUtility.GetArrayIndex<ChipButtonProperty>(chipButtons, chipBtn);
		chipSelect.tabSelect(index);
        currentChip = chipBtn;
        OnChipChange.DoAction(chipBtn);
		// Selecting a chip does not re-center the strip, so the arrows are set from the chip that
		// is already centered.
		int index1 = DCUtility.GetArrayIndex<ChipButtonProperty>(chipButtons, gridCenter.centeredObject.GetComponent<ChipButtonProperty>());
		ButtonEnable(index1);
    }
    
    public void ButtonActDeal()
	{
		if(UseRebet)
		{
			// A rebet also requires the active time gauge. RebetHide then turns the deal button
			// back into the normal bet button.
			if(!GameObjectProvider.Instance.GetObject("timeGauge").activeSelf)
			{
				Debug.Log("No Betting!  <--------  Not found TimeGauge");			
				return;
			}
			DCUtility.SoundPop("Rebet");
			dealerControl.RequestRebet();
			RebetHide();
		}
		else
		{
			DCUtility.SoundPop("EndBet");
			DisableBettingButton();
			ShowBettingAreaSelect(false);
			// Rebet level 1 moves to 2 without calling NoMoreDeal. Every other level calls
			// NoMoreDeal.
			if(ServerControl.Instance.rebetLevel == 1)
			{
				ServerControl.Instance.rebetLevel = 2;
			}
			else
			{
				ServerControl.Instance.NoMoreDeal();
			}
        }
    }

    public void ButtonActLeftChip() {
		int index = DCUtility.GetArrayIndex<ChipButtonProperty>(chipButtons, gridCenter.centeredObject.GetComponent<ChipButtonProperty>());
		// Steps three chips. The arrows get the raw index while CenterOn clamps it to at least 1.
		// From index 3, the index becomes 0, prev hides and chip 1 is centered.
		index -= 3;
		ButtonEnable(index);
        gridCenter.CenterOn(chipButtons[index < 1 ? 1 : index].transform);
    }

    public void ButtonActRightChip() {
		int index = DCUtility.GetArrayIndex<ChipButtonProperty>(chipButtons, gridCenter.centeredObject.GetComponent<ChipButtonProperty>());
		// With 8 chips, from index 5 the index becomes 8 and CenterOn clamps it to chip 6.
		index +=3;
		ButtonEnable(index);
		Debug.Log("chipButtons.Length:" + chipButtons.Length);
        gridCenter.CenterOn(chipButtons[index > chipButtons.Length - 2 ? chipButtons.Length - 2 : index].transform);
    }
	#endregion
}
