namespace WebCommon
{
	/// <summary>
	/// Holds the ints breathId and requiredMountTier around a string nameKey.
	/// </summary>
	public class WPDMountBreath
	{
		public int breathId;
		public string nameKey;
		public int requiredMountTier;
	}
}
