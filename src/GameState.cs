// 화면 상태 (GameControl)
public enum GameState
{
	Login,		// 로그인 화면
	TitleDraw,	// 로비 (방 목록)
	TableList,	// 테이블 목록
	GameMain,	// 게임 테이블
	Shop,
	Invite,
	FriendList,
}
