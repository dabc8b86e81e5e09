/*
 * Search dialog holding a level filter and a minimum and maximum bet, opened from either the room
 * list or the table list. Startup records which list opened it, highlights the matching level tab
 * and shows the dialog. The picker change handlers parse the picker text into the fields and
 * refresh the labels. GetValue hands out the current values as strings, and the search button
 * sends an update to the list that opened the dialog.
 */
using Baccarat.MessageSet;
using System.Collections.Generic;
using UnityEngine;

public class SearchDialoguControl : DCAnimateClose {
	public int startSearchLevel = -1;
	public int startSearchMinBet = 1000;
	public int startSearchMaxBet = 10000;
	public UILabel level, levelFix;
	public UILabel minBet;
	public UILabel maxBet;

	public IPTextPicker levelPicker;
	public IPTextPicker minBetPicker;
	public IPTextPicker maxBetPicker;

	public GameObject[] levelSelectTab;

	/// <summary>
	/// Level choices; ALL maps to -1, which startSearchLevel uses to mean no level filter.
	/// </summary>
	static Dictionary<string, int> pickerArr = new Dictionary<string, int>() {
        {"ALL" , -1 },
        {"50",50},
        {"100",100},
        {"150",150},
        {"200",200},
        {"250",250},
        {"300",300},
        {"350",350},
        {"400",400},
        {"450",450},
        {"500",500},
        {"550",550},
        {"600",600},
        {"650",650},
        {"700",700},
        {"750",750},
        {"800",800},
        {"850",850},
        {"900",900},
        {"950",950},
        {"1000",1000},
    };

	/// <summary>
	/// Bet choices whose display keys carry thousands separators.
	/// </summary>
	static Dictionary<string, int> betPickerArr = new Dictionary<string, int>() {
        {"1,000" , 1000 },
        {"2,000",2000},
        {"3,000",3000},
        {"4,000",4000},
        {"5,000",5000},
        {"6,000",6000},
        {"7,000",7000},
        {"8,000",8000},
        {"9,000",9000},
        {"10,000",10000},
        {"20,000",20000},
        {"30,000",30000},
        {"40,000",40000},
        {"50,000",50000},
        {"60,000",60000},
        {"70,000",70000},
        {"80,000",80000},
        {"90,000",90000},
        {"100,000",100000},
    };

	string searchStartType;

	void OnEnable() {
		UpdateLabel();
	}

	public override void Startup( object arg ) {
		searchStartType = arg as string;

		// Any caller other than roomList or tableList leaves the tab selection unchanged.
		if( arg as string == "roomList" ) {
			DCUtility.TabSelect( levelSelectTab , 0 );
		}

		if( arg as string == "tableList" ) {
			DCUtility.TabSelect( levelSelectTab , 1 );
		}

		gameObject.SetActive( true );
	}

	void LevelChange() {
		string levval = levelPicker.CurrentLabelText;
		
		if( levval == "ALL" ) {
			startSearchLevel = -1;
		}
		else {
			// Any text other than ALL must be a plain integer, or int.Parse throws.
			startSearchLevel = int.Parse( levval );
		}

		UpdateLabel();
	}

	void MinBetChange() {
		startSearchMinBet = int.Parse( minBetPicker.CurrentLabelText );

		UpdateLabel();
	}

	void MaxBetChange() {
		startSearchMaxBet = int.Parse( maxBetPicker.CurrentLabelText );

		UpdateLabel();
	}

	void UpdateLabel() {
		// A negative level is shown as ALL on both labels.
		level.text = startSearchLevel < 0 ? "ALL" : startSearchLevel.ToString();
		levelFix.text = startSearchLevel < 0 ? "ALL" : startSearchLevel.ToString();
		minBet.text = startSearchMinBet.ToString();
		maxBet.text = startSearchMaxBet.ToString();
	}

	/// <summary>
	/// Values come back as strings: level is ALL or the number, so 300 gives "300". An unknown key
	/// returns default(T).
	/// </summary>
	public override T GetValue<T>( string arg ) {
		switch( arg ) {
			case "level":
				return ( T ) ( object ) ( startSearchLevel < 0 ? "ALL" : startSearchLevel.ToString() );
			case "minBet":
				return ( T ) ( object ) startSearchMinBet.ToString();
			case "maxBet":
				return ( T ) ( object ) startSearchMaxBet.ToString();
			default:
				return default( T );
		}
	}
	
	public void buttonAct_search(){

		Debug.Log("buttonAct_search_"+searchStartType);

		// Only the two known callers trigger an update; a null or unknown caller does nothing.
		switch( searchStartType ) {
			case "roomList":
                RoomListControl.Instance.DataUpdate(" insert search query !!!");
				break;
			case "tableList":
				TableListControl.Instance.DataUpdate("\tinsert search query !!!!");
				break;
		}
	}
}
