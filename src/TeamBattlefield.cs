/*
 * Holds a team battlefield's fixed settings and its changing admission state. The settings are
 * start position and radius, timings, member limits, scoring and play limits. Admission is kept as
 * FlightMissionConditions flags. Set replaces them, Add turns bits on and Remove turns bits off,
 * and the two IsEnter properties read those bits. PlayCount, PlayCountOfLastDate and
 * RemainingTimeToNext are the other values that can change after construction.
 */
using System.Collections.Generic;

public class TeamBattlefield : IFlightMission
{
    /// <summary>
    /// The reward list starts empty, and the schedule list starts with exactly one entry built from
    /// OpenTime.
    /// </summary>
    public TeamBattlefield(int nRequiredMainQuestId, int nRequiredMountTier, int nRecommendPower, string sSceneName, float fStartXPosition, float fStartYPosition, float fStartZPosition, float fStartRadius, int nStartDelayTime,
        int nLimitTime, int nOpenTime, int nMaxMemberCount, int nMaxMemberCountPerTeam, int nPointPerKill, int nRewardDuration, int nMaxPlayCount, int nLocationId, int nBattleDelayTime, int nResurrectionInvincibleTime, int nWinPoint)
    {
        RequiredMainQuestId = nRequiredMainQuestId;
        RequiredMountTier = nRequiredMountTier;
        RecommendPower = nRecommendPower;
        SceneName = sSceneName;
        StartXPosition = fStartXPosition;
        StartYPosition = fStartYPosition;
        StartZPosition = fStartZPosition;
        StartRadius = fStartRadius;
        StartDelayTime = nStartDelayTime;
        LimitTime = nLimitTime;
        OpenTime = nOpenTime;
        MaxMemberCount = nMaxMemberCount;
        MaxMemberCountPerTeam = nMaxMemberCountPerTeam;
        PointPerKill = nPointPerKill;
        RewardDuration = nRewardDuration;
        MaxPlayCount = nMaxPlayCount;
        LocationId = nLocationId;
        BattleDelayTime = nBattleDelayTime;
        ResurrectionInvincibleTime = nResurrectionInvincibleTime;
        WinPoint = nWinPoint;
        TeamBattlefieldAvailableRewardList = new List<TeamBattlefieldAvailableReward>();
        OpenScheduleList = new List<OpenSchedule>();
        // OpenTime must already be assigned above, because this reads the property. The schedule
        // gets number 1 with that time.
        OpenScheduleList.Add(new OpenSchedule(1, OpenTime));
    }

    public int RequiredMainQuestId { get; private set; }
    public int RequiredMountTier { get; private set; }
    public int RecommendPower { get; private set; }
    public string SceneName { get; private set; }
    public float StartXPosition { get; private set; }
    public float StartYPosition { get; private set; }
    public float StartZPosition { get; private set; }
    public float StartRadius { get; private set; }
    public int StartDelayTime { get; private set; }
    public int LimitTime { get; private set; }
    public int OpenTime { get; private set; }
    public int MaxMemberCount { get; private set; }
    public int MaxMemberCountPerTeam { get; private set; }
    public int PointPerKill { get; private set; }
    public int RewardDuration { get; private set; }
    public int MaxPlayCount { get; private set; }
    public int LocationId { get; private set; }
    public int BattleDelayTime { get; private set; }
    public int ResurrectionInvincibleTime { get; private set; }
    public int WinPoint { get; private set; }

    public int PlayCount { get; set; }
    public int PlayCountOfLastDate { get; set; }

    /// <summary>
    /// True when both the Time and MainQuest bits are set, whatever the other bits are.
    /// </summary>
    public bool IsEnterAdmitted
    {
        get
        {
            return (ConditionsOfAdmission & FlightMissionConditions.Time) != 0 &&
                   (ConditionsOfAdmission & FlightMissionConditions.MainQuest) != 0;
        }
    }

    /// <summary>
    /// Also needs the EnterCount and Tier bits. For example, Time|MainQuest makes IsEnterAdmitted
    /// true and this false; adding EnterCount|Tier makes both true.
    /// </summary>
    public bool IsRealEnterAdmitted
    {
        get
        {
            return (ConditionsOfAdmission & FlightMissionConditions.Time) != 0 &&
                   (ConditionsOfAdmission & FlightMissionConditions.MainQuest) != 0 &&
                   (ConditionsOfAdmission & FlightMissionConditions.EnterCount) != 0 &&
                   (ConditionsOfAdmission & FlightMissionConditions.Tier) != 0;
        }
    }

    /// <summary>
    /// Changes only through SetRemainingTime.
    /// </summary>
    public int RemainingTimeToNext { get; private set; }
    public FlightMissionConditions ConditionsOfAdmission { get; private set; }

    public List<TeamBattlefieldAvailableReward> TeamBattlefieldAvailableRewardList { get; private set; }
    public List<OpenSchedule> OpenScheduleList { get; private set; }

    /// <summary>
    /// Overwrites every bit, so any flag not in conditions is cleared.
    /// </summary>
    public void SetConditionsOfAdmission(FlightMissionConditions conditions)
    {
        ConditionsOfAdmission = conditions;
    }

    /// <summary>
    /// A bitwise OR, so repeating a flag already set changes nothing.
    /// </summary>
    public void AddConditionsOfAdmission(FlightMissionConditions conditions)
    {
        ConditionsOfAdmission |= conditions;
    }

    /// <summary>
    /// Clears only the given bits. For example, removing Time from Time|MainQuest|EnterCount|Tier
    /// makes both IsEnter properties false.
    /// </summary>
    public void RemoveConditionsOfAdmission(FlightMissionConditions conditions)
    {
        ConditionsOfAdmission = (FlightMissionConditions)(ConditionsOfAdmission & ~conditions);
    }

    public void SetRemainingTime(int time)
    {
        RemainingTimeToNext = time;
    }
}
