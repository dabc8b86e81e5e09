/*
 * Equips a set of items by ID once at startup, then removes itself.
 */
using UnityEngine;

/// <summary>
/// Quick way of equipping items at the start of the game.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment equip = GetComponent<InvEquipment>();
			// Adds an InvEquipment if the object has none, so every resolved item has somewhere to
			// go.
			if (equip == null) equip = gameObject.AddComponent<InvEquipment>();
			int legendary = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem item = InvDatabase.FindByID(id);

				// IDs not found in the database are logged as warnings and skipped.
				if (item != null)
				{
					InvGameItem newItem = new InvGameItem(id, item);
					// Random.Range with integer bounds excludes the upper bound, so quality is one
					// of 0 to 11.
					newItem.quality = (InvGameItem.Quality)Random.Range(0, legendary);
					newItem.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);
					equip.Equip(newItem);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}

		// This runs even when no IDs are set, and it removes only this component, keeping any
		// added InvEquipment.
		Destroy(this);
	}
}
