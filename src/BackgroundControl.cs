/*
 * Shows the background and picks a tab from the game state. The boxed arg must be an int, or the
 * unboxing cast throws.
 */
using UnityEngine;

public class BackgroundControl : DCObject 
{
    public DCTabSelect bgTab;

    public override void Startup(object arg)
    {
		GameState iState = (GameState)(int)arg;

		gameObject.SetActive(true);

		switch(iState)
		{
			case GameState.TableList:
			case GameState.GameMain:
				// Table list and game main share tab 1, and invite and friend list share tab 3.
				bgTab.tabSelect(1);
				break;
			case GameState.Shop:
				bgTab.tabSelect(2);
				break;	
			case GameState.Invite:
            case GameState.FriendList:
				bgTab.tabSelect(3);
				break;
            default:
                bgTab.tabSelect(0);
                break;
		}			
    }
}
