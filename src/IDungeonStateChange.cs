/// <summary>
/// Implementers receive a dungeon state as a bare integer code.
/// </summary>
public interface IDungeonStateChange
{
    void UpdateDungeonState(int nState);
}
