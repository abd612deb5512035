/*
 * Tracks one dated entry of a cashback event: a ranking, a cashback amount and a rewarded flag.
 * Reset puts all three back to the constructor's defaults and keeps EntryId and EventDate.
 */
using System;

public class SuperCashbackEventEntry
{
	public SuperCashbackEventEntry(int nEntryId, string sEventDate)
    {
        EntryId = nEntryId;
        // DateTime.Parse follows the current culture and throws on null or unparseable text.
        EventDate = DateTime.Parse(sEventDate);

        MyRanking = 0;
        CashbackBonusUnOwnDia = 0;
        IsRewarded = false;
    }
    public int EntryId { get; private set; }
    public DateTime EventDate { get; private set; }

    public int MyRanking { get; set; }
    public int CashbackBonusUnOwnDia { get; set; }
    public bool IsRewarded { get; set; }

    public void Reset()
    {
        MyRanking = 0;
        CashbackBonusUnOwnDia = 0;
        IsRewarded = false;
    }
}
