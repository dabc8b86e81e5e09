/*
 * Displays one chip's amount label and position color, and plays its label animation according to
 * animType. initEntity stores the chip text in objectString and then does one of three things: it
 * shows the text at once, plays the curve animation, or, for StackUp, waits 0.3 seconds in a
 * coroutine before showing the text and animating.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChipObject : MonoBehaviour {
	public UILabel chipLabel;
	
	public	ChipAnimType	animType;
	public DCLineSpaceingAnim chipAnim;
	public UISprite positionColorSprite;
	
	[HideInInspector]
	public		string 		objectString = string.Empty;
	
	/// <summary>
	/// Each time the object is enabled with AppearCurve, the animation plays again.
	/// </summary>
	private void OnEnable () {
		if ( animType == ChipAnimType.AppearCurve ) {
			chipAnim.AnimPlay();
		}
	}
	
	public void initEntity( string chipString, int positionColor, ChipAnimType chipAnimType = ChipAnimType.Keep ) {
		chipLabel.text		 						= objectString;
		objectString 						= chipString;
		
		// Keep leaves the previously set animType in place, so callers can omit the argument to
		// reuse it.
		if ( chipAnimType != ChipAnimType.Keep ) {
			this.animType = chipAnimType;
		}
		
		positionColorSprite.color	= ServerControl.Instance.GetPositionColor( positionColor );
			
		if ( animType == ChipAnimType.AppearCurve ) {
			chipLabel.text = objectString;
			chipAnim.AnimPlay();
		} else if ( animType == ChipAnimType.StackUp ) {
			// Stopping earlier coroutines keeps a repeated StackUp call from playing the delayed
			// animation twice.
			StopAllCoroutines();
			StartCoroutine( ProcessStackUpAnim() );
		} else {
			chipLabel.text = objectString;
		}
	}
	
	IEnumerator ProcessStackUpAnim () {
		yield return new WaitForSeconds(.3f);
		
		chipLabel.text = objectString;
		chipAnim.AnimPlay();
	}
	
	public void AddChipEffect( string effectName ) {
		GameObjectProvider.Instance.InstancePrefabNGUI( effectName, null, null, gameObject );
	}
}
