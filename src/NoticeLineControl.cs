/*
 * Keeps a notice line in step with the server: while enabled it listens for pushed notice lists
 * and also requests the current list once.
 */
using UnityEngine;
using System.Collections.Generic;

public class NoticeLineControl : MonoBehaviour {

	public TextScrollAnim textScrollAnim;
	public MTextArrayToString textArrayToString;

	void OnEnable()
	{
		ServerControl.OnNoticeDataEvent.OnAction += UpdataNotice;
		ServerControl.Instance.GetNoticeString(UpdataNotice);
	}

	void OnDisable()
	{
		// Unsubscribing stops the static event from calling into a disabled object.
		ServerControl.OnNoticeDataEvent.OnAction -= UpdataNotice;
	}

	void UpdataNotice( List<string> notice )
	{
		Debug.Log("InGameNoticeLineControl ______");
		// The same list is handed to both the scroll animation and the text joiner.
		textScrollAnim.textLine	= notice;	
		textArrayToString.textLine	= notice;	

		textArrayToString.UpdateText();
	}

}
