/// <summary>
/// Game model: pet collection, with the members its users read.
/// </summary>
public class PetCollection
{
    public PetCollection(int petCollectionId, int requiredItemId, int requiredItemCount, int sortNo)
    {
        PetCollectionId = petCollectionId;
        RequiredItemId = requiredItemId;
        RequiredItemCount = requiredItemCount;
        SortNo = sortNo;
    }

    public bool IsActivate { get; set; }
    public int PetCollectionId { get; set; }
    public int RequiredItemCount { get; set; }
    public int RequiredItemId { get; set; }
    public int SortNo { get; set; }
}
