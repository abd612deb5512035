using System;
using System.Collections.Generic;

/// <summary>
/// Settings and per-day state for timed training; all times are in seconds unless stated otherwise.
/// </summary>
public class ActualTraining
{
    public ActualTraining(int nRequiredMainQuestId,
                        int nAvailableTime,
                        string sSceneName,
                        float fStartXPosition,
                        float fStartYPosition,
                        float fStartZPosition,
                        int nLocationId,
                        int nAdditionalAvailableTime,
                        bool bPkEnabled)
    {
        RequiredMainQuestId = nRequiredMainQuestId;
        AvailableTime = nAvailableTime;
        SceneName = sSceneName;
        StartXPosition = fStartXPosition;
        StartYPosition = fStartYPosition;
        StartZPosition = fStartZPosition;
        LocationId = nLocationId;
        AdditionalAvailableTime = nAdditionalAvailableTime;
        PkEnabled = bPkEnabled;

        // Holds the diamond cost of extra entries per turn and is filled after construction.
        ActualTrainingAdditionalEnterList = new List<ActualTrainingAdditionalEnter>();
    }

    /// <summary>
    /// 필요한 메인퀘스트 ID(Read Only)
    /// </summary>
    public int RequiredMainQuestId { get; private set; }
    /// <summary>
    /// 훈련할 수 있는 시간(초 단위)(Read Only)
    /// </summary>
    public int AvailableTime { get; private set; }
    /// <summary>
    /// 실제 수련을 돌입했을 때 이동하는 SceneName(Read Only)
    /// </summary>
    public string SceneName { get; private set; }
    /// <summary>
    /// 실제 수련 돌입했을 때 생성되는 시작지점 X좌표(Read Only)
    /// </summary>
    public float StartXPosition { get; private set; }
    /// <summary>
    /// 실제 수련 돌입했을 때 생성되는 시작지점 Y좌표(Read Only)
    /// </summary>
    public float StartYPosition { get; private set; }
    /// <summary>
    /// 실제 수련 돌입했을 때 생성되는 시작지점 Z좌표(Read Only)
    /// </summary>
    public float StartZPosition { get; private set; }
    /// <summary>
    /// 위치 ID(Read Only)
    /// </summary>
    public int LocationId { get; private set; }
    /// <summary>
    /// 추가 가능 시간(초 단위)(Read Only)
    /// </summary>
    public int AdditionalAvailableTime { get; private set; }
    /// <summary>
    /// Pk 설정 여부
    /// </summary>
    public bool PkEnabled { get; private set; }
    /// <summary>
    /// 게임 안에서 흐른 남은 시간(초 단위)(Read Only)
    /// </summary>
    public float RemainTime { get; private set; }
    /// <summary>
    /// 마지막으로 받아온 실제 수련의 잔여 시간
    /// </summary>
    public float RemainingTimeOfLastDate { get; set; }
    /// <summary>
    /// 실제 수련 회차_수련 제한에 대한 중간 다리 역할
    /// </summary>
    public int ActualTrainingTurn { get; set; }
    ///<summary>
    /// 마지막으로 받아온 실제 수련 회차
    ///</summary>
    public int ActualTrainingTurnOfLastDate { get; set; }
    /// <summary>
    /// 실제 수련 마지막 플레이 날짜(초기값: 01. 01)
    /// </summary>
    public DateTime Date { get; set; }
    /// <summary>
    /// 입장한 시간(서버에서 준 남은 시간으로 계산하면 오차가 발생하므로 직접 계산함)
    /// </summary>
    public DateTime EnterTime { get; private set; }
    /// <summary>
    /// 실제 수련 매 10분마다 입장 시 필요한 다이아 개수를 추가시켜주는 배열
    /// </summary>
    public List<ActualTrainingAdditionalEnter> ActualTrainingAdditionalEnterList { get; private set; }

    /// <summary>
    /// 남은 시간 설정
    /// </summary>
    public void SetRemainTime(float remainTime)
    {
        // This drops the fraction, so 12.9 is stored as 12.
        RemainTime = (int)remainTime;
    }

    /// <summary>
    /// 입장한 해당 시간 체크
    /// </summary>
    public void SetEnterTime()
    {
        EnterTime = Config.instance.GameConfig.GetCurrentServerTime();
    }
}
