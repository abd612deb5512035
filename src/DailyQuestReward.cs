/// <summary>
/// Links a daily quest reward id to its exp amount.
/// </summary>
public class DailyQuestReward
{
	public DailyQuestReward(int nRewardId
					, int nExp)	
	{
		RewardId			    = nRewardId;
		Exp			            = nExp;
	}	
	
	#region Property
	public int RewardId {get; private set;}
	public int Exp {get; private set;}	
	#endregion Property    	
}
