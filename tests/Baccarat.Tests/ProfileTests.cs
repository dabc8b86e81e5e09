using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

// Jobs 15, 16 and 20: the leaderboard, the jackpot list and the jackpot event at a table, profiles. The lobby's buttons
// open the leaderboard and the jackpot list; a user is picked by the name shown.
public class ProfileTests
{
	static LeaderboardEntity Ranked(string name)
	{
		// Null when that name is not on the page shown.
		return Player.Shown<LeaderboardEntity>("leaderboard").FirstOrDefault(e => e.userName.text == name);
	}

	[Fact]
	public void Leaderboard_PeriodsAndPages_StopAtTheLastPage()
	{
		Client.SignIn();
		// Eleven more users make the board run to several pages.
		for (int i = 1; i <= 11; i++)
			Player.SignIn("h10-rank" + i);
		int pages;
		// Five users a page, rounded up: 23 users give (23 + 4) / 5 = 5 pages.
		lock (State.Gate)
			pages = (State.Users.Count + 4) / 5;
		LeaderboardListControl board = GameObjectProvider.Instance.GetObject("leaderboard").GetComponent<LeaderboardListControl>();
		Player.Click("leaderboardButton");
		Assert.True(Client.Until(() => board.pageNum_Label.text == "1 / " + pages && Client.Shows("1st")), "the first page is not shown");
		for (int page = 2; page <= pages; page++)
		{
			// The next button shows once the page has loaded, so every page turn waits for it.
			Assert.True(Client.Until(() => board.nextButton.activeSelf), "no next page after " + (page - 1));
			Player.Click("nextButton");
			// Checked with no wait: the page label changes as the button is clicked.
			Assert.Equal(page + " / " + pages, board.pageNum_Label.text);
		}
		// After the last page the loading wheel goes away and no next page is offered.
		Assert.True(Client.Until(() => !board.nextPageLoadingWheel.activeSelf));
		Assert.False(board.nextButton.activeSelf);
		Assert.True(board.prevButton.activeSelf);

		Player.Click("buttonAct_week");
		// startRankType 1 is the week's board. It opens again at page 1.
		Assert.True(Client.Until(() => board.startRankType == 1 && board.pageNum_Label.text == "1 / " + pages), "the week's board is not shown");
		Assert.True(Client.Shows("1st"));
		Player.Click("closeButton");
	}

	[Fact]
	public void Profiles_MineAndAnothersFromTheLeaderboard_AndMyGameInfo()
	{
		Client.SignIn();
		User me = Player.Me;
		Player.SignIn("h10-jo");
		// the board ranks by chips, which other tests spend: the most chips put me on its first page
		Player.Richest(me);
		Player.Click("leaderboardButton");
		Assert.True(Client.Until(() => Ranked(me.Name) != null), "I am not on the first page");
		Player.Click(me.Name);
		MyProfileControl mine = GameObjectProvider.Instance.GetObject("myProfile").GetComponent<MyProfileControl>();
		Assert.True(Client.Until(() => mine.chipLabel.text == "C" + me.Chips.ToString("N0")), "my chips are not shown");
		Assert.True(Client.Shows("Lv. " + me.Level + "      " + me.Name));
		Player.Click("closeButton");

		// The first other user on the page. Their Exp is set below and then set to 0.
		string name = Player.Shown<LeaderboardEntity>("leaderboard").First(e => e.userName.text != me.Name).userName.text;
		User them = State.Users.Values.First(u => u.Name == name);
		lock (State.Gate)
			them.Exp = 3000000000L;	// past the 32-bit range, as the experience fields allow
		Player.Click(name);
		Assert.True(Client.Until(() => Client.Shows("Lv. 1      " + name)), "their profile is not shown");
		lock (State.Gate)
			them.Exp = 0;
		Player.Click("closeButton");	// their profile
		Player.Click("closeButton");	// the leaderboard

		// the lobby's message count comes from the user game info
		Player.SignIn("h10-kim").Ask("message/send", "\"targetUser\":" + me.Id + ",\"messageDesc\":\"h10 count me\"");
		// the lobby shows again: to the friend list and back
		Player.Click("friendListButton");
		Assert.True(Client.Until(() => GameControl.Instance.GameState == GameState.FriendList), "the friend list is not shown");
		Client.BackToLobby();
		SubMenuControl menu = GameObjectProvider.Instance.GetObject("subMenu").GetComponent<SubMenuControl>();
		// The count is of unread messages only.
		Assert.True(Client.Until(() => menu.messageCountLabel.text == me.Messages.Count(m => !m.Read).ToString()), "the message count is not shown");
	}

	[Fact]
	public void Profile_OfAnUnknownUser_ShowsTheServersError()
	{
		Client.SignIn();
		// a user on the leaderboard's first page (the most chips) who is gone from the server when clicked
		User gone = Player.SignIn("h10-gone").User;
		Player.Richest(gone);
		Player.Click("leaderboardButton");
		Assert.True(Client.Until(() => Ranked(gone.Name) != null), "the user is not on the first page");
		// The user is removed only after being seen on the board, so the click asks for a user the
		// server no longer has.
		lock (State.Gate)
			State.Users.Remove(gone.Id);
		Player.Click(gone.Name);
		Assert.True(Client.Until(() => Client.Shows("No such user")), "the error is not shown");
		// The user is put back, so later tests and the board still find that user.
		lock (State.Gate)
			State.Users[gone.Id] = gone;
		Player.Click("closeButton");	// the error
		Player.Click("closeButton");	// the empty profile
		Player.Click("closeButton");	// the leaderboard
	}

	[Fact]
	public void Jackpot_TwoPairsInARound_ShowTheEventAtTheTableAndInTheList()
	{
		Client.SignIn();
		Player gus = Player.SignIn("h10-gus");
		Table table = State.FindTable("T_1005");
		// gus joins and sits at chair 1 before the client joins, so the client sees him seated at
		// the table.
		gus.Send("\"clientStatus\":\"GJC0000\",\"tableId\":\"T_1005\"");
		gus.Send("\"clientStatus\":\"GSC0000\",\"chairNumber\":1");
		TableTests.JoinTable("Beginner", table.Id);
		gus.Send("\"clientStatus\":\"GTC0000\"");
		// The table's state is read under State.Gate, as the server changes it on its own threads.
		Assert.True(Client.Until(() => { lock (State.Gate) return table.State == "BET_START"; }));
		// the next hand from the shoe: player 5s 5d, banker Kh Kc
		lock (State.Gate)
			table.Shoe.AddRange(new[] { "Kc", "5d", "Kh", "5s" });
		gus.Send("\"clientStatus\":\"GBC0000\",\"betType\":\"Player\",\"betChip\":100");
		Assert.True(Client.Until(() => GameObject.Find("jackpotEventInGame") != null, 40f), "the jackpot event is not shown");
		// The first jackpot win's chips: the amount the event at the table shows.
		long won = (long)State.JackpotWins[0]["giftChip"];
		Assert.True(Client.Shows("S-5D-5H-KC-K"));
		Assert.True(Client.Shows(won.ToString("N0")));
		Player.Click("closeButton");
		TableTests.Leave();
		// Only gus's socket closes. His Id and server user are still read below.
		gus.Dispose();

		JackpotEventControl list = GameObjectProvider.Instance.GetObject("jackpotEvent").GetComponent<JackpotEventControl>();
		Player.Click("jackpotEventButton");
		Assert.True(Client.Until(() => list.jackpotList != null && list.jackpotList.Count > 0), "the jackpot list is empty");
		Assert.Equal(gus.Id.ToString(), list.jackpotList[0].userID);
		Assert.True(Client.Shows(gus.User.Name));
		Assert.True(Client.Shows("S-5D-5H-KC-K"));
		// his row, picked by his name: his profile
		Player.Click(gus.User.Name);
		Assert.True(Client.Until(() => Client.Shows("Lv. 1      " + gus.User.Name)), "his profile is not shown");
		Player.Click("closeButton");
		// my buddies' jackpots: gus is not a buddy
		Player.Click("ButtonActTapBuddyPlayer");
		Assert.True(Client.Until(() => list.listType == 1 && list.jackpotList != null));
		Assert.DoesNotContain(list.jackpotList, r => r.userID == gus.Id.ToString());
		// The no-data sign shows exactly when the buddies' list is empty.
		Assert.Equal(list.jackpotList.Count == 0, list.noDataObj.activeSelf);
		Player.Click("closeButton");
	}
}
