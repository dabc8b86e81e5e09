/*
 * Drives the client's note, score, check, notice and smart-sheet screens by clicking named
 * buttons, then checks each result both on screen and in the server's State. Each test signs in
 * first, acts through Host clicks, and waits with Client.Until because the server's answers reach
 * the client asynchronously. Shared server data is changed under State.Gate or put back
 * afterwards, since other tests read the same State.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

// Jobs 17, 18, 25, 26: score notes, checks, notices, the smart sheet. The note and score windows open from a table's
// top bar, the checks from the lobby.
public class NotesTests
{
	/// <summary>
	/// Finds the signed-in user in the server's State by the UID the client's master manager holds,
	/// so a test can read that user's gold, chair or notes directly.
	/// </summary>
	static User Me()
	{
		return State.Find(ServerControl.Instance.masterManager.UID);
	}

	/// <summary>
	/// Two checks in turn, both naming the button on failure: the click must find a button of that
	/// name, then the done condition must come true within Client.Until's wait.
	/// </summary>
	static void Click(string name, Func<bool> done)
	{
		Assert.True(Host.Click(name), name);
		Assert.True(Client.Until(done), name + " had no effect");
	}

	[Fact]
	public void ScoreNote_SavedAtATable_IsListedAndDeleted()
	{
		Client.SignIn();
		User me = Me();
		Table table = State.FindTable("T_1003");
		TableTests.JoinTable("Beginner", table.Id);
		Click("sitButton", () => me.Chair > 0);	// seated, the table starts its round
		// Waits up to 30 seconds for the server to record a round's score at this table before any
		// score window is opened.
		Assert.True(Client.Until(() => table.Scores.Count > 0, 30f), "no round was played");

		// The old score: none before this shoe.
		Assert.True(Host.Click("buttonAct"));
		Assert.True(Client.Until(() => Client.Shows("No earlier score at this table")));
		Assert.True(Host.Click("closeButton"));	// its message

		Assert.True(Host.Click("buyScoreButton"));
		Assert.True(Client.Until(() => Client.Shows("[eeaaff]Table[-] " + table.Id)), "the score to save is not shown");
		long gold = me.Gold;
		Click("ButtonActBuyItem", () => Client.Shows("The score is saved"));
		// Saving the score costs exactly 1 gold, read just before the buy: 120 gold becomes 119.
		Assert.Equal(gold - 1, me.Gold);
		Assert.True(Host.Click("closeButton"));	// its message

		Assert.True(Host.Click("historyNoteButton"));
		HistoryNoteControl notes = Mine.Window<HistoryNoteControl>("historyNote");
		// other tests may have saved notes too: this table's is the one saved here
		Func<ScoreboardEntity> saved = () => notes.scoreboardEntity.FirstOrDefault(e => e.data != null && e.data.tableID == table.Id);
		Assert.True(Client.Until(() => saved() != null), "the note is not listed");
		ScoreboardData note = saved().data;
		Assert.True(Client.Shows("[eeaaff]Room[-] " + table.Room.Id));
		// The wait after this call passes only when the list is read again without this table's
		// entry.
		notes.ButtonActDeleteNote(note);	// no view has a button that deletes a note
		Assert.True(Client.Until(() => saved() == null), "the list was not reloaded");
		// The server's own record must lose the note too; each note's set id, as a string, is
		// compared with the note's gameSetId.
		Assert.DoesNotContain(me.Notes, n => n.SetId.ToString() == note.gameSetId);
		Assert.True(Host.Click("closeButton"));
		// Leaves the table so a later test does not start seated.
		TableTests.Leave();
	}

	[Fact]
	public void HistoryNote_BuyingMoreSpace_UnlocksTheSecondTab()
	{
		Client.SignIn();
		User me = Me();
		TableTests.JoinTable("Beginner", "T_1003");
		// Hiding the lock first means that seeing it active afterwards proves the notes were read;
		// a lock shown from earlier would otherwise pass the wait at once.
		HistoryNoteControl notes = Mine.Window<HistoryNoteControl>("historyNote");
		notes.lockIcon.SetActive(false);	// shown again once the notes are read
		Assert.True(Host.Click("historyNoteButton"));
		Assert.True(Client.Until(() => notes.lockIcon.activeSelf), "the notes were not read");
		Assert.True(Host.Click("SelectTabAdditional"));
		// Buying on the additional tab must hide the lock, and the server must then hold a note
		// size of 6.
		Click("ButtonActBuyItem", () => !notes.lockIcon.activeSelf);
		Assert.Equal(6, me.NoteSize);
		// Once unlocked, a second click on the tab must switch to it, so currentTab becomes 1.
		Assert.True(Host.Click("SelectTabAdditional"));
		Assert.Equal(1, notes.currentTab);
		Assert.True(Host.Click("closeButton") && Host.Click("closeButton"));	// the buy's answer, the notes
		TableTests.Leave();
	}

	[Fact]
	public void Checks_MadeFromChips_AreSentToABuddyAndExchanged()
	{
		Client.SignIn();
		User me = Me();
		User buddy;
		// The buddy is created and both users are linked under State.Gate, as the server reads the
		// same State while the test runs.
		lock (State.Gate)
		{
			buddy = State.SignIn("check-buddy");
			me.Buddies.Add(buddy.Id);
			buddy.Buddies.Add(me.Id);
		}
		long chips = me.Chips;
		// The checks held before the test; every count label below is measured from this number.
		int checks = State.Count(me.Checks, "I_1000036");
		Assert.True(Host.Click("makeCheckPaperButton"));
		MakeCheckPaper paper = Mine.Window<MakeCheckPaper>("makeCheckPaper");
		// Builds a wait condition on the first count label: the checks held, a slash, then a
		// second number that rises to 1 after a buy and falls to 0 when a check is made.
		Func<string, Func<bool>> shows = text => () => paper.checkCountLabel[0].text == text;
		Assert.True(Client.Until(() => paper.checkChipsLabel[0].text == "C10,000"), "the check list was not read");
		Assert.Equal(checks + "/[ffee00]0[-]", paper.checkCountLabel[0].text);
		// Makes two checks, each in two steps: with nothing bought, ButtonActMakeCheck opens a buy
		// dialog; after the buy the same button makes the check. From 0 checks the label goes 0/1,
		// 1/0, 1/1, 2/0.
		for (int made = checks; made < checks + 2; made++)
		{
			Assert.True(Host.Click("ButtonActMakeCheck"));		// no paper: the paper's buy dialog
			Click("ButtonActBuyItem", shows(made + "/[ffee00]1[-]"));
			Assert.True(Host.Click("ButtonActMakeCheck"));
			Click("ButtonActOK", shows((made + 1) + "/[ffee00]0[-]"));
			Assert.True(Host.Click("closeButton"));	// "The check is made"
		}

		Assert.True(Host.Click("ButtonActSendCheck"));
		// The buddy's button appears only once the buddy list has arrived, so the click itself is
		// retried.
		Assert.True(Client.Until(() => Host.Click(buddy.Name)), "the buddy is not listed");
		// Sending one check lowers the count from checks + 2 to checks + 1, and the buddy must get
		// a message from this user carrying that gift.
		Click("ButtonActOK", shows((checks + 1) + "/[ffee00]0[-]"));
		Assert.Contains(buddy.Messages, m => m.From == me.Id && m.GiftValue == "I_1000036");
		Assert.True(Host.Click("closeButton"));	// the answer (the dialog closed with its OK)

		Assert.True(Host.Click("ButtonActExchangeCheck"));
		Click("ButtonActOK", shows(checks + "/[ffee00]0[-]"));
		// Two charges of 500 and two of 10,000 for the two rounds of buying and making, then 9,500
		// back for the one check exchanged: from 100,000 chips that leaves 88,500.
		Assert.Equal(chips - 2 * 500 - 2 * 10000 + 9500, me.Chips);
		// The new total must be on screen with thousands separators, as in C88,500.
		Assert.True(Client.Shows("C" + me.Chips.ToString("N0")));
		Assert.True(Host.Click("closeButton") && Host.Click("closeButton"));	// the answer, the check window
	}

	[Fact]
	public void Notice_FromTheServer_IsShownOnTheNoticeLine()
	{
		Client.SignIn();
		// The old notice is kept and restored after the check, since State is shared with other
		// tests.
		string notice = State.Notice;
		State.Notice = "The \"Lucky Hour\" starts at 9";
		ServerControl.Instance.RequestNotification("ADMIN");
		Assert.True(Client.Until(() => Client.Shows(State.Notice)), "the notice is not on screen");
		State.Notice = notice;
		// The notice holds quotes; no quoted "value" may appear on screen, so the client must show
		// the text taken from the message rather than its raw JSON.
		Assert.False(Client.Shows("\"value\""));
	}

	[Fact]
	public void SmartSheet_ListsTheBettingRangesOfTheRoomsOpenToMe()
	{
		Client.SignIn();
		List<string> min = null, max = null;
		// The callback fills both lists at once; min stays null until the answer arrives, which
		// the wait below relies on.
		ServerControl.Instance.GetSmartSheat(0, 1, 100, (a, b) => { min = a; max = b; });
		Assert.True(Client.Until(() => min != null));
		// Each room open to this user adds one entry, as a string with thousands separators; here
		// two rooms.
		Assert.Equal(new[] { "100", "1,000" }, min);
		Assert.Equal(new[] { "10,000", "100,000" }, max);
	}
}
