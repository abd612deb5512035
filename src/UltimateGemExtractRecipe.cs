/// <summary>
/// An immutable recipe stating that extracting ItemId yields AcquiredCount pieces of
/// UltimateGemPieceId.
/// </summary>
public class UltimateGemExtractRecipe
{
	public UltimateGemExtractRecipe(int nItemId, int nUltimateGemPieceId, int nAcquiredCount)
	{
		ItemId = nItemId;
		UltimateGemPieceId = nUltimateGemPieceId;
		AcquiredCount = nAcquiredCount;
	}

	public int ItemId { get; private set; }

	public int UltimateGemPieceId { get; private set; }

	public int AcquiredCount { get; private set; }
}
