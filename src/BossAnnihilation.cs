/*
 * Describes a boss annihilation flight mission. The constructor takes fixed configuration: scene,
 * timing, start and spawn areas, member and play limits, teleport cost and required mount tier.
 * Callers then update the runtime state: daily play counts, the opened and finished flags, the
 * remaining time and a ConditionsOfAdmission bitmask. Entry is judged only from those bits.
 * IsEnterAdmitted needs Time and MainQuest, and IsRealEnterAdmitted also needs EnterCount, Tier
 * and an unfinished mission. The difficulty, reward and schedule lists start empty and are filled
 * by callers.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossAnnihilation : IFlightMission
{
	public BossAnnihilation (int nRequiredMainQuestId, string sSceneName, int nStartDelayTime, int nLimitTime, int nRewardDuration, int nMaxMemberCount, float fStartXPosition, float fStartYPosition, float fStartZPosition, float fStartRadius, float fSpawnXPosition, float fSpawnYPosition, float fSpawnZPosition, float fSpawnRadius, int nBossTargetingInterval, int nLocationId, int nTeleportConsumeFp, int nMaxPlayCount , int nRequiredMountTier)
	{
		RequiredMainQuestId = nRequiredMainQuestId;
		SceneName = sSceneName;
		StartDelayTime = nStartDelayTime;
		LimitTime = nLimitTime;
		RewardDuration = nRewardDuration;
		MaxMemberCount = nMaxMemberCount;
		StartXPosition = fStartXPosition;
		StartYPosition = fStartYPosition;
		StartZPosition = fStartZPosition;
		StartRadius = fStartRadius;
		SpawnXPosition = fSpawnXPosition;
		SpawnYPosition = fSpawnYPosition;
		SpawnZPosition = fSpawnZPosition;
		SpawnRadius = fSpawnRadius;
		BossTargetingInterval = nBossTargetingInterval;
		MaxPlayCount = nMaxPlayCount;


		// The lists start empty. Their getters are public, so callers fill them through the
		// returned list references.
		BossAnnihilationDifficultyList = new List<BossAnnihilationDifficulty> ();
		BossAnnihilationAvailableRewardList = new List<BossAnnihilationAvailableReward> ();

		// Each instance starts closed and unfinished with no admission flags set, so both
		// admission checks return false until conditions are added.
		isOpened = false;
		isFinished = false;

		LocationId = nLocationId;
		TeleportConsumeFp = nTeleportConsumeFp;

		RequiredMountTier = nRequiredMountTier;

		OpenScheduleList = new List<OpenSchedule> ();
	}

	public int RequiredMainQuestId
	{
		get;
		private set;
	}

	public string SceneName
	{
		get;
		private set;
	}

	public int StartDelayTime
	{
		get;
		private set;
	}

	public int LimitTime
	{
		get;
		private set;
	}

	public int RewardDuration
	{
		get;
		private set;
	}
	
	public int MaxMemberCount
	{
		get;
		private set;
	}

	public float StartXPosition
	{
		get;
		private set;
	}

	public float StartYPosition
	{
		get;
		private set;
	}

	public float StartZPosition
	{
		get;
		private set;
	}

	public float StartRadius
	{
		get;
		private set;
	}

	public float SpawnXPosition
	{
		get;
		private set;
	}
	
	public float SpawnYPosition
	{
		get;
		private set;
	}

	public float SpawnZPosition
	{
		get;
		private set;
	}

	public float SpawnRadius
	{
		get;
		private set;
	}

	public int BossTargetingInterval
	{
		get;
		private set;
	}

	/// <summary>
	/// 최조 플레이가능횟수 
	/// </summary>
	public int MaxPlayCount
	{
		get;
		private set;
	}

	/// <summary>
	/// 오늘 플레이한 횟수
	/// </summary>
	public int PlayCount
	{
		get;
		set;
	}
	
	/// <summary>
	/// 이전 플레이한 횟수. 어제.
	/// </summary>
	public int PlayCountOfLastDate
	{
		get;
		set;
	}

	public bool isFinished
	{
		get;
		private set;
	}
	
	public bool isOpened
	{
		get;
		private set;
	}

	public int LocationId
	{
		get;
		private set;
	}

	/// <summary>
	/// 입장을 위한 순간이동 요구 fp 
	/// </summary>
	public int TeleportConsumeFp
	{
		get;
		private set;
	}

	public int RequiredMountTier
	{
		get;
		private set;
	}

	public List<BossAnnihilationDifficulty> BossAnnihilationDifficultyList
	{
		get;
		private set;
	}
	
	public List<BossAnnihilationAvailableReward> BossAnnihilationAvailableRewardList
	{
		get;
		private set;
	}

	public List<OpenSchedule> OpenScheduleList 
	{
		get;
		private set;
	}

	public bool IsEnterAdmitted
	{
		get
		{
			// True when both the Time and MainQuest bits are set. For example, Time|MainQuest
			// gives true even without the EnterCount or Tier bits.
			return (this.ConditionsOfAdmission & FlightMissionConditions.Time) != 0 && (this.ConditionsOfAdmission & FlightMissionConditions.MainQuest) != 0;
		}
	}

	public bool IsRealEnterAdmitted 
	{
		get {
			// Stricter check that adds the EnterCount and Tier bits and requires isFinished to be
			// false. For example, all four bits set after SetFinished(true) gives false.
			return (this.ConditionsOfAdmission & FlightMissionConditions.Time) != 0 && (this.ConditionsOfAdmission & FlightMissionConditions.MainQuest) != 0
					&& (this.ConditionsOfAdmission & FlightMissionConditions.EnterCount) != 0 
					&& (this.ConditionsOfAdmission & FlightMissionConditions.Tier) != 0 
					&& !isFinished;
		}
	}

    /// <summary>
    /// 다음 open 까지 남은 시간(초.)
    /// </summary>
    public int RemainingTimeToNext
    {
        get;
        private set;
    }

	public FlightMissionConditions ConditionsOfAdmission
	{
		get;
		private set;
	}

	public void SetFinished (bool _isFinished)
	{
		isFinished = _isFinished;
	}

	public void SetOpened (bool _isOpened)
	{
		isOpened = _isOpened;
	}

	/// <summary>
	/// Replaces the whole flag set, unlike AddConditionsOfAdmission, which merges.
	/// </summary>
	public void SetConditionsOfAdmission (FlightMissionConditions conditions)
	{
		ConditionsOfAdmission = conditions;
	}

	public void AddConditionsOfAdmission (FlightMissionConditions conditions)
	{
		// A bitwise OR merges the flags; adding a bit that is already present changes nothing.
		ConditionsOfAdmission |= conditions;
	}

	public void RemoveConditionsOfAdmission (FlightMissionConditions conditions)
	{
		ConditionsOfAdmission &= ~conditions;
		isFinished = false;
	}

    /// <summary>
    /// Stores the seconds until the next opening as given; nothing here counts it down.
    /// </summary>
    public void SetRemainingTime(int time)
    {
        RemainingTimeToNext = time;
    }
}
