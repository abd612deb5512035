/// <summary>
/// Flight mission conditions values, as the game code names them.
/// </summary>
public enum FlightMissionConditions
{
    EnterCount,
    Guild,
    MainQuest,
    Tier,
    Time,
}
