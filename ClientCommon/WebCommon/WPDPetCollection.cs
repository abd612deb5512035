namespace WebCommon
{
	/// <summary>
	/// Four public ints: petCollectionId, requiredItemId, requiredItemCount and sortNo.
	/// </summary>
	public class WPDPetCollection
	{
		public int petCollectionId;
		public int requiredItemId;
		public int requiredItemCount;
		public int sortNo;
	}
}
