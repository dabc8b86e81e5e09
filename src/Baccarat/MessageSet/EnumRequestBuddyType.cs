namespace Baccarat.MessageSet
{
	// 친구 수정 요청 코드 (Req_ModifyBuddy.actionCode)
	public enum EnumRequestBuddyType
	{
		REQUEST_BUDDY_OFFER = 1,	// 친구 신청
	}
}
