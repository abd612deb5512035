/// <summary>
/// Ties an ItemId and its Count to a RewardId. All four values are fixed at construction and
/// nothing here checks that they are unique.
/// </summary>
public class QuestRewardItem
{
    public QuestRewardItem(int nQuestRewardItemId, int nRewardId, int nItemId, int nCount)
    {
        QuestRewardItemId = nQuestRewardItemId;
        RewardId = nRewardId;
        ItemId = nItemId;
        Count = nCount;
    }

    public int QuestRewardItemId { get; private set; }
    public int RewardId { get; private set; }
    public int ItemId { get; private set; }
    public int Count { get; private set; }
}
