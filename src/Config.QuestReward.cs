/// <summary>
/// Read-only record of the Exp, OwnGold and OwnDia values for one QuestRewardId, all fixed by the
/// constructor.
/// </summary>
public class QuestReward
{
    public QuestReward(int nQuestRewardId, int nExp, int nOwnGold, int nOwnDia)
    {
        QuestRewardId = nQuestRewardId;
        Exp = nExp;
        OwnGold = nOwnGold;
        OwnDia = nOwnDia;
    }

    public int QuestRewardId { get; private set; }
    public int Exp { get; private set; }
    public int OwnGold { get; private set; }
    public int OwnDia { get; private set; }
}
