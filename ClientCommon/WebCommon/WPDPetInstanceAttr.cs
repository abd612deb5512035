namespace WebCommon
{
	/// <summary>
	/// Pairs the ints petInstanceId and attrId with a float value.
	/// </summary>
	public class WPDPetInstanceAttr
	{
		public int petInstanceId;
		public int attrId;
		public float value;
	}
}
