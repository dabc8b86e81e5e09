/*
 * Draws one shop slot from an ItemData and reports clicks to the shop controller. The icon comes
 * from a sprite name when itemIconSprite is assigned. Otherwise a prefab is created under itemIcon
 * after its old children are destroyed. Price, bonus, reward, cost and badge labels are filled
 * next. A null item is stored but leaves the slot's previous visuals as they were.
 */
using UnityEngine;

public class ItemEntity : MonoBehaviour {

    public UISprite itemSelected;

    public UISprite itemIconSprite;
    
    public GameObject markNew;
    public GameObject markWow;
    public GameObject markDiscount;
    public GameObject itemIcon;

    public UILabel basePayLabel;
    public UILabel presentPercentLabel;
    public UILabel presentItemLabel;
    public UILabel resultPayLabel;
    public UILabel discountPercentLabel;
    public UILabel costLabel;

    public ItemData itemData;

    public void SelectItem( bool selected ) {
        itemSelected.gameObject.SetActive( selected );
    }

	public void InitData( ItemData data ) {
        itemData = data;

        if( itemData == null ) return;

        if( itemIconSprite != null ) {
            itemIconSprite.spriteName = itemData.itemIcon;
            itemIconSprite.MakePixelPerfect();
        }
        else {
            foreach( Transform child in itemIcon.transform ) {
                Destroy( child.gameObject );
            }

            GameObjectProvider.Instance.InstanceResourceNGUI( itemData.referencePath, Vector3.zero, Quaternion.identity, null, null, itemIcon );
        }

        basePayLabel.text = itemData.payMagntude.ToString( "N0" );
        // A negative bonus rate blanks the label; 0 or more shows, for example, +10%.
        presentPercentLabel.text = itemData.bonusRate < 0 ? string.Empty : string.Format( "+{0}%", itemData.bonusRate );
        presentItemLabel.text = itemData.GetItemCode() == string.Empty ? string.Empty : string.Format( "+{0}", itemData.GetItemCode() );
        string prefix = ItemData.GetPayPrefixString( itemData.payType );
        resultPayLabel.text = prefix + itemData.totalPayMagntude.ToString("N0");
        costLabel.text = itemData.itemCost.GetCostString();

        markDiscount.SetActive( itemData.discountRate > 0 );
        // The discount text is written even while the badge is hidden, so a zero rate shows -0%.
        discountPercentLabel.text = string.Format( "-{0}%", itemData.discountRate );

        markNew.SetActive( itemData.isNew );
        markWow.SetActive( itemData.isWow );
    }

    public void ButtonActSelect() {

        // Passes the stored item, which is null if InitData was last given null.
        ShopControl.Instance.SelectSlot( itemData );

    }
}
