using System.Collections.Generic;

/// <summary>
/// The party dungeon: static settings plus per-day play count, admission flags and the open
/// schedule.
/// </summary>
public class AnkouTomb : IFlightMission
{
    public AnkouTomb(int nRequiredMainQuestId
			, int nEnterCount
			, int nWaveCount
			, string sSceneName
			, int nStartDelayTime
            , int nLimitTime
            , int nRewardDuration
            , int nMaxMemberCount
			, float fStartXPosition
			, float fStartYPosition
			, float fStartZPosition
			, float fStartRadius
			, float fSpawnXPosition
			, float fSpawnYPosition
			, float fSpawnZPosition
			, float fSpawnRadius
			, int nBossTargetingInterval
			, int nMonsterPoint
			, int nBossPoint
			, int nExp2xUnOwnDia
			, int nExp3xUnOwnDia
			, int nLocationId
			, int nTeleportConsumeFp
			, int nRequiredMountTier)
    {
        RequiredMainQuestId = nRequiredMainQuestId;
        EnterCount = nEnterCount;
		WaveCount = nWaveCount;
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
		MonsterPoint = nMonsterPoint;
		BossPoint = nBossPoint;
		Exp2xUnOwnDia = nExp2xUnOwnDia;
		Exp3xUnOwnDia = nExp3xUnOwnDia;
        // RequiredMountTier is assigned out of argument order; each parameter still maps to its
        // same-named property.
        RequiredMountTier = nRequiredMountTier;

		// These lists start empty and are filled from data after construction.
		AnkouTombDifficultyList = new List<AnkouTombDifficulty>();
		AnkouTombAvailableRewardList = new List<AnkouTombAvailableReward>();
		
        LocationId = nLocationId;
        TeleportConsumeFp = nTeleportConsumeFp;
        OpenScheduleList = new List<OpenSchedule>();
    }

    /// <summary>
    /// 필요한 메인 퀘스트ID(Read Only)
    /// </summary>
    public int RequiredMainQuestId { get; private set; }

    /// <summary>
    /// 일일 최대 입장 가능한 횟수(Read Only)
    /// </summary>
    public int EnterCount { get; private set; }

    /// <summary>
    /// 웨이브 카운트(Read Only)
    /// </summary>
	public int WaveCount { get; private set; }

    /// <summary>
    /// 씬이름(Read Only)
    /// </summary>
    public string SceneName { get; private set; }

    /// <summary>
    /// 시작 출발 카운트 시간(Read Only)
    /// </summary>
	public int StartDelayTime { get; private set; }

    /// <summary>
    /// 제한 시간(Read Only)
    /// </summary>
    public int LimitTime { get; private set; }

    /// <summary>
    /// 보상 기간(Read Only)
    /// </summary>
    public int RewardDuration { get; private set; }

    /// <summary>
    /// 최대 파티원 수 (Read only)
    /// </summary>
    public int MaxMemberCount { get; private set; }

    /// <summary>
    /// 시작지점 반경 X좌표(Read Only)
    /// </summary>
	public float StartXPosition { get; private set; }

    /// <summary>
    /// 시작지점 반경 Y좌표(Read Only)
    /// </summary>
	public float StartYPosition { get; private set; }

    /// <summary>
    /// 시작지점 반경 Z좌표(Read Only)
    /// </summary>
	public float StartZPosition { get; private set; }

    /// <summary>
    /// 시작지점 반경 반지름(Read Only)
    /// </summary>
	public float StartRadius { get; private set; }

    /// <summary>
    /// 몬스터 생성 X좌표(Read Only)
    /// </summary>
	public float SpawnXPosition { get; private set; }

    /// <summary>
    /// 몬스터 생성 Y좌표(Read Only)
    /// </summary>
	public float SpawnYPosition { get; private set; }

    /// <summary>
    /// 몬스터 생성 Z좌표(Read Only)
    /// </summary>
	public float SpawnZPosition { get; private set; }

    /// <summary>
    /// 몬스터 생성 반경 반지름(Read Only)
    /// </summary>
	public float SpawnRadius { get; private set; }

    /// <summary>
    /// 보스 공격 대상 지정 간격(Read Only)
    /// </summary>
	public int BossTargetingInterval { get; private set; }

    /// <summary>
    /// 몬스터 처치 승점(Read Only)
    /// </summary>
	public int MonsterPoint { get; private set; }

    /// <summary>
    /// 보스 처치 승점(Read Only)
    /// </summary>
	public int BossPoint { get; private set; }

    /// <summary>
    /// 추가 경험치 2배 획득에 필요한 다이아 개수(UnOwnDia)(Read Only)
    /// </summary>
	public int Exp2xUnOwnDia { get; private set; }

    /// <summary>
    /// 추가 경험치 3배 획득에 필요한 다이아 개수(UnOwnDia)(Read Only)
    /// </summary>
	public int Exp3xUnOwnDia { get; private set; }

    /// <summary>
    /// 오늘 안코무덤 플레이한 횟수(Read Only)
    /// </summary>
    public int PlayCount { get; private set; }

    /// <summary>
    /// 위치 ID(Read Only)
    /// </summary>
    public int LocationId { get; private set; }

    /// <summary>
    /// 텔레포트 소모 피로도(Read Only)
    /// </summary>
    public int TeleportConsumeFp { get; private set; }

    /// <summary>
    /// 필요 탈것 티어 (Read Only)
    /// </summary>
    public int RequiredMountTier { get; private set; }

    /// <summary>
    /// 마지막으로 받아온 횟수(Read Only)
    /// </summary>
    public int PlayCountOfLastDate { get; set; }

    /// <summary>
    /// 입장 허가(메인퀘스트 조건, 시간 조건)(Read Only)
    /// </summary>
    public bool IsEnterAdmitted
    {
        // Entry is allowed only when both the Time and MainQuest flags are set; EnterCount and
        // Tier are not checked here.
        get
        {
            return (ConditionsOfAdmission & FlightMissionConditions.Time) != 0
                && (ConditionsOfAdmission & FlightMissionConditions.MainQuest) != 0;
        }
    }

    /// <summary>
    /// 입장 진짜 가능한지 최종 판단(스냅 비행선 표시 문구 관련)(Read Only)
    /// </summary>
    public bool IsRealEnterAdmitted
    {
        // This requires all four flags (Time, MainQuest, EnterCount and Tier); the airship label
        // text depends on it.
        get
        {
            return (ConditionsOfAdmission & FlightMissionConditions.Time) != 0
                && (ConditionsOfAdmission & FlightMissionConditions.MainQuest) != 0
                && (ConditionsOfAdmission & FlightMissionConditions.EnterCount) != 0
                && (ConditionsOfAdmission & FlightMissionConditions.Tier) != 0;
        }
    }

    /// <summary>
    /// 다음 기간까지 남은 시간(Read Only)
    /// </summary>
    public int RemainingTimeToNext { get; private set; }

    /// <summary>
    /// 입장 허가(0x00:모든 조건 실패, 0x01:요일과 시간만 성공, 0x02:메인퀘스트만 성공, 0x04:플레이 가능 회수만 성공)(Read/Write)(입장 허가 조건은 조합으로 체크)
    /// </summary>
    public FlightMissionConditions ConditionsOfAdmission { get; private set; }

    /// <summary>
    /// 안코무덤 유적단계 리스트(Read Only)
    /// </summary>
    public List<AnkouTombDifficulty> AnkouTombDifficultyList { get; private set; }

    /// <summary>
    /// 보상 예정 아이템 리스트(Read Only)
    /// </summary>
    public List<AnkouTombAvailableReward> AnkouTombAvailableRewardList { get; private set; }

    /// <summary>
    /// 오픈 일정 리스트
    /// </summary>
    public List<OpenSchedule> OpenScheduleList { get; private set; }

    /// <summary>
    /// 안코무덤 플레이카운트 설정
    /// </summary>
    public void SetAnkouTombPlayCount(int value)
    {
        // This overwrites the day's count, typically with the value the server supplies.
        PlayCount = value;
    }

    /// <summary>
    /// 안코무덤 플레이카운트 증가
    /// </summary>
    public void AddAnkouTombPlayCount()
    {
        // A local increment after a run; it is not checked against EnterCount.
        PlayCount++;
    }

    /// <summary>
    /// 입장 허가 조건 설정
    /// </summary>
    public void SetConditionsOfAdmission(FlightMissionConditions conditions)
    {
        // This replaces every flag at once; use Add or Remove to change a single flag.
        ConditionsOfAdmission = conditions;
    }

    /// <summary>
    /// 입장 허가 조건 추가
    /// </summary>
    public void AddConditionsOfAdmission(FlightMissionConditions conditions)
    {
        // Bitwise OR sets these flags without touching the others.
        ConditionsOfAdmission |= conditions;
    }

    /// <summary>
    /// 입장 허가 조건 제거
    /// </summary>
    public void RemoveConditionsOfAdmission(FlightMissionConditions conditions)
    {
        // Clears only the given flags; for example, if the flags are Time|MainQuest and MainQuest
        // is removed, only Time is left.
        ConditionsOfAdmission = ConditionsOfAdmission & ~conditions;
    }

    /// <summary>
    /// 다음까지 남은 시간 설정(초 단위)
    /// </summary>
    public void SetRemainingTime(int time)
    {
        // This is a plain store; nothing here decrements it.
        RemainingTimeToNext = time;
    }
}
