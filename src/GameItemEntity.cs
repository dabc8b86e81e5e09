/*
 * Shows one game item in a list slot: icon, name, description, count and, for an active timed
 * item, a usage gauge and an h:mm:ss countdown. InitEntity fills the slot from the data and may
 * start the TimerLabelCountDown coroutine, which lowers its own activeOverTime copy once per
 * second. A click calls ButtonActUseItem, which plays a sound and, for an inactive item, opens a
 * use or buy dialog depending on useTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameItemEntity : MonoBehaviour {

	public UISprite itemIcon;
	public UILabel itemNameLabel;
	public UILabel itemDescLabel;
	public UILabel itemNumLabel;
	public UILabel itemTimeLabel;

	public GameObject itemUseGauge;
	public GameObject itemRemainGauge;

	GameItemData itemData;

	float overTime;
	int activeOverTime = 0;

	Coroutine coroutineTime;

	/// <summary>
	/// The click handler is bound by method name, so renaming ButtonActUseItem breaks the button
	/// without any compile error.
	/// </summary>
	void Start(){
		EventDelegate eventDel = new EventDelegate(this,"ButtonActUseItem");
		this.gameObject.GetComponent<UIButton>().onClick.Add(eventDel);
	}

	void Update(){
	}

	/// <summary>
	/// Deactivating the GameObject stops its coroutines, so the handle is cleared here to let the
	/// next InitEntity start a fresh countdown.
	/// </summary>
	void OnDisable(){
		coroutineTime = null;
	}

	public void InitEntity(GameItemData data)
	{
		itemData = data;
		if(itemData == null) {
			this.gameObject.SetActive(false);
			return;
		}
		
		itemTimeLabel.text = string.Empty;
		this.gameObject.SetActive(true);
		Debug.Log ("itemData.itemIconImg :" + itemData.itemIconImg);
		itemIcon.spriteName 	= itemData.itemIconImg;
		itemNameLabel.text 	= itemData.itemName;
		itemDescLabel.text = itemData.itemDescText;	
		
		itemRemainGauge.SetActive(itemData.useTime > 0);
		itemUseGauge.SetActive(itemData.isActived);
		
		if(itemData.isActived)
		{
			// A negative usePeriod is shown as a full gauge with no time text.
			if(itemData.usePeriod < 0)
			{
				itemUseGauge.transform.localScale = Vector3.one;
				itemTimeLabel.text = string.Empty;
			}
			else
			{
				overTime = itemData.activeOverTime + Time.time;
				// Gauge width is the remaining share of the period, e.g. 1800 of 3600 seconds
				// gives 0.5; afterwards only the label is updated, not the gauge.
				itemUseGauge.transform.localScale = new Vector3((float)itemData.activeOverTime/(float)itemData.usePeriod,1,1);
				
				// Seconds split into h:mm:ss, e.g. 3725 gives 1, 2 and 5, shown as 1:02:05.
				int hours = itemData.activeOverTime/3600;
				int minute = (itemData.activeOverTime%3600) / 60;
				int second = (itemData.activeOverTime%3600)%60;
				
				itemTimeLabel.text  = string.Format("{0}:{1:00}:{2:00}", hours, minute, second);
				
				activeOverTime = itemData.activeOverTime;
				if(coroutineTime == null && activeOverTime > 0)
				{
					coroutineTime = StartCoroutine("TimerLabelCountDown");
				}
			}
		}
		// A count of 0 or less shows nothing, and anything over 99 shows 99+.
		itemNumLabel.text = itemData.useTime <= 0? string.Empty : itemData.useTime > 99 ? "99+" : itemData.useTime.ToString();
		this.gameObject.transform.localScale = Vector3.one;
	}

	IEnumerator TimerLabelCountDown()
	{
		while(true)
		{
			if(activeOverTime > 0)
			{
				yield return new WaitForSeconds(1);
			}
			else
			{
				StopCoroutine(coroutineTime);
				coroutineTime = null;
				yield break;
			}
			
			activeOverTime --;
			
			int hours = activeOverTime/3600;
			int minute = (activeOverTime%3600) / 60;
			int second = (activeOverTime%3600)%60;
			
			Debug.Log ("activeOverTime : " + activeOverTime);
			Debug.Log ("itemTimeLabel : " + itemTimeLabel.text);
			
			itemTimeLabel.text = string.Format("{0}:{1:00}:{2:00}",hours , minute, second);
		}
	}

	public void ButtonActUseItem()
	{
		Debug.Log ("ButtonActUseItem : " + itemData.isActived);

		if(itemData.isActived)
		{
			DCUtility.SoundPop("ItemUse");
		}
		else
		{
			DCUtility.SoundPop("ItemStart");
			if(itemData.useTime > 0)
			{
				GameObjectProvider.Instance.InstancePrefabNGUI("useItemDlg" ,itemData);
			}else{
				GameObjectProvider.Instance.InstancePrefabNGUI("buyItemDlg" ,itemData);
			}
		}


	}

}
