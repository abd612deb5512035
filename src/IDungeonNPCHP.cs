/// <summary>
/// Implementers receive a dungeon NPC's hit points as one integer.
/// </summary>
public interface IDungeonNPCHP
{
    void UpdateDungeonNPCHP(int nHP);
}
