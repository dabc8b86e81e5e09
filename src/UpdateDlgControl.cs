/*
 * Shows a message and opens the stored URL with Application.OpenURL when the update button is
 * pressed; InitMsg must run first to set both.
 */
using Baccarat;

public class UpdateDlgControl : DCAnimateClose {
	public UILabel msgLabel;
	
	string msg;
	string openURL;

	public void InitMsg(string arg, string url) {
		openURL = url;
		msg = arg;
		msgLabel.text = msg;
	}
	
	public void ButtonActUpdate() {
		UnityEngine.Debug.Log("ButtonActUpdate");
		UnityEngine.Application.OpenURL(openURL);
	}
}
