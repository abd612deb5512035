// Stands in for the UniWebView package (an in-game web view): there is no web view here, so a Load fails on the
// next frame (OnLoadComplete with success false) and Show shows nothing.
using System;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate void ReceivedKeyCodeDelegate(UniWebView webView, int keyCode);
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

	public event ReceivedKeyCodeDelegate OnReceivedKeyCode;
	public event LoadCompleteDelegate OnLoadComplete;
	public event ReceivedMessageDelegate OnReceivedMessage;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;

	public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
	public bool toolBarShow;
	public bool backButtonEnable = true;
	public bool loadOnStart;
	public string url;

	bool m_loading;

	public void SetHorizontalScrollBarShow(bool show) { }
	public void SetShowSpinnerWhenLoading(bool show) { }
	public void SetSpinnerLabelText(string text) { }

	public void Load(string aUrl)
	{
		url = aUrl;
		m_loading = true;
	}

	public bool Show(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction)
	{
		return false;
	}

	void Update()
	{
		if (!m_loading) return;
		m_loading = false;
		if (OnLoadComplete != null) OnLoadComplete(this, false, "No web view in this build: " + url);
	}
}
