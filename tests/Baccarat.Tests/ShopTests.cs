/*
 * Checks the shop screens and ItemData's pay rules. The client tests click through the chip shop,
 * game items, item store and coupon, comparing the server's user, read through Mine.Server, with
 * the client's playerInfo; the ItemData tests build items directly and need no sign-in. Mine gives
 * the notes and reward tests the same two lookups.
 */
using UnityEngine;
using Xunit;

// Jobs 10 and 11: the chip shop, game items, the item store and a coupon; the pay rules of ItemData.
public class ShopTests
{
	/// <summary>
	/// No purchase may change chips or gold: both the MOL and the iOS payment must answer that the
	/// purchase could not be verified.
	/// </summary>
	[Fact]
	public void ChipShop_ListsEachTab_AndNoPurchaseIsCredited()
	{
		Client.SignIn();
		long chips = Mine.Server.Chips, gold = Mine.Server.Gold;
		Assert.True(Host.Click("shopButton"));
		Assert.True(Client.Until(() => Client.Shows("C600,000") && Client.Shows("$4.99")), "the chips tab is not listed");
		Assert.True(Host.Click("ButtonTabGolds"));
		Assert.True(Client.Until(() => Client.Shows("G60")), "the gold tab is not listed");

		Assert.True(Host.Click("ButtonBuyNow"));	// the billing stand-in answers unpaid
		Assert.True(Host.Click("side4"));	// MOL points
		Assert.True(Host.Type("pin1Input", "1234") && Host.Type("pin2Input", "5678"));
		Assert.True(Host.Click("ButtonActBuyTwoLine"));
		Assert.True(Client.Until(() => Client.Shows("The purchase could not be verified")), "the MOL purchase got no answer");
		Assert.True(Host.Click("closeButton"));
		bool? paid = null;
		ServerControl.Instance.GetIOSPurchaseItem("P_1100", "signature", "receipt", "transaction", ok => paid = ok);	// no caller in the first commit
		Assert.True(Client.Until(() => paid != null && Client.Shows("The purchase could not be verified")), "the iOS purchase got no answer");

		// The iOS callback must get false.
		Assert.False(paid.Value);
		Assert.Equal(chips, Mine.Server.Chips);
		Assert.Equal(gold, Mine.Server.Gold);
		Assert.True(Host.Click("closeButton"));
		Client.BackToLobby();
	}

	[Fact]
	public void GameItems_BuyAnItemForGold_ThenUseIt()
	{
		Client.SignIn();
		long gold = Mine.Server.Gold;
		Assert.True(Host.Click("myProfileButton"));
		Assert.True(Client.Until(() => Host.Click("ButtonActGameItemList")), "my profile did not open");
		Assert.True(Client.Until(() => Client.Shows("Old score viewer")));
		Host.Frame();	// the entities' Start hooks up their buttons
		Assert.True(Host.Click("Old score viewer"));
		// The buy dialog shows the price, 5 gold, as Gx5.
		Assert.True(Client.Until(() => Client.Shows("Gx5")), "the buy dialog is not open");
		Assert.True(Host.Click("ButtonActBuyItem"));
		Assert.True(Client.Until(() => ServerControl.Instance.playerInfo.userGold == gold - 5), "the item was not bought");
		Assert.Equal(gold - 5, Mine.Server.Gold);

		// With the item owned, the same click must now open its use dialog.
		Assert.True(Host.Click("Old score viewer"));
		Assert.True(Client.Until(() => GameObject.Find("useItemDlg") != null), "the use dialog is not open");
		Assert.True(Host.Click("ButtonActUseItem"));
		// Matches the first seconds of the item's one-hour time, from 0:59:59 down to 0:59:50.
		Assert.True(Client.Until(() => Client.Shows("0:59:5")), "the item's time is not counting down");
		Assert.True(Mine.Server.ItemsInUse.ContainsKey("I_1000000"));

		Assert.True(Host.Click("closeButton"));	// the use's answer
		Assert.True(Host.Click("closeButton"));	// the item list
		Assert.True(Host.Click("closeButton"));	// my profile
	}

	[Fact]
	public void ItemStore_BuysAnItem_AndACouponGivesChips()
	{
		Client.SignIn();
		long gold = Mine.Server.Gold, chips = Mine.Server.Chips;
		Assert.True(Host.Click("itemStoreButton"));
		// The item's button appears only once the store list arrives, so the click is retried.
		Assert.True(Client.Until(() => Host.Click("Pair stop")), "the store is not listed");
		Assert.True(Client.Until(() => GameObject.Find("buyStoreItemDlg") != null));
		Assert.True(Host.Click("ButtonActBuyItem"));
		// The store item costs 10 gold.
		Assert.True(Client.Until(() => ServerControl.Instance.playerInfo.userGold == gold - 10), "the item was not bought");
		Assert.Equal(gold - 10, Mine.Server.Gold);
		Assert.True(Host.Click("closeButton"));	// the purchase's message
		Assert.True(Host.Click("closeButton"));	// the store

		Assert.True(Host.Click("ButtonActCoupon"));
		// Only the code is typed before the success window is awaited; welcome gives 10,000 chips.
		Assert.True(Host.Type("input", "welcome"));
		Assert.True(Client.Until(() => GameObject.Find("couponPop-success") != null), "the coupon was not taken");
		Assert.Equal(chips + 10000, Mine.Server.Chips);

		GameObject success = GameObject.Find("couponPop-success");
		Assert.True(Host.Click("closeButton"));
		// Closing must deactivate the success window found earlier, and then the menu's coupon
		// button must be listed again.
		Assert.False(success.activeInHierarchy, "the coupon's window is still open");
		Assert.True(Client.Until(() => Host.Buttons().Contains("ButtonActCoupon")), "the menu is not back");
	}

	/// <summary>
	/// With a pay of 999 and a 15% rate: 999 × 15 / 100 = 149.85, floored to 149, so the result is
	/// 999 + 149 = 1,148. A rate of −1 gives no bonus and the result equals the pay.
	/// </summary>
	[Theory]
	[InlineData(999, 15, 149, 1148)]	// the bonus is floored
	[InlineData(999, -1, 0, 999)]		// no bonus
	public void ItemData_PaysItsBonusRate(int pay, int bonusRate, int present, int result)
	{
		ItemData item = new ItemData { payMagntude = pay, bonusRate = bonusRate };

		Assert.Equal(present, item.GetPresentPay());
		Assert.Equal(result, item.GetResultPay());
	}

	[Fact]
	public void ItemData_ListsItsAddedPointsOnePerLine()
	{
		ItemData item = new ItemData();
		// Chips, gold and experience each add a line with thousands separators, joined by
		// newlines; the fourth value, 0, adds no line.
		item.AddPoint(5000, 20, 300, 0);

		Assert.Equal("Bonus chips 5,000\nBonus gold 20\nBonus EXP 300", item.GetAddPointString());
	}
}

// For the tests of jobs 10-14, 17, 18 and 21-24: the signed-in user as the server stand-in holds it, and the
// windows.
static class Mine
{
	/// <summary>
	/// The client's playerInfo userID is parsed to a number to find the user, so this can be read
	/// only after sign-in.
	/// </summary>
	public static GameServer.User Server
	{
		get { return GameServer.State.Find(long.Parse(ServerControl.Instance.playerInfo.userID)); }
	}

	/// <summary>
	/// Finds the window object by name and returns its component of type T.
	/// </summary>
	public static T Window<T>(string name)
	{
		return GameObjectProvider.Instance.GetObject(name).GetComponent<T>();
	}
}
