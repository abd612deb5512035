/// <summary>
/// Exit count type codes (ints compared with the values the server and the tables carry).
/// </summary>
public static class ExitCountType
{
    public const int ec_DungeonExit = 0;
    public const int ec_SelectReward = 1;
    public const int ec_Skill_RemainCount = 2;
}
