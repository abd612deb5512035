/// <summary>
/// Dungeon states the sky dungeon's UI shows (1 play, 2 clear, 3 failure: SkyDungeonUIControl.UpdateDungeonState).
/// Boss keeps its declaration-order value, which the UI leaves as it is.
/// </summary>
public enum DungeonState
{
    Boss = 0,
    Playing = 1,
    Clear = 2,
}
