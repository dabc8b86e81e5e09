/*
 * Coupon entry popup: on apply, it sends the typed code to the server. On a non-null reply, it
 * clears the field, opens the success popup, flags the top menu's new icon and destroys itself.
 */
using UnityEngine;

using Baccarat.MessageSet;

public class CouponPopControl : MonoBehaviour {
	
	public UIInput input;
	
	void OnEnable () {
		GameObjectProvider.Instance.QuitObject("waitMessage");
	}

	public void CouponApplyHandler () {
		
		// An empty field sends nothing and shows no overlay.
		if ( input.value == string.Empty ) {
			return;
		}
		
		GameObjectProvider.Instance.StartupObject("waitMessage",null);
		
		ServerControl.Instance.RequestCoupon( input.value, CouponData );
	}
	
	void CouponData( Res_Coupon data ) {
		// A null reply clears the input and keeps the popup open for another try.
		if ( data == null ) {
			input.value = string.Empty;
			return;
		}
		
		input.value = string.Empty;
		
		GameObjectProvider.Instance.InstancePrefabNGUI("couponPop-success",null,null);
		
		GameObjectProvider.Instance.GetObject("topMain").GetComponent<TopMainControl>().SetNewIcon(true);
		
		Destroy(this.gameObject);
	}
}
