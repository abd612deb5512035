/*
 * Holds one player's battlefield outcome: own points, ranking, experience, honor and magic powder
 * rewards, and the winning team's name. All properties stay publicly settable after construction.
 */
using UnityEngine;

public class BattleFieldResult 
{
	public BattleFieldResult(int nTeamTotalPoint, int nPoint, int nMyRanking, long nRewardExp , int nRewardHonorPoint , long nMagicPowder , string sWonTeamName)
	{
		TeamTotalPoint = nTeamTotalPoint;
		Point = nPoint;
		MyRanking = nMyRanking;
		RewardExp = nRewardExp;
		RewardHonorPoint = nRewardHonorPoint;
		MagicPowder = nMagicPowder;
		WonTeamName = sWonTeamName;
	}

	/// <summary>
	/// Same as the first constructor, except TeamTotalPoint stays at its default of 0 until it is
	/// set.
	/// </summary>
	public BattleFieldResult (int nPoint, int nMyRanking, long nRewardExp, int nRewardHonorPoint , long nMagicPowder , string sWonTeamName)
	{
		Point = nPoint;
		MyRanking = nMyRanking;
		RewardExp = nRewardExp;
		RewardHonorPoint = nRewardHonorPoint;
		MagicPowder = nMagicPowder;
		WonTeamName = sWonTeamName;
	}


	public int TeamTotalPoint
	{
		get;
		set;
	}

	public int Point
	{
		get;
		set;
	}

	public int MyRanking
	{
		get;
		set;
	}

	public long RewardExp
	{
		get;
		set;
	}

	public int RewardHonorPoint
	{
		get;
		set;
	}

	public long MagicPowder
	{
		get;
		set;
	}

	public string WonTeamName
	{
		get;
		set;
	}

}
