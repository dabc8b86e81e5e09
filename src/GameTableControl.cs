/*
 * Shows the players at the selected table. Each seat's FriendEntity is filled by index from
 * ServerControl's selectedTable.userList, or hidden when the seat is empty. While enabled, it
 * redraws the seats on the socket manager's sit, stand and out events. Sitting goes through
 * ServerControl and redraws in the reply callback. Emoticons appear on the target seat's label and
 * hide after emoticonTime seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 게임 테이블: 자리별 유저(userEntity, 2 = 플레이어 자리), 앉기/일어서기, 이모티콘 표시.
/// </summary>
public class GameTableControl : MonoBehaviour
{
	public FriendEntity[] userEntity;
	public UILabel[] emoticonLabel;		// 자리별 이모티콘 표시
	public GameObject sitButton;
	public UILabel playerChipsLabel;	// 플레이어 보유 칩
	public float emoticonTime = 3f;
	/// <summary>
	/// One slot per seat index 0..4, holding that seat's pending hide so a newer emoticon can
	/// cancel it.
	/// </summary>
	Coroutine[] hideEmoticon = new Coroutine[5];	// 자리별 이모티콘 숨기기

	void OnEnable()
	{
		// Adding here and removing in OnDisable stops these static events from redrawing a hidden
		// table.
		Baccarat.Manager.GameSocketManager.OnSitSuccessEvent.OnAction += SeatUpdate;
		Baccarat.Manager.GameSocketManager.OnStandSuccessEvent.OnAction += SeatUpdate;
		Baccarat.Manager.GameSocketManager.OnOutSuccessEvent.OnAction += SeatUpdate;
	}

	void OnDisable()
	{
		Baccarat.Manager.GameSocketManager.OnSitSuccessEvent.OnAction -= SeatUpdate;
		Baccarat.Manager.GameSocketManager.OnStandSuccessEvent.OnAction -= SeatUpdate;
		Baccarat.Manager.GameSocketManager.OnOutSuccessEvent.OnAction -= SeatUpdate;
	}

	void SeatUpdate(object arg)
	{
		NotFoundPlayerUpdate();
	}

	public void InitSetting()
	{
		foreach (UILabel label in emoticonLabel)
			label.gameObject.SetActive(false);

		NotFoundPlayerUpdate();
		PlayerChipsUpdate();
	}

	// 자리별 유저 표시 (빈 자리는 숨긴다)
	public void NotFoundPlayerUpdate()
	{
		TableListData table = ServerControl.Instance.selectedTable;
		for (int i = 0; i < userEntity.Length; i++)
		{
			// userList needs at least as many entries as userEntity; a null entry, an empty ID or
			// ID "0" counts as an empty seat.
			UserInfo user = table.userList[i];
			if (user == null || string.IsNullOrEmpty(user.userID) || user.userID == "0")
				userEntity[i].gameObject.SetActive(false);
			else
				userEntity[i].SetProfile(user, false, i);
		}
	}

	public void UserGameChipsUpdate(int place)
	{
		UserInfo user = ServerControl.Instance.selectedTable.userList[place];
		if (user != null)
			userEntity[place].SetProfileUpdate(user.userChips);
	}

	public void AllUserGameChipsUpdate()
	{
		for (int i = 0; i < userEntity.Length; i++)
			UserGameChipsUpdate(i);
	}

	public void PlayerChipsUpdate()
	{
		playerChipsLabel.text = "C" + ServerControl.Instance.playerInfo.userChips.ToString("N0");
	}

	public void ShowSitButton()
	{
		// Shown only while the player has no seat, which GetPlayerPlace reports as -1.
		sitButton.SetActive(ServerControl.Instance.selectedTable.GetPlayerPlace() == -1);
	}

	public void HideSitButton()
	{
		sitButton.SetActive(false);
	}

	// 칩 애니메이션의 시작/끝 위치
	public Vector3 GetOwnerPosition(string ownerID)
	{
		int place = ServerControl.Instance.selectedTable.GetUserPlace(ownerID);
		// A user who is not seated (place below 0) falls back to the table's own position.
		return (place < 0) ? transform.position : userEntity[place].transform.position;
	}

	public void ShowEmoticon(string sendUserID, string targetUserID, string emoticonID)
	{
		int place = ServerControl.Instance.selectedTable.GetUserPlace(targetUserID);
		if (place < 0)
			return;

		EmoticonData data = ServerControl.Instance.emoticonData.Find(e => e.emoticonID == emoticonID);
		// Without matching emoticon data, the raw ID is shown instead.
		emoticonLabel[place].text = (data != null) ? data.emoticonImg : emoticonID;
		emoticonLabel[place].gameObject.SetActive(true);
		// Stopping the earlier hide keeps it from hiding the new emoticon too soon.
		if (hideEmoticon[place] != null)
			StopCoroutine(hideEmoticon[place]);
		hideEmoticon[place] = StartCoroutine(HideEmoticon(emoticonLabel[place]));
	}

	IEnumerator HideEmoticon(UILabel label)
	{
		yield return new WaitForSeconds(emoticonTime);
		label.gameObject.SetActive(false);
	}

	// 플레이어가 일어섰다 (서버 응답 후)
	public void StandupPlayer()
	{
		ServerControl.Instance.PlayerStandupTable((table) => {
			NotFoundPlayerUpdate();
			ShowSitButton();
		});
	}

	#region NGUI BUTTON
	public void ButtonActSit()
	{
		// Hidden before the request so it can't be pressed twice; it comes back only when the sit
		// fails.
		HideSitButton();
		ServerControl.Instance.PlayerSitTable((int)PlayerSeat.SELF, (success) => {
			NotFoundPlayerUpdate();
			if (!success)
				ShowSitButton();
		});
	}

	public void ButtonActStandup()
	{
		// A standup is requested only when the player actually holds a seat.
		if (ServerControl.Instance.selectedTable.GetPlayerPlace() != -1)
			ServerControl.Instance.RequestStandupTable();
	}
	#endregion
}
