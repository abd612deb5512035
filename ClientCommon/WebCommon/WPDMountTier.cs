namespace WebCommon
{
	/// <summary>
	/// Mostly int fields for enchant and evolution settings, plus names as strings and one bool.
	/// </summary>
	public class WPDMountTier
	{
		public int tier;
		public string name;
		public string nameKey;
		public int enchantLevelUpRequiredExp;
		public int enchantMaterialItemId;
		public int enchantMaterialItemCount;
		public int enchantExp;
		public int enchantJackpotExp;
		public int evolutionTierUpRequiredExp;
		public int evolutionMaterialItemId;
		public int evolutionMaterialItemCount;
		public int evolutionExp;
		/// <summary>
		/// freeFlyEnabled is the only bool here and defaults to false until assigned.
		/// </summary>
		public bool freeFlyEnabled;
	}
}
