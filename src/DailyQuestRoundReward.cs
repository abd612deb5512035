/// <summary>
/// A daily quest round reward id with its exp and star essense amounts.
/// </summary>
public class DailyQuestRoundReward
{
	public DailyQuestRoundReward(int nRewardId
					, int nExp
                    , int nStarEssense)	
	{
		RewardId			    = nRewardId;
		Exp			            = nExp;
		StarEssense			    = nStarEssense;	
	}	
	
	#region Property
	public int RewardId {get; private set;}
	public int Exp {get; private set;}	
	public int StarEssense {get; private set;}		
	#endregion Property    	
}
