/// <summary>
/// One reward slot of the Cursed Dock, pairing a reward number with an item id.
/// </summary>
public class CursedDockAvailableReward
{
	public CursedDockAvailableReward(int nRewardNo
	                         , int nItemId)
	{
		RewardNo			= nRewardNo;
		ItemId				= nItemId;	
	}
	
	#region Property
	public int RewardNo {get; private set;}	
	public int ItemId {get; private set;}		
	#endregion Property
}
