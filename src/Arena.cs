using System.Collections.Generic;

/// <summary>
/// The arena: static settings, winner buffs, rewards, the schedule and admission flags.
/// </summary>
public class Arena : IFlightMission
{
    public Arena(int nRequiredMainQuestId
				, int nRecommendPower
				, string sSceneName
				, float fStartXPosition
				, float fStartYPosition
				, float fStartZPosition
				, int nStartDelayTime
				, int nLimitTime
				, int nMaxMemberCount
				, int nPointPerKill
				, int nWinnerPoint
				, int nWinnerBuffDuration
				, int nLocationId
				, int nTeleportConsumeFp
                , int nMaxPlayCount
                , int nRequiredMountTier
                , int nResurrectionInvincibleTime)
    {
        RequiredMainQuestId = nRequiredMainQuestId;
        RecommendPower = nRecommendPower;
        SceneName = sSceneName;
        StartXPosition = fStartXPosition;
        StartYPosition = fStartYPosition;
        StartZPosition = fStartZPosition;
        StartDelayTime = nStartDelayTime;
        LimitTime = nLimitTime;
        MaxMemberCount = nMaxMemberCount;
        PointPerKill = nPointPerKill;
        WinnerPoint = nWinnerPoint;
        WinnerBuffDuration = nWinnerBuffDuration;
        LocationId = nLocationId;
		TeleportConsumeFp = nTeleportConsumeFp;
        MaxPlayCount = nMaxPlayCount;
        RequiredMountTier = nRequiredMountTier;
        ResurrectionInvincibleTime = nResurrectionInvincibleTime;
        // These lists start empty and are filled after construction.
        ArenaWinnerBuffList = new List<BaseBuff>();
        ArenaAvailableRewardList = new List<ArenaAvailableReward>();
        OpenScheduleList = new List<OpenSchedule>();
    }
    
    /// <summary>
    /// 필요한 메인퀘스트ID(Read Only)
    /// </summary>
    public int RequiredMainQuestId { get; private set; }

    /// <summary>
    /// 추천 전투력(Read Only)
    /// </summary>
    public int RecommendPower { get; private set; }

    /// <summary>
    /// 씬이름(Read Only)
    /// </summary>
    public string SceneName { get; private set; }

    /// <summary>
    /// 시작지점 좌표 X좌표(Read Only)
    /// </summary>
    public float StartXPosition { get; private set; }

    /// <summary>
    /// 시작지점 좌표 Y좌표(Read Only)
    /// </summary>
    public float StartYPosition { get; private set; }

    /// <summary>
    /// 시작지점 좌표 Z좌표(Read Only)
    /// </summary>
    public float StartZPosition { get; private set; }

    /// <summary>
    /// 게임 준비 시간(초)(Read Only)
    /// </summary>
    public int StartDelayTime { get; private set; }

    /// <summary>
    /// 게임 제한 시간(초)(Read Only)
    /// </summary>
    public int LimitTime { get; private set; }

    /// <summary>
    /// 최대 파티원 수(Read Only)
    /// </summary>
    public int MaxMemberCount { get; private set; }

    /// <summary>
    /// PK 승리 시 획득하는 승점(Read Only)
    /// </summary>
    public int PointPerKill { get; private set; }

    /// <summary>
    /// 승리팀이 획득하는 승점(Read Only)
    /// </summary>
    public int WinnerPoint { get; private set; }

    /// <summary>
    /// 승리팀 버프 지속 시간(초)(Read Only)
    /// </summary>
    public int WinnerBuffDuration { get; private set; }

    /// <summary>
    /// 위치 ID(Read Only)
    /// </summary>
    public int LocationId { get; private set; }

    /// <summary>
    /// 텔레포트 소모 피로도(Read Only)
    /// </summary>
    public int TeleportConsumeFp { get; private set; }

    /// <summary>
    /// 최대 플레이 카운트(Read Only)
    /// </summary>
    public int MaxPlayCount { get; private set; }

    /// <summary>
    /// 필요 탈것 티어(Read Only)
    /// </summary>
    public int RequiredMountTier { get; private set; }

    /// <summary>
    /// 캐릭터 리스폰시 무적 시간(초)(Read Only)
    /// </summary>
    public int ResurrectionInvincibleTime { get; private set; }

    /// <summary>
    /// 현재까지의 플레이카운트
    /// </summary>
    public int PlayCount { get; set; }

    /// <summary>
    /// 마지막으로 받아온 횟수
    /// </summary>
    public int PlayCountOfLastDate { get; set; }

    /// <summary>
    /// 승리팀 버프(Read Only)
    /// </summary>
    public List<BaseBuff> ArenaWinnerBuffList { get; private set; }

    /// <summary>
    /// 보상 예정 아이템 리스트(Read Only)
    /// </summary>
    public List<ArenaAvailableReward> ArenaAvailableRewardList { get; private set; }

    /// <summary>
    /// 오픈 일정 리스트
    /// </summary>
    public List<OpenSchedule> OpenScheduleList { get; private set; }

    /// <summary>
    /// 입장 허가(메인퀘스트 조건, 시간 조건)(Read Only)
    /// </summary>
    public bool IsEnterAdmitted
    {
        get
        {
            // This requires only the Time and MainQuest flags.
            return (ConditionsOfAdmission & FlightMissionConditions.Time) != 0
                && (ConditionsOfAdmission & FlightMissionConditions.MainQuest) != 0;
        }
    }

    /// <summary>
    /// 입장 진짜 가능한지 최종 판단(스냅 비행선 표시 문구 관련)(Read Only)
    /// </summary>
    public bool IsRealEnterAdmitted
    {
        get
        {
            // This requires all four admission flags.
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
    /// 승리팀 버프 종료시간을 Clear(서버에서 주는 값을 리셋하지 않음)
    /// </summary>
    public void ClearBuffEndTime()
    {
        // This resets every winner buff's EndTime to 0 on the local objects only; Value is kept.
        for (int i = 0; i < ArenaWinnerBuffList.Count; ++i)
        {
            ArenaWinnerBuffList[i].SetEndTime(0);
        }
    }

    /// <summary>
    /// 입장 허가 조건 설정
    /// </summary>
    public void SetConditionsOfAdmission(FlightMissionConditions conditions)
    {
        // This replaces the whole flag set.
        ConditionsOfAdmission = conditions;
    }

    /// <summary>
    /// 입장 허가 조건 추가
    /// </summary>
    public void AddConditionsOfAdmission(FlightMissionConditions conditions)
    {
        // This adds flags and keeps the existing ones.
        ConditionsOfAdmission |= conditions;
    }

    /// <summary>
    /// 입장 허가 조건 제거
    /// </summary>
    public void RemoveConditionsOfAdmission(FlightMissionConditions conditions)
    {
        // This clears the given flags and keeps the rest.
        ConditionsOfAdmission = ConditionsOfAdmission & ~conditions;
    }

    /// <summary>
    /// 다음까지 남은 시간 설정(초 단위)
    /// </summary>
    public void SetRemainingTime(int time)
    {
        RemainingTimeToNext = time;
    }
}
