namespace WebCommon
{
	/// <summary>
	/// Three public ints, breathId, tier and level, with no logic.
	/// </summary>
	public class WPDMountBreathTierLevel
	{
		public int breathId;
		public int tier;
		public int level;
	}
}
