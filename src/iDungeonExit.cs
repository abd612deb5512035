/// <summary>
/// A single-method contract, DungeonExit, that takes no arguments and returns nothing.
/// </summary>
public interface iDungeonExit
{
    void DungeonExit();
}
