// 테이블 자리 번호 (userList 의 인덱스): 플레이어 자신은 가운데 자리
public enum PlayerSeat
{
	SELF = 2,
}
