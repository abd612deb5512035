/// <summary>
/// Game model: new server event reward entry, with the members its users read.
/// </summary>
public class NewServerEventRewardEntry
{
    public NewServerEventRewardEntry(int vipLevel, int day, int type, int itemId, int itemCount, int ownDia)
    {
        VipLevel = vipLevel;
        Day = day;
        Type = type;
        ItemId = itemId;
        ItemCount = itemCount;
        OwnDia = ownDia;
    }

    public int Day { get; set; }
    public int ItemCount { get; set; }
    public int ItemId { get; set; }
    public int OwnDia { get; set; }
    public int Type { get; set; }
    public int VipLevel { get; set; }
}
