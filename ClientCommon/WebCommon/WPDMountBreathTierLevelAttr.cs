namespace WebCommon
{
	/// <summary>
	/// Holds four ints, breathId through attrId, and a double value.
	/// </summary>
	public class WPDMountBreathTierLevelAttr
	{
		public int breathId;
		public int tier;
		public int level;
		public int attrId;
		public double value;
	}
}
