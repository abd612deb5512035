/// <summary>
/// Advance quest state values, as the game code names them.
/// </summary>
public enum AdvanceQuestState
{
    CLEAR,
}
