/*
 * Describes one store. Its display name comes from Config.instance.Dic through NameKey, and its
 * category and limited product lists start empty. Unlike the category list,
 * LimitedProductMasterList can be replaced entirely through its public setter.
 */
using System.Collections.Generic;

public class Store
{
    public Store(int nStoreId, string sName, string sNameKey, int nDefaultCategoryId)
	{
		StoreId = nStoreId;
		Name = sName;
        NameKey = sNameKey;
		DefaultCategoryId = nDefaultCategoryId;

        Name = Config.instance.Dic[sNameKey];

		StoreCategoryList = new List<StoreCategory>();

        LimitedProductMasterList = new List<LimitedProductMaster>();
	}

	public int StoreId { get; private set; }
	public string Name { get; private set; }
	public string NameKey { get; private set; }
	public int DefaultCategoryId { get; private set; }

    public List<StoreCategory> StoreCategoryList { get; private set; }

    public List<LimitedProductMaster> LimitedProductMasterList { get; set; }
}
