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
		CardData card = new CardData(code);

		Assert.Equal(number, card.cardNumber);
		Assert.Equal(type, card.cardType);
		Assert.Equal(label, card.ToLableString());
	}
}
