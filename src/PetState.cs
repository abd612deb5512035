/// <summary>
/// CPlayerObject.CreatePetAsync's type: 1 shows the pet riding, ends the riding sequence and sets the riding speed
/// (what the caller's other branch does by hand).
/// </summary>
public enum PetState
{
    RIDING = 1,
}
