using UnityEngine;
using System.Collections;

/// <summary>
/// 누르면 잠시 동안 눌리지 않는 버튼 (연속 베팅 방지)
/// </summary>
public class TapToDelayButton : DCTapToAction
{
	public float delayTime = 0.5f;

	// shown again: pressable (hiding it stops a delay that was running)
	public override void DoEnable()
	{
		btn.isEnabled = true;
	}

	public override void buttonAct()
	{
		StopAllCoroutines();
		StartCoroutine(DelayEnable());
	}

	IEnumerator DelayEnable()
	{
		btn.isEnabled = false;
		yield return new WaitForSeconds(delayTime);
		btn.isEnabled = true;
	}
}
