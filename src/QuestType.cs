/// <summary>
/// 퀘스트 종류. 메인 퀘스트 Type: 1 대화, 2 처치(MonsterId), 3 수집(ItemId 보유), 4 대화 연출, 5 이동/비행, 6 아무 몬스터 처치.
/// Daily/Weekly는 퀘스트 창의 탭 번호다.
/// </summary>
public static class QuestType
{
    public const int Talk = 1;
    public const int Kill = 2;
    public const int Collect = 3;
    public const int Dialogue = 4;
    public const int WalkOrFlight = 5;
    public const int KillAnyMonster = 6;

    public const int Daily = 0;
    public const int Weekly = 1;
}
