using UnityEngine;

/// <summary>
/// 은행 업그레이드 안내 (업그레이드 뒤 최소 금액, 한도, 수수료, 비용)
/// </summary>
public class BankUpgradePop : MonoBehaviour
{
	public UILabel minValueLabel;
	public UILabel limitValueLabel;
	public UILabel chargeLabel;
	public UILabel costLabel;

	public void InitBankUpgradePopup(long minValue, long limitValue, int charge, long upgradeMoney)
	{
		minValueLabel.text = minValue.ToString("N0");
		limitValueLabel.text = "MAX " + limitValue.ToString("N0");
		chargeLabel.text = charge.ToString() + "% ";
		costLabel.text = "Gx" + upgradeMoney.ToString("N0");
	}

	public void KillPopup()
	{
		GameObjectProvider.Instance.KillObject(gameObject);
	}
}
