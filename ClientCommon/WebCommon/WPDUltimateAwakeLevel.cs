namespace WebCommon
{
	/// <summary>
	/// Three public ints: gearId, awakeLevel and weightingFactor.
	/// </summary>
	public class WPDUltimateAwakeLevel
	{
		public int gearId;
		public int awakeLevel;
		public int weightingFactor;
	}
}
