/// <summary>
/// Game model: pet collection entry, with the members its users read.
/// </summary>
public class PetCollectionEntry
{
    public PetCollectionEntry(int petCollectionId, int petId, int requiredPetLevel)
    {
        PetCollectionId = petCollectionId;
        PetId = petId;
        RequiredPetLevel = requiredPetLevel;
    }

    public int PetCollectionId { get; set; }
    public int PetId { get; set; }
    public int RequiredPetLevel { get; set; }
}
