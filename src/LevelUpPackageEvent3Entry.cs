/// <summary>
/// Entry of the third package event with a fixed id, required hero level, money type and amount,
/// and a settable IsRewarded flag that starts false.
/// </summary>
public class LevelUpPackageEvent3Entry
{
    public LevelUpPackageEvent3Entry(int nEntryId, int nRequiredHeroLevel, int nMoneyType, int nAmount)
    {
        EntryId = nEntryId;
        RequiredHeroLevel = nRequiredHeroLevel;
        MoneyType = nMoneyType;
        Amount = nAmount;
        IsRewarded = false;
    }
    public int EntryId { get; private set; }
    public int RequiredHeroLevel { get; private set; }
    public int MoneyType { get; private set; }
    public int Amount { get; private set; }
    public bool IsRewarded { get; set; }
}
