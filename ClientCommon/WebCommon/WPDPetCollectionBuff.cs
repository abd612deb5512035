namespace WebCommon
{
	/// <summary>
	/// Pairs the ints petCollectionId and attrId with a float value.
	/// </summary>
	public class WPDPetCollectionBuff
	{
		public int petCollectionId;
		public int attrId;
		public float value;
	}
}
