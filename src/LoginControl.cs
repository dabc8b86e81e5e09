/*
 * Drives the login screen through its stages by listening to login events. OnEnable shows the
 * buttons, hides the gauge, subscribes to the Facebook, sign-in, profile and socket events,
 * disables both buttons, and gets or re-signs the MasterManager. OnDisable removes the same
 * handlers. Facebook initialization enables the buttons, and each press swaps the buttons for the
 * progress gauge. Each successful stage advances the gauge, and socket login marks the server as
 * connected and switches the game state to TitleDraw. Failures show the loginFailed object, and
 * Facebook failures also log out and bring the buttons back.
 */
using UnityEngine;

using ICSharpCode.SharpZipLib.Zip;
using Baccarat.Manager;

public class LoginControl : MonoBehaviour 
{
	public UILabel[] loadingLabelList;
	public UIButton facebookLoginButton;
	public UIButton GuestLoginButton;
	public UILabel versionLabel;
	
	MasterManager masterManager;

	public GameObject buttonSetAnchor;
	public GameObject gaugebarObjectAnchor;
	public GameObject gaugebarObject;
	
	/// <summary>
	/// Write-only. Sets the gauge's X scale, from 0 for empty to 1 for full.
	/// </summary>
	float ProgressPercent { set {
		gaugebarObject.transform.localScale = new Vector3(value, 1, 1);
	} }
	
	void OnEnable()
	{
		buttonSetAnchor.SetActive(true);
		gaugebarObjectAnchor.SetActive(false);
		CheckActiveLabelList(0);
		
		//-- 페이스북
		FacebookManager.OnAutoLoginEvent.OnAction += OnAutoLogin;
		FacebookManager.OnFBInitOKEvent.OnAction += OnFBInitOK;
		MasterManager.OnFBLoginSuccessEvent.OnAction += OnFBLoginSuccess;
		MasterManager.OnFBLoginFailedEvent.OnAction += OnFBLoginFailed;
		MasterManager.OnFBLoginCancelEvent.OnAction += OnFBLoginCanceled;
		MasterManager.OnSocialSigninSuccessEvent.OnAction += OnSocialSigninSuccess;
		MasterManager.OnSocialSigninFailedEvent.OnAction += OnSocialSigninFailed;
		MasterManager.OnLoginSuccessEvent.OnAction += OnLoginSuccess;
		MasterManager.OnLoginFailedEvent.OnAction += OnLoginFailed;
		MasterManager.OnMyProfileSuccessEvent.OnAction += OnMyProfileSuccess;
		MasterManager.OnMyProfileFailedEvent.OnAction += OnMyProfileFailed;
		
		//-- 소켓
		MasterManager.OnSocketLoginSuccessEvent.OnAction += OnSocketLoginSuccess;
		MasterManager.OnCreateRoomSuccessEvent.OnAction += OnCreateRoomSuccess;
		MasterManager.OnOutRoomSuccessEvent.OnAction += OnOutRoomSuccess;
		
		// Both buttons stay disabled until OnFBInitOK wires them up and enables them.
		facebookLoginButton.isEnabled = false;
		GuestLoginButton.isEnabled = false;
		
		ProgressPercent = 0f;
		
		// The first enable creates the manager and shares it with ServerControl. Later enables
		// keep the same manager and call ReSign instead.
		if (masterManager == null)
		{
			masterManager = MasterManager.GetInstance();
			ServerControl.Instance.masterManager = masterManager;
		}
		else
		{
			masterManager.ReSign();
		}
	}

	/// <summary>
	/// Shows only the label at labelNum, which must be a valid index into loadingLabelList.
	/// </summary>
	void CheckActiveLabelList(int labelNum)
	{
		for (int i = 0; i < loadingLabelList.Length; i++)
		{
			loadingLabelList[i].gameObject.SetActive(false);
		}
		loadingLabelList[labelNum].gameObject.SetActive(true);
	}
	
	void OnDisable()
	{
		//-- 페이스북
		FacebookManager.OnAutoLoginEvent.OnAction -= OnAutoLogin;
		FacebookManager.OnFBInitOKEvent.OnAction -= OnFBInitOK;
		MasterManager.OnFBLoginSuccessEvent.OnAction -= OnFBLoginSuccess;
		MasterManager.OnFBLoginFailedEvent.OnAction -= OnFBLoginFailed;
		MasterManager.OnFBLoginCancelEvent.OnAction -= OnFBLoginCanceled;
		MasterManager.OnSocialSigninSuccessEvent.OnAction -= OnSocialSigninSuccess;
		MasterManager.OnSocialSigninFailedEvent.OnAction -= OnSocialSigninFailed;
		MasterManager.OnLoginSuccessEvent.OnAction -= OnLoginSuccess;
		MasterManager.OnLoginFailedEvent.OnAction -= OnLoginFailed;
		MasterManager.OnMyProfileSuccessEvent.OnAction -= OnMyProfileSuccess;
		MasterManager.OnMyProfileFailedEvent.OnAction -= OnMyProfileFailed;
		
		//-- 소켓
		MasterManager.OnSocketLoginSuccessEvent.OnAction -= OnSocketLoginSuccess;
		MasterManager.OnCreateRoomSuccessEvent.OnAction -= OnCreateRoomSuccess;
		MasterManager.OnOutRoomSuccessEvent.OnAction -= OnOutRoomSuccess;
	}
	
	/// <summary>
	/// Returns the message unchanged, so each log line is the localized random message.
	/// </summary>
	string LogProgress( string msg )
	{
		return msg;
	}

	//-- 페이스북
	public void OnFBInitOK()
	{
		CheckActiveLabelList(1);
		ServerControl.Instance.SendLoginLogToServer(4, 1);
		DCUtility.Log(LogProgress(Localization.Get(RandomMessage())));
		facebookLoginButton.isEnabled = true;
		
		// Clearing before adding keeps a repeated initialization from stacking several click
		// handlers.
		facebookLoginButton.onClick.Clear();
		facebookLoginButton.onClick.Add(new EventDelegate(delegate() {
			CheckActiveLabelList(2);
			ServerControl.Instance.SendLoginLogToServer(5, 1);
			buttonSetAnchor.SetActive(false);
			gaugebarObjectAnchor.SetActive(true);
			masterManager.facebookManager.Login();
		}));
		
		GuestLoginButton.isEnabled = true;
		GuestLoginButton.onClick.Clear();
		GuestLoginButton.onClick.Add(new EventDelegate(delegate() {
			buttonSetAnchor.SetActive(false);
			gaugebarObjectAnchor.SetActive(true);
			// Guest login skips the Facebook dialog and reports a Facebook login success with
			// fixed arguments.
			masterManager.OnFBLoginSuccess("YOUR_FACEBOOK_GUEST_USER_ID", "cc");
		}));
	}
	
	public void OnAutoLogin()
	{
		DCUtility.Log(LogProgress(Localization.Get(RandomMessage())));
		// Gauge steps in call order are 0.1 for auto login, 0.3 for Facebook login, 0.5 for social
		// sign-in, 0.7 for login, 0.9 for profile and 1 for socket login.
		ProgressPercent = 0.1f;
	}
	
	public void OnFBLoginSuccess()
	{
		CheckActiveLabelList(3);
		ServerControl.Instance.SendLoginLogToServer(6, 1);
		DCUtility.Log(LogProgress(Localization.Get(RandomMessage())));
		ProgressPercent = 0.3f;
	}
	
	public void OnFBLoginFailed()
	{
		DCUtility.Log(LogProgress(Localization.Get(RandomMessage())));
		
		// The second argument to SendLoginLogToServer is 1 on success paths and 0 on the failure
		// and cancel paths.
		ServerControl.Instance.SendLoginLogToServer(6, 0);
		
		// The check avoids starting loginFailed again while it is already active.
		if(!GameObjectProvider.Instance.GetObject("loginFailed").activeSelf)
			GameObjectProvider.Instance.StartupObject("loginFailed", null);
		
		// Logging out, restoring the buttons and hiding the gauge returns the screen to its
		// pre-login state so the player can try again.
		masterManager.facebookManager.Logout();
		buttonSetAnchor.SetActive(true);
		gaugebarObjectAnchor.SetActive(false);
	}
	
	public void OnFBLoginCanceled()
	{
		DCUtility.Log(LogProgress(Localization.Get(RandomMessage())));
		
		ServerControl.Instance.SendLoginLogToServer(6, 0);
		
		masterManager.facebookManager.Logout();
		buttonSetAnchor.SetActive(true);
		gaugebarObjectAnchor.SetActive(false);
	}
	
	//-- 소셜 싸인
	public void OnSocialSigninSuccess()
	{		
		DCUtility.Log(LogProgress(Localization.Get(RandomMessage())));
		ProgressPercent = 0.5f;		
	}
	
	public void OnSocialSigninFailed()
	{
		DCUtility.Log(LogProgress(Localization.Get(RandomMessage())));
		if(!GameObjectProvider.Instance.GetObject("loginFailed").activeSelf)
			GameObjectProvider.Instance.StartupObject("loginFailed", null);
	}
	
	//-- 로그인
	public void OnLoginSuccess()
	{
		DCUtility.Log(LogProgress(Localization.Get(RandomMessage())));
		ProgressPercent = 0.7f;
	}
	
	public void OnLoginFailed()
	{
		DCUtility.Log(LogProgress(Localization.Get(RandomMessage())));
		if(!GameObjectProvider.Instance.GetObject("loginFailed").activeSelf)
			GameObjectProvider.Instance.StartupObject("loginFailed", null);
	}
	
	//-- 프로필 받기
	public void OnMyProfileSuccess()
	{
		DCUtility.Log(LogProgress(Localization.Get(RandomMessage())));		
		ProgressPercent = 0.9f;
	}
	
	public void OnMyProfileFailed()
	{
		DCUtility.Log(LogProgress(Localization.Get(RandomMessage())));
		
		if(!GameObjectProvider.Instance.GetObject("loginFailed").activeSelf)
			GameObjectProvider.Instance.StartupObject("loginFailed", null);		
	}
	
	string RandomMessage()
	{
		// The int overload of Range excludes its upper bound, so the key is one of 1000309 to
		// 1000320. It is passed to Localization.Get as a string.
		return Random.Range(1000309,1000321).ToString();
	}
	
	//-- 소켓
	public void OnSocketLoginSuccess()
	{
		DCUtility.Log(LogProgress(Localization.Get("1000321")));//login success
		ServerControl.Instance.SendLoginLogToServer(7, 1);
		ProgressPercent = 1f;
		GameControl.Instance.isConnectServer = true;
		// Only socket login success reaches full progress, sets isConnectServer and requests the
		// TitleDraw state.
		GameControl.Instance.GameStateTransition = GameState.TitleDraw;		
	}
	
	/// <summary>
	/// Subscribed in OnEnable but has an empty body, so room creation and leaving do nothing on
	/// this screen.
	/// </summary>
	public void OnCreateRoomSuccess()
	{
	}
	
	public void OnOutRoomSuccess()
	{
	}
}
