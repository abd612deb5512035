/// <summary>
/// 일일 활동 항목의 대상 종류 (DailyActiveEntry.ObjectType)
/// </summary>
public static class DailyActiveObjectType
{
    public const int PLAY_TIME_SEC = 1;
    public const int FIELD_PVE = 2;
    public const int PVP_RECORD = 3;
    public const int DECOMPOSITION = 4;
    public const int USE_MANA = 5;
    public const int HERO_ATTR_UP = 6;
    public const int CURRENT_ASCE_NO = 7;
    public const int DUNGEON_CLEAR = 8;
    public const int DC_DEFENSE = 9;
    public const int HERO_SCROLL_USE = 10;
    public const int KILL_MONSTER = 11;
    public const int TRY_ENCHANT_GEAR = 12;
    /// <summary>
    /// The values run 1 to 12 and then 14. No constant here takes 13, so an ObjectType of 13
    /// matches none of these names.
    /// </summary>
    public const int ANKOUTOMB = 14;
}
