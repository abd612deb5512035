/// <summary>
/// One item and count in a daily quest reward item group, linked by group id.
/// </summary>
public class DailyQuestRewardItem
{
	public DailyQuestRewardItem(int nRewardItemGroupId
	                            , int nItemId
                                , int nCount)	
	{
		RewardItemGroupId   = nRewardItemGroupId;
		ItemId			    = nItemId;	
		Count			    = nCount;
	}	
	
	#region Property
	public int RewardItemGroupId {get; private set;}
	public int ItemId {get; private set;}
	public int Count {get; private set;}		
	#endregion Property    	
}
