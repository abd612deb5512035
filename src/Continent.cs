/*
 * Holds one continent's settings from game data, with its name replaced by the Dic text for
 * NameKey, plus lists of regions, monsters, NPCs, portals, story dungeons, boss rewards and
 * essence exchange rounds. Besides the fixed data it carries live state: IsSpawned, the essence
 * exchange turn and remaining time, and per-round flags on each EssenceExchangeRound.
 * ClearEssenceExchangeRoundList wipes that round state, after which GetCurrentEssenceExchangeRound
 * finds no current round until one is marked again, and SetStoryDungeonCount pushes server play
 * counts into each StoryDungeon.
 */
using System.Collections.Generic;
using ClientCommon.PacketData;

/// <summary>
/// 대륙: 지역, 스토리 던전, 정수 교환 라운드, 대륙 보스
/// </summary>
public class Continent
{
    public Continent(int continentId, int continentType, string name, string nameKey, float startXPosition, float startYPosition, float startZPosition, int enterRequiredMainChapterId, int locationId, int minLevel, int maxLevel, int bossMonsterId, float spawnXPosition, float spawnYPosition, float spawnZPosition, float bossMoveRadius, int recommendPower, int bossTargetingInterval, bool pkEnabled, int essenceExchangeResetUnOwnDia, int townRevivalContinentType)
    {
        ContinentId = continentId;
        ContinentType = continentType;
        Name = name;
        NameKey = nameKey;
        // Name is overwritten by the client-text lookup; a NameKey missing from
        // Config.instance.Dic throws KeyNotFoundException.
        Name = Config.instance.Dic[NameKey];
        StartXPosition = startXPosition;
        StartYPosition = startYPosition;
        StartZPosition = startZPosition;
        EnterRequiredMainChapterId = enterRequiredMainChapterId;
        LocationId = locationId;
        MinLevel = minLevel;
        MaxLevel = maxLevel;
        BossMonsterId = bossMonsterId;
        SpawnXPosition = spawnXPosition;
        SpawnYPosition = spawnYPosition;
        SpawnZPosition = spawnZPosition;
        BossMoveRadius = bossMoveRadius;
        RecommendPower = recommendPower;
        // The int interval argument is widened into the float property BossTargetingInterval.
        BossTargetingInterval = bossTargetingInterval;
        PkEnabled = pkEnabled;
        EssenceExchangeResetUnOwnDia = essenceExchangeResetUnOwnDia;
        TownRevivalContinentType = townRevivalContinentType;
    }

    public int BossMonsterId { get; set; }
    public float BossMoveRadius { get; set; }
    public float BossTargetingInterval { get; set; }
    public List<ContinentBossMonsterAvailableReward> ContinentBossMonsterAvailableRewardList { get; set; } = new List<ContinentBossMonsterAvailableReward>();
    public List<ContinentBossMonsterSpawnSchedule> ContinentBossMonsterSpawnScheduleList { get; set; } = new List<ContinentBossMonsterSpawnSchedule>();
    public int ContinentId { get; set; }
    public List<ContinentMonster> ContinentMonsterList { get; set; } = new List<ContinentMonster>();
    public int ContinentType { get; set; }
    public int EnterRequiredMainChapterId { get; set; }
    public int EssenceExchangeResetUnOwnDia { get; set; }
    public List<EssenceExchangeRound> EssenceExchangeRoundList { get; set; } = new List<EssenceExchangeRound>();
    /// <summary>
    /// EssenceExchangeTurn and EssenceExchangeTurnRemainingTime are not set by the constructor and
    /// start at 0.
    /// </summary>
    public int EssenceExchangeTurn { get; set; }
    public float EssenceExchangeTurnRemainingTime { get; set; }
    public bool IsSpawned { get; set; }
    public int LocationId { get; set; }
    public int MaxLevel { get; set; }
    public int MinLevel { get; set; }
    public List<MonsterBookContinentBuff> MonsterBookContinentBuffList { get; set; } = new List<MonsterBookContinentBuff>();
    public List<MonsterBook> MonsterBookList { get; set; } = new List<MonsterBook>();
    public string Name { get; set; }
    public string NameKey { get; set; }
    public List<Npc> NpcList { get; set; } = new List<Npc>();
    public bool PkEnabled { get; set; }
    public List<Portal> PortalList { get; set; } = new List<Portal>();
    public int RecommendPower { get; set; }
    public List<ContinentRegion> RegionList { get; set; } = new List<ContinentRegion>();
    public float SpawnXPosition { get; set; }
    public float SpawnYPosition { get; set; }
    public float SpawnZPosition { get; set; }
    public float StartXPosition { get; set; }
    public float StartYPosition { get; set; }
    public float StartZPosition { get; set; }
    public List<StoryDungeon> StoryDungeonList { get; set; } = new List<StoryDungeon>();
    public int TownRevivalContinentType { get; set; }

    /// <summary>
    /// 정수 교환 라운드의 진행 상태를 모두 지운다. 라운드 목록 자체는 남는다.
    /// </summary>
    public void ClearEssenceExchangeRoundList()
    {
        foreach (EssenceExchangeRound round in EssenceExchangeRoundList)
        {
            // Clearing IsCurrent on every round leaves GetCurrentEssenceExchangeRound returning
            // null until a round is marked current again.
            round.IsCurrent = false;
            round.Received = false;
            foreach (EssenceExchangeRoundEntry entry in round.EssenceExchangeRoundEntryList)
            {
                entry.Received = false;
                // Entries are reset too, so no received flag or used essence count survives from
                // the earlier round state.
                entry.UseEssenceCount = 0;
            }
        }
    }

    public EssenceExchangeRound GetCurrentEssenceExchangeRound()
    {
        // Returns the first round flagged current, or null if none is; if several are flagged,
        // list order decides.
        return EssenceExchangeRoundList.Find(a => a.IsCurrent);
    }

    public EssenceExchangeRound GetEssenceExchangeRound(int nRound)
    {
        // Looks a round up by its Round number, not by list position; an unknown number gives
        // null.
        return EssenceExchangeRoundList.Find(a => a.Round == nRound);
    }

    /// <summary>
    /// 이 대륙 스토리 던전들의 오늘 입장 횟수
    /// </summary>
    public void SetStoryDungeonCount(IEnumerable<PDAccountHeroStoryDungeonPlayCount> playCounts)
    {
        foreach (StoryDungeon storyDungeon in StoryDungeonList)
        {
            // Starts at 0, so a dungeon with no entry in playCounts is set to 0 rather than
            // keeping an old count.
            int nCount = 0;
            foreach (PDAccountHeroStoryDungeonPlayCount playCount in playCounts)
            {
                // There is no break, so if playCounts holds the same dungeon twice the later count
                // wins; for dungeons 1 and 2 and counts {1: 3}, dungeon 1 gets 3 and dungeon 2
                // gets 0. playCounts is enumerated once per dungeon.
                if (playCount.storyDungeonId == storyDungeon.StoryDungeonId)
                    nCount = playCount.count;
            }
            storyDungeon.SetStoryDungeonPlayCount(nCount);
        }
    }
}
