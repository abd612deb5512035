/// <summary>
/// Variety shop category id values, as the game code names them.
/// </summary>
public enum VarietyShopCategoryId
{
    FASHION,
}
