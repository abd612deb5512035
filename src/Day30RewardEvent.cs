/*
 * A 30-day reward event with optional dates that begin null and a day list that begins empty.
 */
using System.Collections.Generic;

public class Day30RewardEvent
{
	public Day30RewardEvent()
	{
		StartDate					= null;
		EndDate						= null;
		Day30RewardList				= new List<Day30Reward>();
	}

	#region Property
	public System.DateTime? StartDate {get; set;}
	public System.DateTime? EndDate {get; set;}
	public List<Day30Reward> Day30RewardList {get; private set;}
	#endregion Property
	
	#region Method
	/// <summary>
	/// Marks every day as not rewarded, leaving the dates and entries as they are.
	/// </summary>
	public void Reset()
	{
		for(int i = 0; i < Day30RewardList.Count; i++)
		{
			Day30RewardList[i].IsRewarded = false;
		}
	}	
	#endregion Method
}
