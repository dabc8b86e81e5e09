/*
 * Fills the item store grid each time it is shown. Old slots are destroyed, the store list is
 * requested from ServerControl, and each item gets a copy of itemPrefab. Clicking a copy remembers
 * the item and opens the buy dialogue. AfterBuyPopup closes that dialogue and shows the item name
 * and count bought.
 */
using UnityEngine;
using System.Collections.Generic;
using Baccarat.MessageSet;

/// <summary>
/// 아이템 상점 ("itemStore"): 아이템 목록, 선택한 아이템의 구매창 ("buyStoreItemDlg")
/// </summary>
public class ItemStoreControl : MonoBehaviour
{
	public UIGrid grid;
	public GameObject itemPrefab;	// 아이템 한 칸: UIButton, 이름 UILabel

	ItemStore selectItem;
	GameObject buyDialogue;

	void OnEnable()
	{
		gridItemDestroy();
		InitStore();
	}

	public void InitStore()
	{
		ServerControl.Instance.GetStoreItemData(DataReceive);
	}

	void DataReceive(Res_StoreItemList data)
	{
		if (data == null)
			return;

		foreach (ItemStore item in data.storeItems)
		{
			// A per-iteration copy, so each click handler captures its own item.
			ItemStore storeItem = item;
			GameObject slot = Instantiate(itemPrefab) as GameObject;
			slot.name = item.itemCode;
			slot.transform.SetParent(grid.transform, false);
			slot.SetActive(true);
			slot.GetComponentInChildren<UILabel>().text = item.itemName;
			slot.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate() { SelectItem(storeItem); }));
		}
		grid.Reposition();
	}

	void SelectItem(ItemStore item)
	{
		selectItem = item;
		buyDialogue = GameObjectProvider.Instance.InstancePrefabNGUI("buyStoreItemDlg");
	}

	public ItemStore GetSelectItemInfo()
	{
		return selectItem;
	}

	// 구매 완료: 구매창을 닫고 알린다
	public void AfterBuyPopup()
	{
		if (buyDialogue != null)
			GameObjectProvider.Instance.KillObject(buyDialogue);

		MsgDialogue dialogue = GameObjectProvider.Instance.InstancePrefabNGUI("messagePop").GetComponent<MsgDialogue>();
		dialogue.startup(selectItem.itemName, string.Format("x{0}", selectItem.buyItemCount));
	}

	public void gridItemDestroy()
	{
		List<Transform> items = grid.GetChildList();
		for (int i = items.Count - 1; i >= 0; --i)
		{
			// Unparenting first takes the slot out of the grid at once, since Destroy only acts at
			// the end of the frame.
			items[i].parent = null;
			Destroy(items[i].gameObject);
		}
	}
}
