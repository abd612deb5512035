/*
 * Holds one guild dungeon's settings. These are the scene to load, a start point given as x, y, z
 * coordinates with a radius, a location id and a spawn monster id. It also has an available-reward
 * list, which starts empty and is the only member that can change after construction.
 */
using System.Collections.Generic;

public class GuildDungeon
{
    public GuildDungeon(int nDungeonId, string sSceneName, float fStartXPosition, float fStartYPosition, float fStartZPosition, float fStartRadius, int nLocationId, int nSpawnMonsterId)
    {
        DungeonId = nDungeonId;
        SceneName = sSceneName;
        StartXPosition = fStartXPosition;
        StartYPosition = fStartYPosition;
        StartZPosition = fStartZPosition;
        // Stored apart from the coordinates, so the start point and the radius around it stay
        // separate values.
        StartRadius = fStartRadius;
        LocationId = nLocationId;
        SpawnMonsterId = nSpawnMonsterId;
        GuildDungeonAvailableRewardList = new List<GuildDungeonAvailableReward>();
    }

    public int DungeonId { get; private set; }
    public string SceneName { get; private set; }
    public float StartXPosition { get; private set; }
    public float StartYPosition { get; private set; }
    public float StartZPosition { get; private set; }
    public float StartRadius { get; private set; }
    public int LocationId { get; private set; }
    public int SpawnMonsterId { get; private set; }
    public List<GuildDungeonAvailableReward> GuildDungeonAvailableRewardList { get; private set; }
}
