/*
 * Shows one page of the emoticons in a chosen set and runs a shared cool-down over them.
 * UpdateEntity filters the server's emoticon list by set ID and shows page 0, and UpdatePage fills
 * the fixed slots and toggles the prev/next buttons. EnterCoolTime dims and disables every slot
 * and records an end time. Update then drains the gauges each frame until the cool-down ends and
 * the slots are restored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Core;
using Baccarat;

public class EmoticonPageControl : MonoBehaviour {

	public int startPage;
	public int emoticonPerPage;
	
	public GameObject prevButton;
	
	public GameObject nextButton;
	
	public EmoticonProperty[] emoticonEntiy;
	List<EmoticonData> emoticonList;
	
	public EmoticonSetData currentSet;
	
	public UISprite[] emoticonCoolTimeGauge;
	
	float emoticonCoolTimeEnd = 0;
	float emoticonCoolTimeLength = 0;
	
	void OnEnable() {
		if (emoticonCoolTimeEnd == 0) {
			for (int i =0; i < emoticonCoolTimeGauge.Length; ++i) {
				emoticonCoolTimeGauge[i].gameObject.SetActive(false);
			}
		}
		
	}
	
	void Update() {
		UpdateCoolTime();
	}
	
	public void UpdateEntity(EmoticonSetData setData) 
	{       
		startPage = 0;
		currentSet = setData;
		
		
		List<EmoticonData> esd = ServerControl.Instance.emoticonData;
        var ese = from data in esd
                where data.emoticonSetID == setData.emoticonSetID
                select data;
		
		
		emoticonList = ese.ToList();
		
		UpdatePage(startPage);
		
	}    
	
	void UpdatePage(int page)
	{
		// Out-of-range pages are ignored and the current page stays as it is. With an empty list
		// even page 0 is rejected, so the slots are left unchanged.
		if ((page * emoticonPerPage) >= emoticonList.Count || page < 0)
		{
			return;
		}
		
		startPage = page;
		
		prevButton.SetActive( startPage == 0 ? false : true );
		// Example: 10 emoticons at 4 per page. On page 1, (1+1)*4=8 < 10 keeps Next shown; on page
		// 2, 12 >= 10 hides it.
		nextButton.SetActive( ((startPage+1)*emoticonPerPage) >= emoticonList.Count ? false : true );
		
		for (int i = 0; i < emoticonEntiy.Length; ++i) {
			int dataNum = (startPage * emoticonPerPage) + i;
			if (dataNum >= emoticonList.Count) {
				emoticonEntiy[i].gameObject.SetActive(false);
				continue;
			}
			emoticonEntiy[i].gameObject.SetActive(true);
				
			emoticonEntiy[i].InitEntity(emoticonList[dataNum]);
		}
	}
	
	public void EnterCoolTime(float coolTime) {
		emoticonCoolTimeEnd = Time.time + coolTime;
		emoticonCoolTimeLength = coolTime;
		
        for (int i = 0; i < emoticonEntiy.Length; ++i) {
			emoticonEntiy[i].collider.enabled = false;
			emoticonEntiy[i].SetEmoticonColor(new Color(1f,1f,1f,0.5f));
		}
		
		CheckEmoticonCoolTimeGauge();
	}
	
	void CheckEmoticonCoolTimeGauge() {
		for (int i =0; i <emoticonCoolTimeGauge.Length; ++i) {
			// Gauge i follows entity slot i, so a gauge shows only over an active slot; the gauge
			// array must not be longer than the entity array.
			emoticonCoolTimeGauge[i].gameObject.SetActive(emoticonEntiy[i].gameObject.activeSelf);
		}
	}
	
	void UpdateCoolTime() {
		// An end time of zero means no cool-down is running; OnEnable uses the same test to hide
		// the gauges.
		if (emoticonCoolTimeEnd == 0 || emoticonCoolTimeLength == 0) {
			return;
		}
		
		CheckEmoticonCoolTimeGauge();
		
		// Example: coolTime 3 with 1.5 s left gives 0.5. Lerp clamps its fraction, so once the end
		// time passes the fill is exactly 0, which the check below depends on.
		float fillAmount = Mathf.Lerp(0,1,(emoticonCoolTimeEnd - Time.time)/(emoticonCoolTimeLength));
		
		for (int i =0; i <emoticonCoolTimeGauge.Length; ++i) {
			emoticonCoolTimeGauge[i].fillAmount = fillAmount;
		}
		
		if (fillAmount == 0) {
			emoticonCoolTimeEnd = 0;
			
			for (int i = 0; i < emoticonEntiy.Length; ++i) {
				emoticonEntiy[i].SetEmoticonColor(Color.white);
				emoticonEntiy[i].collider.enabled = true;
			}
			
			for (int i =0; i <emoticonCoolTimeGauge.Length; ++i) {
				emoticonCoolTimeGauge[i].gameObject.SetActive(false);
			}
		}
	}
	
	public void ButtonActNext() {
		UpdatePage(startPage+1);
	}
	
	public void ButtonActPrev() {
		UpdatePage(startPage-1);
	}
}
