/// <summary>
/// The intro's showcase pets, stored at the index of the class that CharacterCreate reads them by
/// (GalmerelCharacter: 0 mercenary, 1 acrobat, 2 magician).
/// </summary>
public enum EnPetOrder
{
    Mercenary = 0,
    Acrobat = 1,
    Magician = 2,
}
