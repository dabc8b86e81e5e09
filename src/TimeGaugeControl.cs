/*
 * Runs a 15-second betting countdown. Startup sets the deadline, Update shrinks the gauge each
 * frame and switches to the warning colour and frame for the last 3 seconds, and on expiry it
 * fires OnBettingTimeEnd and closes.
 */
using UnityEngine;

public class TimeGaugeControl : DCAnimateClose 
{
	public Color	normalColor;
	public Color	warnColor;
	public UISprite timeGaugeSprite;
	public DCAction	OnBettingTimeEnd;
	public GameObject warnFrameObj;
	
	private float	timeOver;
	private float	timeWarn;
	private bool 	isActive;
	private bool 	isWarnTime;

	void Update ()
	{
		if(!isActive)return;
		if(Time.time > timeOver){
			isActive = false;
			OnBettingTimeEnd.DoAction();
			Quit();
		}
		if(Time.time > timeWarn && !isWarnTime){
			isWarnTime = true;
			warnFrameObj.SetActive(true);
			timeGaugeSprite.color = warnColor;
		}
		// Fill is the remaining time over the full 15 seconds, so with 6 seconds left it is 0.4.
		timeGaugeSprite.fillAmount = (timeOver - Time.time) / 15.0f;
	}
	
	public override void DoAwake ()
	{
		isActive = false;
	}

	public override void Startup ()
	{
		base.Startup();
		timeOver = Time.time + 15.0f;
		timeWarn = timeOver - 3.0f;
		timeGaugeSprite.color = normalColor;
		warnFrameObj.SetActive(false);
		isActive = true;
		isWarnTime = false;
	}

	public override void Quit ()
	{
		// Clearing isActive first stops Update from firing the end action again after the gauge is
		// closed.
		isActive = false;
		base.Quit();
	}
}
