/*
 * Shows a scoreboard popup. On startup it shows a wait overlay and requests either the old
 * scoreboard purchase info or the current scoreboard, chosen by the selected table's score type.
 * DataRecieve then hides the overlay and does one of two things: it switches the tab to the empty
 * page, or it switches to the content page and fills the labels. The buy button wraps a purchase
 * request in the same wait-overlay pattern.
 */
using UnityEngine;

public class BuyScoreControl : DCAnimateClose {

	public DCTabSelect tab;
	public UILabel scoreLabel;
	public UILabel scoreName;
	public UILabel roomName;
	public UILabel tableName;
	public UILabel DateText;
	public UILabel GameName;

	/// <summary>
	/// Holds the last non-null reply.
	/// </summary>
	ScoreboardData scoreData;


	public override void Startup () 
	{
		base.Startup();

		GameObjectProvider.Instance.StartupObject("waitMessage");
		// Score type 1 selects the old-scoreboard request and any other value selects the current
		// one; both requests report back to DataRecieve.
		if( ServerControl.Instance.selectedTable.currnetScoreType == 1)
			ServerControl.Instance.GetOldScoreboardBuyInfo( DataRecieve );
		else
			ServerControl.Instance.GetCurrentScoreboardInfo( DataRecieve );
	}

	void DataRecieve( ScoreboardData data )
	{
		GameObjectProvider.Instance.QuitObject("waitMessage");
		
		// A null reply shows tab page 0 and leaves the labels as they were.
		if (data == null)
		{
			tab.tabSelect(0);
			return;
		}

		tab.tabSelect(1);
		
		scoreData = data;
		scoreLabel.text = ServerControl.Instance.GetScoreboard(data.scoreboardString, 30, 6,1);
		scoreName.text = data.scoreboardName;
		// [eeaaff]...[-] is NGUI colour markup, so only the localized caption is tinted and the
		// value after it keeps the label colour.
		roomName.text 	= string.Format("[eeaaff]{0}[-] {1}", Localization.Get("1000083"), data.roomName);
		tableName.text 	= string.Format("[eeaaff]{0}[-] {1}", Localization.Get("1000084"), data.tableName);
		// Only the first ten characters of the date text are shown; a null or empty date shows as
		// blank.
		DateText.text 	= string.Format("[eeaaff]{0}[-] {1}", Localization.Get("1000085"), string.IsNullOrEmpty(data.dateText) ? string.Empty : data.dateText.Substring(0, 10) );
		GameName.text 	= string.Format("[eeaaff]{0}[-] {1}", Localization.Get("1000086"), data.gameName);
	}

	#region NGUI BUTTON
	public void ButtonActBuyItem()
	{
		GameObjectProvider.Instance.StartupObject("waitMessage");
		ServerControl.Instance.GetBuyScore( delegate(bool success) {
			// The overlay is closed whatever the result.
			GameObjectProvider.Instance.QuitObject("waitMessage");
			if( success )
			{

			}
		});
	}

	#endregion

}
