using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

// Jobs 17, 18, 25, 26: score notes, checks, notices, the smart sheet. No screen of the first commit opens the note,
// score and check windows: the tests open them by name as GameObjectProvider's callers do.
public class NotesTests
{
	static User Me()
	{
		return State.Find(ServerControl.Instance.masterManager.UID);
	}

	static T Open<T>(string name) where T : Component
	{
		GameObjectProvider.Instance.StartupObject(name);
		return GameObjectProvider.Instance.GetObject(name).GetComponent<T>();
	}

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
		ServerControl.Instance.SocketGameJoin(table.Id, false, data => GameControl.Instance.EventState("QUICKSTART"));
		Assert.True(Client.Until(() => GameControl.Instance.GameState == GameState.GameMain));
		Click("sitButton", () => me.Chair > 0);
		ServerControl.Instance.RequestGameStart();
		Assert.True(Client.Until(() => table.Scores.Count > 0, 30f), "no round was played");

		// The old score: none before this shoe.
		GameObjectProvider.Instance.GetObject("scoreHistory").GetComponent<ScoreHistoryControl>().buttonAct();
		Assert.True(Client.Until(() => Client.Shows("No earlier score at this table")));

		GameObjectProvider.Instance.InstancePrefabNGUI("buyScore");
		Assert.True(Client.Shows("[eeaaff]Table[-] " + table.Id));
		long gold = me.Gold;
		Click("ButtonActBuyItem", () => Client.Shows("The score is saved"));
		Assert.Equal(gold - 1, me.Gold);
		GameObjectProvider.Instance.QuitObject("buyScore");
		GameControl.Instance.NaviBackState();
		Assert.True(Client.Until(() => GameControl.Instance.GameState == GameState.TitleDraw));

		HistoryNoteControl notes = Open<HistoryNoteControl>("historyNote");
		// other tests may have saved notes too: this table's is the one saved here
		Func<ScoreboardEntity> saved = () => notes.scoreboardEntity.FirstOrDefault(e => e.data != null && e.data.tableID == table.Id);
		Assert.True(Client.Until(() => saved() != null), "the note is not listed");
		ScoreboardData note = saved().data;
		Assert.True(Client.Shows("[eeaaff]Room[-] " + table.Room.Id));
		notes.ButtonActDeleteNote(note);
		Assert.True(Client.Until(() => saved() == null), "the list was not reloaded");
		Assert.DoesNotContain(me.Notes, n => n.SetId.ToString() == note.gameSetId);
		GameObjectProvider.Instance.QuitObject("historyNote");
	}

	[Fact]
	public void HistoryNote_BuyingMoreSpace_UnlocksTheSecondTab()
	{
		Client.SignIn();
		User me = Me();
		HistoryNoteControl notes = GameObjectProvider.Instance.GetObject("historyNote").GetComponent<HistoryNoteControl>();
		notes.lockIcon.SetActive(false);
		GameObjectProvider.Instance.StartupObject("historyNote");
		Assert.True(Client.Until(() => notes.lockIcon.activeSelf), "the notes were not read");
		Assert.True(Host.Click("SelectTabAdditional"));
		Click("ButtonActBuyItem", () => !notes.lockIcon.activeSelf);
		Assert.Equal(6, me.NoteSize);
		Assert.True(Host.Click("SelectTabAdditional"));
		Assert.Equal(1, notes.currentTab);
		GameObjectProvider.Instance.QuitObject("historyNote");
	}

	[Fact]
	public void Checks_MadeFromChips_AreSentToABuddyAndExchanged()
	{
		Client.SignIn();
		User me = Me();
		User buddy;
		lock (State.Gate)
		{
			buddy = State.SignIn("check-buddy");
			me.Buddies.Add(buddy.Id);
			buddy.Buddies.Add(me.Id);
		}
		long chips = me.Chips;
		int checks = State.Count(me.Checks, "I_1000036");
		MakeCheckPaper paper = Open<MakeCheckPaper>("makeCheckPaper");
		Func<string, Func<bool>> shows = text => () => paper.checkCountLabel[0].text == text;
		Assert.True(Client.Until(() => paper.checkChipsLabel[0].text == "C10,000"), "the check list was not read");
		Assert.Equal(checks + "/[ffee00]0[-]", paper.checkCountLabel[0].text);
		for (int made = checks; made < checks + 2; made++)
		{
			Assert.True(Host.Click("ButtonActMakeCheck"));		// no paper: the paper's buy dialog
			Click("ButtonActBuyItem", shows(made + "/[ffee00]1[-]"));
			Assert.True(Host.Click("ButtonActMakeCheck"));
			Click("ButtonActOK", shows((made + 1) + "/[ffee00]0[-]"));
		}

		Assert.True(Host.Click("ButtonActSendCheck"));
		Assert.True(Client.Until(() => GameObjectProvider.Instance.GetObject("sendCheckDlg").GetComponent<SendCheckDlg>().currentSelectUser != null));
		Click("ButtonActOK", shows((checks + 1) + "/[ffee00]0[-]"));
		Assert.Contains(buddy.Messages, m => m.From == me.Id && m.GiftValue == "I_1000036");

		Assert.True(Host.Click("ButtonActExchangeCheck"));
		Click("ButtonActOK", shows(checks + "/[ffee00]0[-]"));
		Assert.Equal(chips - 2 * 500 - 2 * 10000 + 9500, me.Chips);
		Assert.True(Client.Shows("C" + me.Chips.ToString("N0")));
		GameObjectProvider.Instance.QuitObject("makeCheckPaper");
	}

	[Fact]
	public void Notice_FromTheServer_IsShownOnTheNoticeLine()
	{
		Client.SignIn();
		ServerControl.Instance.RequestNotification("ADMIN");
		Assert.True(Client.Until(() => Client.Shows(State.Notice)), "the notice is not on screen");
		Assert.False(Client.Shows("\"value\""));
	}

	[Fact]
	public void SmartSheet_ListsTheBettingRangesOfTheRoomsOpenToMe()
	{
		Client.SignIn();
		List<string> min = null, max = null;
		ServerControl.Instance.GetSmartSheat(0, 1, 100, (a, b) => { min = a; max = b; });
		Assert.True(Client.Until(() => min != null));
		Assert.Equal(new[] { "100", "1,000" }, min);
		Assert.Equal(new[] { "10,000", "100,000" }, max);
	}
}
