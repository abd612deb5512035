/*
 * Shows the customer-service web page in a popup: Awake opens a web view at the configured URL,
 * the web view's close is forwarded as ClosePopupEvent, and CloseWebView detaches that handler and
 * tears the view down.
 */
using LitJson;
using UnityEngine;
using UnityEngine.Events;

public class PopupCustomerService : MonoBehaviour
{
    public delegate void ClosePopupDelegate();

    public event ClosePopupDelegate ClosePopupEvent;

    private WebViewController m_webViewController;

    private void Awake()
    {
        InitWebview();
    }

    private void InitWebview()
    {
        m_webViewController = new WebViewController();

        // The top inset is 103 pixels at a screen height of 1080, scaled by the device height; for
        // example, a height of 2160 gives 206.
        UniWebViewEdgeInsets edgeInsets = new UniWebViewEdgeInsets((int)(103 * (Config.instance.DeviceScreenHeight / 1080.0)), 0, 0,
            0);
        // CS页
        m_webViewController.Init(Config.instance.SystemSettingList["csUrl"], edgeInsets, true, false);
        if (Config.instance.ServiceCode == EnServiceCode.RU)
        {
            transform.Find("PopupBackground/Image/ImageTitle").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("PopupBackground/Image/ImageTitle").gameObject.SetActive(true);
        }

        m_webViewController.closeAction += ClosePopup;
    }

    private void ClosePopup()
    {
        ClosePopupEvent();
    }

    public void CloseWebView()
    {
        m_webViewController.closeAction -= ClosePopup;

        // The controller is destroyed only when its Count is positive.
        if (m_webViewController.Count > 0)
            m_webViewController.OnDestroy();
    }
}
