/// <summary>
/// Dungeon type values, as the game code names them.
/// </summary>
public enum DungeonType
{
    CursedDock,
    ExpDungeon,
    FallenCity,
    SkyDungeon,
    StoryDungeon,
}
