/*
 * Groups limited products from one store under a master record with a name, banner image, payment
 * money type and sale window. The product list starts empty and callers fill it; the list
 * reference itself cannot be replaced.
 */
using System;
using System.Collections.Generic;

public class LimitedProductMaster
{
    public LimitedProductMaster(int nMasterId, int nStoreId, string sName, string sBannerImage, int nPaymentMoneyType,
        DateTime dtStartTime, DateTime dtEndTime)
    {
        MasterId = nMasterId;
        StoreId = nStoreId;
        Name = sName;
        BannerImage = sBannerImage;
        PaymentMoneyType = nPaymentMoneyType;
        // Times are stored as given, with no parsing and no check that start comes before end.
        StartTime = dtStartTime;
        EndTime = dtEndTime;
        LimitedProductList = new List<LimitedProduct>();
    }
    public int MasterId { get; private set; }
    public int StoreId { get; private set; }
    public string Name { get; private set; }
    public string BannerImage { get; private set; }
    public int PaymentMoneyType { get; private set; }
    public DateTime StartTime { get; private set; }
    public DateTime EndTime { get; private set; }
    public List<LimitedProduct> LimitedProductList { get; private set; }
}
