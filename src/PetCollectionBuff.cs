/// <summary>
/// Game model: pet collection buff, with the members its users read.
/// </summary>
public class PetCollectionBuff
{
    public PetCollectionBuff(int petCollectionId, int attrId, float value)
    {
        PetCollectionId = petCollectionId;
        AttrId = attrId;
        Value = value;
    }

    public int AttrId { get; set; }
    public int PetCollectionId { get; set; }
    public float Value { get; set; }
}
