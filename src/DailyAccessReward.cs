/// <summary>
/// A daily access reward tied to an access time, with its item and count, the received reward
/// number and a date string.
/// </summary>
public class DailyAccessReward
{
	public DailyAccessReward(int nRewardNo
		                   , int nAccessTime
	                       , int nItemId      
	                       , int nCount
	                       , int nReceivedRewardNo
		                   , string sDate)
	{
		RewardNo				= nRewardNo;		
		AccessTime				= nAccessTime;		
		ItemId					= nItemId;
		Count					= nCount;		
		ReceivedRewardNo		= nReceivedRewardNo;
		Date					= sDate;
	}
	
	#region Property
	public int RewardNo {get; private set;}
	public int AccessTime {get; private set;}	
	public int ItemId {get; private set;}
	public int Count {get; private set;}
	/// <summary>
	/// ReceivedRewardNo has a public setter, unlike the other values, so outside code can record a
	/// claim.
	/// </summary>
	public int ReceivedRewardNo {get; set;}
	public string Date {get; private set;}	
	#endregion Property	
}
