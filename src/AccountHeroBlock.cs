/*
 * Holds a hero block record and parses its two timestamp strings into DateTime values at
 * construction.
 */
using System;

public class AccountHeroBlock
{
    public AccountHeroBlock(int nAccountHeroId, string sReason, int nType, string sBlockTime, string sRegTime)
    {
        AccountHeroId = nAccountHeroId;
        Reason = sReason;
        Type = nType;
        // The text must match the format exactly, including the zzz offset, or ParseExact throws a
        // FormatException. The .DateTime property keeps the written clock time and drops the
        // offset.
        BlockTime = DateTimeOffset.ParseExact(sBlockTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
        RegTime = DateTimeOffset.ParseExact(sRegTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
    }

    public int AccountHeroId
    {
        get;
        private set;
    }

    public string Reason
    {
        get;
        private set;
    }

    public int Type
    {
        get;
        private set;
    }

    public DateTime BlockTime
    {
        get;
        private set;
    }

    public DateTime RegTime
    {
        get;
        private set;
    }
}
