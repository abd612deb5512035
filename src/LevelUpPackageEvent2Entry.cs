/// <summary>
/// Immutable entry of the second package event that pairs a required hero level with a money type
/// and amount, plus one item and its count; only IsRewarded can change, and it starts false.
/// </summary>
public class LevelUpPackageEvent2Entry
{
    public LevelUpPackageEvent2Entry(int nEntryId, int nRequiredHeroLevel, int nMoneyType, int nAmount, int nItemId, int nItemCount)
    {
        EntryId = nEntryId;
        RequiredHeroLevel = nRequiredHeroLevel;
        MoneyType = nMoneyType;
        Amount = nAmount;
        ItemID = nItemId;
        ItemCount = nItemCount;
        IsRewarded = false;
    }
    public int EntryId { get; private set; }
    public int RequiredHeroLevel { get; private set; }
    public int MoneyType { get; private set; }
    public int Amount { get; private set; }
    public int ItemID { get; private set; }
    public int ItemCount { get; private set; }
    public bool IsRewarded { get; set; }
}
