/// <summary>
/// 강화 재료: 재화
/// </summary>
public enum EnumResourceItem
{
    GOLD = 1,
    JEM = 2,
    SHINING_ORICHALCUM = 3,
}
