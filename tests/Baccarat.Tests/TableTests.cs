using System;
using UnityEngine;
using Xunit;

// Jobs 4, 5 and 6: a round at a table, the table chat, emoticons.
public class TableTests
{
	static GameObject Window(string name)
	{
		return GameObjectProvider.Instance.GetObject(name);
	}

	static long MyChips
	{
		// My seat is slot 2 of the table's user list.
		get { return ServerControl.Instance.selectedTable.userList[2].userChips; }
	}

	// a table no one has played at yet: its first start shuffles a new shoe
	static string FreshTable()
	{
		// A fresh table is one that is unlocked, has no road and has nobody in any seat. With
		// none, "" makes the click below fail as "no such table".
		TableListData table = ServerControl.Instance.currentTableListData.Find(t => !t.isLock && string.IsNullOrEmpty(t.scoreboardString)
			&& Array.TrueForAll(t.userList, u => string.IsNullOrEmpty(u.userID)));
		return table == null ? "" : table.tableID;
	}

	// from the lobby into a table (a fresh one when none is named), through the table's detail window, which closes
	public static void JoinTable(string room, string table)
	{
		Client.SignIn();
		LobbyTests.EnterRoom(room);
		Assert.True(Client.Until(() => Host.Click(LobbyTests.TableEntry(table ?? FreshTable()))), "no such table");
		Assert.True(Client.Until(() => Host.Click("buttonAct_join")), "the table's detail is not on screen");
		Assert.True(Client.Until(() => GameControl.Instance.GameState == GameState.GameMain), "the table was not joined");
		// Joining closes the detail window.
		Assert.False(Window("tableInfo").activeSelf, "the table's detail stays open");
	}

	static void SitAndWaitForBetting()
	{
		Assert.True(Host.Click("sitButton"));
		// The time gauge appears when the betting time starts.
		Assert.True(Client.Until(() => Window("timeGauge").activeSelf), "the betting time did not start");
	}

	// each button as soon as it can be pressed (a bet holds the bet buttons for a moment)
	static void Press(params string[] buttons)
	{
		foreach (string button in buttons)
			Assert.True(Client.Until(() => Host.Click(button), 3f), button);
	}

	public static void Leave()
	{
		Assert.True(Host.Click("backButton"));
		Assert.True(Client.Until(() => GameControl.Instance.GameState != GameState.GameMain), "the table was not left");
		Client.BackToLobby();
	}

	[Fact]
	public void ARound_BetsCardsResultPayoutAndRoad_ThenRebetClearPairsStandUpAndLeave()
	{
		bool shuffled = false;
		// |= keeps true once a shuffle is seen. The handler is removed right after sitting, so
		// later rounds do not count.
		Action<SocketToGameData> progress = data => shuffled |= data.gameProgress == GameProgressType.Shuffle;
		JoinTable("Bronze", null);
		ServerControl.OnSockerDataUpdateEvent.OnAction += progress;
		SitAndWaitForBetting();
		ServerControl.OnSockerDataUpdateEvent.OnAction -= progress;
		Assert.True(shuffled, "the new shoe was not shuffled");
		Assert.False(Host.Click("chip7"), "a 500K chip is over the table's 100K limit");

		long start = MyChips;
		// 1K each on the banker and the tie, so 2,000 leave my chips.
		Press("chip2", "bankerBetButton", "tieButton");	// 1K on each
		Assert.True(Client.Until(() => MyChips == start - 2000), "the bets were not taken");
		var chips = Player.Shown<ChipObject>("chipDraw");	// my bets' chips on the table, with their marks
		Assert.NotEmpty(chips);
		Assert.All(chips, c => Assert.Equal(c.objectString, c.chipLabel.text));
		Assert.True(Host.Click("betButton"));	// bet complete: the cards are dealt

		Assert.True(Client.Until(() => Client.Shows("Win") || Client.Shows("Tie"), 40f), "no result");
		CardDrawControl cards = Window("cardDraw").GetComponent<CardDrawControl>();
		int player = int.Parse(cards.playerScoreLabel.text), banker = int.Parse(cards.bankerScoreLabel.text);
		ResultData result = ServerControl.Instance.resultData;
		// winType is 1 for the player, 2 for the banker and 0 for a tie, by the shown totals.
		Assert.Equal(player > banker ? 1 : banker > player ? 2 : 0, result.winType);
		// the banker pays 95%; a tie pays 8 to 1 and gives the banker bet back
		long after = start - 2000 + (result.winType == 2 ? 1950 : result.winType == 0 ? 10000 : 0);
		Assert.True(Client.Until(() => Client.Shows("C" + after.ToString("N0"))), "the payout is not in my chips");

		// the next betting time: the road has the round's mark; rebet, clear, the pairs, stand up
		Assert.True(Client.Until(() => Host.Click("betButton"), 20f), "no rebet");
		ScoreHistoryControl road = Window("scoreHistory").GetComponent<ScoreHistoryControl>();
		// The first mark's letter is from p to s for a player win, b to e for a banker win, and t
		// to w for a tie.
		Assert.Contains(road.scoreLabel.text.Substring(0, 1), result.winType == 1 ? "pqrs" : result.winType == 2 ? "bcde" : "tuvw");
		Assert.Equal("1", road.roundCountLabel.text);
		// The rebet places the same 2,000 as the last round.
		Assert.True(Client.Until(() => MyChips == after - 2000), "the rebet did not place the last bets");
		Press("clearButton");
		Assert.True(Client.Until(() => MyChips == after), "the bets were not cleared");
		Press("pPairButton", "bPairButton");
		Assert.True(Client.Until(() => MyChips == after - 2000), "the pair bets were not taken");
		Press("ButtonActStandup");
		Assert.True(Client.Until(() => Window("gameTable").GetComponent<GameTableControl>().sitButton.activeSelf), "did not stand up");
		Assert.Equal(after, ServerControl.Instance.playerInfo.userChips);	// standing up in the betting time gives the bets back
		Leave();
	}

	[Fact]
	public void ABetOverTheChipsHeld_IsRefusedWithTheServersMessage_ABetWithinIsTaken()
	{
		JoinTable("Beginner", "T_1004");
		GameServer.User me = GameServer.State.Find(long.Parse(ServerControl.Instance.playerInfo.userID));
		long held = me.Chips;
		lock (GameServer.State.Gate)
			me.Chips = 300;
		try
		{
			SitAndWaitForBetting();
			Press("chip1", "playerBetButton");	// 500
			Assert.True(Client.Until(() => Client.Shows("Not enough chips")), "no message");
			Assert.Equal(300L, MyChips);
			Press("chip0", "playerBetButton");	// 100
			Assert.True(Client.Until(() => MyChips == 200), "the player bet was not taken");
		}
		finally
		{
			lock (GameServer.State.Gate)
				me.Chips = held - 100;	// what was held, but the bet on the table
		}
		Press("ButtonActStandup");
		Assert.True(Client.Until(() => ServerControl.Instance.playerInfo.userChips == held), "standing up did not give the bet back");
		// The message window is on top of the table and is closed before leaving.
		Assert.True(Host.Click("closeButton"));	// the message's window, on top
		Assert.False(Client.Shows("Not enough chips"), "the message's window stays open");
		Leave();
	}

	[Fact]
	public void TableChat_MyLineAndAnotherPlayersLineShow()
	{
		JoinTable("Beginner", "T_1005");
		// The other player is disposed once the chat is checked, before leaving.
		using (Player other = Player.SignIn("h9-other"))
		{
			other.Send("\"clientStatus\":\"GJC0000\",\"tableId\":\"T_1005\"");
			Assert.True(Host.Click("chattingButton"));
			Assert.True(Host.Type("messageInput", "Good luck all"));
			Assert.True(Client.Until(() => Client.Shows("Good luck all")), "my line is not on screen");
			other.Send("\"clientStatus\":\"SDC0000\",\"tableId\":\"T_1005\",\"chatMessage\":\"Thanks!\"");
			Assert.True(Client.Until(() => Client.Shows("Thanks!") && Client.Shows(other.User.Name)), "the other player's line is not on screen");
		}
		Assert.True(Host.Click("closeButton"));
		Leave();
	}

	[Fact]
	public void Emoticons_ListBuyASetAndSendOneAtTheTable()
	{
		JoinTable("Beginner", "T_1005");
		Assert.True(Host.Click("sitButton"));
		Assert.True(Client.Until(() => ServerControl.Instance.selectedTable.GetPlayerPlace() == 2));
		Assert.True(Host.Click("emoticonButton"));
		Assert.True(Client.Until(() => Client.Shows("emo_E_01_01") && Client.Shows("emoset_E_03")), "the emoticon list is not on screen");
		long gold = ServerControl.Instance.playerInfo.userGold;
		Assert.True(Host.Click("set3"));	// a locked set: its unlock window
		Assert.True(Client.Until(() => Client.Shows("Gx50")));
		Assert.True(Host.Click("ButtonActBuy"));
		Assert.True(Client.Until(() => ServerControl.Instance.emoticonSetData.Exists(s => s.emoticonSetID == "E_03" && s.isPurchased)), "the set was not bought");
		// The set's 50 gold leaves the client's balance.
		Assert.Equal(gold - 50, ServerControl.Instance.playerInfo.userGold);
		Assert.Null(GameObject.Find("unlockEmoticon"));
		Assert.True(Host.Click("closeButton"));	// the buy's answer, shown after a success too
		Assert.True(Host.Click("set3"));
		Assert.True(Client.Until(() => Client.Shows("emo_E_03_01")));
		Assert.True(Host.Click("emo1"));	// a tap sends it to myself
		UILabel shown = Window("gameTable").GetComponent<GameTableControl>().emoticonLabel[2];
		Assert.True(Client.Until(() => shown.gameObject.activeSelf && shown.text == "emo_E_03_01"), "the emoticon is not shown at my seat");
		Assert.True(Host.Click("closeButton"));	// closed in the wait after sending: open again, the next one goes
		Assert.True(Client.Until(() => !shown.gameObject.activeSelf));
		Assert.True(Host.Click("emoticonButton"));
		Assert.True(Client.Until(() => Client.Shows("emo_E_01_01")));
		// The click is retried until it goes, since sending waits a moment after the window opens.
		Assert.True(Client.Until(() => Host.Click("emo1") && shown.gameObject.activeSelf && shown.text == "emo_E_01_01"), "no emoticon after the window opened again");
		Assert.True(Host.Click("closeButton"));
		Leave();
	}
}
