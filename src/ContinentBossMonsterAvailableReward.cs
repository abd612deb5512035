/// <summary>
/// Immutable record tying a continent and a reward number to one item id; only the constructor sets
/// the three values.
/// </summary>
public class ContinentBossMonsterAvailableReward
{
	public ContinentBossMonsterAvailableReward(int nContinentId, int nRewardNo, int nItemId)
	{
		this.ContinentId		= nContinentId;
		this.RewardNo		= nRewardNo;	
		this.ItemId		= nItemId;		
	}
	
	#region Property
	public int ContinentId {get; private set;}
	public int RewardNo {get; private set;}	
	public int ItemId {get; private set;}		
	#endregion Property	
}
