/*
 * Each time it is enabled, fills a label with the codes of up to six items from the player's item
 * list, and selects tab 1 if any item exists, tab 0 otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using Baccarat.MessageSet;

public class GameItemDisplay : MonoBehaviour {

	public UILabel	itemLabel;
	public DCTabSelect	tabSelect;

	GameItemDisplay Instance;
	void Awake()
	{
		Instance = this;
	}

	void  OnEnable () {
		UpdateEntity ();
	}
	public  void UpdateEntity () {
		string labelText = string.Empty;
		int focusPage = 0;

		if (ServerControl.Instance.playerInfo.itemList != null) {
            List<ItemSimpleInfo> iList = ServerControl.Instance.playerInfo.itemList;
            
			// Codes are joined with no separator, and the loop stops early on shorter lists; three
			// items give three codes.
			for (int i = 0;i < 6; i++) {
				if (i >= iList.Count) break;

				labelText += iList[i].itemCode;
				focusPage = 1;

				Debug.Log ("iList["+i+"].itemCode"+iList[i].itemCode);
			}
		}
		
        itemLabel.text = labelText;
		tabSelect.tabSelect (focusPage);
	}

	public void ButtonActItemList () {
        GameObjectProvider.Instance.StartupObject("gameItemList");
    }
}
