using UnityEngine;

/// <summary>
/// 로비 상단: 플레이어 이름, 레벨, 칩, 골드, 새 메시지 표시
/// </summary>
public class TopMainControl : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel chipLabel;
	public UILabel goldLabel;
	public GameObject newIcon;

	void OnEnable()
	{
		UpdateData(true);
	}

	// isReload: 서버에서 프로필을 다시 받아 표시
	public void UpdateData(bool isReload)
	{
		UserInfo info = ServerControl.Instance.playerInfo;
		if (info == null)
			return;

		if (isReload)
		{
			ServerControl.Instance.GetUserInfo((data) => {
				if (data != null)
					ServerControl.Instance.playerInfo = data;
				UpdateData(false);
			}, info.userID);
			return;
		}

		nameLabel.text = info.userName;
		levelLabel.text = info.userLevel.ToString();
		chipLabel.text = "C" + info.userChips.ToString("N0");
		goldLabel.text = "G" + info.userGold.ToString("N0");
	}

	public void SetNewIcon(bool isNew)
	{
		newIcon.SetActive(isNew);
	}
}
