/*
 * A daily charge entry with its dia amount, an empty reward list and a rewarded flag that starts
 * false.
 */
using System.Collections.Generic;

public class DailyChargeEntry
{
	public DailyChargeEntry(int nEntryId
					 , int nChargeDia)
	{
		EntryId 						= nEntryId;
		ChargeDia						= nChargeDia;
		DailyChargeEntryRewardList 		= new List<DailyChargeEntryReward>();		
		IsRewarded						= false;
	}

	#region Property
	public int EntryId {get; private set;}		
	public int ChargeDia {get; private set;}
	public bool IsRewarded {get; set;}	
	public List<DailyChargeEntryReward> DailyChargeEntryRewardList {get; private set;}
	#endregion Property
}
