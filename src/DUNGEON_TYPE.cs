/// <summary>
/// Party dungeon types as the party links carry them: 1 cursed dock, 2 fallen city, 3 secret chamber
/// (PopupDungeonControl.SelectPartDungeon, which gets the same number).
/// </summary>
public enum DUNGEON_TYPE
{
    CURSED_DOCK = 1,
    FALLEN_CITY = 2,
    SECRET_CHAMBER = 3,
}
