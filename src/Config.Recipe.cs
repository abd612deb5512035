/// <summary>
/// Read-only recipe row holding RecipeType, ItemId, RequiredGold, PieceId and Count. Its setters
/// are private, so ShineOrichalcumRecipe can set them only through this constructor.
/// </summary>
public class Recipe
{
    public Recipe(int nRecipeType, int nItemId, int nRequiredGold, int nPieceId, int nCount)
    {
        RecipeType = nRecipeType;
        ItemId = nItemId;
        RequiredGold = nRequiredGold;
        PieceId = nPieceId;
        Count = nCount;
    }

    public int RecipeType { get; private set; }
    public int ItemId { get; private set; }
    public int RequiredGold { get; private set; }
    public int PieceId { get; private set; }
    public int Count { get; private set; }
}
