/// <summary>
/// Implementers receive the dungeon score as one integer value.
/// </summary>
public interface IDungeonScore
{
    void UpdateDungeonScore(int nScore);
}
