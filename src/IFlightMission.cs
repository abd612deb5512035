/// <summary>
/// 비행 미션(입장 장소): 입장 조건 플래그와 필요한 메인 퀘스트.
/// </summary>
public interface IFlightMission
{
    bool IsEnterAdmitted { get; }
    FlightMissionConditions ConditionsOfAdmission { get; }
    int RequiredMainQuestId { get; }
}
