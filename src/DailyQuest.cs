/// <summary>
/// A daily quest chapter with its completion flag and reward ids. CurrentRound is not set by the
/// constructor and stays null until assigned.
/// </summary>
public class DailyQuest
{
	public DailyQuest(int nChapterId
					, bool bCompleted
					, int nRewardId
					, int nRewardItemGroupId)	
	{
		ChapterId           	= nChapterId;
		Completed			    = bCompleted;
		RewardId			    = nRewardId;	
		RewardItemGroupId  		= nRewardItemGroupId;
	}	
	
	#region Property
	public int ChapterId {get; private set;}
	public bool Completed {get; set;}
	public int RewardId {get; private set;}	
	public int RewardItemGroupId {get; private set;}		
	public DailyQuestRound CurrentRound {get; set;}		
	#endregion Property    	
}
