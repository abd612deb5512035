/*
 * Describes one category within a store, identified by StoreId and CategoryId. Name is resolved
 * from Config.instance.Dic at construction. DescriptionKey and ContentsKey are stored as keys
 * only, so their text must be looked up when needed. Product and equipment product lists start
 * empty.
 */
using System.Collections.Generic;

public class StoreCategory
{
	public StoreCategory(int nStoreId, int nCategoryId, string sName, string sNameKey, string sDescKey, string sContentsKey, int nPaymentMoneyType, int nSortNo)
	{
		StoreId = nStoreId;
		CategoryId = nCategoryId;

		NameKey = sNameKey;
		// The key must exist in Config.instance.Dic when the category is built.
		Name = Config.instance.Dic[sNameKey];

        DescriptionKey = sDescKey;
        ContentsKey = sContentsKey;

		PaymentMoneyType = nPaymentMoneyType;
		SortNo = nSortNo;

		ProductList = new List<Product>();
		EquipmentProductList = new List<EquipmentProduct>();
	}

	public int StoreId { get; private set; }
	public int CategoryId { get; private set; }
	public string Name { get; private set; }
	public string NameKey { get; private set; }
    public string DescriptionKey { get; private set; }
    public string ContentsKey { get; private set; }
	public int PaymentMoneyType { get; private set; }
	public int SortNo { get; private set; }

	public List<Product> ProductList { get; private set; }
	public List<EquipmentProduct> EquipmentProductList { get; private set; }
}
