namespace WebCommon
{
	/// <summary>
	/// Three public ints: mountBreathEnchantSetId, tier and breathCount.
	/// </summary>
	public class WPDMountBreathEnchantSet
	{
		public int mountBreathEnchantSetId;
		public int tier;
		public int breathCount;
	}
}
