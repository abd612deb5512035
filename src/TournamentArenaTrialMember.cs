/*
 * Tracks one hero's standing in a tournament arena trial. Identity comes from PDAccountHero packet
 * data, and the kill count, points and update time start at zero or minimum.
 */
using System;

public class TournamentArenaTrialMember
{
	public TournamentArenaTrialMember(ClientCommon.PacketData.PDAccountHero tournamentArenaTrialMember)
    {
        AccountHeroId = tournamentArenaTrialMember.accountHeroId;
        Name = tournamentArenaTrialMember.name;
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
    /// Replaces all three values with the given totals; it does not add to them.
    /// </summary>
    public void UpdateTournamentArenaTrialMember(int nKillCount, int nPoint, DateTimeOffset dateTimeOffset)
    {
        KillCount = nKillCount;
        Point = nPoint;
        PointUpdateTime = dateTimeOffset;
    }
}
