/// <summary>
/// Parameterless notice of a kill count change; no count is passed.
/// </summary>
public interface IDungeonKillCount
{
    void UpdateDungeonKillCount();
}
