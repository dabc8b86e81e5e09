/*
 * Keeps a submenu's new-message badge up to date and opens the coupon and help popups. Each time
 * the submenu is enabled, it asks the server for game info behind the wait indicator. The badge
 * shows only when the count is above zero, and SetMessageCount applies the same rule to a count a
 * caller passes in.
 */
using UnityEngine;
using Baccarat.MessageSet;

public class SubMenuControl : MonoBehaviour 
{
	public GameObject	messageCountObj;
	public UILabel		messageCountLabel;
	
	void OnEnable()
	{
		UpdateData();
	}
	
	void UpdateData()
	{
		GameObjectProvider.Instance.StartupObject("waitMessage");
		ServerControl.Instance.GetGameInfo( (Res_UserGameInfo data) => {
			GameObjectProvider.Instance.QuitObject("waitMessage");
			if(data.newMessageCount > 0)
			{
				messageCountObj.SetActive(true);
				messageCountLabel.text = data.newMessageCount.ToString();
			}
			else 
			{
				messageCountObj.SetActive(false);
			}
		});
	}
	
	public void SetMessageCount (int count)
	{
		if(count > 0){
			messageCountObj.SetActive(true);
			messageCountLabel.text = count.ToString();
		}
		else{
			messageCountObj.SetActive(false);
		}
	}
	
	public void ButtonActCoupon()
	{
		// Raises the shared wait indicator before the coupon popup is created. Nothing in this
		// method clears it.
		GameObjectProvider.Instance.StartupObject("waitMessage");
		GameObjectProvider.Instance.InstancePrefabNGUI("couponPop");
		gameObject.SetActive(false);
	}
	
	public void ButtonActHelp()
	{
		GameObjectProvider.Instance.InstancePrefabNGUI("helpPop");
		gameObject.SetActive(false);
	}
}
