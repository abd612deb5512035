using UnityEngine;

/// <summary>
/// A trophy's stat bonus: Value is added to the attribute AttrId.
/// </summary>
public  class AchieveTrophyBuff
{
    /// <summary>
    /// 업적 트로피 버프
    /// </summary>
    /// <param name="trophyId">트로피ID</param>
    /// <param name="attrId">어트리뷰트ID</param>
    /// <param name="value">스탯 수치</param>
    public AchieveTrophyBuff(int trophyId, int attrId, float value)
    {
        TrophyId = trophyId;
        AttrId = attrId;
        Value = value;
    }

	public int TrophyId { get; private set; }
    public int AttrId { get; private set; }
    public float Value { get; private set; }
}
