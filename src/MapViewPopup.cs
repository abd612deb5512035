/*
 * Map used in the area popup. A click is converted from screen coordinates to map-local ones, then
 * to a world position at the player's current height. That position is reported through OnClickMap
 * together with the scene name. StartDrawPath replaces any earlier path icons with one icon per
 * corner of the player's NavMeshAgent path. Both rely on the base class's offset and scale, so
 * Initialize must have run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;

/// <summary>
/// 지역 지도 팝업의 지도: 누른 지점을 월드 좌표로 바꿔 OnClickMap 으로 알리고, 자동 이동 경로를 점 아이콘으로 그린다.
/// </summary>
public class MapViewPopup : MapView, IPointerClickHandler
{
    public delegate void ClickMapDelegate(string sSceneName, Vector3 destination);
    public event ClickMapDelegate OnClickMap;

    private List<RectTransform> m_pathIconList = new List<RectTransform>();

    public void OnPointerClick(PointerEventData eventData)
    {
        Vector2 localPosition;
        // The click is dropped when the screen point cannot be projected onto the map's plane.
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform, eventData.position, eventData.pressEventCamera, out localPosition))
            return;

        PlayerControl playerControl = FindObjectOfType<PlayerControl>();
        // A map click carries no height, so the destination takes the player's current Y, or 0
        // when no PlayerControl is found.
        float fHeight = (playerControl != null) ? playerControl.transform.position.y : 0f;
        Vector3 destination = MapViewUtil.ToWorldPosition(localPosition, m_mapOffset, fHeight, 1f, k_fPixelPerUnit);

        if (OnClickMap != null)
            OnClickMap(m_sSceneName, destination);
    }

    /// <summary>
    /// 플레이어 NavMeshAgent 의 현재 경로 꼭짓점마다 경로 아이콘을 놓는다.
    /// </summary>
    public void StartDrawPath()
    {
        for (int i = 0; i < m_pathIconList.Count; i++)
            Destroy(m_pathIconList[i].gameObject);
        // Old icons are removed first, so when there is no agent or path the map is left with no
        // path icons at all.
        m_pathIconList.Clear();

        PlayerControl playerControl = FindObjectOfType<PlayerControl>();
        if (playerControl == null)
            return;
        NavMeshAgent agent = playerControl.GetComponent<NavMeshAgent>();
        if (agent == null || !agent.hasPath)
            return;

        Vector3[] corners = agent.path.corners;
        for (int i = 0; i < corners.Length; i++)
        {
            RectTransform icon = MapViewUtil.AddIcon(MapViewUtil.IconType.Path, transform);
            icon.anchoredPosition = ToMapPosition(corners[i]);
            m_pathIconList.Add(icon);
        }
    }
}
