/// <summary>
/// Describes one donation option, with its daily limit, the guild points it grants, and how many
/// times it has been used.
/// </summary>
public class GuildDonationEntry
{
    public GuildDonationEntry(int nEntryId, int nAmount, int nDailyLimit, int nGuildPoint)
    {
        EntryId = nEntryId;
        Amount = nAmount;
        DailyLimit = nDailyLimit;
        GuildPoint = nGuildPoint;
        DonationCount = 0;
    }

    public int EntryId { get; private set; }
    public int Amount { get; private set; }
    public int DailyLimit { get; private set; }
    public int GuildPoint { get; private set; }
    public int DonationCount { get; set; }

    /// <summary>
    /// Remaining uses equal DailyLimit minus DonationCount; for example, 5 − 2 = 3. Nothing clamps
    /// the result, so it goes negative if DonationCount exceeds the limit.
    /// </summary>
    public int RealLimit
    {
        get
        {
            return DailyLimit - DonationCount;
        }
    }
}
