using UnityEngine;

/// <summary>
/// 퀘스트 패널의 순환 페이지 스크롤: "List" 의 자식들이 세로로 한 페이지씩 놓이고, 현재 페이지는 두 번째 자식이다
/// (앞뒤에 한 페이지씩). 다음 페이지로 넘기면 첫 자식을 맨 뒤로 보내고 OnChangedPage 로 새 현재 페이지를 알린다.
/// </summary>
public class SlowSwipeCircularScroll : MonoBehaviour
{
    public delegate void ChangedPageDelegate(Transform currentPage);
    public event ChangedPageDelegate OnChangedPage;

    public float m_fSpeed = 4f;

    private RectTransform m_rtrnfList;
    private float m_fPageHeight;
    private float m_fOffset;

    void Awake()
    {
        m_rtrnfList = (RectTransform)transform.Find("List");
    }

    public void Init()
    {
        m_fPageHeight = ((RectTransform)transform).rect.height;
        m_fOffset = 0f;
        LayoutPages();

        if (m_rtrnfList.childCount > 1 && OnChangedPage != null)
            OnChangedPage(m_rtrnfList.GetChild(1));
    }

    public void ToNextPage(bool bAnimate)
    {
        if (m_rtrnfList.childCount < 2)
            return;

        m_rtrnfList.GetChild(0).SetAsLastSibling();
        // 이전 페이지 자리에서 현재 자리로 천천히 올라온다.
        m_fOffset = bAnimate ? -m_fPageHeight : 0f;
        LayoutPages();

        if (OnChangedPage != null)
            OnChangedPage(m_rtrnfList.GetChild(1));
    }

    void Update()
    {
        if (m_fOffset == 0f)
            return;

        m_fOffset = Mathf.MoveTowards(m_fOffset, 0f, m_fPageHeight * m_fSpeed * Time.deltaTime);
        LayoutPages();
    }

    private void LayoutPages()
    {
        for (int i = 0; i < m_rtrnfList.childCount; i++)
        {
            RectTransform rtrnfPage = (RectTransform)m_rtrnfList.GetChild(i);
            rtrnfPage.anchoredPosition = new Vector2(0f, (1 - i) * m_fPageHeight + m_fOffset);
        }
    }
}
