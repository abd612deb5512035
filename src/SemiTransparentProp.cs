/*
 * Fades a prop's renderers to alpha 0.3 when SemiTransparent is set and back to 1 when it is
 * cleared, and exposes its collider, looked up once and cached.
 */
using UnityEngine;

/// <summary>
/// 카메라와 플레이어 사이를 가리는 지형 소품: 가리는 동안 반투명하게 그린다 (CameraControl).
/// </summary>
public class SemiTransparentProp : MonoBehaviour
{
    private const float k_fTransparentAlpha = 0.3f;

    private Collider m_collider;
    private Renderer[] m_renderers;
    private bool m_bSemiTransparent;

    public Collider Collider
    {
        get
        {
            if (m_collider == null)
                m_collider = GetComponent<Collider>();
            return m_collider;
        }
    }

    public bool SemiTransparent
    {
        get { return m_bSemiTransparent; }
        set
        {
            // Setting the same value again writes no materials.
            if (m_bSemiTransparent == value)
                return;
            m_bSemiTransparent = value;

            // Renderers are gathered on the first change only; children added later are not faded.
            if (m_renderers == null)
                m_renderers = GetComponentsInChildren<Renderer>();

            float fAlpha = value ? k_fTransparentAlpha : 1f;
            for (int i = 0; i < m_renderers.Length; i++)
            {
                // Renderer.material gives each renderer its own material instance, so props
                // sharing a material fade independently.
                Color color = m_renderers[i].material.color;
                color.a = fAlpha;
                m_renderers[i].material.color = color;
            }
        }
    }
}
