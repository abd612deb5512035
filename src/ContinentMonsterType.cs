/// <summary>
/// 대륙 몬스터 종류
/// </summary>
public enum ContinentMonsterType
{
    Monster = 1,
    Boss = 2,
}
