namespace Baccarat.MessageSet
{
	// 테이블 보너스 상자 열기 (message/confirm 의 rewardType)
	public class Res_OpenTableBox
	{
		public enum OpenType
		{
			OPEN_COST_TYPE = 2,	// 비용을 내고 열기 (1 은 일반 수령)
		}
	}
}
