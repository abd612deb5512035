/// <summary>
/// 강화 재료: 보석
/// </summary>
public enum EnumItem
{
    JEWEL_R = 11,
    JEWEL_G = 12,
    JEWEL_B = 13,
    JEWEL_Y = 14,
}
