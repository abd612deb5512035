/// <summary>
/// An immutable recipe: RequiredCount pieces of UltimateGemPieceId plus RequiredGold produce the
/// item ItemId, at an integer SuccessRate. Nothing changes after construction.
/// </summary>
public class UltimateGemCreateRecipe
{
	public UltimateGemCreateRecipe(int nItemId, int nRequiredGold, int nUltimateGemPieceId, int nRequiredCount, int nSuccessRate)
	{
		ItemId = nItemId;
		RequiredGold = nRequiredGold;
		UltimateGemPieceId = nUltimateGemPieceId;
		RequiredCount = nRequiredCount;
		SuccessRate = nSuccessRate;
	}

	public int ItemId { get; private set; }

	public int RequiredGold { get; private set; }

	public int UltimateGemPieceId { get; private set; }

	public int RequiredCount { get; private set; }

	public int SuccessRate { get; private set; }
}
