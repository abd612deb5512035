/// <summary>
/// 비행 미션(입장 장소): 입장 조건 플래그와 필요한 메인 퀘스트, 그 조건과 남은 시간을 정하는 일정.
/// </summary>
public interface IFlightMission
{
    bool IsEnterAdmitted { get; }
    FlightMissionConditions ConditionsOfAdmission { get; }
    int RequiredMainQuestId { get; }
    int RequiredMountTier { get; }
    int StartDelayTime { get; }
    int LimitTime { get; }
    System.Collections.Generic.List<OpenSchedule> OpenScheduleList { get; }
    void SetConditionsOfAdmission(FlightMissionConditions conditions);
    void SetRemainingTime(int time);
}
