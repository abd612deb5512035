/// <summary>
/// Game model: character level, with the members its users read.
/// </summary>
public class CharacterLevel
{
    /// <summary>
    /// The constructor sets nothing, so every stat, cost and id starts at its default (0 or 0f)
    /// until the setters fill it.
    /// </summary>
    public CharacterLevel()
    {
    }

    public int Accuracy { get; set; }
    /// <summary>
    /// AttackSpeed, MoveSpeed and RecommendBattlePower are the three float members; every other
    /// value in this class is an int, so fractional values only fit those three.
    /// </summary>
    public float AttackSpeed { get; set; }
    public int Block { get; set; }
    public int CharacterId { get; set; }
    public int Critical { get; set; }
    public int Dodge { get; set; }
    public int HpRecovery { get; set; }
    public int Level { get; set; }
    public int MagicalDefense { get; set; }
    public int MagicalOffense { get; set; }
    public int MaxHp { get; set; }
    public int MaxMp { get; set; }
    public float MoveSpeed { get; set; }
    public int MpRecovery { get; set; }
    public int PhysicalDefense { get; set; }
    public int PhysicalOffense { get; set; }
    public float RecommendBattlePower { get; set; }
    public int RequiredGold { get; set; }
    public int RequiredLevelUpExp { get; set; }
    public int RequiredMagicPowder { get; set; }
    public int StatPoint { get; set; }
    public int Trandition { get; set; }
}
