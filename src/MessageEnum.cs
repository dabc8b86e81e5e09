namespace Core
{
	public static class MessageEnum
	{
		// 선물 종류 (giftType / itemType 값)
		public enum GiftType
		{
			GIFT_TYPE_CHIP0 = 1,	// 칩
			GIFT_TYPE_GOLD0 = 2,	// 골드
			GIFT_TYPE_MEMDAL = 3,	// 메달
			GIFT_TYPE_CHIP2 = 4,	// 경험치
			GIFT_TYPE_CHIP3 = 5,	// VIP 포인트
		}
	}
}
