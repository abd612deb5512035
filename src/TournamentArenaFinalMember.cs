/*
 * Tracks one hero's standing in a tournament arena final. Identity comes from PDAccountHero packet
 * data, and the kill count, points and update time start at zero or minimum.
 */
using System;

public class TournamentArenaFinalMember
{
	public TournamentArenaFinalMember(ClientCommon.PacketData.PDAccountHero tournamentArenaFinalMember)
    {
        AccountHeroId = tournamentArenaFinalMember.accountHeroId;
        Name = tournamentArenaFinalMember.name;
        KillCount = 0;
        Point = 0;
        // DateTimeOffset.MinValue sorts before any real timestamp.
        PointUpdateTime = DateTimeOffset.MinValue;
    }

    public int AccountHeroId { get; set; }
    public string Name { get; set; }
    public int KillCount { get; set; }
    public int Point { get; set; }
    public DateTimeOffset PointUpdateTime { get; set; }

    /// <summary>
    /// Overwrites all three values rather than adding to them, so callers pass totals.
    /// </summary>
    public void UpdateTournamentArenaFinalMember(int nKillCount, int nPoint, DateTimeOffset dateTimeOffset)
    {
        KillCount = nKillCount;
        Point = nPoint;
        PointUpdateTime = dateTimeOffset;
    }
}
