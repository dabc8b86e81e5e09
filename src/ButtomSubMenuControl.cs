/*
 * Sends the "INVITE" event to the game controller when invite is pressed.
 */
using UnityEngine;

public class ButtomSubMenuControl : MonoBehaviour 
{
    
    public void buttonAct_invite() {
        GameControl.Instance.EventState("INVITE");
    }

    
}
