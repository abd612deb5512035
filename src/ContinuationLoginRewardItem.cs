/// <summary>
/// Describes one login count reward item and records which reward number has been received and on
/// what date. Every value except ReceivedRewardNo is fixed at construction.
/// </summary>
public class ContinuationLoginRewardItem
{
	public ContinuationLoginRewardItem(int nLoginCount
		                             , int nRewardNo
		                             , int nItemId
		                             , int nCount
		                             , int nReceivedRewardNo
		                             , string sDate)
	{
		LoginCount						= nLoginCount;	
		RewardNo						= nRewardNo;
		ItemId							= nItemId;
		Count							= nCount;		
		ReceivedRewardNo				= nReceivedRewardNo;
		Date							= sDate;		
	}
	
	#region Property
	public int LoginCount {get; private set;}	
	public int RewardNo {get; private set;}
	public int ItemId {get; private set;}
	public int Count {get; private set;}
	public int ReceivedRewardNo {get; private set;}
	public string Date {get; private set;}	
	#endregion Property	
	
	#region Method
	/// <summary>
	/// Replaces ReceivedRewardNo with nNum; this is the only way to change the object after it is
	/// built.
	/// </summary>
	public void UpdateReceivedRewardNo(int nNum)
	{
		ReceivedRewardNo			= nNum;		
	}	
	#endregion Method
}
