/*
 * Dialog for joining the table a buddy is sitting at. Startup shows the buddy's picture and level,
 * writes placeholder labels, then requests the table detail for uInfo.tableID. DataReceive
 * replaces the placeholders with the room, betting limits, round count and player count. Yes joins
 * that table over the socket and, on a non-null reply, moves the game into the quick-start state.
 */
using UnityEngine;
using Baccarat.MessageSet;

public class MoveBuddyControl : DCAnimateClose {
	
	public UITexture userPicture;
	public UILabel levelLabel;
	public UILabel roomLabel;
	public UILabel tableLabel;
	public UILabel roundLabel;
	public UILabel userLabel;
	
	UserInfo uInfo;
	
	public override void Startup (object arg) {
		uInfo = arg as UserInfo;
		base.Startup();
		
		Texture tex = UserInfoCache.GetUserPicture( uInfo.userID );
		if ( tex == null ) {
			ServerControl.Instance.LoadImageCoroutine(uInfo.userPicUrl, uInfo.userID,
			delegate( Texture tex2 ){	
				userPicture.mainTexture = tex2;
			});
		} else {
			userPicture.mainTexture = tex;
		}
		
		levelLabel.text = uInfo.userLevel.ToString();
		
		// Placeholders are written first, so the labels have content while the detail request is
		// pending.
		InitDisplay();
		GameObjectProvider.Instance.StartupObject("waitMessage",null);
		ServerControl.Instance.GetTableDeatil(uInfo.tableID, DataReceive);
	}
	
	public void DataReceive ( Res_TableDetail data ) {
		GameObjectProvider.Instance.QuitObject("waitMessage");
		
		roomLabel.text = string.Format("{0} {1}(lv.{2})", Localization.Get("1000083"),data.tableDetails.roomId, data.tableDetails.minUserLevel );
		// The table line reads as "label tableId(min/max)", with both limits shortened by
		// IntToSimple.
		tableLabel.text = string.Format ("{0} {1}({2}/{3})", Localization.Get("1000084"), data.tableDetails.tableId, DCUtility.IntToSimple(data.tableDetails.minBettingChip, false), DCUtility.IntToSimple(data.tableDetails.maxBettingChip, false) );
		roundLabel.text = string.Format("{0} {1}", Localization.Get("1000200"), data.tableDetails.roundCount );
		userLabel.text = string.Format("{0} {1}", Localization.Get("1000201"), data.tableUser );
	}
	
	public void InitDisplay() {
		roomLabel.text = string.Format("{0} {1}(lv.{2})", Localization.Get("1000083"), string.Empty, string.Empty );
		tableLabel.text = string.Format ("{0} {1}({2}/{3})", Localization.Get("1000084"), string.Empty, 0, 0 );
		roundLabel.text = string.Format("{0} {1}", Localization.Get("1000200"), 0 );
		userLabel.text = string.Format("{0} {1}", Localization.Get("1000201"), 0 );
	}

	public void ButtonActYes () {
			// No wait overlay is shown here, and a null join reply leaves the game state
			// unchanged.
			ServerControl.Instance.SocketGameJoin(uInfo.tableID, false, delegate(Res_Join data) {
				if (data == null) {
					return;
				}
				GameControl.Instance.EventState("QUICKSTART");
			});
	}
	

}
