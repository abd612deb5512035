/// <summary>
/// A stat attribute with its localized name and its battle-power weighting.
/// </summary>
public class Attr
{
    public Attr(int nAttrId, string sName, string sNameKey, int nWeightingFactor)
    {
        AttrId = nAttrId;
        Name = sName;
        NameKey = sNameKey;
        WeightingFactor = nWeightingFactor;

        // The sName argument is overwritten with the Dic text, and a missing NameKey throws.
        Name = Config.instance.Dic[NameKey];
    }

    /// <summary>
    /// 속성 ID(Read Only)
    /// </summary>
    public int AttrId { get; private set; }

    /// <summary>
    /// 속성명(Read Only)
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// 속성명 키(Read Only)
    /// </summary>
    public string NameKey { get; private set; }

    /// <summary>
    /// 전투력(Read Only)
    /// </summary>
    public int WeightingFactor { get; private set; }
}
