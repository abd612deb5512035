/// <summary>
/// Variety market limited product type values, as the game code names them.
/// </summary>
public enum VarietyMarketLimitedProductType
{
    HpPotion,
}
