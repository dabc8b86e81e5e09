// 게임 진행 단계 (딜러 진행 순서)
public enum GameProgressType
{
	None,
	GameStart,
	Shuffle,
	Betting,
	BettingComplete,
	Draw1,
	Draw2,
	Flip1,
	Flip2,
	CheckPair,
	JackpotReward,
	Flip3,
	Flip4,
	Discard,
	BettingReward,
}
