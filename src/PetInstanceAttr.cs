/// <summary>
/// Game model: pet instance attr, with the members its users read.
/// </summary>
public class PetInstanceAttr
{
    public PetInstanceAttr(int nPetInstanceId, int attrId, float value)
    {
        PetInstanceId = nPetInstanceId;
        AttrId = attrId;
        Value = value;
    }

    public int AttrId { get; set; }
    public int PetInstanceId { get; set; }
    public float Value { get; set; }
}
