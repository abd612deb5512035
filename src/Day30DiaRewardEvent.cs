/*
 * A 30-day dia reward event with optional start and end dates that begin null, and a list of daily
 * rewards that begins empty.
 */
using System.Collections.Generic;

public class Day30DiaRewardEvent
{
	public Day30DiaRewardEvent()
	{
		StartDate					= null;
		EndDate						= null;
		Day30DiaRewardList			= new List<Day30DiaReward>();
	}

	#region Property
	public System.DateTime? StartDate {get; set;}
	public System.DateTime? EndDate {get; set;}
	public List<Day30DiaReward> Day30DiaRewardList {get; private set;}
	#endregion Property
	
	#region Method
	/// <summary>
	/// Clears every IsRewarded flag but keeps the list entries and both dates.
	/// </summary>
	public void Reset()
	{
		for(int i = 0; i < Day30DiaRewardList.Count; i++)
		{
			Day30DiaRewardList[i].IsRewarded = false;
		}
	}	
	#endregion Method	
}
