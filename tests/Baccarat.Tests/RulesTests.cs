using Xunit;

// The rules that a round at a table rests on.
public class RulesTests
{
	[Theory]
	[InlineData("Ah", 1, CardType.Heart, "H-A")]
	[InlineData("Tc", 10, CardType.Club, "C-10")]
	[InlineData("Ks", 13, CardType.Spade, "S-K")]
	[InlineData("7d", 7, CardType.Diamond, "D-7")]
	public void CardData_ParsesTheServersCardCode(string code, int number, CardType type, string label)
	{
		// The code is a rank then a suit letter, and T is the ten. The label puts the suit first,
		// then the rank as A, 2 to 10, J, Q or K.
		CardData card = new CardData(code);

		Assert.Equal(number, card.cardNumber);
		Assert.Equal(type, card.cardType);
		Assert.Equal(label, card.ToLableString());
	}

	// the cards, as the server deals them into ServerControl.cardData: player 0, 2, 4; banker 1, 3, 5
	[Theory]
	[InlineData("Kh,Qd,5c,9s,,", 5, 9)]			// a ten or a face card counts nothing
	[InlineData("7h,8d,8c,9s,,", 5, 7)]			// only the last digit counts
	[InlineData("2h,3d,3c,Ts,4h,Ad", 9, 4)]		// the third cards
	public void CardDraw_TotalsEachHandAsItsCardsAreTurned(string cards, int player, int banker)
	{
		// The card draw is looked up in the running client, so the client signs in before any card
		// is set.
		Client.SignIn();
		// Split keeps the empty fields, so there are always six codes; the last two are empty when
		// no third card is dealt.
		string[] codes = cards.Split(',');
		// All six slots are written, so no card from an earlier test stays. For example,
		// 7h,8d,8c,9s gives the player 7 and 8, which is 15 and shows 5, and the banker 8 and 9,
		// which is 17 and shows 7.
		for (int i = 0; i < 6; i++)
			ServerControl.Instance.cardData[i] = new CardData(codes[i]);
		CardDrawControl draw = GameObjectProvider.Instance.GetObject("cardDraw").GetComponent<CardDrawControl>();

		draw.EntryGame(9);	// all the cards turned, as when one enters a table at the round's end

		Assert.Equal(player.ToString(), draw.playerScoreLabel.text);
		Assert.Equal(banker.ToString(), draw.bankerScoreLabel.text);
	}

	// the road of a shoe: 1 player, -1 banker, 0 tie; N no pair, P player pair, B banker pair, D or J both; then the total
	const string Shoe = "1N8,1P9,-1N7,0N,-1B6,-1D5,1J7";

	/// <summary>
	/// Each road is given row by row, one line a row across the columns, with _ for an empty cell.
	/// </summary>
	[Theory]
	[InlineData(30, 6, 1, "pbs\nrt\n_c\n_e\n__\n__")]	// a column a winner; pairs in the mark; a tie in its column
	[InlineData(2, 6, 1, "bs\nt\nc\ne\n_\n_")]			// the newest columns only
	[InlineData(7, 5, 0, "PBP\nPB\n_B\n__\n__")]			// the table list's plain road: no ties, no pairs
	public void Scoreboard_MarksTheRoad(int columns, int rows, int type, string road)
	{
		Client.SignIn();

		Assert.Equal(road, ServerControl.Instance.GetScoreboard(Shoe, columns, rows, type));
	}

	[Fact]
	public void Scoreboard_CountsWinsTiesAndPairs()
	{
		TableListData table = new TableListData { scoreboardString = Shoe };

		// Worked from Shoe: the player wins 1N8, 1P9 and 1J7, which is 3; the banker wins three -1
		// rounds; there is one tie. The player pairs are P, D and J, which is 3, and the banker
		// pairs are B, D and J, which is 3.
		Assert.Equal(new[] { 3, 3, 1, 3, 3 }, new[] { table.getPlayerWinCount(), table.getBankerWinCount(), table.getTieCount(), table.getPlayerPairCount(), table.getBankPairCount() });
	}

	// the player, banker and tie bets share the table's limit; each pair has its own
	[Theory]
	[InlineData(BettingType.Tie, 2000)]			// 9,000 already on the player, the limit 10,000
	[InlineData(BettingType.PlayerPair, 600)]	// 500 already on the player pair, its limit 1,000
	[InlineData(BettingType.BankerPair, 1500)]
	public void Betting_OverTheLimit_IsNotSentAndShowsTheMaximum(BettingType type, long amount)
	{
		Client.SignIn();
		ServerControl server = ServerControl.Instance;
		server.InitSelectTable();
		server.selectedTable.maxBetting = 10000;
		server.selectedTable.maxPairBetting = 1000;
		// Slot 2 of userList and of bettingChips is my seat, the one the bets are checked against.
		server.selectedTable.userList[2] = new UserInfo { chairNumber = 3 };
		server.socketToGameData.bettingChips[2].playerChips = 9000;
		server.socketToGameData.bettingChips[2].playerPairChips = 500;
		server.SetGameState(GameProgressType.Betting);
		BettingPlaceControl place = GameObjectProvider.Instance.GetObject("bettingPlace").GetComponent<BettingPlaceControl>();
		place.InitSetting();

		// Tie: 9,000 + 2,000 = 11,000 is over 10,000. Player pair: 500 + 600 = 1,100 is over
		// 1,000. Banker pair: 1,500 alone is over 1,000.
		place.RequestBetting(amount, type, 0);

		Assert.True(place.maxBettingLabel.activeSelf);
		// The label is hidden and the table reset so neither carries into the next test.
		place.maxBettingLabel.SetActive(false);
		server.InitSelectTable();
	}
}
