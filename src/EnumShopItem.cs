/// <summary>
/// 강화 재료: 상점 아이템
/// </summary>
public enum EnumShopItem
{
    MAGIC_POWDER = 21,
}
