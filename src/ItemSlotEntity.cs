/*
 * Fills one reward slot from a type code, value, item code and name; the type picks both the tab
 * page and how the labels are written.
 */
using UnityEngine;

public class ItemSlotEntity : MonoBehaviour {

	public UILabel numLabel;
	public UILabel itemCodeLabel;
	public UILabel nameLabel;

	public DCTabSelect selectItem;

	private int selectType;

	public void InitEntity(int type, string itemCode, string itemName, long itemValue )
	{
		// Types count from 1 while tab pages count from 0, so type 1 selects page 0.
		selectItem.tabSelect(type-1);

		// Types 1, 2, 4 and 5 shorten the value with DCUtility.IntToSimple; type 3 shows the raw
		// value with the item code and a localized name; any other type leaves the labels
		// unchanged.
		switch( type )
		{
			case 1:
			{
				string chip = DCUtility.IntToSimple( itemValue );
				nameLabel.text = string.Format("{0} {1}", chip, Localization.Get("1000030"));
				numLabel.text = string.Format("x{0}", chip);
				break;
			}
			case 2:
			{
				string gold = DCUtility.IntToSimple( itemValue );
				nameLabel.text = string.Format("{0} {1}", gold, Localization.Get("1000031"));
				numLabel.text = string.Format("x{0}", gold);
				break;
			}
			case 3:
			{
				itemCodeLabel.text = itemCode;
				nameLabel.text = Localization.Get(itemName);
				numLabel.text = string.Format("x{0}", itemValue);
				break;
			}
			case 4:
			{
				string exp = DCUtility.IntToSimple( itemValue );
				nameLabel.text = string.Format("{0} EXP", exp);
				numLabel.text = string.Format("x{0}", exp);
				break;
			}
			case 5:
			{
				string cont = DCUtility.IntToSimple( itemValue );
				nameLabel.text = string.Format("{0} VIP", cont);
				numLabel.text = string.Format("x{0}", cont);
				break;
			}

		}
	}
}
