/// <summary>
/// 장비의 속성 범위 (장비 ID, 옵션 종류, 속성 ID, 최소/최대값)
/// </summary>
public class GearAttr
{
    /// <summary>
    /// 장비 속성 종류 (Type)
    /// </summary>
    public enum GearAttrType
    {
        HARD_CODED = 0,
        ORIGINAL = 1,
        POTENTIAL = 2,
        GRADE = 3,
    }

    public int GearId { get; set; }
    public short Type { get; set; }
    public int AttrId { get; set; }
    public float MinValue { get; set; }
    public float MaxValue { get; set; }
    public int UltimateNormalEnchantMaxValue { get; set; }
}
