namespace WebCommon
{
	/// <summary>
	/// Fourteen public ints: the level, gold, a base and three sub-material id and count pairs,
	/// three rate item ids, and successRate.
	/// </summary>
	public class WPDUltimateAwakeRecipe
	{
		public int ultimateAwakeningLevel;
		public int requiredGold;
		public int baseMaterialItemId;
		public int baseMaterialItemCount;
		public int subMaterial1ItemId;
		public int subMaterial1ItemCount;
		public int subMaterial2ItemId;
		public int subMaterial2ItemCount;
		public int subMaterial3ItemId;
		public int subMaterial3ItemCount;
		/// <summary>
		/// The three rate-increase entries hold item ids only; unlike the materials, they carry no
		/// count.
		/// </summary>
		public int rateIncrease1ItemId;
		public int rateIncrease2ItemId;
		public int rateIncreaes3ItemId;
		public int successRate;
	}
}
