using UnityEngine;
using Xunit;

// Jobs 10 and 11: the chip shop, game items, the item store and a coupon; the pay rules of ItemData.
public class ShopTests
{
	[Fact]
	public void ChipShop_ListsEachTab_AndNoPurchaseIsCredited()
	{
		Client.SignIn();
		long chips = Mine.Server.Chips, gold = Mine.Server.Gold;
		GameControl.Instance.EventState("SHOP");
		Assert.True(Client.Until(() => Client.Shows("C600,000") && Client.Shows("$4.99")), "the chips tab is not listed");
		Assert.True(Host.Click("ButtonTabGolds"));
		Assert.True(Client.Until(() => Client.Shows("G60")), "the gold tab is not listed");

		Assert.True(Host.Click("ButtonBuyNow"));	// the billing stand-in answers unpaid
		Assert.True(Host.Click("side4"));	// MOL points
		Assert.True(Host.Type("pin1Input", "1234") && Host.Type("pin2Input", "5678"));
		Mine.Close("messagePop");
		Assert.True(Host.Click("ButtonActBuyTwoLine"));
		Assert.True(Client.Until(() => Client.Shows("The purchase could not be verified")), "the MOL purchase got no answer");
		Mine.Close("messagePop");
		bool? paid = null;
		ServerControl.Instance.GetIOSPurchaseItem("P_1100", "signature", "receipt", "transaction", ok => paid = ok);	// no caller in the first commit
		Assert.True(Client.Until(() => paid != null && Client.Shows("The purchase could not be verified")), "the iOS purchase got no answer");

		Assert.False(paid.Value);
		Assert.Equal(chips, Mine.Server.Chips);
		Assert.Equal(gold, Mine.Server.Gold);
		Mine.Close("messagePop");
		GameControl.Instance.EventState("LOBBY");
	}

	[Fact]
	public void GameItems_BuyAnItemForGold_ThenUseIt()
	{
		Client.SignIn();
		long gold = Mine.Server.Gold;
		GameObjectProvider.Instance.StartupObject("gameItemList", null);	// as MyProfileControl.ButtonActGameItemList
		Assert.True(Client.Until(() => Client.Shows("Old score viewer")));
		Host.Frame();	// the entities' Start hooks up their buttons
		Assert.True(Host.Click("item1"));
		Assert.True(Client.Until(() => Client.Shows("Gx5")), "the buy dialog is not open");
		Assert.True(Host.Click("ButtonActBuyItem"));
		Assert.True(Client.Until(() => ServerControl.Instance.playerInfo.userGold == gold - 5), "the item was not bought");
		Assert.Equal(gold - 5, Mine.Server.Gold);

		Assert.True(Host.Click("item1"));
		Assert.True(Client.Until(() => GameObject.Find("useItemDlg") != null), "the use dialog is not open");
		Assert.True(Host.Click("ButtonActUseItem"));
		Assert.True(Client.Until(() => Client.Shows("0:59:5")), "the item's time is not counting down");
		Assert.True(Mine.Server.ItemsInUse.ContainsKey("I_1000000"));

		Mine.Close("buyItemDlg");
		Mine.Close("useItemDlg");
		Mine.Close("messagePop");
		GameObjectProvider.Instance.QuitObject("gameItemList");
	}

	[Fact]
	public void ItemStore_BuysAnItem_AndACouponGivesChips()
	{
		Client.SignIn();
		long gold = Mine.Server.Gold, chips = Mine.Server.Chips;
		GameObjectProvider.Instance.StartupObject("itemStore");	// no screen opens it in the first commit
		Assert.True(Client.Until(() => Host.Click("GND30")), "the store is not listed");
		Assert.True(Client.Until(() => GameObject.Find("buyStoreItemDlg") != null));
		Assert.True(Host.Click("ButtonActBuyItem"));
		Assert.True(Client.Until(() => ServerControl.Instance.playerInfo.userGold == gold - 10), "the item was not bought");
		Assert.Equal(gold - 10, Mine.Server.Gold);
		GameObjectProvider.Instance.QuitObject("itemStore");

		Assert.True(Host.Click("ButtonActCoupon"));
		Assert.True(Host.Type("input", "welcome"));
		Assert.True(Client.Until(() => GameObject.Find("couponPop-success") != null), "the coupon was not taken");
		Assert.Equal(chips + 10000, Mine.Server.Chips);

		Mine.Close("couponPop-success");
		Mine.Close("messagePop");
		GameControl.Instance.EventState("LOBBY");
	}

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
		item.AddPoint(5000, 20, 300, 0);

		Assert.Equal("Bonus chips 5,000\nBonus gold 20\nBonus EXP 300", item.GetAddPointString());
	}
}

// For the tests of jobs 10-14 and 21-24: the signed-in user as the server stand-in holds it, and the windows.
static class Mine
{
	public static GameServer.User Server
	{
		get { return GameServer.State.Find(long.Parse(ServerControl.Instance.playerInfo.userID)); }
	}

	public static T Window<T>(string name)
	{
		return GameObjectProvider.Instance.GetObject(name).GetComponent<T>();
	}

	// Hides every open window of that name.
	public static void Close(string name)
	{
		GameObject window;
		while ((window = GameObject.Find(name)) != null)
			window.SetActive(false);
	}
}
