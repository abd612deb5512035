/// <summary>
/// The immutable cost of an enchant at one awakening level: a gold amount, an UnOwnDia amount, and
/// a material item id with its count, all fixed when constructed.
/// </summary>
public class UltimateEnchantRecipe
{
	public UltimateEnchantRecipe(int nUltimateAwakeningLevel, int nGold, int nUnOwnDia, int nMaterialItemId,
	int nMaterialItemCount)
	{
		UltimateAwakeningLevel = nUltimateAwakeningLevel;
		Gold = nGold;
		UnOwnDia = nUnOwnDia;
		MaterialItemId = nMaterialItemId;
		MaterialItemCount = nMaterialItemCount;
	}

	public int UltimateAwakeningLevel { get; private set; }

	public int Gold { get; private set; }

	public int UnOwnDia { get; private set; }

	public int MaterialItemId { get; private set; }

	public int MaterialItemCount { get; private set; }
}
