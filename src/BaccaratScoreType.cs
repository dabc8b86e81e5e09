/// <summary>
/// Round outcomes; PlayerWin is the zero default value.
/// </summary>
public enum BaccaratScoreType
{
	PlayerWin,
	BankerWin,
	Tie,
}
