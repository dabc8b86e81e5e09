/*
 * Fills the detail panel for one shop item: cost title, a newly created icon, base and total
 * amounts, an optional bonus-point line and three reward rows. The scroll position is reset and
 * old icon children are destroyed before each fill, so icons don't stack up. InitDisplay returns
 * the panel to its empty state: blank title, no icon, zero amounts, and the bonus and reward
 * blocks hidden.
 */
using UnityEngine;

public class ItemDetailEntity : MonoBehaviour {

    public UILabel itemTileLabel;
    public UILabel basePayLabel;
    public UILabel presentPayLabel;
    public UILabel addPointLabel;
    public GameObject pointInfoAnchor;
    public GameObject itemInfoAnchor;
    public GameObject iconAnchor;
    public UIScrollView scrollViewPanel;
    public AddItemEntity[] addItemEntity;

    ItemData itemData;

    public void InitData( ItemData data ) {
        itemData = data;
        scrollViewPanel.ResetPosition();
        itemTileLabel.text = itemData.itemCost.GetCostString();
        
        foreach( Transform child in iconAnchor.transform ) {
            Destroy( child.gameObject );
        }

        Debug.Log( "call! item:" + itemData.referencePath );

        GameObjectProvider.Instance.InstanceResourceNGUI( itemData.referencePath, Vector3.zero, Quaternion.identity, null, null, iconAnchor );
        
        basePayLabel.text = itemData.payMagntude.ToString( "N0" );
        presentPayLabel.text = itemData.totalPayMagntude.ToString( "N0" );

        bool additionalPoint = !string.IsNullOrEmpty( itemData.GetAddPointString() );

        addPointLabel.gameObject.SetActive(additionalPoint);
        addPointLabel.text = itemData.GetAddPointString();

        if (additionalPoint) {
            // With the bonus line shown, the item info block moves down by the label height plus
            // 45 units. For example, a 60-unit label puts it 105 units below the point anchor.
            itemInfoAnchor.transform.localPosition = pointInfoAnchor.transform.localPosition - new Vector3(0, addPointLabel.localSize.y + 45f,0);
        }
        else {
            itemInfoAnchor.transform.localPosition = pointInfoAnchor.transform.localPosition;
        }

        // The reward block is hidden whenever GetItemCode() returns empty.
        itemInfoAnchor.SetActive( !string.IsNullOrEmpty( itemData.GetItemCode() ) );

        // Exactly three rows are filled, so addItemEntity needs at least three entries. Each row
        // hides itself when its code is empty.
        for( int i = 0; i < 3; i++ ) {
            addItemEntity[i].InitData( itemData.GetItemCode( i ), itemData.GetItemName( i ), itemData.GetItemNum( i ) );
        }
    }

    public void InitDisplay() {
        itemTileLabel.text = string.Empty;

        foreach( Transform child in iconAnchor.transform ) {
            Destroy( child.gameObject );
        }

        basePayLabel.text = "0";
        presentPayLabel.text = "0";

        addPointLabel.gameObject.SetActive( false );
        itemInfoAnchor.SetActive( false );
    }
}
