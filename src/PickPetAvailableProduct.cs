/// <summary>
/// Game model: pick pet available product, with the members its users read.
/// </summary>
public class PickPetAvailableProduct
{
    public PickPetAvailableProduct(int storeId, int categoryId, int productNo, int petId, int sortNo, int petInstanceId)
    {
        StoreId = storeId;
        CategoryId = categoryId;
        ProductNo = productNo;
        PetId = petId;
        SortNo = sortNo;
        PetInstanceId = petInstanceId;
    }

    public int CategoryId { get; set; }
    public int PetId { get; set; }
    public int PetInstanceId { get; set; }
    public int ProductNo { get; set; }
    public int SortNo { get; set; }
    public int StoreId { get; set; }
}
