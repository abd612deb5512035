/// <summary>
/// A costume shop product, with its price, item, count and whether it is owned. MasterId links it
/// to the CostumeProductMaster that has the same id.
/// </summary>
public class CostumeProduct
{
	public CostumeProduct(int masterId, 
				int productId, int unOwnDiaPrice, int itemId, bool owned, int count)
	{
		MasterId = masterId;
		ProductId = productId;
		UnOwnDiaPrice = unOwnDiaPrice;
		ItemId = itemId;
		Owned = owned;
		Count = count;
	}
	
	#region Property
	public int MasterId {get; private set;}	
	
	public int ProductId {get; private set;}
	public int UnOwnDiaPrice {get; private set;}
	
	public int ItemId {get; private set;}
	public bool Owned {get; private set;}
	public int Count {get; private set;}
	#endregion Property
}
