namespace WebCommon
{
	/// <summary>
	/// Five public ints, gearId through attrMaxValue, with no methods.
	/// </summary>
	public class WPDUltimateAwakeLevelAttr
	{
		public int gearId;
		public int type;
		public int attrId;
		public int awakeLevel;
		public int attrMaxValue;
	}
}
