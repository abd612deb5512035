using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 웹뷰 팝업: 주어진 URL 을 WebViewController 로 띄우고, 닫기 버튼이나 웹뷰의 마지막 페이지가 닫히면 팝업을 없앤다.
/// </summary>
public class PopupWebviewControl : MonoBehaviour
{
    WebViewController m_webViewController;

    public void Init(string sUrl)
    {
        m_webViewController = new WebViewController();
        // 상단 103 픽셀(1080 기준)은 제목 영역이다.
        UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets((int)(103d * (Config.instance.DeviceScreenHeight / 1080d)), 0, 0, 0);
        m_webViewController.Init(sUrl, insets, true, false);
        m_webViewController.closeAction += ClosePopup;

        Button btnClose = transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        btnClose.onClick.RemoveAllListeners();
        btnClose.onClick.AddListener(ClosePopup);
    }

    void ClosePopup()
    {
        m_webViewController.closeAction -= ClosePopup;
        if (m_webViewController.Count > 0)
            m_webViewController.OnDestroy();

        transform.SetParent(null);
        Destroy(gameObject);
    }
}
