using System.Collections.Generic;

/// <summary>
/// A cumulative-login reward step: unlocked at LoginCount logins, paying MagicPowder plus the items
/// in its list.
/// </summary>
public class AccumulateLoginReward
{
    public AccumulateLoginReward(int nLoginCount, int nMagicPowder, int nReceivedLoginCount)
    {
        LoginCount = nLoginCount;
        MagicPowder = nMagicPowder;
        // This value stays writable so the claimed state can be redrawn after a claim without
        // rebuilding the object.
        ReceivedLoginCount = nReceivedLoginCount;
        AccumulateLoginRewardItemList = new List<AccumulateLoginRewardItem>();
    }

    /// <summary>
    /// 누적 출석 일수(Read Only)
    /// </summary>
    public int LoginCount { get; private set; }

    /// <summary>
    /// 마력의 가루(Read Only)
    /// </summary>
    public int MagicPowder { get; private set; }

    /// <summary>
    /// 수령한 누적 출석 일수 - 수령처리 표시 위해 업데이트 필요
    /// </summary>
    public int ReceivedLoginCount { get; set; }
    
    /// <summary>
    /// 아이템 리스트(Read Only)
    /// </summary>
    public List<AccumulateLoginRewardItem> AccumulateLoginRewardItemList { get; private set; }
}
