using System.Collections.Generic;

/// <summary>
/// Game model: pet instance, with the members its users read.
/// </summary>
public class PetInstance
{
    public PetInstance(int petInstanceId, int level)
    {
        PetInstanceId = petInstanceId;
        Level = level;
    }

    public int Level { get; set; }
    public List<PetInstanceAttr> PetInstanceAttrList { get; set; } = new List<PetInstanceAttr>();
    public int PetInstanceId { get; set; }
}
