using System;
using UnityEngine;

// A count-down clock (seconds) shown as hh:mm:ss; onAnimEnd is told when it reaches its end.
public class DCDigitalTimerAnim : MonoBehaviour
{
	public UILabel timerLabel;
	public DCAction onAnimEnd;

	float current;
	float end;
	bool running;

	public void AnimStart(float from, float to)
	{
		current = from;
		end = to;
		running = true;
		Show();
	}

	void Update()
	{
		if (!running)
			return;
		current = Mathf.Max(end, current - Time.deltaTime);
		Show();
		if (current <= end)
		{
			running = false;
			onAnimEnd.DoAction();
		}
	}

	void Show()
	{
		TimeSpan time = TimeSpan.FromSeconds(Mathf.CeilToInt(current));
		timerLabel.text = string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
	}
}
