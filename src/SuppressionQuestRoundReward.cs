/// <summary>
/// A round reward keyed by RewardId, giving fixed OwnDia and Exp amounts set at construction.
/// </summary>
public class SuppressionQuestRoundReward
{
	public SuppressionQuestRoundReward(int nRewardId, int nOwnDia, int nExp)
    {
        RewardId = nRewardId;
        OwnDia = nOwnDia;
        Exp = nExp;
    }
    public int RewardId { get; private set; }
    public int OwnDia { get; private set; }
    public int Exp { get; private set; }
}
