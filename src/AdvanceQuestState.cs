/// <summary>
/// Advance quest status: 2 cleared (the advance quest popup and the clear-count event take status 2 as done).
/// </summary>
public enum AdvanceQuestState
{
    CLEAR = 2,
}
