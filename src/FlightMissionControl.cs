/*
 * Once per second, Update recomputes the admission conditions and remaining time of each loaded
 * mission. It then picks the first admitted mission in a fixed order. Only a change in that pick
 * toggles the notice and fires OnMissionUpdated, and a click reports whichever mission is current.
 * Admit serves all seven missions through IFlightMission. Each caller passes its own remaining
 * play count, and the guild battlefield also adds the Guild flag.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 하단 미션 알림: 1초마다 각 미션의 입장 조건(서버 시간에 열린 일정, 필요 메인 퀘스트, 남은 플레이 횟수, 탈것 티어,
/// 길드 전장은 길드)과 남은 시간(열려 있으면 닫힐 때까지, 아니면 다음 일정까지)을 정하고,
/// 입장 가능한 비행/전장 미션이 있으면 알림을 띄우고, 버튼을 누르면 그 미션 종류를 알린다.
/// 입장 가능한 미션이 바뀌면 OnMissionUpdated 로 알린다.
/// </summary>
public class FlightMissionControl : MonoBehaviour
{
    /// <summary>
    /// None means no notice. The other values follow the order in which FindEnterableMission checks
    /// them.
    /// </summary>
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
    /// <summary>
    /// Starts at 0, so the first Update runs a check at once.
    /// </summary>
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
        // With Time.time at 3.2 and the next check at 4.0, the method returns. At 4.0 it checks
        // and moves the next check to 5.0. The time is reset before the character check, so
        // retries without a character also wait one second.
        if (Time.time < m_fNextCheckTime)
            return;
        m_fNextCheckTime = Time.time + k_fCheckInterval;

        if (Config.instance == null || Config.instance.SelectedPlayCharacter == null)
            return;

        UpdateConditionsOfAdmission();
        MissionNoticeType mission = FindEnterableMission();
        // Unchanged results return here, so the notice and the event react only to changes.
        if (mission == m_currentMission)
            return;

        m_currentMission = mission;
        m_trnfMessage.gameObject.SetActive(mission != MissionNoticeType.None);

        if (OnMissionUpdated != null)
            OnMissionUpdated();
    }

    private MissionNoticeType FindEnterableMission()
    {
        // The first match wins: if both the tomb and the arena are admitted, the notice shows the
        // tomb.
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
        if (Config.instance.TournamentArenaTrial != null && Config.instance.TournamentArenaTrial.IsRealEnterAdmitted)
            return MissionNoticeType.TournamentArenaTrial;
        return MissionNoticeType.None;
    }

    private void UpdateConditionsOfAdmission()
    {
        Character character = Config.instance.SelectedPlayCharacter;
        // Seconds since midnight of the current server time, from 0 to 86399, compared with each
        // schedule's OpenTime.
        int nNow = (int)Config.instance.GameConfig.GetCurrentServerTime().TimeOfDay.TotalSeconds;
        // VIP data is read only when the VIP level is above zero. Otherwise the extra tomb and
        // trade ship counts add 0.
        VIPLevel vip = character.VIPLevel > 0 ? character.GetMyVIPLevel() : null;

        AnkouTomb tomb = Config.instance.AnkouTomb;
        if (tomb != null)
            Admit(tomb, nNow, tomb.EnterCount + (vip != null ? vip.AdditionalTombEnterCount : 0) - tomb.PlayCount);
        BossAnnihilation boss = Config.instance.BossAnnihilation;
        if (boss != null)
            Admit(boss, nNow, boss.MaxPlayCount - boss.PlayCount);
        TradeShip ship = Config.instance.TradeShip;
        if (ship != null)
            Admit(ship, nNow, ship.EnterCount + (vip != null ? vip.AdditionalTradeShipEnterCount : 0) - ship.PlayCount);
        Arena arena = Config.instance.Arena;
        if (arena != null)
            Admit(arena, nNow, arena.MaxPlayCount - arena.PlayCount);
        TournamentArenaTrial trial = Config.instance.TournamentArenaTrial;
        if (trial != null)
            Admit(trial, nNow, trial.MaxPlayCount - trial.PlayCount);
        TeamBattlefield team = Config.instance.TeamBattlefield;
        if (team != null)
            Admit(team, nNow, team.MaxPlayCount - team.PlayCount);
        GuildBattlefield guild = Config.instance.GuildBattlefield;
        if (guild != null)
            Admit(guild, nNow, guild.MaxPlayCount - guild.PlayCount, character.Guild != null ? FlightMissionConditions.Guild : 0);
    }

    /// <summary>
    /// 오늘의 초(nNow)에 열린 일정([OpenTime, OpenTime + 시작 대기 + 제한 시간))이 있으면 닫힐 때까지, 없으면 다음 일정이 열릴 때까지 남은 초와,
    /// 열린 일정, 필요 메인 퀘스트, 남은 플레이 횟수, 탈것 티어의 입장 조건(더해 extra)을 미션에 정한다.
    /// </summary>
    private static void Admit(IFlightMission mission, int nNow, int nRemainingPlayCount, FlightMissionConditions extra = 0)
    {
        Character character = Config.instance.SelectedPlayCharacter;
        int nDuration = mission.StartDelayTime + mission.LimitTime;
        bool bOpen = false;
        // With no schedules, the remaining time stays 0. Otherwise it starts at int.MaxValue, so
        // the first Min takes a real schedule's wait.
        int nRemaining = mission.OpenScheduleList.Count > 0 ? int.MaxValue : 0;
        foreach (OpenSchedule schedule in mission.OpenScheduleList)
        {
            // The window is half-open. With OpenTime 35000, delay plus limit 1800 and nNow 36000,
            // the window is open and 800 seconds remain. At nNow 36800 it counts as closed.
            if (nNow >= schedule.OpenTime && nNow < schedule.OpenTime + nDuration)
            {
                bOpen = true;
                nRemaining = schedule.OpenTime + nDuration - nNow;
                // Stopping here lets the open window's closing time replace any smaller wait
                // already taken from earlier schedules.
                break;
            }
            int nUntil = schedule.OpenTime - nNow;
            // A schedule still ahead today counts directly: 43200 minus 36000 gives 7200. A past
            // one waits until tomorrow: 30000 minus 36000 is -6000, plus 86400 gives 80400.
            nRemaining = Mathf.Min(nRemaining, nUntil > 0 ? nUntil : nUntil + 86400);
        }
        mission.SetRemainingTime(nRemaining);

        FlightMissionConditions conditions = extra;
        if (bOpen)
            conditions |= FlightMissionConditions.Time;
        // The comparison is strictly greater, so a MainQuestId equal to the required id does not
        // set the flag.
        if (character.MainQuestId > mission.RequiredMainQuestId)
            conditions |= FlightMissionConditions.MainQuest;
        // A remaining count of zero or below leaves the EnterCount flag unset.
        if (nRemainingPlayCount > 0)
            conditions |= FlightMissionConditions.EnterCount;
        if (character.MountTierId >= mission.RequiredMountTier)
            conditions |= FlightMissionConditions.Tier;
        mission.SetConditionsOfAdmission(conditions);
    }

    private void ClickNotice()
    {
        // Clicks while no mission is shown, or with no subscriber, do nothing.
        if (m_currentMission != MissionNoticeType.None && OnClickNotice != null)
            OnClickNotice(m_currentMission);
    }
}
