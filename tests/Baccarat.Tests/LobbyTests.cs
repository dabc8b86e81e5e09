/*
 * Drives the client's lobby screens against the in-process game server, checking room-list
 * sorting, a room's table list and its pages, a table's detail, unlocking a locked table and quick
 * start. Each test calls Client.SignIn first so it starts from the lobby, and most finish with
 * Client.BackToLobby so the next test also finds the lobby. A Player signed in under its own id
 * puts a second user at a table where a test needs one. The test that adds tables changes the
 * server's rooms under State.Gate and removes those tables again in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Jobs 2 and 3: the lobby's room list, a room's table list, a table's detail, table unlock and quick start.
public class LobbyTests
{
	// label a is on the screen before label b: the list's order
	static bool Before(string a, string b)
	{
		List<string> screen = Host.ScreenText();
		// Contains requires a to be shown; if b is missing, IndexOf gives -1 and the answer is
		// false.
		return screen.Contains(a) && screen.IndexOf(a) < screen.IndexOf(b);
	}

	// from the lobby into a room's table list: a click on the room's title selects its row, then "enter"
	public static void EnterRoom(string title)
	{
		// The click is retried inside Client.Until because the room rows arrive from the server
		// some time after the lobby shows.
		Assert.True(Client.Until(() => Host.Click(title)), "the room is not on screen");
		Assert.True(Host.Click("enterRoomButton"));
		// Only rooms the server creates at level 1 (Beginner, Bronze) give this header, and "1 /
		// 1" holds only while their tables fit on one page.
		Assert.True(Client.Until(() => Client.Shows("Level 1 / " + title) && Client.Shows("1 / 1")), "the table list is not on screen");
	}

	// a table's entry in the table list (the list is in the server's order)
	public static string TableEntry(string tableId)
	{
		// FindIndex is 0-based, so the second table in the list gives "table2"; a table that is
		// not in the list gives "table0".
		return "table" + (ServerControl.Instance.currentTableListData.FindIndex(t => t.tableID == tableId) + 1);
	}

	[Fact]
	public void RoomList_SortsByGradeUsersAndBetting()
	{
		Client.SignIn();
		using (Player other = Player.SignIn("h9-other"))
		{
			// Bronze now has one user and Beginner none, which is what the users sort below relies
			// on.
			other.Send("\"clientStatus\":\"GJC0000\",\"tableId\":\"T_2001\"");	// one player in the Bronze room
			Assert.True(Client.Until(() => Before("Beginner", "Diamond")));
			// Beginner has grade 0 and Diamond grade 4, so the first click sorts ascending and the
			// second one reverses the order.
			Assert.True(Host.Click("ButtonActGrade"));
			Assert.True(Client.Until(() => Before("Beginner", "Diamond")), "grade, ascending");
			Assert.True(Host.Click("ButtonActGrade"));
			Assert.True(Client.Until(() => Before("Diamond", "Beginner")), "grade, descending");
			Assert.True(Host.Click("ButtonActUser"));
			Assert.True(Client.Until(() => Before("Beginner", "Bronze")), "users, ascending");
			Assert.True(Host.Click("ButtonActUser"));
			Assert.True(Client.Until(() => Before("Bronze", "Beginner")), "users, descending");
			// A single click sorts descending; Diamond's limits of 50,000 to 5,000,000 are above
			// Bronze's.
			Assert.True(Host.Click("ButtonActBetting"));
			Assert.True(Client.Until(() => Before("Diamond", "Bronze")), "betting, descending");
		}
	}

	[Fact]
	public void TableList_ShowsTheTablesSeats_AndATablesDetail()
	{
		Client.SignIn();
		using (Player other = Player.SignIn("h9-other"))
		{
			other.Send("\"clientStatus\":\"GJC0000\",\"tableId\":\"T_1002\"");
			// The other player sits in chair 0 of T_1002, which the list must show as the first of
			// its five seat marks filled.
			other.Send("\"clientStatus\":\"GSC0000\",\"tableId\":\"T_1002\",\"chairNumber\":0");
			EnterRoom("Beginner");
			Assert.True(Client.Until(() => Client.Shows("[F][E][E][E][E]")), "the seated player is not in the list");
			Assert.True(Client.Until(() => Host.Click(TableEntry("T_1002"))));
			Assert.True(Client.Until(() => Client.Shows(other.User.Name) && Client.Shows("10K")), "the table's detail is not on screen");
			Assert.True(Host.Click("closeButton"));
		}
		Client.BackToLobby();
	}

	[Fact]
	public void TableList_WithNoRoomSelected_AnswersNoTables()
	{
		Client.SignIn();
		Assert.Null(ServerControl.Instance.selectedRoom);	// the lobby's room list clears it as it loads
		int answers = 0;
		// The answers are counted right after the calls, so each request must invoke its callback
		// with null at once, without a round trip to the server.
		ServerControl.Instance.GetTableListData((list, pages) => { Assert.Null(list); answers++; }, null, 5);
		ServerControl.Instance.GetTableListReloadData((list, pages) => { Assert.Null(list); answers++; }, null, 5);
		ServerControl.Instance.GetNextTableListData(list => { Assert.Null(list); answers++; }, null, 2, 5);
		Assert.Equal(3, answers);
	}

	[Fact]
	public void TableList_APageTurnedWhileTheListReloads_WaitsForTheList()
	{
		Client.SignIn();
		GameServer.Room room = GameServer.State.Rooms.Find(r => r.Title == "Bronze");
		// Six more tables, T_2007 to T_2012, give Bronze twelve, which is two pages; the lock is
		// taken because the server's threads read the same rooms.
		lock (GameServer.State.Gate)
			for (int t = 7; t <= 12; t++)
				room.Tables.Add(new GameServer.Table { Id = "T_2" + t.ToString("000"), Room = room });
		// Set before Capture, so the finally block restores the console even if the test fails
		// before the capture.
		TextWriter old = Console.Out;
		try
		{
			Assert.True(Client.Until(() => Host.Click("Bronze")));
			Assert.True(Host.Click("enterRoomButton"));
			Assert.True(Client.Until(() => Client.Shows("1 / 2") && Host.Click("nextButton")), "the table list's second page is not there");
			Assert.True(Client.Until(() => Client.Shows("2 / 2")));
			StringWriter log = Client.Capture(out old);
			// The page is turned straight after the reload, while the reload is still under way;
			// the test passes when the wait message closes and no exception has been logged.
			Assert.True(Host.Click("ButtonActReload"));
			Assert.True(Host.Click("prevButton"));
			Assert.True(Client.Until(() => !GameObjectProvider.Instance.GetObject("waitMessage").activeSelf), "the list did not come");
			Assert.DoesNotContain("Exception", log.ToString());
		}
		finally
		{
			Console.SetOut(old);
			lock (GameServer.State.Gate)
				room.Tables.RemoveRange(6, 6);
		}
		Client.BackToLobby();
	}

	[Fact]
	public void LockedTable_ShowsItsUnlockInfo_AndJoiningWithTheUnlockOpensIt()
	{
		Client.SignIn();
		EnterRoom("Beginner");
		// T_1006 is the sixth table of its room, the one MakeRooms creates locked.
		Assert.True(Client.Until(() => Host.Click(TableEntry("T_1006"))));
		TableListData locked = ServerControl.Instance.currentTableListData.Find(t => t.tableID == "T_1006");
		Assert.True(locked.isLock);
		Assert.True(Client.Until(() => GameObject.Find("unlockRoom") != null), "the unlock window did not open");
		Assert.True(Host.Click("closeButton"));
		// No screen joins with the unlock (the unlock window has no class): as TableInfoControl joins, with it asked.
		ServerControl.Instance.SocketGameJoin(locked.tableID, true, data => GameControl.Instance.EventState("QUICKSTART"));
		Assert.True(Client.Until(() => GameControl.Instance.GameState == GameState.GameMain), "the unlocked table was not joined");
		Assert.True(Host.Click("backButton"));
		Assert.True(Client.Until(() => GameControl.Instance.GameState == GameState.TableList));
		// The table list reloaded after leaving must show the same table as no longer locked.
		Assert.True(Client.Until(() => ServerControl.Instance.currentTableListData.Exists(t => t.tableID == locked.tableID && !t.isLock)), "the table is still locked");
		Client.BackToLobby();
	}

	[Fact]
	public void QuickStart_JoinsTheTableTheServerPicks()
	{
		Client.SignIn();
		string picked = null;
		// No screen calls the quick start request: as the join's callers do with the table it answers.
		ServerControl.Instance.GetQuitStartToTableID(1, 0, 0, id => {
			picked = id;
			ServerControl.Instance.SocketGameJoin(id, false, data => GameControl.Instance.EventState("QUICKSTART"));
		});
		Assert.True(Client.Until(() => GameControl.Instance.GameState == GameState.GameMain));
		// The table the client ends up at must be the one the quick start answered.
		Assert.Equal(picked, ServerControl.Instance.selectedTable.tableID);
		Assert.True(Host.Click("backButton"));
		// No room was entered for a quick start, so leaving the table goes back to the lobby
		// rather than to a table list.
		Assert.True(Client.Until(() => GameControl.Instance.GameState == GameState.TitleDraw), "leaving did not go back to the lobby");
		Client.BackToLobby();
	}
}
