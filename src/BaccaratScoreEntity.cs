/// <summary>
/// Serializable result of one round: the winning side and whether each side drew a pair.
/// </summary>
[System.Serializable]
public class BaccaratScoreEntity
{
	public BaccaratScoreType winner;
	public bool playerPair;
	public bool bankerPair;
}
