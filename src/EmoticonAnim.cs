/*
 * Plays a timed emoticon animation. Each frame it divides elapsed time by duration, runs that
 * fraction through three curves to pick a sprite frame, a uniform scale and a Z rotation, and
 * destroys its object once duration has passed.
 */
using UnityEngine;

public class EmoticonAnim : MonoBehaviour {

	public UISprite sprite;
	
	public string[] animTexture;
	
	public AnimationCurve animSpeed;
	public AnimationCurve animScale;
	
	public AnimationCurve animRot;
	
	public GameObject animAnchor;
	
	public float duration;
	
	private float startTime = -1;
	
	void OnEnable()
	{
		startTime = Time.time;
	}
	
	void Update()
	{
		if (startTime < 0) { return; }
		
		float passTime = Time.time - startTime;
		
		if (passTime > duration ) 
		{
			Destroy(gameObject);
		}
		
		// Example: with 4 textures and a speed-curve value of 0.6, Lerp gives 2.4 and frame 2 is
		// shown. A value of 1 gives 4, which is clamped to 3.
		int t = Mathf.FloorToInt(Mathf.Lerp(0,animTexture.Length,animSpeed.Evaluate(passTime/duration)));
		if (t >= animTexture.Length) { t = animTexture.Length-1; }
		
		sprite.spriteName = animTexture[t];
		sprite.MakePixelPerfect();
		
		animAnchor.transform.localScale = new Vector3( animScale.Evaluate(passTime/duration), animScale.Evaluate(passTime/duration), animScale.Evaluate(passTime/duration));
		animAnchor.transform.localEulerAngles = new Vector3(0,0,animRot.Evaluate(passTime/duration));
	}
	
	
}
