// Stand-in for the in-app billing plug-in, plain: every purchase answers unpaid unless a test calls PurchaseHandler.SetPaidForTest(true).
using System;

public static class BillingManager
{
	public static bool isInited = true;
}

public class PurchaseHandler
{
	// Result codes as ShopControl reads them: 0 paid and consumed, -1 not paid, -2 paid but not consumed.
	public const int Paid = 0;
	public const int Unpaid = -1;

	static bool paid;

	readonly string itemId;
	readonly Action<int> callback;

	PurchaseHandler(string itemId, Action<int> callback)
	{
		this.itemId = itemId;
		this.callback = callback;
	}

	// For tests only: nothing in src or example calls it.
	public static void SetPaidForTest(bool value)
	{
		paid = value;
	}

	public static PurchaseHandler NewPurchaseHandler(string itemId, Action<int> callback)
	{
		return new PurchaseHandler(itemId, callback);
	}

	public void PurchaseItem()
	{
		Answer();
	}

	public void ConsumeItem()
	{
		Answer();
	}

	void Answer()
	{
		Console.WriteLine("Billing " + itemId + ": " + (paid ? "paid" : "unpaid"));
		if (callback != null)
			callback(paid ? Paid : Unpaid);
	}
}
