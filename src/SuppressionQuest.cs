/// <summary>
/// A suppression quest for one chapter. The chapter id is fixed, while Completed and CurrentRound
/// stay settable; CurrentRound is null until assigned.
/// </summary>
public class SuppressionQuest
{
	public SuppressionQuest(int nChapterId, bool bCompleted)
    {
        ChapterId = nChapterId;
        Completed = bCompleted;
    }
    public int ChapterId { get; private set; }
    public bool Completed { get; set; }
    public SuppressionQuestRound CurrentRound { get; set; }
}
