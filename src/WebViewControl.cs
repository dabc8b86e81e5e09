using UnityEngine;

/// <summary>
/// 로비에 처음 들어올 때 이벤트 웹페이지를 연다 (url 이 없으면 열지 않는다).
/// </summary>
public class WebViewControl : MonoBehaviour
{
	public string url;

	public void StartWebView()
	{
		if (!string.IsNullOrEmpty(url))
			Application.OpenURL(url);
	}
}
