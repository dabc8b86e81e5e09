// Stand-in for NGUI's tweens (NGUI UI toolkit), plain: an enabled tween sets its "to" value once its duration has passed.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float mTime;

	public void ResetToBeginning()
	{
		mTime = 0f;
		Apply(false);
	}

	void Update()
	{
		mTime += Time.deltaTime;
		if (mTime < duration) return;
		Apply(true);
		enabled = false;
	}

	protected abstract void Apply(bool finished);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Apply(bool finished)
	{
		transform.localPosition = finished ? to : from;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Apply(bool finished)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = finished ? to : from;
	}
}
