using System.Globalization;

// The price of a shop item in real money.
public class DCCost
{
	float cost;

	public DCCost(float cost)
	{
		this.cost = cost;
	}

	public string GetCostString()
	{
		return "$" + cost.ToString("0.00", CultureInfo.InvariantCulture);
	}
}
