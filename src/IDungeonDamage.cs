/// <summary>
/// Implementers receive a dungeon damage amount as one integer.
/// </summary>
public interface IDungeonDamage
{
    void UpdateDungeonDamage(int damage);
}
