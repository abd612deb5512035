using UnityEngine;

/// <summary>
/// A stat bonus of a single switch entry, located by the three ids trophy, switch and entry.
/// </summary>
public class AchieveTrophySwitchEntryBuff
{
	/// <summary>
    /// 업적 트로피 절환 엔트리 버프
    /// </summary>
    /// <param name="trophyId">트로피ID</param>
    /// <param name="switchId">절환ID</param>
    /// <param name="entryId">절환 엔트리ID</param>
    /// <param name="attrId">어트리뷰트ID</param>
    /// <param name="value">스탯 수치</param>
    public AchieveTrophySwitchEntryBuff(int trophyId, int switchId, int entryId, int attrId, float value)
    {
        TrophyId = trophyId;
        SwitchId = switchId;
        EntryId = entryId;
        AttrId = attrId;
        Value = value;
    }

    public int TrophyId { get; private set; }
    public int SwitchId { get; private set; }
    public int EntryId { get; private set; }
    public int AttrId { get; private set; }
    public float Value { get; private set; }
}
