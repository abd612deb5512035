namespace WebCommon
{
	/// <summary>
	/// Holds three int ids and a double value, with no methods.
	/// </summary>
	public class WPDStatWeightingFactor
	{
		public int statId;
		public int heroId;
		public int attrId;
		public double value;
	}
}
