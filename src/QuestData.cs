/// <summary>
/// Quest data codes (ints compared with the values the server and the tables carry).
/// </summary>
public static class QuestData
{
    public const int TARGET_CONTINENTID_ANKOUTOMB = 0;
}
