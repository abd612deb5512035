/// <summary>
/// One item and count belonging to a daily active reward, linked by reward number.
/// </summary>
public class DailyActiveRewardItem
{
	public DailyActiveRewardItem(int nRewardNo
	                 , int nItemId
	                 , int nCount)
	{
		RewardNo			= nRewardNo;
		ItemId				= nItemId;	
		Count				= nCount;		
	}
	
	#region Property
	public int RewardNo {get; private set;}	
	public int ItemId {get; private set;}	
	public int Count {get; private set;}		
	#endregion Property
}
