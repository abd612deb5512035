/// <summary>
/// Dungeon screen contract; clear, fail and abandon bodies arrive as untyped objects.
/// </summary>
public interface IDungeonUI
{
    void LoadControllerEvent();
    void AdaptDisplay();
    void DisplayDungeonClear(object eventBody);
    void DisplayDungeonFail(object eventBody);
    void UpdateDungeonAbandon(object responseBody);
}
