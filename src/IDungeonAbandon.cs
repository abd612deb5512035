/// <summary>
/// One parameterless call through which implementers abandon a dungeon.
/// </summary>
public interface IDungeonAbandon
{
    void AbandonDungeon();
}
