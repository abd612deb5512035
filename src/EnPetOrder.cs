/// <summary>
/// En pet order values, as the game code names them.
/// </summary>
public enum EnPetOrder
{
    Acrobat,
    Magician,
    Mercenary,
}
