using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One row of the message list. It fills its widgets from a PostListData and, while the post has
/// not expired, runs a countdown that rewrites the message label.
/// </summary>
public class MessageEntity : MonoBehaviour
{
	private PostListData postData;
	public GameObject giftObject;
	public GameObject levelBadgeObject;
	public UITexture userPicture;
	public UILabel messageContents;
	public UILabel levelLabel;
	public UILabel giftNumLabel;
	public UISprite giftSprite;
	public UIButton acceptButton;
	public UIButton refuseButton;
	public UIButton deleteButton;
	public DCTabSelect messageIsReadedTab;
	public DCTabSelect itemNumberOrAcceptTab;
	public DCPositionSelect giftPositionSelect;
	private int currentMessageTab;
	private string postMessage;
	private DateTime sendTime;
	private Coroutine coroutineTime;
	
	private void OnDisable()
	{
		// Unity stops this object's coroutines when it is disabled, so the handle is stale.
		// Clearing it lets UpdatePostMessage start a new countdown after re-enabling.
		this.coroutineTime = null;
	}
	
	/// <summary>
	/// A null postData hides the row. This is how unused rows on a partly filled page disappear.
	/// </summary>
	private void UpdatePostMessage(int messageTab = 0)
	{
		this.currentMessageTab = messageTab;
		if (this.postData == null)
		{
			base.gameObject.SetActive(false);
		}
		else
		{
			this.levelLabel.text = this.postData.level.ToString();
			// Base width 620, plus 120 for the read or accepted layout, minus 120 when the gift
			// column shows. Example: unaccepted with a gift gives 620 - 120 = 500.
			int contentsWidth = 620;
			Texture image = UserInfoCache.GetUserPicture(this.postData.targetUser);
			if (image == null)
			{
				ServerControl.Instance.LoadImageCoroutine(this.postData.postPicture, this.postData.targetUser, delegate(Texture tex)
				{
					this.userPicture.mainTexture = tex;
				});
			}
			else
			{
				this.userPicture.mainTexture = image;
			}
			Debug.Log("postData.fromName : " + this.postData.fromName);
			this.postMessage = this.postData.message;
			// sendDate is read at fixed offsets, as in yyyy-MM-dd HH:mm:ss. Substring(5, 5) is the
			// MM-dd part. A shorter string throws, and non-digit fields make int.Parse throw.
			this.messageContents.text = ((!string.IsNullOrEmpty(this.postData.message)) ? string.Format("{0} [00aaff]{1}[-]\n{2}", DCUtility.GetLimitString(this.postData.fromName, 7), this.postData.sendDate.Substring(5, 5), this.postData.message) : this.postData.fromName);
			this.sendTime = new DateTime(int.Parse(this.postData.sendDate.Substring(0, 4)), int.Parse(this.postData.sendDate.Substring(5, 2)), int.Parse(this.postData.sendDate.Substring(8, 2)), int.Parse(this.postData.sendDate.Substring(11, 2)), int.Parse(this.postData.sendDate.Substring(14, 2)), int.Parse(this.postData.sendDate.Substring(17, 2)));
			// A post expires seven days after it was sent.
			this.sendTime = this.sendTime.AddDays(7.0);
			UnityEngine.Debug.Log("sendTimesendTimesendTimesendTimesendTimesendTime : " + this.sendTime);
			TimeSpan timeSpan = this.sendTime - DateTime.Now;
			Debug.Log("timeSpan.TotalSeconds : " + timeSpan.TotalSeconds);
			UnityEngine.Debug.Log("coroutineTime : " + this.coroutineTime);
			// The handle check stops a reused row from stacking timers. A running countdown reads
			// sendTime and postData each tick, so it follows the new data.
			if (timeSpan.TotalSeconds > 0.0 && this.coroutineTime == null)
			{
				this.coroutineTime = base.StartCoroutine("TimerLabelCountDown");
			}
			// Tab 0 is the unaccepted request layout. Accepted posts and every non-request tab use
			// 1.
			this.messageIsReadedTab.tabSelect((!this.postData.isAccept && messageTab <= 0) ? 0 : 1);
			contentsWidth += ((!this.postData.isAccept && messageTab <= 0) ? 0 : 120);
			this.giftObject.SetActive(this.postData.giftType > 0);
			contentsWidth -= ((this.postData.giftType <= 0) ? 0 : 120);
			this.messageContents.width = contentsWidth;
			// Delete is enabled only once the post is read.
			this.deleteButton.isEnabled = this.postData.isRead;
			if (this.postData.giftType > 0)
			{
				this.giftPositionSelect.selectImmediately((!this.postData.isAccept && messageTab <= 0) ? 0 : 1);
				switch (this.postData.giftType)
				{
				case 1:
					this.giftSprite.spriteName = "img-chips-03";
					this.giftNumLabel.text = this.postData.giftValue;
					break;
				case 2:
					this.giftSprite.spriteName = "img-gold-01";
					this.giftNumLabel.text = this.postData.giftValue;
					break;
				case 3:
					// For gift type 3, giftValue is a sprite name rather than an amount, so no
					// number is shown.
					this.giftSprite.spriteName = this.postData.giftValue;
					this.giftNumLabel.text = string.Empty;
					break;
				default:
					this.giftObject.SetActive(false);
					break;
				}
				this.itemNumberOrAcceptTab.tabSelect((!this.postData.isAccept) ? 0 : 1);
			}
		}
	}
	
	/// <summary>
	/// The object is activated before updating, because StartCoroutine needs an active object.
	/// Passing null hides the row again.
	/// </summary>
	public void SetMessage(PostListData arg, int messageTab = 0)
	{
		base.gameObject.SetActive(true);
		this.postData = arg;
		this.UpdatePostMessage(messageTab);
	}
	
	public void buttonAct_accept()
	{
		Debug.Log(string.Concat(new object[]
		{
			"buttonAct_accept : ",
			this.postData.requestType,
			",",
			this.postData.giftType
		}));
		DCUtility.SoundPop("OKButton");
		// requestType 1 and 2 go through a confirmation dialog. Other types are confirmed
		// directly, and the whole list is reloaded on success.
		if (this.postData.requestType == 1)
		{
			GameObjectProvider.Instance.InstancePrefabNGUI("confirmBuddyDlg", this.postData, null, null);
		}
		else if (this.postData.requestType == 2)
		{
			Debug.Log(this.postData.isSendChip + "," + this.postData.isFacebookFriend);
			GameObjectProvider.Instance.InstancePrefabNGUI("confirmItemDlg", this.postData, null, null);
		}
		else
		{
			ServerControl.Instance.RequestConfirmMessage(this.postData.postID, delegate(bool success)
			{
				if (success)
				{
					Debug.Log("message confirm!");
					MessageListControl component = GameObjectProvider.Instance.GetObject("messageList").GetComponent<MessageListControl>();
					component.DataUpdate();
				}
			});
		}
	}
	
	public void buttonAct_refuse()
	{
		Debug.Log(string.Concat(new object[]
		{
			"buttonAct_refuse : ",
			this.postData.requestType,
			",",
			this.postData.giftType
		}));
		DCUtility.SoundPop("WindowClose");
		// Type 1, type 0 with no gift and unknown types are deleted directly. Gift posts (type 0
		// with a gift, or type 2) open the refuse dialog instead.
		if (this.postData.requestType == 1)
		{
			ServerControl.Instance.RequestDeleteMessage(this.postData.postID, delegate(bool success)
			{
				if (success)
				{
					Debug.Log("message delete!");
					MessageListControl component = GameObjectProvider.Instance.GetObject("messageList").GetComponent<MessageListControl>();
					component.DataUpdate();
				}
			});
		}
		else if (this.postData.requestType == 0 && this.postData.giftType > 0)
		{
			GameObjectProvider.Instance.InstancePrefabNGUI("refuseItemDlg", this.postData, null, null);
		}
		else if (this.postData.requestType == 2)
		{
			GameObjectProvider.Instance.InstancePrefabNGUI("refuseItemDlg", this.postData, null, null);
		}
		else
		{
			ServerControl.Instance.RequestDeleteMessage(this.postData.postID, delegate(bool success)
			{
				if (success)
				{
					Debug.Log("message delete!");
					MessageListControl component = GameObjectProvider.Instance.GetObject("messageList").GetComponent<MessageListControl>();
					component.DataUpdate();
				}
			});
		}
	}
	
	/// <summary>
	/// TimeSpan.Hours and Minutes are components, not totals. Example: 1 day 3 h left gives Hours
	/// 3. That is why the countdown text is only used when Days is 0.
	/// </summary>
	private IEnumerator TimerLabelCountDown()
	{
		string remainTime = string.Empty;
		for (;;)
		{
			TimeSpan timeSpan = this.sendTime - DateTime.Now;
			string language = Localization.language;
			// For languages other than English and Thai, remainTime stays empty and only the
			// brackets are shown. In English under one minute, the previous text is kept.
			if (language != null)
			{
				if (language == "English")
				{
					if (timeSpan.Hours >= 1)
					{
						remainTime = timeSpan.Hours.ToString() + Localization.Get("3000002") + " " + timeSpan.Minutes.ToString() + Localization.Get("3000003") + " left";
					}
					else if (timeSpan.Minutes >= 1)
					{
						remainTime = timeSpan.Minutes.ToString() + Localization.Get("3000003") + " left";
					}
				}
				else if (language == "Thai")
				{
					remainTime = Localization.Get("3000004") + " ";
					if (timeSpan.Hours >= 1)
					{
						remainTime = remainTime + timeSpan.Hours.ToString() + " " + Localization.Get("3000002") + " " + timeSpan.Minutes.ToString() + Localization.Get("3000003");
					}
					else if (timeSpan.Minutes >= 1)
					{
						remainTime = remainTime + timeSpan.Minutes.ToString() + " " + Localization.Get("3000003");
					}
				}
			}
			if (timeSpan.Days >= 1)
			{
				this.messageContents.text = ((!string.IsNullOrEmpty(this.postData.message)) ? string.Format("{0} [00aaff]{1}[-]\n{2}", DCUtility.GetLimitString(this.postData.fromName, 7), this.postData.sendDate.Substring(5, 5), this.postData.message) : this.postData.fromName);
			}
			else
			{
				this.messageContents.text = ((!string.IsNullOrEmpty(this.postData.message)) ? string.Format("{0} [00aaff]{1}[-]\n{2}", DCUtility.GetLimitString(this.postData.fromName, 7), this.postData.sendDate.Substring(5, 5) + " (" + remainTime + ")", this.postData.message) : this.postData.fromName);
			}
			if (timeSpan.TotalSeconds <= 0.0)
			{
				break;
			}
			// The label refreshes once a minute, so the shown time can lag by up to 60 s.
			yield return new WaitForSeconds(60f);
		}
		base.StopCoroutine(this.coroutineTime);
		// Clearing the handle lets a later UpdatePostMessage start a new countdown.
		this.coroutineTime = null;
		yield break;
	}
	
	public void buttonAct_contents()
	{
		Debug.Log(string.Concat(new object[]
		{
			"buttonAct_contents : ",
			this.postData.requestType,
			",",
			this.postData.isAccept,
			",",
			this.postData.isRead,
			",",
			this.postData.giftType
		}));
		// Taps are ignored on a read type-0 post and on an accepted request.
		if ((this.postData.requestType == 0 && this.postData.isRead) || (this.postData.requestType != 0 && this.postData.isAccept))
		{
			return;
		}
		this.postData.isRead = false;
		this.deleteButton.isEnabled = false;
		DCUtility.SoundPop("WindowOpen");
		GameObjectProvider.Instance.InstancePrefabNGUI("confirmMessage", this.postData, null, null);
	}
	
	public void buttonAct_delete()
	{
		Debug.Log(string.Concat(new object[]
		{
			"buttonAct_delete : ",
			this.postData.requestType,
			",",
			this.postData.giftType
		}));
		DCUtility.SoundPop("WindowClose");
		GameObjectProvider.Instance.InstancePrefabNGUI("deleteMessage", this.postData, null, null);
	}
}
