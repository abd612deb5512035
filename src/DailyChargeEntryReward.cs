/// <summary>
/// One reward line of a daily charge entry, with the item id and count, ordered by reward number.
/// </summary>
public class DailyChargeEntryReward
{
	public DailyChargeEntryReward(int nEntryId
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
