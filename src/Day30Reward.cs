/// <summary>
/// One day of a 30-day reward: a fixed item and count, a second item and count, and a rewarded flag
/// that starts false.
/// </summary>
public class Day30Reward
{
	public Day30Reward(int nDay
					 , int nFixedItemId
					 , int nFixedItemCount
					 , int nItemId
					 , int nItemCount)
	{
		Day 							= nDay;
		FixedItemId						= nFixedItemId;
		FixedItemCount					= nFixedItemCount;
		ItemId							= nItemId;
		ItemCount						= nItemCount;		
		IsRewarded						= false;
	}

	#region Property
	public int Day {get; private set;}		
	public int FixedItemId {get; private set;}
	public int FixedItemCount {get; private set;}
	public int ItemId {get; private set;}
	public int ItemCount {get; private set;}	
	public bool IsRewarded {get; set;}	
	#endregion Property
}
