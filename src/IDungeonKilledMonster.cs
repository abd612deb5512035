/// <summary>
/// Implementers learn of a killed monster only by its integer type.
/// </summary>
public interface IDungeonKilledMonster
{
    void UpdateKilledMonster(int nMonsterType);
}
