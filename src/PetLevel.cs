/// <summary>
/// Game model: pet level, with the members its users read.
/// </summary>
public class PetLevel
{
    /// <summary>
    /// Takes seventeen positional values, and their order differs from the property list (moveSpeed
    /// sits between maxHp and dodge). Callers must follow this signature, not the property order.
    /// </summary>
    public PetLevel(int nPetId, int level, int requiredHeart, int physicalOffense, int magicalOffense, int physicalDefense, int magicalDefense, int accuracy, int maxHp, float moveSpeed, int dodge, int addDamage, int hpPerHit, int hpAmp, int disassembleHeart, int qualityDisassembleUnOwnDia, int qualityDisassembleHeart)
    {
        PetId = nPetId;
        Level = level;
        RequiredHeart = requiredHeart;
        PhysicalOffense = physicalOffense;
        MagicalOffense = magicalOffense;
        PhysicalDefense = physicalDefense;
        MagicalDefense = magicalDefense;
        Accuracy = accuracy;
        MaxHp = maxHp;
        MoveSpeed = moveSpeed;
        Dodge = dodge;
        AddDamage = addDamage;
        HpPerHit = hpPerHit;
        HpAmp = hpAmp;
        // The last three values are stored as given; they sit apart from the combat stats and are
        // not checked against them.
        DisassembleHeart = disassembleHeart;
        QualityDisassembleUnOwnDia = qualityDisassembleUnOwnDia;
        QualityDisassembleHeart = qualityDisassembleHeart;
    }

    public int Accuracy { get; set; }
    public int AddDamage { get; set; }
    public int DisassembleHeart { get; set; }
    public int Dodge { get; set; }
    public int HpAmp { get; set; }
    public int HpPerHit { get; set; }
    public int Level { get; set; }
    public int MagicalDefense { get; set; }
    public int MagicalOffense { get; set; }
    public int MaxHp { get; set; }
    /// <summary>
    /// MoveSpeed is the only float stat and all the others are int, unlike MountTierLevel, which
    /// stores its stats as float.
    /// </summary>
    public float MoveSpeed { get; set; }
    public int PetId { get; set; }
    public int PhysicalDefense { get; set; }
    public int PhysicalOffense { get; set; }
    public int QualityDisassembleHeart { get; set; }
    public int QualityDisassembleUnOwnDia { get; set; }
    public int RequiredHeart { get; set; }
}
