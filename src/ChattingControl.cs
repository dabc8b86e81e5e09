/*
 * Shows the chat history and sends new messages. On enable it asks ServerControl for the history,
 * and InitChatting reconciles the existing row objects with that list, reusing, adding or
 * destroying rows. It then repositions the grid and sets the scroll view's pivot according to the
 * message count. inputSelect is reached by SendMessage from ChattingInput and plays the keypad
 * animator triggers.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChattingControl : MonoBehaviour {
	
	
	public UIGrid chattingEntityAnchor;
	public UIScrollView scrollAnchor;
	public UIInput	messageInput;
	
	private List<ChattingEntity> chattingEntityList;
	
	private Animator anim;

	// Use this for initialization
	void OnEnable () {
		// The list and animator are created lazily, so rows made on an earlier enable survive
		// later re-enables.
		if(chattingEntityList == null)
		{
			chattingEntityList = new List<ChattingEntity>();
		}
		if(anim == null)
		{
			anim = gameObject.GetComponent<Animator>();
		}
		ServerControl.Instance.GetChattingData(InitChatting);
	}
	
	void inputSelect( bool isSelect )
	{
		if(isSelect)
		{
			anim.SetTrigger("keypadPop");
		}
		else
		{
			anim.SetTrigger("keypadOut");
		}
	}
	
	public void EnterNewMessage(ChattingData chattingData)
	{
		ChattingEntity chattingObject = GameObjectProvider.Instance.InstancePrefabNGUI(
			"chattingEntity",null,null,chattingEntityAnchor.gameObject).GetComponent<ChattingEntity>();
		
		chattingObject.InitEntity(chattingData);
		this.chattingEntityList.Add(chattingObject);
		
		chattingEntityAnchor.enabled = true;
		chattingEntityAnchor.Reposition();
	}
	
	public void InitChatting(List<ChattingData> chattinDataList)
	{
		Debug.Log("InitChatting:"+this.gameObject.activeSelf);
		if(!this.gameObject.activeSelf)
		{
			// If the panel is inactive when data arrives, a chat mark is set on the top bar, but
			// the rows are still rebuilt below.
			GameTopControl topInfo = GameObjectProvider.Instance.GetObject("gameTop").GetComponent<GameTopControl>();
			topInfo.OnChattingMark();
		}
		
		// The list is null until the first OnEnable, so a callback arriving before then only sets
		// the mark.
		if(chattingEntityList == null)
		{
			return;
		}
		int chattingAmt = chattinDataList.Count;
		int chattingEntityAmt = chattingEntityList.Count;
		
		Debug.Log("chattingAmt:"+chattingAmt+"  chattingEntityAmt:"+chattingEntityAmt);
		
		// Surplus rows are removed from the front. With 3 messages and 5 rows, two are destroyed
		// at index 0, and the loop below overwrites the remaining 3.
		for(int i = chattingAmt; i < chattingEntityAmt; ++i)
		{
			GameObject.Destroy(chattingEntityList[0].gameObject);
			chattingEntityList.RemoveAt(0);
		}

		for(int i = 0; i < chattingAmt; ++i)
		{
			if(i >= chattingEntityAmt)
			{
				EnterNewMessage(chattinDataList[i]);
			}
			else
			{
				chattingEntityList[i].InitEntity(chattinDataList[i]);
			}
		}
		chattingEntityAnchor.enabled = true;
		chattingEntityAnchor.Reposition();
		
		// With more than 8 messages, a bottom pivot keeps the newest rows in view; otherwise the
		// content is reset to the top and scrolling is then disabled.
		if(chattingAmt > 8)
		{
			scrollAnchor.enabled = true;
			scrollAnchor.contentPivot = UIWidget.Pivot.BottomLeft;
			scrollAnchor.ResetPosition();
		}
		else
		{
			scrollAnchor.enabled = true;
			scrollAnchor.contentPivot = UIWidget.Pivot.TopLeft;
			scrollAnchor.ResetPosition();
			scrollAnchor.enabled = false;
		}
	}
	
	public void ButtonActSendMessage()
	{
		if(string.IsNullOrEmpty(messageInput.value))
		{
			return;
		}
		
		ChattingData temp = new ChattingData(ServerControl.Instance.playerInfo.userID,
			ServerControl.Instance.playerInfo.userName,messageInput.value);
		
		// The input is cleared only when the server returns data; that returned data is fed back
		// through ReceiveChattingData.
		ServerControl.Instance.SendChattingData(temp,(ChattingData data) =>
		{
			if(null != data)
			{
				ServerControl.Instance.ReceiveChattingData(data);
				messageInput.value = string.Empty;	
			}
		});
		
		Debug.Log("_____ButtonActSendMessage ");
	}
}
