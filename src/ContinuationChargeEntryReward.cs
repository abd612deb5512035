/// <summary>
/// One reward line of a continuation charge entry. EntryId links it to its entry, and RewardNo
/// orders it within that entry, with the item id and count.
/// </summary>
public class ContinuationChargeEntryReward
{
	public ContinuationChargeEntryReward(int nEntryId
					                   , int nRewardNo
					                   , int nItemId
					                   , int nCount)
	{
		EntryId 	= nEntryId;
		RewardNo 	= nRewardNo;
		ItemId		= nItemId;
		Count		= nCount;		
	}	

	#region Property
	public int EntryId {get; private set;}		
	public int RewardNo {get; private set;}	
	public int ItemId {get; private set;}	
	public int Count {get; private set;}
	#endregion Property
}
