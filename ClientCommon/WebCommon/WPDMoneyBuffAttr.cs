namespace WebCommon
{
	/// <summary>
	/// Pairs the ints buffId and attrId with a float value.
	/// </summary>
	public class WPDMoneyBuffAttr
	{
		public int buffId;
		public int attrId;
		public float value;
	}
}
