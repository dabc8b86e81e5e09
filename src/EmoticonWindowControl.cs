/*
 * Runs the emoticon window. Each time it is shown, it fetches the emoticon list behind a wait
 * message, refreshes the set page and opens the first purchased set. Sending starts a coroutine
 * that holds isDelayCount true for delayTime seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 이모티콘 창: 세트 선택, 세트의 이모티콘 목록, 보낸 뒤 대기 시간
/// </summary>
public class EmoticonWindowControl : MonoBehaviour
{
	public EmoticonPageControl emoticonPage;
	public EmoticonSetPageControl emoticonSetPage;
	public float delayTime = 3f;

	public bool isDelayCount { get; private set; }

	void OnEnable()
	{
		Refresh();
	}

	void OnDisable()
	{
		isDelayCount = false;	// 닫히면 대기 코루틴이 멈춘다
	}

	public void Refresh()
	{
		GameObjectProvider.Instance.StartupObject("waitMessage");
		ServerControl.Instance.GetEmoticonList((success) => {
			// The wait message closes before the success check, so it also closes on failure.
			GameObjectProvider.Instance.QuitObject("waitMessage");
			if (!success)
				return;

			emoticonSetPage.UpdateEntity();
			// Find gives the first purchased set or null; with none, the emoticon page keeps its
			// old contents.
			EmoticonSetData set = ServerControl.Instance.emoticonSetData.Find(s => s.isPurchased);
			if (set != null)
				ChangeEmoticonSet(set);
		});
	}

	public void ChangeEmoticonSet(EmoticonSetData data)
	{
		emoticonPage.UpdateEntity(data);
	}

	public void StartDelayEmoticon()
	{
		StartCoroutine(DelayEmoticon());
	}

	IEnumerator DelayEmoticon()
	{
		isDelayCount = true;
		emoticonPage.EnterCoolTime(delayTime);
		yield return new WaitForSeconds(delayTime);
		isDelayCount = false;
	}
}
