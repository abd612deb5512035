using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 하단 미션 알림: 입장 가능한 비행/전장 미션이 있으면 알림을 띄우고, 버튼을 누르면 그 미션 종류를 알린다.
/// 입장 가능한 미션이 바뀌면 OnMissionUpdated 로 알린다.
/// </summary>
public class FlightMissionControl : MonoBehaviour
{
    public enum MissionNoticeType
    {
        None,
        AnkouTomb,
        BossAnnihilation,
        TradeShip,
        Arena,
        TeamBattleField,
        GuildBattleField,
        TournamentArenaTrial,
    }

    public delegate void ClickNoticeDelegate(MissionNoticeType missionType);
    public event ClickNoticeDelegate OnClickNotice;

    public delegate void MissionUpdatedDelegate();
    public event MissionUpdatedDelegate OnMissionUpdated;

    private const float k_fCheckInterval = 1.0f;

    private MissionNoticeType m_currentMission = MissionNoticeType.None;
    private Transform m_trnfMessage;
    private float m_fNextCheckTime;

    void Awake()
    {
        m_trnfMessage = transform.Find("Message");
        Button button = m_trnfMessage.Find("Button").GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(ClickNotice);
        m_trnfMessage.gameObject.SetActive(false);
    }

    void Update()
    {
        if (Time.time < m_fNextCheckTime)
            return;
        m_fNextCheckTime = Time.time + k_fCheckInterval;

        if (Config.instance == null || Config.instance.SelectedPlayCharacter == null)
            return;

        MissionNoticeType mission = FindEnterableMission();
        if (mission == m_currentMission)
            return;

        m_currentMission = mission;
        m_trnfMessage.gameObject.SetActive(mission != MissionNoticeType.None);

        if (OnMissionUpdated != null)
            OnMissionUpdated();
    }

    private MissionNoticeType FindEnterableMission()
    {
        if (Config.instance.AnkouTomb != null && Config.instance.AnkouTomb.IsRealEnterAdmitted)
            return MissionNoticeType.AnkouTomb;
        if (Config.instance.BossAnnihilation != null && Config.instance.BossAnnihilation.IsRealEnterAdmitted)
            return MissionNoticeType.BossAnnihilation;
        if (Config.instance.TradeShip != null && Config.instance.TradeShip.IsRealEnterAdmitted)
            return MissionNoticeType.TradeShip;
        if (Config.instance.Arena != null && Config.instance.Arena.IsRealEnterAdmitted)
            return MissionNoticeType.Arena;
        if (Config.instance.TeamBattlefield != null && Config.instance.TeamBattlefield.IsRealEnterAdmitted)
            return MissionNoticeType.TeamBattleField;
        if (Config.instance.GuildBattlefield != null && Config.instance.GuildBattlefield.IsRealEnterAdmitted)
            return MissionNoticeType.GuildBattleField;
        return MissionNoticeType.None;
    }

    private void ClickNotice()
    {
        if (m_currentMission != MissionNoticeType.None && OnClickNotice != null)
            OnClickNotice(m_currentMission);
    }
}
