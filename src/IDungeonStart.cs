/// <summary>
/// One parameterless call telling implementers a dungeon has started.
/// </summary>
public interface IDungeonStart
{
    void DungeonStart();
}
