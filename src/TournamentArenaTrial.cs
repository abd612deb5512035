/*
 * Holds a tournament arena trial's settings, play counts and admission state. Admission is kept as
 * FlightMissionConditions flags. Set replaces them, Add turns bits on and Remove turns bits off.
 * IsEnterAdmitted needs the Time and MainQuest bits, while IsRealEnterAdmitted also needs
 * EnterCount and Tier. The reward and schedule lists start empty.
 */
using System.Collections.Generic;

public class TournamentArenaTrial : IFlightMission
{
    /// <summary>
    /// Unlike TeamBattlefield, this constructor adds no OpenSchedule, so the schedule list stays
    /// empty until something fills it.
    /// </summary>
    public TournamentArenaTrial(int requiredMainQuestId, int requiredMountTier, int recommendPower, int maxPlayCount, double startXPosition, double startYPosition, double startZPosition, int startDelayTime, int limitTime, int resurrectionPopupTime, int resurrectionInvincibleTime, int maxMemberCount, int pointPerKill, int locationId, string sceneName, int resultPopupTime)
    {
        RequiredMainQuestId = requiredMainQuestId;
        RequiredMountTier = requiredMountTier;
        RecommendPower = recommendPower;
        MaxPlayCount = maxPlayCount;
        StartXPosition = startXPosition;
        StartYPosition = startYPosition;
        StartZPosition = startZPosition;
        StartDelayTime = startDelayTime;
        LimitTime = limitTime;
        ResurrectionPopupTime = resurrectionPopupTime;
        ResurrectionInvincibleTime = resurrectionInvincibleTime;
        MaxMemberCount = maxMemberCount;
        PointPerKill = pointPerKill;
        LocationId = locationId;
        SceneName = sceneName;
        ResultPopupTime = resultPopupTime;
        TournamentArenaTrialAvailableRewardList = new List<TournamentArenaTrialAvailableReward>();
        OpenScheduleList = new List<OpenSchedule>();
    }

    public int RequiredMainQuestId { get; set; }
    public int RequiredMountTier { get; set; }
    public int RecommendPower { get; set; }
    public int MaxPlayCount { get; set; }
    public double StartXPosition { get; set; }
    public double StartYPosition { get; set; }
    public double StartZPosition { get; set; }
    public int StartDelayTime { get; set; }
    public int LimitTime { get; set; }
    public int ResurrectionPopupTime { get; set; }
    public int ResurrectionInvincibleTime { get; set; }
    public int MaxMemberCount { get; set; }
    public int PointPerKill { get; set; }
    public int LocationId { get; set; }
    public string SceneName { get; set; }
    public int ResultPopupTime { get; set; }
    /// <summary>
    /// PlayCount and PlayCountOfLastDate start at 0 and are never changed in this class.
    /// </summary>
    public int PlayCount { get; set; }
    public int PlayCountOfLastDate { get; set; }
    public List<TournamentArenaTrialAvailableReward> TournamentArenaTrialAvailableRewardList { get; private set; }
    public List<OpenSchedule> OpenScheduleList { get; private set; }

    public bool IsEnterAdmitted
    {
        get
        {
            // Each bit is tested separately, so both Time and MainQuest must be present.
            return (ConditionsOfAdmission & FlightMissionConditions.Time) != 0 &&
                   (ConditionsOfAdmission & FlightMissionConditions.MainQuest) != 0;
        }
    }

    public bool IsRealEnterAdmitted
    {
        get
        {
            // For example, Time|MainQuest|EnterCount without Tier gives true for IsEnterAdmitted
            // and false here.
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

    /// <summary>
    /// Overwrites all bits. Passing no flags makes both IsEnter properties false.
    /// </summary>
    public void SetConditionsOfAdmission(FlightMissionConditions conditions)
    {
        ConditionsOfAdmission = conditions;
    }

    /// <summary>
    /// Adds bits with OR; flags that are already set stay unchanged.
    /// </summary>
    public void AddConditionsOfAdmission(FlightMissionConditions conditions)
    {
        ConditionsOfAdmission |= conditions;
    }

    /// <summary>
    /// Masks out the given bits and keeps the rest. For example, removing Tier leaves
    /// IsEnterAdmitted as it was.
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
