/*
 * Handles the product list reply. For each returned product it finds the configured in-app product
 * with the same key and stores the raw product JSON on it. It then copies the price string into
 * the price entries whose store type matches the current platform.
 */
using System;
using System.Linq;

using LitJson;

public class StoreKitGetProductsNAResponse : NativeApiResponse
{
	public const int kResult_Cancled = 101;

	protected override void HandleBody()
	{
		base.HandleBody();

		JsonData joProducts = LitJsonUtil.GetArrayProperty(m_joContent, "products");
		foreach(JsonData joProduct in joProducts.Cast<JsonData>())
		{
            string sInAppProductKey = LitJsonUtil.GetStringProperty(joProduct, "productId");
			string sPrice = LitJsonUtil.GetStringProperty(joProduct, "price");

			InAppProduct inAPP = Config.instance.InAppProductList.Find(id => id.InAppProductKey == sInAppProductKey);
			inAPP.SkuDetails = joProduct;

			// Store type codes by platform: Android 1, iOS 2, ONESTORE 3, TW_MYCARD 4, any other
			// platform 5.
			int iPurchaseStoreType = 0;
			switch (Config.instance.PlatformID)
			{
			case EnPlatformID.ANDROID :
				iPurchaseStoreType = 1;
				break;			
			case EnPlatformID.IOS :
				iPurchaseStoreType = 2;
				break;
			case EnPlatformID.TW_MYCARD:
				iPurchaseStoreType = 4;
				break;
			case EnPlatformID.ONESTORE:
				iPurchaseStoreType = 3;
				break;
			default:
                iPurchaseStoreType = 5;//다른 플랫폼에서 사용한 상품대응
				break;
			}

			// Updates every entry with the matching store type, not just the first.
			for(int iIndex = 0; iIndex < inAPP.InAppProductPriceList.Count; iIndex++)
			{
				if(inAPP.InAppProductPriceList[iIndex].StoreType == iPurchaseStoreType)
				{
					inAPP.InAppProductPriceList[iIndex].PriceString = sPrice;
				}	
			}	
		}

		
	}
}
