/*
 * Keeps a stack of UniWebView pages, each on a GameObject named after its URL. Init creates the
 * view, wires its events, loads the URL and pushes it, and a successful load shows it. OnDestroy
 * runs on the page's close request or a "close" message. It removes the last list entry, destroys
 * the current view and makes the new top current, calling closeAction once the stack is empty.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class WebViewController
{
	public UniWebView webView;
	public UnityAction closeAction;
	public bool isReady;

	private List<UniWebView> webViewList = new List<UniWebView>();
	private string _url;
	private string Name;

	public WebViewController()
	{

	}

	public int Count
	{
		get{return webViewList.Count; }
	}

	public void Init(string argUrl, UniWebViewEdgeInsets edge, bool backButtonEnable, bool loadOnStart)
	{
		_url = argUrl;
		Name = argUrl;
		webView = CreateWebView();
		PreparationWebView(webView);
		webView.Load(_url);
        webView.insets = edge;
        webView.backButtonEnable = backButtonEnable;
        webView.loadOnStart = loadOnStart;
		webViewList.Add(webView);
	}

	private UniWebView CreateWebView()
	{
		Debug.Log(Name);
		// Reuses an existing GameObject with the URL as its name, so opening the same URL twice
		// stacks two UniWebView components on one object.
		GameObject webViewObject = GameObject.Find(Name);
		if(webViewObject == null)
			webViewObject = new GameObject(Name);
        UniWebView webView = webViewObject.AddComponent<UniWebView>();
        webView.toolBarShow = true;
        webView.SetHorizontalScrollBarShow(false);
        return webView;
	}

	private void PreparationWebView(UniWebView webView)
	{
		webView.SetShowSpinnerWhenLoading(true);
        webView.SetSpinnerLabelText("Loading");
		webView.OnReceivedKeyCode += OnReceivedKeyCode;
		webView.OnLoadComplete += OnLoadComplete;
		webView.OnReceivedMessage += OnReceivedMessage;
		webView.OnWebViewShouldClose += OnWebViewShouldClose;
	}

	private void OnReceivedKeyCode(UniWebView webView, int keyCode)
	{
	}

    private bool OnWebViewShouldClose(UniWebView webView)
    {
        OnDestroy();
		// Returning false keeps the plugin from closing the view itself; OnDestroy has already
		// removed it.
		return false;
    }

    private void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
        isReady = success;
        if (success) {
            webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
        } else {
            Debug.Log("You Fail Load Webview");
        }
	}

	private void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
	{
		if (message.path == "close")
		{
			OnDestroy();
		}
	}

	public void OnDestroy()
	{
		webViewList.RemoveAt(webViewList.Count-1);
		// When other UniWebView components share the object, only this component is destroyed;
		// otherwise the whole GameObject goes.
		if(webView.gameObject.GetComponents<UniWebView>().Length > 1)
			GameObject.Destroy(webView);
		else
			GameObject.Destroy(webView.gameObject);
		if(webViewList.Count > 0)
			webView = webViewList[webViewList.Count-1];
		else if(closeAction != null)
		{
			closeAction();
		}
	}

    public void ShowWebView(int nListIndex)
    {
        webViewList[nListIndex].Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
    }
}
