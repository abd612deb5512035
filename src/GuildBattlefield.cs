/*
 * Holds the settings for one guild battlefield and implements IFlightMission. The constructor
 * copies every setting into read-only properties, creates empty reward and winner-buff lists, and
 * seeds the schedule list from OpenTime. Admission is tracked as a FlightMissionConditions
 * bitmask: callers set, add or remove flags, and two properties read different subsets of them.
 * SetBuff and ClearBuff push one end time to every winner buff in the list.
 */
using System.Collections.Generic;
using ClientCommon;

public class GuildBattlefield : IFlightMission
{
    public GuildBattlefield(int nRequiredMainQuestId, int nRequiredMountTier, int nRecommendPower, string sSceneName, float fStartXPosition, float fStartYPosition, float fStartZPosition, float fStartRadius, int nStartDelayTime, int nLimitTime, int nOpenTime, int nMaxMemberCount, int nMaxMemberCountPerGuild, int nPointPerKill, int nRewardDuration, int nMaxPlayCount, int nLocationId, int nResurrectionInvincibleTime)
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
        MaxMemberCountPerGuild = nMaxMemberCountPerGuild;
        PointPerKill = nPointPerKill;
        RewardDuration = nRewardDuration;
        MaxPlayCount = nMaxPlayCount;
        LocationId = nLocationId;
        ResurrectionInvincibleTime = nResurrectionInvincibleTime;

        GuildBattlefieldAvailableRewardList = new List<GuildBattlefieldAvailableReward>();
        GuildBattlefieldWinnerBuffList = new List<BaseBuff>();
        OpenScheduleList = new List<OpenSchedule>();

        // Because of this line a new instance always has exactly one schedule entry, built from
        // the same OpenTime value that is stored above.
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
    public int MaxMemberCountPerGuild { get; private set; }
    public int PointPerKill { get; private set; }
    public int RewardDuration { get; private set; }
    public int MaxPlayCount { get; private set; }
    public int LocationId { get; private set; }
    public int ResurrectionInvincibleTime { get; private set; }
    /// <summary>
    /// Unlike the settings above, the play counts can be written by any caller.
    /// </summary>
    public int PlayCount { get; set; }
    public int PlayCountOfLastDate { get; set; }

    /// <summary>
    /// Needs only the Time and MainQuest flags; for example, a mask of Time|MainQuest returns true
    /// here.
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
    /// Needs all five flags, so the same Time|MainQuest mask returns false until EnterCount, Tier
    /// and Guild are also added.
    /// </summary>
    public bool IsRealEnterAdmitted
    {
        get
        {
            return (ConditionsOfAdmission & FlightMissionConditions.Time) != 0 &&
                (ConditionsOfAdmission & FlightMissionConditions.MainQuest) != 0 &&
                (ConditionsOfAdmission & FlightMissionConditions.EnterCount) != 0 &&
                (ConditionsOfAdmission & FlightMissionConditions.Tier) != 0 &&
                (ConditionsOfAdmission & FlightMissionConditions.Guild) != 0;
        }
    }

    public int RemainingTimeToNext { get; private set; }

    public FlightMissionConditions ConditionsOfAdmission { get; private set; }    
    public List<GuildBattlefieldAvailableReward> GuildBattlefieldAvailableRewardList { get; private set; }
    public List<BaseBuff> GuildBattlefieldWinnerBuffList { get; private set; }
    public List<OpenSchedule> OpenScheduleList { get; private set; }

    /// <summary>
    /// Replaces the whole mask, dropping any flag not included in the argument.
    /// </summary>
    public void SetConditionsOfAdmission(FlightMissionConditions conditions)
    {
        ConditionsOfAdmission = conditions;
    }

    /// <summary>
    /// Bitwise OR, so adding a flag that is already set changes nothing.
    /// </summary>
    public void AddConditionsOfAdmission(FlightMissionConditions conditions)
    {
        ConditionsOfAdmission |= conditions;
    }

    /// <summary>
    /// Clears only the given bits; removing MainQuest from Time|MainQuest leaves Time, and removing
    /// an unset flag is a no-op.
    /// </summary>
    public void RemoveConditionsOfAdmission(FlightMissionConditions conditions)
    {
        ConditionsOfAdmission = ConditionsOfAdmission & ~conditions;
    }

    public void SetRemainingTime(int time)
    {
        RemainingTimeToNext = time;
    }

	/// <summary>
	/// Passes an end time of 0 to every winner buff. With an empty list the loop does nothing.
	/// </summary>
	public void ClearBuff()
	{
		for (int i = 0; i < GuildBattlefieldWinnerBuffList.Count; ++i)
		{
			GuildBattlefieldWinnerBuffList[i].SetEndTime(0.0f);
		}
	}

	/// <summary>
	/// Gives every winner buff the same end time, fSec.
	/// </summary>
	public void SetBuff(float fSec)
	{
		for (int i = 0; i < GuildBattlefieldWinnerBuffList.Count; ++i)
		{
			GuildBattlefieldWinnerBuffList[i].SetEndTime(fSec);
		}
	}
}
