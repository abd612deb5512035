/// <summary>
/// One round of a daily quest: the monster and how many to kill, its reward ids and a star grade.
/// MonsterKillCount and IsStarGradeUp can be changed from outside; everything else is fixed at
/// construction.
/// </summary>
public class DailyQuestRound
{
	public DailyQuestRound(int nNo
					, int nMonsterId
					, int nMonsterCount					
                    , int nMonsterKillCount
					, int nRewardId
					, int nRewardItemGroupId
	                , int nStarGrade
	                , bool bIsStarGradeUp)	
	{
		No			                = nNo;
		MonsterId			        = nMonsterId;
		MonsterCount			    = nMonsterCount;		
		MonsterKillCount			= nMonsterKillCount;
		RewardId			        = nRewardId;	
		RewardItemGroupId  		    = nRewardItemGroupId;
		StarGrade  			        = nStarGrade;
		IsStarGradeUp  			    = bIsStarGradeUp;		
	}	
	
	#region Property
	public int No {get; private set;}
	public int MonsterId {get; private set;}
	public int MonsterCount {get; private set;}	
	/// <summary>
	/// Progress toward MonsterCount; outside code updates it while the round is being played.
	/// </summary>
	public int MonsterKillCount {get; set;}
	public int RewardId {get; private set;}	
	public int RewardItemGroupId {get; private set;}	
	public int StarGrade {get; private set;}		
	public bool IsStarGradeUp {get; set;}			
	#endregion Property    
}
