namespace WebCommon
{
	/// <summary>
	/// Holds a set id and an attrId as ints, with a double value.
	/// </summary>
	public class WPDMountBreathEnchantSetBuff
	{
		public int mountBreathEnchantSetId;
		public int attrId;
		public double value;
	}
}
