/// <summary>
/// An immutable recipe for one awakening level, holding every field as passed to the constructor.
/// It holds a gold cost, a base material and three sub materials, each stored as an item id paired
/// with a count. It also holds three rate-increase item ids, which have no counts, and an integer
/// success rate. The third rate-increase id keeps the spelling RateIncreaes3ItemId in both its
/// parameter and its property, so code that reads it must use that name.
/// </summary>
public class UltimateAwakeRecipe
{
	public UltimateAwakeRecipe(int nUltimateAwakeningLevel, int nRequiredGold, int nBaseMaterialItemId, int nBaseMaterialItemCount, int nSubMaterial1ItemId, int nSubMaterial1ItemCount, int nSubMaterial2ItemId, int nSubMaterial2ItemCount, int nSubMaterial3ItemId, int nSubMaterial3ItemCount, int nRateIncrease1ItemId, int nRateIncrease2ItemId, int nRateIncreaes3ItemId, int nSuccessRate)
	{
		UltimateAwakeningLevel = nUltimateAwakeningLevel;
		RequiredGold = nRequiredGold;
		BaseMaterialItemId = nBaseMaterialItemId;
		BaseMaterialItemCount = nBaseMaterialItemCount;
		SubMaterial1ItemId = nSubMaterial1ItemId;
		SubMaterial1ItemCount = nSubMaterial1ItemCount;
		SubMaterial2ItemId = nSubMaterial2ItemId;
		SubMaterial2ItemCount = nSubMaterial2ItemCount;
		SubMaterial3ItemId = nSubMaterial3ItemId;
		SubMaterial3ItemCount = nSubMaterial3ItemCount;
		RateIncrease1ItemId = nRateIncrease1ItemId;
		RateIncrease2ItemId = nRateIncrease2ItemId;
		RateIncreaes3ItemId = nRateIncreaes3ItemId;
		SuccessRate = nSuccessRate;
	}

	public int UltimateAwakeningLevel { get; private set; }

	public int RequiredGold { get; private set; }

	public int BaseMaterialItemId { get; private set; }

	public int BaseMaterialItemCount { get; private set; }

	public int SubMaterial1ItemId { get; private set; }

	public int SubMaterial1ItemCount { get; private set; }

	public int SubMaterial2ItemId { get; private set; }

	public int SubMaterial2ItemCount { get; private set; }

	public int SubMaterial3ItemId { get; private set; }

	public int SubMaterial3ItemCount { get; private set; }

	public int RateIncrease1ItemId { get; private set; }

	public int RateIncrease2ItemId { get; private set; }

	public int RateIncreaes3ItemId { get; private set; }

	public int SuccessRate { get; private set; }
}
