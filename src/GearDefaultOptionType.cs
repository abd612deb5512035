/// <summary>
/// 장비 기본 옵션 종류 (GearAttr.Type): 1 기본, 2 희귀, 3 보석, 4 축복, 5 궁극
/// </summary>
public enum GearDefaultOptionType
{
    Default = 1,
    Rare = 2,
    Gem = 3,
    Blessing = 4,
    Ultimate = 5,
}
