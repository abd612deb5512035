/*
 * Hosts a web view that shows the notice list URL from system settings and turns its close action
 * into ClosePopupEvent for the owner. CloseWebView detaches that handler and tears the view down.
 */
using UnityEngine;
using UnityEngine.UI;
using RTLService;

public class PopupNoticeControl : MonoBehaviour
{
    public delegate void ClosePopupDelegate();
    public event ClosePopupDelegate ClosePopupEvent;

    WebViewController m_webViewController;

    void Awake()
    {
        InitWebview();
    }

    void InitWebview()
    {
        m_webViewController = new WebViewController();
        Debug.Log("height : " + Screen.height);
        // The top inset is 103 pixels at a 1080 reference height, scaled by device height: 2160
        // gives 206 and 720 gives 68.
        UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets((int)(103d * (Config.instance.DeviceScreenHeight / 1080d)), 0, 0, 0);
        m_webViewController.Init(Config.instance.SystemSettingList["noticeListUrl"], insets, true, false);

        if (Config.instance.ServiceCode == EnServiceCode.RU)
            transform.Find("PopupBackground/Image/ImageTitle").gameObject.SetActive(false);
        else
            transform.Find("PopupBackground/Image/ImageTitle").gameObject.SetActive(true);

        m_webViewController.closeAction += ClosePopup;
    }

    void ClosePopup()
    {
        ClosePopupEvent();
    }

    public void CloseWebView()
    {
        m_webViewController.closeAction -= ClosePopup;
        // Teardown runs only when Count is above zero.
        if (m_webViewController.Count > 0)
            m_webViewController.OnDestroy();
    }
}
