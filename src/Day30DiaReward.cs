/// <summary>
/// The dia amounts for one day of a 30-day dia reward, with a rewarded flag that starts false.
/// </summary>
public class Day30DiaReward
{
	public Day30DiaReward(int nDay
					 , int nUnOwnDia
					 , int nOwnDia)
	{
		Day 							= nDay;
		UnOwnDia						= nUnOwnDia;
		OwnDia							= nOwnDia;
		IsRewarded						= false;
	}

	#region Property
	public int Day {get; private set;}		
	public int UnOwnDia {get; private set;}
	public int OwnDia {get; private set;}
	public bool IsRewarded {get; set;}	
	#endregion Property
}
