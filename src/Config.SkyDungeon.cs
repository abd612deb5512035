/*
 * Describes one sky dungeon. It holds fixed settings (scene, start point, timing, requirements and
 * RewardPick UnOwnDia amounts) and three lists that start empty. Two properties compare the
 * requirements with Config.instance.SelectedPlayCharacter each time they are read, so a selected
 * character must be set before isOpen or Enterable is used. The two checks are independent of each
 * other.
 */
using System.Collections.Generic;

public class SkyDungeon
{
	public SkyDungeon(int nDungeonId, int nContinentId, string sName, string sNameKey, int nRequiredMainQuestId, int nMaxMemberCount
		, string sSceneName, int nStartDelayTime, int nLimitTime, int nRewardDuration, float fStartXPosition, float fStartYPosition
		, float fStartZPosition, float fStartRadius, int nLocationId, int nRequiredConsumeFp, int nRequiredMountTier
        , int nRewardPick2UnOwnDia, int nRewardPick3UnOwnDia, int nRewardPick4UnOwnDia, int nRewardPickAllUnOwnDia)
	{
		DungeonId = nDungeonId;
		ContinentId = nContinentId;
		Name = sName;
		NameKey = sNameKey;
        // The passed sName is replaced by the text that Config.instance.Dic holds for the key.
        Name = Config.instance.Dic[sNameKey];
		RequiredMainQuestId = nRequiredMainQuestId;
		MaxMemberCount = nMaxMemberCount;
		SceneName = sSceneName;
		StartDelayTime = nStartDelayTime;
		LimitTime = nLimitTime;
		RewardDuration = nRewardDuration;
		StartXPosition = fStartXPosition;
		StartYPosition = fStartYPosition;
		StartZPosition = fStartZPosition;
		StartRadius = fStartRadius;
		LocationId = nLocationId;
		RequiredConsumeFp = nRequiredConsumeFp;
		RequiredMountTier = nRequiredMountTier;
        RewardPick2UnOwnDia = nRewardPick2UnOwnDia;
        RewardPick3UnOwnDia = nRewardPick3UnOwnDia;
        RewardPick4UnOwnDia = nRewardPick4UnOwnDia;
        RewardPickAllUnOwnDia = nRewardPickAllUnOwnDia;
		
		// These lists start empty and this class never adds to them.
		SkyDungeonAvailableRewardList = new List<SkyDungeonAvailableReward>();
		SkyDungeonObstacleList = new List<SkyDungeonObstacle>();
		DungeonPartyList = new List<DungeonParty>();
	}

	public int DungeonId { get; private set; }
	public int ContinentId { get; private set; }
	public string Name { get; private set; }
	public string NameKey { get; private set; }
	public int RequiredMainQuestId { get; private set; }
	public int MaxMemberCount { get; private set; }
	public string SceneName { get; private set; }
	public int StartDelayTime { get; private set; }
	public int LimitTime { get; private set; }
	public int RewardDuration { get; private set; }
	public float StartXPosition { get; private set; }
	public float StartYPosition { get; private set; }
	public float StartZPosition { get; private set; }
	public float StartRadius { get; private set; }
	public int LocationId { get; private set; }
	public int RequiredConsumeFp { get; private set; }
	public int RequiredMountTier { get; private set; }
    public int RewardPick2UnOwnDia { get; private set; }
    public int RewardPick3UnOwnDia { get; private set; }
    public int RewardPick4UnOwnDia { get; private set; }
    public int RewardPickAllUnOwnDia { get; private set; }

	/// <summary>
	/// The comparison is strict. With RequiredMainQuestId 10, a character whose MainQuestId is 10
	/// gets false and one at 11 gets true.
	/// </summary>
	public bool isOpen
	{
		get
		{
            if (Config.instance.SelectedPlayCharacter.MainQuestId > RequiredMainQuestId)
                return true;
            else return false;
		}
	}

	/// <summary>
	/// Both conditions must hold. With RequiredMountTier 3 and RequiredConsumeFp 20, a tier 3 mount
	/// with 19 Fp gives false. This check does not look at isOpen.
	/// </summary>
	public bool Enterable
	{
		get
		{
            if (Config.instance.SelectedPlayCharacter.MountTier.Tier >= RequiredMountTier && Config.instance.SelectedPlayCharacter.Fp >= RequiredConsumeFp)
                return true;
            else return false;
		}
	}

	public List<DungeonParty> DungeonPartyList { get; private set; }
	public List<SkyDungeonAvailableReward> SkyDungeonAvailableRewardList { get; private set; }
	public List<SkyDungeonObstacle> SkyDungeonObstacleList { get; private set; }
}
