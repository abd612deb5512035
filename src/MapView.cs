/*
 * Keeps UI icons for the player, monsters, NPCs and party members on a map image. World positions
 * are converted to map pixels through MapViewUtil at 4 pixels per unit, using an offset loaded for
 * the scene. Initialize must run first so that the sprite and m_mapOffset are set. Each icon kind
 * lives in a dictionary keyed by its id: Add creates an icon once and then positions it, Update
 * moves it, Remove destroys it and drops the key, and Terminate destroys everything.
 * UpdatePlayerIcon is virtual so that subclasses can also move the map.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 지도 이미지 위에 플레이어, 몬스터, NPC, 파티원 아이콘을 표시한다. 월드 x, z 를 지도 픽셀로 바꾼다 (MapViewUtil).
/// 미니맵(MapViewHUD)과 지역 지도 팝업(MapViewPopup)이 함께 쓴다.
/// </summary>
public abstract class MapView : MonoBehaviour
{
    /// <summary>
    /// The same scale goes to MapViewUtil for both the offset and every position conversion, so
    /// changing it rescales all icons together.
    /// </summary>
    protected const float k_fPixelPerUnit = 4f;

    protected string m_sSceneName;
    protected Vector2 m_mapOffset;
    protected RectTransform m_playerIcon;
    protected Dictionary<long, RectTransform> m_monsterIconDic = new Dictionary<long, RectTransform>();
    protected Dictionary<int, RectTransform> m_npcIconDic = new Dictionary<int, RectTransform>();
    protected Dictionary<int, RectTransform> m_partyMemberIconDic = new Dictionary<int, RectTransform>();

    public void Initialize(string sSceneName)
    {
        m_sSceneName = sSceneName;
        MapViewUtil.LoadMapImageSprite(GetComponent<Image>(), sSceneName);
        m_mapOffset = MapViewUtil.GetMapOffset(sSceneName, k_fPixelPerUnit);
    }

    /// <summary>
    /// Every icon position passes through here, using scale 1 and the offset that Initialize
    /// computed.
    /// </summary>
    protected Vector2 ToMapPosition(Vector3 position)
    {
        return MapViewUtil.ToMapPosition(position, m_mapOffset, 1f, k_fPixelPerUnit);
    }

    public void AddPlayerIcon(Vector3 position, float fRotationY)
    {
        // Only one player icon exists, and later calls reuse it.
        if (m_playerIcon == null)
            m_playerIcon = MapViewUtil.AddIcon(MapViewUtil.IconType.Player, transform);
        UpdatePlayerIcon(position, fRotationY);
    }

    public virtual void UpdatePlayerIcon(Vector3 position, float fRotationY)
    {
        if (m_playerIcon == null)
            return;
        m_playerIcon.anchoredPosition = ToMapPosition(position);
        // The icon turns by the negative of the world Y rotation, so a heading of 90 degrees gives
        // a Z angle of -90.
        m_playerIcon.localEulerAngles = new Vector3(0f, 0f, -fRotationY);
    }

    public void AddMonsterIcon(long lnMonsterId, Vector3 position)
    {
        // A duplicate id keeps the existing icon, so calling Add again only moves it.
        if (!m_monsterIconDic.ContainsKey(lnMonsterId))
            m_monsterIconDic.Add(lnMonsterId, MapViewUtil.AddIcon(MapViewUtil.IconType.Default, transform, MapViewUtil.MonsterIconColor1, MapViewUtil.MonsterIconColor2));
        UpdateMonsterIcon(lnMonsterId, position);
    }

    public void UpdateMonsterIcon(long lnMonsterId, Vector3 position)
    {
        RectTransform icon;
        if (m_monsterIconDic.TryGetValue(lnMonsterId, out icon))
            icon.anchoredPosition = ToMapPosition(position);
    }

    public void RemoveMonsterIcon(long lnMonsterId)
    {
        RemoveIcon(m_monsterIconDic, lnMonsterId);
    }

    public void AddNpcIcon(int nNpcId, Vector3 position, bool bVisibleQuestMark)
    {
        if (!m_npcIconDic.ContainsKey(nNpcId))
            m_npcIconDic.Add(nNpcId, MapViewUtil.AddIcon(MapViewUtil.IconType.Npc, transform));
        UpdateNpcIcon(nNpcId, position, bVisibleQuestMark);
    }

    public void UpdateNpcIcon(int nNpcId, Vector3 position, bool bVisibleQuestMark)
    {
        RectTransform icon;
        if (!m_npcIconDic.TryGetValue(nNpcId, out icon))
            return;
        icon.anchoredPosition = ToMapPosition(position);
        // Each NPC icon needs a child named "QuestMark", because the result of Find is used
        // directly.
        icon.Find("QuestMark").gameObject.SetActive(bVisibleQuestMark);
    }

    public void RemoveNpcIcon(int nNpcId)
    {
        RemoveIcon(m_npcIconDic, nNpcId);
    }

    public void AddPartyMemberIcon(int nAccountHeroId, Vector3 position)
    {
        if (!m_partyMemberIconDic.ContainsKey(nAccountHeroId))
            m_partyMemberIconDic.Add(nAccountHeroId, MapViewUtil.AddIcon(MapViewUtil.IconType.PartyMember, transform));
        UpdatePartyMemberIcon(nAccountHeroId, position);
    }

    /// <summary>
    /// 아직 아이콘이 없는 파티원은 새로 만든다.
    /// </summary>
    public void UpdatePartyMemberIcon(int nAccountHeroId, Vector3 position)
    {
        RectTransform icon;
        // Unlike the monster and NPC updates, an unknown party member id gets a new icon here.
        // This means both this method and AddPartyMemberIcon can introduce icons.
        if (!m_partyMemberIconDic.TryGetValue(nAccountHeroId, out icon))
        {
            icon = MapViewUtil.AddIcon(MapViewUtil.IconType.PartyMember, transform);
            m_partyMemberIconDic.Add(nAccountHeroId, icon);
        }
        icon.anchoredPosition = ToMapPosition(position);
    }

    public void RemovePartyMemberIcon(int nAccountHeroId)
    {
        RemoveIcon(m_partyMemberIconDic, nAccountHeroId);
    }

    public void AllRemovePartyMemberIcon()
    {
        foreach (RectTransform icon in m_partyMemberIconDic.Values)
            Destroy(icon.gameObject);
        // The dictionary is cleared after the objects are destroyed, so the same ids can later be
        // added again with fresh icons.
        m_partyMemberIconDic.Clear();
    }

    public void Terminate()
    {
        foreach (RectTransform icon in m_monsterIconDic.Values)
            Destroy(icon.gameObject);
        m_monsterIconDic.Clear();
        foreach (RectTransform icon in m_npcIconDic.Values)
            Destroy(icon.gameObject);
        m_npcIconDic.Clear();
        AllRemovePartyMemberIcon();
        // The reference is reset to null so that a later AddPlayerIcon creates a new player icon
        // instead of using a destroyed one.
        if (m_playerIcon != null)
        {
            Destroy(m_playerIcon.gameObject);
            m_playerIcon = null;
        }
    }

    /// <summary>
    /// Shared removal for all three dictionaries; a missing key does nothing.
    /// </summary>
    private void RemoveIcon<T>(Dictionary<T, RectTransform> iconDic, T key)
    {
        RectTransform icon;
        if (!iconDic.TryGetValue(key, out icon))
            return;
        Destroy(icon.gameObject);
        iconDic.Remove(key);
    }
}
