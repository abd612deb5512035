/// <summary>
/// Describes one main quest reward with item, gear and pet fields. When PetInstanceId is above
/// zero, the constructor looks up the matching PetInstance in Config.instance.PetInstanceList, so
/// that pet must already be in the list then. Zero or negative ids leave PetInstance null. The gear
/// instance is stored as passed in.
/// </summary>
public class MainQuestReward
{
    public MainQuestReward(int nMainQuestId, int nRewardId, int nItemType, int nGearId, int nItemId, int nCount,
        int nPetId, int nPetInstanceId, GearInstance gearInstance)
    {
        MainQuestId = nMainQuestId;
        RewardId = nRewardId;
        ItemType = nItemType;
        GearId = nGearId;
        ItemId = nItemId;
        Count = nCount;
        PetId = nPetId;
        PetInstanceId = nPetInstanceId;
        if (PetInstanceId > 0)
        {
            PetInstance = Config.instance.PetInstanceList.Find(a => a.PetInstanceId == nPetInstanceId);
        }
        else
        {
            PetInstance = null;
        }
        GearInstance = gearInstance;
    }
    public int MainQuestId { get; private set; }
    public int RewardId { get; private set; }
    public int ItemType { get; private set; }
    public int GearId { get; private set; }
    public int ItemId { get; private set; }
    public int Count { get; private set; }
    public int PetId { get; private set; }
    public int PetInstanceId { get; private set; }
    public GearInstance GearInstance { get; private set; }
    public PetInstance PetInstance { get; private set; }
    public Mount Mount { get; private set; }
}
