/// <summary>
/// Recipe row extended with MoonstoneId and MoonstoneCount; the five shared values go unchanged to
/// Recipe's constructor.
/// </summary>
public class ShineOrichalcumRecipe : Recipe
{
    public ShineOrichalcumRecipe(int nRecipeType, int nItemId, int nRequiredGold, int PieceId, int nCount, int nMoonstoneId, int nMoonstoneCount)
        : base(nRecipeType, nItemId, nRequiredGold, PieceId, nCount)
    {
        MoonstoneId = nMoonstoneId;
        MoonstoneCount = nMoonstoneCount;
    }

    public int MoonstoneId { get; private set; }
    public int MoonstoneCount { get; private set; }
}
