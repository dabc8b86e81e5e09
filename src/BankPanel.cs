/*
 * Drives the bank popup: each enable runs InitBankPopup, which fetches bank info and stores the
 * commission, limit, box number and check code that the deposit and withdrawal handlers then send.
 * Typing updates the deposit and withdrawal amounts and the preview labels, and the put and get
 * buttons post those amounts. Every successful response callback refreshes the shared player
 * totals and reloads the panel by calling InitBankPopup again. A separate upgrade flow opens a
 * confirm popup first, and PressBuyBtn needs that popup's reference when the upgrade response
 * arrives.
 */
using UnityEngine;
using Baccarat.MessageSet;
using Baccarat.Support;
using Baccarat.Manager;

public class BankPanel : MonoBehaviour {
	private MasterManager masterManager;

	public UIButton inputType;	// key input disable button
	public UIInput inputLabel;
	public UILabel dispalyLabel;
	public UILabel minValue_Label;
	public UILabel charge_Label;
	public UILabel finalPut_Label;
	public UILabel finalGet_Label;
	public UISlider slider;
	public UISprite slider_Foreground;
	public UILabel bankValue_Label;
	public UILabel limitValue_Label;
	public UIButton put_Button;
	public UIButton get_Button;

	private long depositValue;	// 입금 ( user -> bank )
	private long withdrawalValue;	// 출금 ( bank -> user )
	private long limitValue;	// bank limit value

	private string targetUserName;

	/// <summary>
	/// Charge percentage from the last bank-info response; used only for the withdrawal preview.
	/// </summary>
	private int commissionRate;
	/// <summary>
	/// Box number echoed in each get or put request and replaced by every successful response.
	/// </summary>
	private long boxNum;

	private MsgDialogue errorMsg;
	public GameObject upgradeMsg;
	public GameObject upgradeButton;

	/// <summary>
	/// Set by UpgradeBtnOnClick; PressBuyBtn's callback dereferences it on both success and
	/// failure, so the confirm popup must be opened first.
	/// </summary>
	private GameObject confirmPopup;
	// Use this for initialization
	void OnEnable () {
		Debug.Log("Bank OnEnable");
		InitBankPopup();
	}

	public void UpgradeBtnOnClick() {
		confirmPopup = GameObjectProvider.Instance.InstancePrefabNGUI("confirmMessage-bank");
	}
	public void PressBuyBtn() {
		Req_BankInfo msg = new Req_BankInfo()
		{
			clientStatus = Req_BankInfo.ReqCode_BankUpgrade,
			requestCode = "BankUpgrade_Request_Unity",
			userId = masterManager.UID,
			securedUserId = masterManager.SID,
			requestDate = Helper.NowDate()
		};
		// On success the gold total is replaced with the response's userMoney, and the panel is
		// reloaded so its labels show the values the server now returns.
		masterManager.httpManager.RequestHtml (Req_BankInfo.TargetUrl, msg.WriteToJson(), (string json) =>{
			Res_BankInfo receiveData = new Res_BankInfo ();
			receiveData.ReadFromJson (json);
			if (receiveData.serverStatus == Res_BankInfo.ResCodeSuccess) {
				confirmPopup.GetComponent<BankUpgradePop>().KillPopup();

				ServerControl.Instance.playerInfo.userGold = receiveData.userMoney;
				ServerControl.Instance.RefreshAllDisplay();

				InitBankPopup();
				GameObjectProvider.Instance.QuitObject("waitMessage");
			} else {
				confirmPopup.GetComponent<BankUpgradePop>().KillPopup();
				GameObjectProvider.Instance.QuitObject("waitMessage");
				Debug.Log("Res_BankInfo : " + receiveData.message + "________");
				errorMsg = GameObjectProvider.Instance.InstancePrefabNGUI("messagePop").GetComponent<MsgDialogue>();
				errorMsg.startup ("", receiveData.message);
			}
		});
	}

	public void PressCloseBtn() {
		GameObjectProvider.Instance.KillObject("confirmMessage-bank");
	}

	// get Button callback
	public void GetButtonOnClick() {
		// Empty after InitBankPopup resets it and before any input change.
		if (dispalyLabel.text.Length == 0)
			return;
		
		// The display holds comma-grouped text, so commas are stripped before parsing. The parsed
		// value only gates the request; the amount sent is withdrawalValue, set by
		// InputLabelOnChange.
		long keyinValue = long.Parse (dispalyLabel.text.Replace (",", ""));
		if (keyinValue == 0)	// no input
			return;

		GameObjectProvider.Instance.StartupObject("waitMessage");

		Req_GetBankMoney reqData = new Req_GetBankMoney ()
		{
			clientStatus = Req_GetBankMoney.ReqCode,
			requestCode = "GetBankMoney_Request_Unity",
			userId = masterManager.UID,
			securedUserId = masterManager.SID,

			userBoxNum = boxNum,
			getValue = withdrawalValue,
			chkUserId = masterManager.bizUserId,
			checkCode = masterManager.checkCode,
			requestDate = Helper.NowDate()
		};

		masterManager.httpManager.RequestHtml (Req_GetBankMoney.TargetUrl, reqData.WriteToJson (), (string json) => {
			Res_GetBankMoney receiveData = new Res_GetBankMoney ();
			receiveData.ReadFromJson (json);
			if (receiveData.serverStatus == Res_GetBankMoney.ResCodeSuccess) {
				boxNum = receiveData.userBoxNum;
				// A balance exactly at the limit switches the gauge sprite to its full variant.
				if (receiveData.bankValue == limitValue) { 
					slider_Foreground.spriteName = "bank_energy_end";
				}
				else {
					slider_Foreground.spriteName = "bank_energy_first";
				}
				// The "#,###" format renders 0 as an empty string, hence the explicit "0"; 1234567
				// becomes "1,234,567".
				bankValue_Label.text = receiveData.bankValue == 0 ? "0" : string.Format ("{0:#,###}", receiveData.bankValue);
				ServerControl.Instance.playerInfo.userChips = receiveData.userChip;
				ServerControl.Instance.playerInfo.userGold = receiveData.userGold;			
				// Each response carries a new check code, and it is stored on failure too, so the
				// next request sends the latest one.
				masterManager.checkCode = receiveData.checkCode;
				ServerControl.Instance.RefreshAllDisplay();

				// Reloading refetches bank info and resets the input, which clears the amount
				// typed for this request.
				InitBankPopup();
				GameObjectProvider.Instance.QuitObject("waitMessage");
			} else {
				GameObjectProvider.Instance.QuitObject("waitMessage");
				masterManager.checkCode = receiveData.checkCode;
				Debug.Log("Res_GetBankMoney SeverError : " + receiveData.serverStatus + "________");
				errorMsg = GameObjectProvider.Instance.InstancePrefabNGUI("messagePop").GetComponent<MsgDialogue>();
				errorMsg.startup ("", receiveData.message);
			}
		});			
	}

	// put Button callback
	public void PutButtonOnClick() {
		if (dispalyLabel.text.Length == 0)
			return;

		long keyinValue = long.Parse (dispalyLabel.text.Replace (",", ""));
		if (keyinValue == 0)	// no input
			return;		

		// The wait overlay is closed in both branches of the response callback.
		GameObjectProvider.Instance.StartupObject("waitMessage");

		Req_PutBankMoney reqData = new Req_PutBankMoney ()
		{
			clientStatus = Req_PutBankMoney.ReqCode,
			requestCode = "PutBankMoney_Request_Unity",
			userId = masterManager.UID,
			securedUserId = masterManager.SID,

			userBoxNum = boxNum,
			putValue = depositValue,
			chkUserId = masterManager.bizUserId,
			checkCode = masterManager.checkCode,
			requestDate = Helper.NowDate()
		};

		masterManager.httpManager.RequestHtml (Req_PutBankMoney.TargetUrl, reqData.WriteToJson (), (string json) => {
			Res_PutBankMoney receiveData = new Res_PutBankMoney ();
			receiveData.ReadFromJson (json);
			if (receiveData.serverStatus == Res_PutBankMoney.ResCodeSuccess) {
				boxNum = receiveData.userBoxNum;
				if (receiveData.bankValue == limitValue) { 
					slider_Foreground.spriteName = "bank_energy_end";
				}
				else {
					slider_Foreground.spriteName = "bank_energy_first";
				}
				bankValue_Label.text = receiveData.bankValue == 0 ? "0" : string.Format ("{0:#,###}", receiveData.bankValue);
				ServerControl.Instance.playerInfo.userChips = receiveData.userChip;
				ServerControl.Instance.playerInfo.userGold = receiveData.userGold;	
				masterManager.checkCode = receiveData.checkCode;
				ServerControl.Instance.RefreshAllDisplay();

				InitBankPopup();
				GameObjectProvider.Instance.QuitObject("waitMessage");
			} else {
				GameObjectProvider.Instance.QuitObject("waitMessage");
				masterManager.checkCode = receiveData.checkCode;
				Debug.Log("Res_BankInfo SeverError : " + receiveData.serverStatus + "________");
				errorMsg = GameObjectProvider.Instance.InstancePrefabNGUI("messagePop").GetComponent<MsgDialogue>();
				errorMsg.startup ("", receiveData.message);
			}
		});
	}

	public void OnPopup(){
		InitBankPopup ();
	}

	public void InputTypeOnClick() {
		inputType.gameObject.SetActive (false);
		// Hiding the cover button exposes the input field, which is then focused for typing.
		inputLabel.isSelected = true;
	}

	public void InputLabelOnChange()
	{	
		long result;
		// Unparseable text, including an empty field, becomes 0 but is left in the field; negative
		// numbers are clamped and the field is rewritten to "0".
		if (long.TryParse (inputLabel.value, out result)) {
			if (result < 0) {
				inputLabel.value = "0";
				result = 0;
			}
		} else {
			Debug.Log("Parse Failed. set 0");
			result = 0;
		}

		dispalyLabel.text = Helper.ToComma(result);
		finalPut_Label.text = Helper.ToComma(result);
		depositValue = result;			// input chips = deposit

		finalGet_Label.text = Helper.ToComma(GetSumValue(result, commissionRate));	// ex : chips*2%
		withdrawalValue = result;		// input chips = total withdrawal
	}

	public void InitBankPopup() {
		// The overlay started here is closed only in the response callback.
		GameObjectProvider.Instance.StartupObject("waitMessage");
		// Fetched on first use; every other handler reads masterManager, so one of these reloads
		// must run before them.
		if(masterManager == null)
		{
			masterManager = MasterManager.GetInstance();
		}
		inputType.gameObject.SetActive (true);
		inputLabel.value = "";
		dispalyLabel.text = "";

		Req_BankInfo reqData = new Req_BankInfo ()
		{
			clientStatus = Req_BankInfo.ReqCode,
			requestCode = "BankInfo_Request_Unity",
			userId = masterManager.UID,
			securedUserId = masterManager.SID,
			requestDate = Helper.NowDate()
		};

		masterManager.httpManager.RequestHtml (Req_BankInfo.TargetUrl, reqData.WriteToJson(), (string json) => {
			Res_BankInfo receiveData = new Res_BankInfo();
			receiveData.ReadFromJson (json);
			if (receiveData.serverStatus == Res_BankInfo.ResCodeSuccess) {
				// These values feed the next get and put requests: bizUserId becomes chkUserId,
				// and checkCode is echoed back.
				masterManager.bizUserId = receiveData.bizUserId;
				masterManager.checkCode = receiveData.checkCode;
				commissionRate = receiveData.charge;
				boxNum = receiveData.userBoxNum;
				limitValue = receiveData.limitValue;

				// Fill fraction: a bank of 300 with a limit of 1,000 gives 0.3. Float division by
				// a zero limit yields NaN or infinity instead of throwing.
				float high = (float)receiveData.bankValue / (float)receiveData.limitValue;
				slider.value = high;
				if (limitValue == receiveData.bankValue) { 
					slider_Foreground.spriteName = "bank_energy_end";
				}
				else {
					slider_Foreground.spriteName = "bank_energy_first";
				}

				bankValue_Label.text = receiveData.bankValue == 0 ? "0" : string.Format ("{0:#,###}", receiveData.bankValue);
				limitValue_Label.text = "MAX " + string.Format ("{0:#,###}", receiveData.limitValue);
				minValue_Label.text = string.Format ("{0:#,###}", receiveData.minValue);
				charge_Label.text = receiveData.charge.ToString () + "% ";
				// The upgrade button and its popup data appear only when the server quotes a
				// positive upgrade price.
				if(receiveData.upgradeMoney > 0){
					upgradeButton.SetActive(true);
					upgradeMsg.GetComponent<BankUpgradePop>().InitBankUpgradePopup(receiveData.minValue, receiveData.upgradeLimitValue, receiveData.upgradeCharge, receiveData.upgradeMoney);
				}
				else{
					upgradeButton.SetActive(false);
				}

				GameObjectProvider.Instance.QuitObject("waitMessage");
			} else {
				GameObjectProvider.Instance.QuitObject("waitMessage");
				Debug.Log("Res_BankInfo : " + receiveData.message + "________");
				errorMsg = GameObjectProvider.Instance.InstancePrefabNGUI("messagePop").GetComponent<MsgDialogue>();
				errorMsg.startup ("", receiveData.message);
			}
		});
	}

	// The total amount of withdrawing money must be bigger than the actual amount of withdrawing money
	private long GetSumValue(long original, int commission) {	// commission is percentage
		// Ceiling of original × (100 − commission) / 100 for non-negative amounts: 1,001 at 2%
		// gives (98,098 + 99) / 100 = 981, not 980. Amounts above about long.MaxValue / 100
		// overflow the multiplication.
		return ((original * (100 - commission) + 99) / 100);
    }
}
