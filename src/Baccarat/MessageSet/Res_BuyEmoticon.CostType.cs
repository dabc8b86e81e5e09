/*
 * Currency code of an emoticon purchase; only the chip value exists.
 */
namespace Baccarat.MessageSet
{
    public partial class Res_BuyEmoticon
    {
        // 결재통화코드 (buyType)
        public enum CostType
        {
            COST_TYPE_CHIP0 = 1,
        }
    }
}
