using System.Collections.Generic;

/// <summary>
/// An achievement with its point value and the stat buffs it grants.
/// </summary>
public class Achieve
{
	public Achieve(int nCharacterId, int nAchieveId, string sTitle, string sTitleKey, int nPoint)
    {
        CharacterId = nCharacterId;
        AchieveId = nAchieveId;
        Title = sTitle;
        TitleKey = sTitleKey;
		Point = nPoint;
		
        // Starts empty; buffs are added after construction.
        AchieveBuffList = new List<BaseBuff>();

        // This overwrites the sTitle argument with the localized text, so a TitleKey missing from
        // Dic throws KeyNotFoundException.
        Title = Config.instance.Dic[TitleKey];
    }

	/// <summary>
    /// 계정 캐릭터 ID(Read Only)
    /// </summary>
    public int CharacterId { get; private set; }

    /// <summary>
    /// 업적 ID(Read Only)
    /// </summary>
    public int AchieveId { get; private set; }

    /// <summary>
    /// 업적명(Read Only)
    /// </summary>
    public string Title { get; private set; }
    /// <summary>
    /// 업적명 키(Read Only)
    /// </summary>
    public string TitleKey { get; private set; }

	/// <summary>
    /// 업적 포인트(Read Only)
    /// </summary>
    public int Point { get; private set; }
	
	/// <summary>
    /// 업적 보너스(Read Only)
    /// </summary>
    public List<BaseBuff> AchieveBuffList { get; private set; }

	/// <summary>
    /// 업적 버프
    /// </summary>
    public float GetBuffValue(int nAttrId)
    {
        // The method returns 0 when no buff matches nAttrId.
        float fValue = 0;

        // Only the first buff with this attribute counts, and a match that is not an AchieveBuff
        // also gives 0 because the "as" cast yields null.
        AchieveBuff achieveBuff = AchieveBuffList.Find(a => a.AttrId == nAttrId) as AchieveBuff;
        if (achieveBuff != null)
        {
            fValue = achieveBuff.Value;
        }

        return fValue;
    }
		
}
