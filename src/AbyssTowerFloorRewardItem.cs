/// <summary>
/// Holds one reward row keyed by floor number, with a type, an item id and a count, all fixed at
/// construction.
/// </summary>
public class AbyssTowerFloorRewardItem
{
    public AbyssTowerFloorRewardItem(int nFloor, int nType, int nItemId, int nCount)
    {
        Floor = nFloor;
        Type = nType;
        ItemId = nItemId;
        Count = nCount;
    }

    public int Floor
    {
        get;
        private set;
    }

    public int Type
    {
        get;
        private set;
    }

    public int ItemId
    {
        get;
        private set;
    }

    public int Count
    {
        get;
        private set;
    }
}
