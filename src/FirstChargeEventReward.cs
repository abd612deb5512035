/// <summary>
/// Game model: first charge event reward, with the members its users read.
/// </summary>
public class FirstChargeEventReward
{
    public FirstChargeEventReward(int rewardNo, int type, int itemId, int itemCount, int petId, int petInstanceId)
    {
        RewardNo = rewardNo;
        Type = type;
        ItemId = itemId;
        ItemCount = itemCount;
        PetId = petId;
        PetInstanceId = petInstanceId;
    }

    public int ItemCount { get; set; }
    public int ItemId { get; set; }
    public int PetId { get; set; }
    public int PetInstanceId { get; set; }
    public int RewardNo { get; set; }
    public int Type { get; set; }
}
