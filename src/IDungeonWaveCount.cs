/// <summary>
/// Implementers receive the dungeon wave count as one integer.
/// </summary>
public interface IDungeonWaveCount
{
    void UpdateDungeonWaveCount(int nWaveCount);
}
