/*
 * Holds one trade-ship flight mission's configuration. The constructor sets the fixed settings
 * once, and five child lists plus the schedule list start empty for callers to fill through their
 * getters. The mutable runtime state is the play counters, the remaining time and the
 * admission-condition bit set. Set replaces that bit set, Add and Remove toggle single bits, and
 * the two admission properties test it.
 */
using System.Collections.Generic;

public class TradeShip : IFlightMission
{
	/// <summary>
	/// PlayCount, RemainingTimeToNext and ConditionsOfAdmission are not parameters, so they start
	/// at their zero defaults until the setter methods run.
	/// </summary>
	public TradeShip(int nRequiredMainQuestId, int nEnterCount, string sSceneName, int nStartDelayTime, int nLimitTime, int nRewardDuration, int nMaxMemberCount, float fStartXPosition, float fStartYPosition, float fStartZPosition, float fStartRadius, int nObjectPoint, int nExp2xUnOwnDia, int nExp3xUnOwnDia, int nLocationId, int nTeleportConsumeFp, int nRequiredMountTier, bool bPkEnabled)
	{
		RequiredMainQuestId = nRequiredMainQuestId;
		EnterCount = nEnterCount;
		SceneName = sSceneName;
		StartDelayTime = nStartDelayTime;
		LimitTime = nLimitTime;
		RewardDuration = nRewardDuration;
		MaxMemberCount = nMaxMemberCount;
		StartXPosition = fStartXPosition;
		StartYPosition = fStartYPosition;
		StartZPosition = fStartZPosition;
		StartRadius = fStartRadius;
		ObjectPoint = nObjectPoint;
		Exp2xUnOwnDia = nExp2xUnOwnDia;
		Exp3xUnOwnDia = nExp3xUnOwnDia;
		// The lists are created here, so their getters never return null on a fresh instance.
		// Their setters are private, so callers change their contents but cannot swap the lists.
		TradeShipDifficultyList = new List<TradeShipDifficulty>();
		TradeShipAvailableRewardList = new List<TradeShipAvailableReward>();
		TradeShipObstacleList = new List<TradeShipObstacle>();
		TradeShipStepList = new List<TradeShipStep>();
		TradeShipObjectList = new List<TradeShipObject>();
		LocationId = nLocationId;
		TeleportConsumeFp = nTeleportConsumeFp;
		RequiredMountTier = nRequiredMountTier;
		PkEnabled = bPkEnabled;
		OpenScheduleList = new List<OpenSchedule>();
	}

	/// <summary>
	/// True only when both the Time and MainQuest bits are set, whatever EnterCount and Tier hold.
	/// For example, Time|MainQuest gives true and Time alone gives false.
	/// </summary>
	public bool IsEnterAdmitted
	{
		get { return (ConditionsOfAdmission & FlightMissionConditions.Time) != 0 && (ConditionsOfAdmission & FlightMissionConditions.MainQuest) != 0; }
	}

	/// <summary>
	/// This is a stricter form of IsEnterAdmitted: all four bits (Time, MainQuest, EnterCount,
	/// Tier) must be set, so Time|MainQuest|Tier still gives false.
	/// </summary>
	public bool IsRealEnterAdmitted
	{
		get { return (ConditionsOfAdmission & FlightMissionConditions.Time) != 0 && (ConditionsOfAdmission & FlightMissionConditions.MainQuest) != 0
					&& (ConditionsOfAdmission & FlightMissionConditions.EnterCount) != 0 && (ConditionsOfAdmission & FlightMissionConditions.Tier) != 0; }
	}

	public int RequiredMainQuestId { get; private set; }

	public int EnterCount { get; private set; }

	public string SceneName { get; private set; }

	public int StartDelayTime { get; private set; }

	public int LimitTime { get; private set; }

	public int RewardDuration { get; private set; }

	public int MaxMemberCount { get; private set; }

	public float StartXPosition { get; private set; }

	public float StartYPosition { get; private set; }

	public float StartZPosition { get; private set; }

	public float StartRadius { get; private set; }

	public int ObjectPoint { get; private set; }

	public int Exp2xUnOwnDia { get; private set; }

	public int Exp3xUnOwnDia { get; private set; }

	/// <summary>
	/// Changes only through SetTradeShipPlayCount, which overwrites it, or AddTradeShipPlayCount,
	/// which adds one.
	/// </summary>
	public int PlayCount { get; private set; }

	public int LocationId { get; private set; }

	public int TeleportConsumeFp { get; private set; }

	public int RequiredMountTier { get; private set; }

	public bool PkEnabled { get; private set; }

	/// <summary>
	/// This class never reads or writes this property; it is set by callers.
	/// </summary>
	public int PlayCountOfLastDate { get; set; }

	public void SetTradeShipPlayCount(int value)
	{
		this.PlayCount = value;
	}

	public void AddTradeShipPlayCount()
	{
		PlayCount++;
	}

	public void SetConditionsOfAdmission(FlightMissionConditions conditions)
	{
		ConditionsOfAdmission = conditions;
	}

	/// <summary>
	/// ORs the given bits in. Bits already set stay set, so adding the same condition twice changes
	/// nothing.
	/// </summary>
	public void AddConditionsOfAdmission(FlightMissionConditions conditions)
	{
		ConditionsOfAdmission |= conditions;
	}

	/// <summary>
	/// ANDs with the complement, so only the given bits are cleared. For example, removing Time
	/// from Time|MainQuest leaves MainQuest.
	/// </summary>
	public void RemoveConditionsOfAdmission(FlightMissionConditions conditions)
	{
		ConditionsOfAdmission &= ~conditions;
	}

	public List<TradeShipDifficulty> TradeShipDifficultyList { get; private set; }

	public List<TradeShipAvailableReward> TradeShipAvailableRewardList { get; private set; }

	public List<TradeShipObstacle> TradeShipObstacleList { get; private set; }

	public List<TradeShipStep> TradeShipStepList { get; private set; }

	public List<OpenSchedule> OpenScheduleList { get; private set; }

	public List<TradeShipObject> TradeShipObjectList { get; private set; }

	/// <summary>
	/// Nothing here counts this down. It changes only when SetRemainingTime stores a new value.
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

	public void SetRemainingTime(int time)
	{
		RemainingTimeToNext = time;
	}
}
