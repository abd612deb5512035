/*
 * Groups a tower's entry settings, which are a required main quest, a start delay, a time limit
 * and a location, together with the list of its floors.
 */
using System.Collections.Generic;

public class AbyssTower
{
    public AbyssTower(int nRequiredMainQuestId, int nStartDelayTime, int nLimitTime, int nLocationId)
    {
        RequiredMainQuestId = nRequiredMainQuestId;
        StartDelayTime = nStartDelayTime;
        LimitTime = nLimitTime;
        LocationId = nLocationId;
        // The floor list starts empty. Only the reference is private, so callers fill the list in
        // place.
        AbyssTowerFloorList = new List<AbyssTowerFloor>();
    }

    public int RequiredMainQuestId
    {
        get;
        private set;
    }

    public int StartDelayTime
    {
        get;
        private set;
    }

    public int LimitTime
    {
        get;
        private set;
    }

    public int LocationId
    {
        get;
        private set;
    }

    public List<AbyssTowerFloor> AbyssTowerFloorList
    {
        get;
        private set;
    }
}
