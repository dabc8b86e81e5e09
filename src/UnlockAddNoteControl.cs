/*
 * Dialog for buying the additional note tab with gold. It shows the player's gold against a price
 * of 10. With enough gold it requests the purchase and, on success, unlocks the tab on the
 * historyNote object. Otherwise it opens the not-enough dialog.
 */
using UnityEngine;

public class UnlockAddNoteControl : DCAnimateClose {

    public UILabel itemNumLabel;


    public override void Startup() {
        base.Startup();

        itemNumLabel.text = string.Format( "{0}/10", ServerControl.Instance.playerInfo.userGold.ToString( "N0" ) );
    }

    public void ButtonActBuyItem() {
        // Checks against the same price of 10 shown in the label.
        if (ServerControl.Instance.playerInfo.userGold >= 10) {
            GameObjectProvider.Instance.StartupObject("waitMessage", null);

            ServerControl.Instance.GetNotePurchase(success => {
                GameObjectProvider.Instance.QuitObject("waitMessage");

                if( success ) {
                    HistoryNoteControl historyControl = GameObjectProvider.Instance.GetObject( "historyNote" ).GetComponent<HistoryNoteControl>();
                    
                    historyControl.OpenTabUpdate();
                }

            });

        }
        else {
            GameObject go = GameObjectProvider.Instance.InstancePrefabNGUI("notEnoughDlg", null);

            go.SetActive(true);
        }
    }
}
