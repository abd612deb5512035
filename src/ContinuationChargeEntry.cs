/*
 * Describes one entry of a charge reward that builds up over days, with its day count and an empty
 * reward list.
 */
using System.Collections.Generic;

public class ContinuationChargeEntry
{
	public ContinuationChargeEntry(int nEntryId
					 , int nDayCount)
	{
		EntryId 						= nEntryId;
		DayCount						= nDayCount;
		ContinuationChargeEntryRewardList 	= new List<ContinuationChargeEntryReward>();		
		IsRewarded							= false;
	}

	#region Property
	public int EntryId {get; private set;}		
	public int DayCount {get; private set;}
	/// <summary>
	/// Starts false, and the public setter lets outside code mark the entry as rewarded.
	/// </summary>
	public bool IsRewarded {get; set;}	
	public List<ContinuationChargeEntryReward> ContinuationChargeEntryRewardList {get; private set;}
	#endregion Property
}
