/*
 * Holds the mine's settings: the required main quest, a start point and a safe-zone point, each as
 * X, Y and Z floats with a radius, a location id and a PK flag, along with mining counters. The
 * constructor creates the mineral, mineral arrangement and event schedule lists empty, so callers
 * must fill them before use. The list references cannot be replaced from outside, but their
 * contents can be changed.
 */
using System.Collections.Generic;

public class GouthanMine
{
    public GouthanMine(int nRequiredMainQuestId, int nMiningCount, float fStartXPosition, float fStartYPosition, float fStartZPosition, float fStartRadius, float fSafezoneXPosition, float fSafezoneYPosition, float fSafezoneZPosition, float fSafezoneRadius, int nLocationId, bool bPkEnabled)
    {
        RequiredMainQuestId = nRequiredMainQuestId;
        MiningCount = nMiningCount;
        StartXPosition = fStartXPosition;
        StartYPosition = fStartYPosition;
        StartZPosition = fStartZPosition;
        StartRadius = fStartRadius;
        SafezoneXPosition = fSafezoneXPosition;
        SafezoneYPosition = fSafezoneYPosition;
        SafezoneZPosition = fSafezoneZPosition;
        SafezoneRadius = fSafezoneRadius;
        LocationId = nLocationId;
        PkEnabled = bPkEnabled;

        GouthanMineMineralList = new List<GouthanMineMineral>();
        GouthanMineMineralArrangeList = new List<GouthanMineMineralArrange>();
        GouthanMineEventScheduleList = new List<GouthanMineEventSchedule>();
    }

    public int RequiredMainQuestId { get; private set; }
    /// <summary>
    /// Unlike the other values set by the constructor, this one has a public setter, so callers can
    /// change the count after construction.
    /// </summary>
    public int MiningCount { get; set; }
    public float StartXPosition { get; private set; }
    public float StartYPosition { get; private set; }
    public float StartZPosition { get; private set; }
    public float StartRadius { get; private set; }
    public float SafezoneXPosition { get; private set; }
    public float SafezoneYPosition { get; private set; }
    public float SafezoneZPosition { get; private set; }
    public float SafezoneRadius { get; private set; }
    public int LocationId { get; private set; }
    public bool PkEnabled { get; private set; }
    /// <summary>
    /// The constructor does not touch it, so it starts at 0 and changes only when callers set it.
    /// </summary>
    public int MiningCountOfLastDate { get; set; }

    public List<GouthanMineMineral> GouthanMineMineralList { get; private set; }
    public List<GouthanMineMineralArrange> GouthanMineMineralArrangeList { get; private set; }
    public List<GouthanMineEventSchedule> GouthanMineEventScheduleList { get; private set; }
}
