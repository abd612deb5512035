/*
 * Drives the loading panel found as the child "PanelLoading". StartLoading resets the slider to 0
 * and shows the panel. SetProgressValue animates the slider toward a target over a duration in a
 * coroutine. EndLoading fills the slider, hides the panel and raises OnEndLoadingScene. At most
 * one progress coroutine runs at a time, tracked in m_progressCoroutine, and all three of these
 * methods stop the running one first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 씬 전환 로딩 화면: StartLoading 으로 보이고, 진행 바는 SetProgressValue 로 주어진 시간 동안 목표값까지 차오르며,
/// EndLoading 으로 숨기면서 OnEndLoadingScene 을 알린다.
/// </summary>
public class LoadingControl : MonoBehaviour
{
    public delegate void EndLoadingSceneDelegate();
    public event EndLoadingSceneDelegate OnEndLoadingScene;

    private Transform m_trnfLoading;
    private Slider m_sliderProgress;
    private Coroutine m_progressCoroutine;

    void Awake()
    {
        m_trnfLoading = transform.Find("PanelLoading");
        // Awake has to run before any other member is used, because these lookups fill the fields
        // that every method reads.
        m_sliderProgress = m_trnfLoading.Find("Slider").GetComponent<Slider>();
        m_trnfLoading.gameObject.SetActive(false);
    }

    public bool IsLoadingActiveSelf
    {
        get { return m_trnfLoading.gameObject.activeSelf; }
    }

    public void StartLoading()
    {
        if (m_progressCoroutine != null)
        {
            StopCoroutine(m_progressCoroutine);
            m_progressCoroutine = null;
        }
        m_sliderProgress.value = 0f;
        m_trnfLoading.gameObject.SetActive(true);
    }

    public void EndLoading()
    {
        if (m_progressCoroutine != null)
        {
            StopCoroutine(m_progressCoroutine);
            m_progressCoroutine = null;
        }

        // Calling EndLoading while the panel is already hidden does nothing and raises no event,
        // so repeated calls notify only once.
        if (!m_trnfLoading.gameObject.activeSelf)
            return;

        m_sliderProgress.value = 1f;
        m_trnfLoading.gameObject.SetActive(false);

        if (OnEndLoadingScene != null)
            OnEndLoadingScene();
    }

    public void SetProgressValue(float fValue, float fDuration)
    {
        if (m_progressCoroutine != null)
            StopCoroutine(m_progressCoroutine);
        m_progressCoroutine = StartCoroutine(MoveProgress(fValue, fDuration));
    }

    private IEnumerator MoveProgress(float fTarget, float fDuration)
    {
        // The animation starts from the slider's current value, so a new call continues from
        // wherever the previous animation stopped.
        float fStart = m_sliderProgress.value;
        float fElapsed = 0f;
        while (fElapsed < fDuration)
        {
            fElapsed += Time.deltaTime;
            // For example, going from 0.2 to 0.8 over 2 s gives 0.5 after 1 s. Mathf.Lerp clamps t
            // to 1 when the last frame overshoots. A duration of 0 or less skips the loop and
            // jumps straight to the target.
            m_sliderProgress.value = Mathf.Lerp(fStart, fTarget, fElapsed / fDuration);
            yield return null;
        }
        m_sliderProgress.value = fTarget;
        m_progressCoroutine = null;
    }
}
