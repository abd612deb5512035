/// <summary>
/// An immutable compose recipe for one tier: a success rate, a magic powder cost and three assist
/// item ids. No counts are stored for the assist items, and all values are fixed at construction.
/// </summary>
public class UltimateGearComposeRecipe
{
	public UltimateGearComposeRecipe(int nTier, int nSuccessRate, int nMagicPowder,
	int nAssist1ItemId, int nAssist2ItemId, int nAssist3ItemId)
	{
		Tier = nTier;
		SuccessRate = nSuccessRate;
		MagicPowder = nMagicPowder;
		Assist1ItemId = nAssist1ItemId;
		Assist2ItemId = nAssist2ItemId;
		Assist3ItemId = nAssist3ItemId;
	}

	public int Tier { get; private set; }

	public int SuccessRate { get; private set; }

	public int MagicPowder { get; private set; }

	public int Assist1ItemId { get; private set; }

	public int Assist2ItemId { get; private set; }

	public int Assist3ItemId { get; private set; }
}
