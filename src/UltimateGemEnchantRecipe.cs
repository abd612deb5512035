/// <summary>
/// An immutable enchant recipe for one attribute at one awakening level. It holds gold, UnOwnDia,
/// and a material item with its count, plus an integer range from RandomMinValue to RandomMaxValue.
/// The constructor stores both bounds exactly as given, without comparing them.
/// </summary>
public class UltimateGemEnchantRecipe
{
	public UltimateGemEnchantRecipe(int nUltimateAwakeningLevel, int nAttrId, int nGold, int nUnOwnDia, int nMaterialItemId,
	int nMaterialItemCount, int nRandomMinValue, int nRandomMaxValue)
	{
		UltimateAwakeningLevel = nUltimateAwakeningLevel;
		AttrId = nAttrId;
		Gold = nGold;
		UnOwnDia = nUnOwnDia;
		MaterialItemId = nMaterialItemId;
		MaterialItemCount = nMaterialItemCount;
		RandomMinValue = nRandomMinValue;
		RandomMaxValue = nRandomMaxValue;
	}

	public int UltimateAwakeningLevel { get; private set; }

	public int AttrId { get; private set; }

	public int Gold { get; private set; }

	public int UnOwnDia { get; private set; }

	public int MaterialItemId { get; private set; }

	public int MaterialItemCount { get; private set; }

	public int RandomMinValue { get; private set; }

	public int RandomMaxValue { get; private set; }
}
