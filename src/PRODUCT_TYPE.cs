/// <summary>
/// Product type values, as the game code names them.
/// </summary>
public enum PRODUCT_TYPE
{
    HOLYWATER,
    OVENSTONE,
}
