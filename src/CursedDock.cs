/*
 * Holds the settings for one Cursed Dock dungeon together with the player's play count state. The
 * constructor stores the entry rules, timings, rewards, start area, end point and location, plus
 * the four pick prices. It creates four empty lists that outside code fills: clear grades, way
 * points, available rewards and dungeon parties. PlayCount changes only through
 * SetCursedDockPlayCount and AddCursedDockPlayCount. PlayCountOfLastDate and CursedDockNpc have
 * public setters and are assigned from outside.
 */
using System.Collections.Generic;

/// <summary>
/// 저주받은 돛단배
/// </summary>
public class CursedDock
{
	/// <summary>
	/// Takes the start point as three floats plus a radius, and the end point as three floats. The
	/// timing values are stored as given, with no unit change.
	/// </summary>
	public CursedDock(int nRequiredMainQuestId
                    , int nEnterCount
     				, int nMaxMemberCount				
					, int nStartDelayTime
					, int nLimitTime
					, int nRewardDuration
					, int nExp
					, int nOwnGold
					, float fStartXPosition
					, float fStartYPosition
					, float fStartZPosition
	                , float fStartRadius
					, float fEndXPosition
					, float fEndYPosition
					, float fEndZPosition
	                , int nLocationId                    
					, int nRequiredMountTier
	                , int nRewardPick2UnOwnDia
				    , int nRewardPick3UnOwnDia
				    , int nRewardPick4UnOwnDia
				    , int nRewardPickAllUnOwnDia)	
	{
		RequiredMainQuestId 			= nRequiredMainQuestId;
		EnterCount					= nEnterCount;
		MaxMemberCount				= nMaxMemberCount;				
		StartDelayTime				= nStartDelayTime;
		LimitTime					= nLimitTime;
		RewardDuration				= nRewardDuration;
		Exp							= nExp;
		OwnGold						= nOwnGold;
		StartXPosition				= fStartXPosition;
		StartYPosition				= fStartYPosition;
		StartZPosition				= fStartZPosition;
		StartRadius					= fStartRadius;
		EndXPosition				= fEndXPosition;
		EndYPosition				= fEndYPosition;
		EndZPosition				= fEndZPosition;
		LocationId					= nLocationId;
		RequiredMountTier			= nRequiredMountTier;
		// Four separately stored prices, one per named pick option (2, 3, 4 and all), copied as
		// is.
		RewardPick2UnOwnDia			= nRewardPick2UnOwnDia;
		RewardPick3UnOwnDia			= nRewardPick3UnOwnDia;
		RewardPick4UnOwnDia			= nRewardPick4UnOwnDia;
		RewardPickAllUnOwnDia		= nRewardPickAllUnOwnDia;
        // The lists are created here so they are never null, even before any data is added.
        CursedDockClearGradeList	= new List<CursedDockClearGrade>();
		CursedDockWayPointList		= new List<CursedDockWayPoint>();
		CursedDockAvailableRewardList	= new List<CursedDockAvailableReward>();
		// CursedDockDungeonParty is a list of DungeonParty entries despite its singular name.
		CursedDockDungeonParty		= new List<DungeonParty>();
	}

	#region Property
	public int RequiredMainQuestId {get; private set;}
	public int EnterCount {get; private set;}
	public int MaxMemberCount {get; private set;}
	public int StartDelayTime {get; private set;}
	public int LimitTime {get; private set;}
	public int RewardDuration {get; private set;}
	public int Exp {get; private set;}
	public int OwnGold {get; private set;}	
	public float StartXPosition {get; private set;}
	public float StartYPosition {get; private set;}	
	public float StartZPosition {get; private set;}
	public float StartRadius {get; private set;}
	public float EndXPosition {get; private set;}
	public float EndYPosition {get; private set;}	
	public float EndZPosition {get; private set;}	
	/// <summary>
	/// The constructor does not set this, so it starts at 0 until SetCursedDockPlayCount or
	/// AddCursedDockPlayCount runs.
	/// </summary>
	public int PlayCount {get; private set;}
	public int LocationId {get; private set;}
	public int RequiredMountTier {get; private set;}
	public int RewardPick2UnOwnDia {get; private set;}
	public int RewardPick3UnOwnDia {get; private set;}
	public int RewardPick4UnOwnDia {get; private set;}
	public int RewardPickAllUnOwnDia {get; private set;}	
	/// <summary>
	/// Kept apart from PlayCount and not changed by either method; outside code sets it directly.
	/// </summary>
	public int PlayCountOfLastDate {get; set;}
	/// <summary>
	/// Not set by the constructor, so it stays null until outside code assigns an NPC.
	/// </summary>
	public CursedDockNpc CursedDockNpc {get; set;}
	public List<CursedDockClearGrade> CursedDockClearGradeList {get; private set;}
	public List<CursedDockWayPoint> CursedDockWayPointList {get; private set;}
	public List<CursedDockAvailableReward> CursedDockAvailableRewardList {get; private set;}
	public List<DungeonParty> CursedDockDungeonParty {get; private set;}
	#endregion Property			
	
	#region Method
	/// <summary>
	/// Overwrites PlayCount outright; for example, passing 0 resets it.
	/// </summary>
	public void SetCursedDockPlayCount(int value)
	{
		PlayCount				= value;
	}

	/// <summary>
	/// Adds exactly one per call; a PlayCount of 2 becomes 3.
	/// </summary>
	public void AddCursedDockPlayCount()
	{
		PlayCount++;		
	}	
	#endregion Method
}
