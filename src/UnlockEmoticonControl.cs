/*
 * Purchase dialog for a locked emoticon set. Startup reads an EmoticonSetData and shows the
 * player's balance against the set's price: in chips for the chip buy type, otherwise in gold.
 * ButtonActBuy requests the purchase behind a wait message and refreshes the emoticon window when
 * the reply is not null.
 */
using UnityEngine;
using Baccarat;
using Core;
using Baccarat.MessageSet;

public class UnlockEmoticonControl : DCAnimateClose {
	public UILabel descLabel;
	public UILabel costNumLabel;
	public UILabel costNumLabelInButton;
	public UILabel emoticonSetLabel;
	
	public DCTabSelect costTab;
	
	EmoticonSetData emoticonSetData;
	
	public override void Startup(object arg) {
		emoticonSetData = arg as EmoticonSetData;
		string str;
		if (emoticonSetData.buyType == (int)Res_BuyEmoticon.CostType.COST_TYPE_CHIP0) {
			costTab.tabSelect(0);
			// Chip balances above 99000 show as "99K+", and the balance and price are joined as
			// balance/price.
			str = ServerControl.Instance.playerInfo.userChips > 99000 ? "99K+" : DCUtility.IntToSimple(ServerControl.Instance.playerInfo.userChips);
			costNumLabel.text = string.Format("{0}/{1}", str, DCUtility.IntToSimple(emoticonSetData.buyCost, true));
			costNumLabelInButton.text = string.Format("Cx{0}", DCUtility.IntToSimple(emoticonSetData.buyCost, true));
		}
		else {
			costTab.tabSelect(1);
			// Gold above 99 shows as "99+", so 150 gold against a price of 20 reads "99+/20".
			str = ServerControl.Instance.playerInfo.userGold > 99 ? "99+" : ServerControl.Instance.playerInfo.userGold.ToString();
			costNumLabel.text = string.Format("{0}/{1}", str, emoticonSetData.buyCost);
			costNumLabelInButton.text = string.Format("Gx{0}", emoticonSetData.buyCost);
		}
		
		descLabel.text = string.Format(Localization.Get("1000301"), Localization.Get(emoticonSetData.emoticonName));
		emoticonSetLabel.text = emoticonSetData.setIcon;
	}
	
	public void ButtonActBuy() {
		GameObjectProvider.Instance.StartupObject("waitMessage");
		ServerControl.Instance.GetBuyEmoticon(emoticonSetData.emoticonSetID, (data) => {
			GameObjectProvider.Instance.QuitObject("waitMessage");
			
			if (data != null) {
				EmoticonWindowControl emoControl =  GameObjectProvider.Instance.GetObject("emoticon").GetComponent<EmoticonWindowControl>();
				emoControl.Refresh();
			}
		});
	}
}
