// Stand-in for NGUI's inventory example (NGUI UI toolkit examples), plain: InvDatabase, InvBaseItem, InvGameItem, InvEquipment.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
	public int id16;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

public class InvGameItem
{
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary, _LastDoNotUse }

	public int id;
	public InvBaseItem baseItem;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem bi)
	{
		this.id = id;
		baseItem = bi;
	}
}

// The databases in the scene: an item's 32-bit ID is (databaseID << 16) | id16.
public class InvDatabase : MonoBehaviour
{
	public static List<InvDatabase> list = new List<InvDatabase>();

	public int databaseID;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	public static InvBaseItem FindByID(int id32)
	{
		foreach (InvDatabase db in list)
		{
			if (db.databaseID != (id32 >> 16)) continue;
			foreach (InvBaseItem item in db.items)
			{
				if (item.id16 == (id32 & 0xFFFF)) return item;
			}
		}
		return null;
	}
}

public class InvEquipment : MonoBehaviour
{
	public List<InvGameItem> equippedItems = new List<InvGameItem>();

	/// <summary>
	/// Only appends here; NGUI's Equip puts the item in its slot and returns the item it replaced.
	/// </summary>
	public void Equip(InvGameItem item)
	{
		equippedItems.Add(item);
	}
}
