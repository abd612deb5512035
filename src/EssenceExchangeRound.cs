using System.Collections.Generic;

/// <summary>
/// 대륙의 정수 교환 라운드: 몬스터 정수를 모아 교환하는 항목들과 라운드 보상
/// </summary>
public class EssenceExchangeRound
{
    public EssenceExchangeRound(int nContinentId, int round, int requiredGold, int exp)
    {
        ContinentId = nContinentId;
        Round = round;
        RequiredGold = requiredGold;
        Exp = exp;
    }

    public int ContinentId { get; set; }
    public List<EssenceExchangeRoundEntry> EssenceExchangeRoundEntryList { get; set; } = new List<EssenceExchangeRoundEntry>();
    public List<EssenceExchangeRoundRewardEntry> EssenceExchangeRoundRewardEntryList { get; set; } = new List<EssenceExchangeRoundRewardEntry>();
    public int Exp { get; set; }
    public bool IsCurrent { get; set; }
    public bool Received { get; set; }
    public int RequiredGold { get; set; }
    public int Round { get; set; }

    /// <summary>
    /// 보상을 받지 않은 현재 라운드에서, 교환하지 않은 항목의 정수를 다 모았으면 알림 표시를 한다.
    /// </summary>
    public bool IsNoticeMark()
    {
        if (!IsCurrent || Received)
            return false;
        foreach (EssenceExchangeRoundEntry entry in EssenceExchangeRoundEntryList)
        {
            if (!entry.Received && Config.instance.SelectedPlayCharacter.GetItemCount(entry.EssenceItemId) >= entry.EssenceCount)
                return true;
        }
        return false;
    }
}
