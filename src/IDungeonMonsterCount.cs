/// <summary>
/// Implementers receive the dungeon monster count as one integer.
/// </summary>
public interface IDungeonMonsterCount
{
    void UpdateDungeonMonsterCount(int nMonsterCount);
}
