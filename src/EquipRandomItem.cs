/*
 * On click, equips a random item from the first item database onto the assigned InvEquipment.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Quick script showing how to use the InvEquipment class.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick()
	{
		if (equipment == null) return;
		// Only the first database is used, and nothing happens if equipment is unassigned or this
		// list is empty.
		List<InvBaseItem> items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		int legendary = 12;
		int rand = UnityEngine.Random.Range(0, items.Count);
		InvBaseItem item = items[rand];
		// The list index rand is what gets passed as the item's ID.
		InvGameItem newItem = new InvGameItem(rand, item);
		newItem.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, legendary);
		newItem.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);
		equipment.Equip(newItem);
	}
}
