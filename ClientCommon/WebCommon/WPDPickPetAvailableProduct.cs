namespace WebCommon
{
	/// <summary>
	/// Six public ints, storeId through petInstanceId, with no behavior.
	/// </summary>
	public class WPDPickPetAvailableProduct
	{
		public int storeId;
		public int categoryId;
		public int productNo;
		public int petId;
		public int sortNo;
		public int petInstanceId;
	}
}
