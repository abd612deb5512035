/// <summary>
/// One clear grade of the Cursed Dock, pairing an NPC remaining HP rate with a reward rate.
/// </summary>
public class CursedDockClearGrade
{
	public CursedDockClearGrade(int nClearGradeId
	                              , int nNpcRemainHpRate
				                    , int nRewardRate)
	{
		ClearGradeId		= nClearGradeId;
		NpcRemainHpRate		= nNpcRemainHpRate;	
		RewardRate			= nRewardRate;		
	}
	
	#region Property
	public int ClearGradeId {get; private set;}
	public int NpcRemainHpRate {get; private set;}	
	public int RewardRate {get; private set;}		
	#endregion Property	
}
