/// <summary>
/// PlayerControl.Fly 의 결과 코드 (0 착륙 시작, 1 이륙 시작/변화 없음, 2 비행 지역 아님, 8 비행 진행 중 ...).
/// </summary>
public enum EnPlayerFlyResultType
{
    Success = 0,
    SuccessBoss = 1,
    NotValidMap = 2,
    MonsterNearBy = 3,
    CastingFail = 6,
    Cooltime = 8,
    DeadState = 11,
    AbyssDungeon = 12,
}
