/*
 * Exercises the lobby's bank and reward features by clicking through the client and comparing the
 * outcome with the user the server holds, read through Mine.Server. Each test signs in, notes the
 * chips, gold or bank before acting, then waits with Client.Until for the client's playerInfo or a
 * window to change and asserts the exact difference. Where a window has no control class to drive,
 * ServerControl's request methods are called directly with a callback. Dialogs are closed one by
 * one at the end so the lobby is ready for the next test.
 */
using Baccarat.MessageSet;
using UnityEngine;
using Xunit;

// Jobs 12-14 and 21-24: the bank, the lucky box, achievements, bonus chips, the level-up reward, attendance and the
// mini slot, the gift box and the table bonus box; the bank's limits.
public class RewardTests
{
	/// <summary>
	/// Opens the bank and waits until its value label is filled, which shows the bank info has
	/// arrived; each bank action below needs that info first.
	/// </summary>
	static BankPanel OpenBank()
	{
		Assert.True(Host.Click("bankButton"));
		BankPanel bank = Mine.Window<BankPanel>("bank");
		Assert.True(Client.Until(() => bank.bankValue_Label.text != ""), "the bank info did not come");
		return bank;
	}

	// The bank asks for its info again after each request: the next request needs that info's check code.
	static void InfoCame(BankPanel bank)
	{
		// The slider shows how full the bank is: the amount held divided by the first entry of the
		// current level in BankLevels, whose levels count from 1. For example 3,000 held against a
		// first entry of 1,000,000 gives 0.003.
		float full = (float)Mine.Server.Bank / (float)GameServer.State.BankLevels[Mine.Server.BankLevel - 1][0];
		Assert.True(Client.Until(() => bank.slider.value == full), "the bank info did not come again");
	}

	[Fact]
	public void Bank_DepositWithdrawAndUpgrade_AnAmountOverWhatIsHeldShowsTheError()
	{
		Client.SignIn();
		// Added under State.Gate, as the server may read the same user meanwhile.
		lock (GameServer.State.Gate)
			Mine.Server.Gold += 50;	// the upgrade's price
		long chips = Mine.Server.Chips, gold = Mine.Server.Gold, inBank = Mine.Server.Bank;
		BankPanel bank = OpenBank();
		// The starting level's limit; after the upgrade the label reads MAX 100,000,000.
		Assert.True(Client.Shows("MAX 1,000,000"));

		Host.Type("inputLabel", "5000");
		Assert.True(Host.Click("put_Button"));
		Assert.True(Client.Until(() => ServerControl.Instance.playerInfo.userChips == chips - 5000), "the deposit failed");
		InfoCame(bank);
		// Withdrawing 2,000 pays out 1,900 after a 5% charge of 100.
		Host.Type("inputLabel", "2000");
		Assert.True(Client.Shows("1,900"), "the 5% charge is not shown");
		Assert.True(Host.Click("get_Button"));
		// Chips go from chips − 5,000 to chips − 3,100, while the bank loses the whole 2,000:
		// 5,000 in, 2,000 out, 3,000 left.
		Assert.True(Client.Until(() => ServerControl.Instance.playerInfo.userChips == chips - 3100), "the withdrawal failed");
		Assert.Equal(inBank + 3000, Mine.Server.Bank);
		InfoCame(bank);

		// One chip more than the user held at the start, so the deposit must fail and the chips
		// stay at chips − 3,100.
		Host.Type("inputLabel", (chips + 1).ToString());
		Assert.True(Host.Click("put_Button"));
		Assert.True(Client.Until(() => Client.Shows("This amount can not be deposited")), "the error is not shown");
		Assert.Equal(chips - 3100, Mine.Server.Chips);
		Assert.True(Host.Click("closeButton"));	// the error

		// The upgrade costs the 50 gold added at the start; both the server and the client's
		// playerInfo must show it spent.
		Assert.True(Host.Click("upgradeButton"));
		Assert.True(Host.Click("PressBuyBtn"));
		Assert.True(Client.Until(() => Client.Shows("MAX 100,000,000")), "the bank was not upgraded");
		Assert.Equal(gold - 50, Mine.Server.Gold);
		Assert.Equal(gold - 50, ServerControl.Instance.playerInfo.userGold);
		Assert.True(Host.Click("closeButton"));
	}

	/// <summary>
	/// 500 is under the minimum and 900,000,000 is more than the bank holds; either way the chips
	/// and the bank must be left as they were.
	/// </summary>
	[Theory]
	[InlineData("put_Button", "500", "This amount can not be deposited")]	// under the bank's minimum, 1,000
	[InlineData("get_Button", "900000000", "Not enough chips in the bank")]
	public void Bank_RefusesAmountsOutOfItsLimits(string button, string amount, string error)
	{
		Client.SignIn();
		long chips = Mine.Server.Chips, inBank = Mine.Server.Bank;
		OpenBank();

		Host.Type("inputLabel", amount);
		Assert.True(Host.Click(button));

		Assert.True(Client.Until(() => Client.Shows(error)), "the error is not shown");
		Assert.Equal(chips, Mine.Server.Chips);
		Assert.Equal(inBank, Mine.Server.Bank);
		Assert.True(Host.Click("closeButton"));	// the error
		Assert.True(Host.Click("closeButton"));	// the bank
	}

	[Fact]
	public void LuckyBox_DailyInfoThenTheChosenBoxIsReceived()
	{
		Client.SignIn();
		// Chips and gold are summed because the chosen box may pay out either one.
		long chipsAndGold = Mine.Server.Chips + Mine.Server.Gold;
		Assert.True(Host.Click("luckyBoxButton"));
		Assert.True(Client.Until(() => GameObject.Find("luckyBox") != null), "the lucky box did not open");

		// The select button can be clicked only once the boxes are shuffled, so that click is
		// retried until it succeeds.
		Assert.True(Host.Click("ButtonActRetry"));
		Assert.True(Client.Until(() => Host.Click("ButtonActSelect1")), "the boxes were not shuffled");
		Assert.True(Client.Until(() => Client.Shows("Try again?")), "the chosen box was not opened");

		Assert.True(Mine.Server.Chips + Mine.Server.Gold > chipsAndGold);
		Assert.Equal(Mine.Server.Chips, ServerControl.Instance.playerInfo.userChips);
		// Opening a box must use up the user's LuckyCount.
		Assert.Equal(0, Mine.Server.LuckyCount);
		Assert.True(Host.Click("closeButton"));
	}

	[Fact]
	public void Achievements_ListThenACompletedOnesRewardIsReceived()
	{
		Client.SignIn();
		lock (GameServer.State.Gate)
			Mine.Server.BestStreak = 3;	// "Hot hand" (3 wins in a row, 10 gold) is done
		long gold = Mine.Server.Gold;
		Assert.True(Host.Click("achievementButton"));
		Assert.True(Client.Until(() => Client.Shows("Win 3 in a row")));

		// Each achievement row has its own ButtonActGetItem, so the one inside the Hot hand row,
		// found by its label, is pressed directly.
		AchieveEntity hotHand = Player.Shown<AchieveEntity>("achievement").Find(a => a.achieveNameLabel.text == "Hot hand");
		Player.Press(hotHand.transform.Find("ButtonActGetItem").gameObject);

		Assert.True(Client.Until(() => ServerControl.Instance.playerInfo.userGold == gold + 10), "the reward was not received");
		Assert.Equal(gold + 10, Mine.Server.Gold);
		Assert.True(Host.Click("closeButton"));
	}

	[Fact]
	public void BonusChips_AreCollected_ThenTheBonusTimeCountsDown()
	{
		Client.SignIn();
		long chips = Mine.Server.Chips;
		// The button can be clicked only when the bonus is ready, so the click is retried.
		Assert.True(Client.Until(() => Host.Click("getChipsButton")), "the bonus is not ready");

		// Matches the first seconds of a ten-minute countdown, from 00:09:59 down to 00:09:50.
		Assert.True(Client.Until(() => Client.Shows("00:09:5")), "the bonus time is not counting down");
		Assert.Equal("2,000", Mine.Window<BonusChipsDlg>("getBonusChips").bonusChipLabel.text);
		Assert.Equal(chips + 2000, Mine.Server.Chips);
		Assert.Equal(chips + 2000, ServerControl.Instance.playerInfo.userChips);
		// A second click must fail while the time counts down.
		Assert.False(Host.Click("getChipsButton"));
		Assert.True(Host.Click("closeButton"));
	}

	[Fact]
	public void LevelUp_TheRewardIsCollected()
	{
		Client.SignIn();
		long chips = Mine.Server.Chips;
		// The reward is 1,000 chips per level reached, so level 3 pays 3,000.
		int level = Mine.Server.Level + 1;
		ServerControl.Instance.RequestNotification("LEVELUP");	// the server test notice: the experience to the next level
		Assert.True(Client.Until(() => GameObject.Find("levelupDlg") != null), "the level-up window did not open");
		Assert.Equal(level.ToString(), Mine.Window<LevelupControl>("levelupDlg").levelLabel.text);

		Assert.True(Host.Click("ButtonActCollect"));

		Assert.True(Client.Until(() => ServerControl.Instance.playerInfo.userChips == chips + level * 1000), "the reward was not collected");
		Assert.Equal(chips + level * 1000, Mine.Server.Chips);
		// Collecting must close the level-up window.
		Assert.Null(GameObject.Find("levelupDlg"));
	}

	[Fact]
	public void Attendance_TodaysRewardOnce_AndTheMiniSlotPlays()
	{
		Client.SignIn();
		long chips = Mine.Server.Chips;
		Assert.True(Host.Click("attendanceButton"));
		Assert.True(Client.Until(() => GameObject.Find("attendance-CheckIn") != null), "the attendance window did not open");
		Res_Attendance info = null;
		ServerControl.Instance.RequestAttendanceInfo(r => info = r);	// its window has no class: asked directly, as the mini slot
		Assert.True(Client.Until(() => info != null));
		Assert.Equal("Day 1 in a row", info.message);
		Res_AttendanceReward reward = null;
		ServerControl.Instance.RequestAttendanceReward(1, r => reward = r);
		Assert.True(Client.Until(() => reward != null));
		// The day 1 reward is 1,000 chips.
		Assert.Equal(chips + 1000, Mine.Server.Chips);
		// Asking for the same day again must be refused and leave the chips unchanged.
		ServerControl.Instance.RequestAttendanceReward(1, r => reward = r);
		Assert.True(Client.Until(() => Client.Shows("Already received")), "a second reward is not refused");
		Assert.Equal(chips + 1000, Mine.Server.Chips);
		Assert.True(Host.Click("closeButton"));	// the refusal
		Assert.True(Host.Click("closeButton"));	// the attendance window

		Assert.True(Host.Click("miniSlotButton"));
		Assert.True(Client.Until(() => GameObject.Find("miniSlot") != null), "the mini slot did not open");
		Res_MiniSlotInfo slot = null;
		ServerControl.Instance.RequestMiniSlotInfo(100, r => slot = r);
		Assert.True(Client.Until(() => slot != null));
		// Measured from the start plus the 1,000 attendance chips, the slot's bet of 100 gives a
		// net of −100 when lost, or 100 or 900 when won.
		Assert.Contains(Mine.Server.Chips - chips - 1000, new long[] { -100, 100, 900 });
		Assert.True(Host.Click("closeButton"));
	}

	[Fact]
	public void GiftBox_ShowsTheRoomsGifts_AndATableBonusBoxOpensForItsPrice()
	{
		Client.SignIn();
		// Retried until some room's gift label can be clicked.
		Assert.True(Client.Until(() => Host.Click("giftLabel")), "no room shows a gift box");
		Assert.True(Client.Until(() => Client.Shows("x15K")), "the gift box is not listed");
		Assert.True(Host.Click("closeButton"));

		long chips = Mine.Server.Chips;
		ServerControl.Instance.RequestNotification("TABLE_EVENT");	// the server test notice: a table bonus box
		Assert.True(Client.Until(() => GameObject.Find("tableBonusGet") != null), "the table bonus box did not come");
		TableBonusGetControl box = Mine.Window<TableBonusGetControl>("tableBonusGet");
		Assert.True(Host.Click("ButtonActOpenMSG"));
		Assert.True(Client.Until(() => box.itemOpenIconNameLabel.text != ""), "the box did not open");

		// The label starts with the chips won, so chips fall by the 1,000 price and rise by that
		// amount: a label starting 2500 leaves them 1,500 above the start.
		long won = long.Parse(box.itemOpenIconNameLabel.text.Split(' ')[0]);
		Assert.Equal(chips - 1000 + won, Mine.Server.Chips);
		Assert.True(Host.Click("ButtonActGetIt"));
	}
}
