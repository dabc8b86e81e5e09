/// <summary>
/// Bet spots; DCUtility parses server bet names with Enum.Parse, so member names must match them.
/// </summary>
public enum BettingType
{
	Player,
	Banker,
	Tie,
	PlayerPair,
	BankerPair,
	All,
}
