/// <summary>
/// Game model: mount tier level, with the members its users read.
/// </summary>
public class MountTierLevel
{
    /// <summary>
    /// Most stats arrive as int and widen into float properties; moveSpeed is already float, and
    /// Tier and Level stay int.
    /// </summary>
    public MountTierLevel(int nTier, int level, int physicalOffense, int magicalOffense, int physicalDefense, int magicalDefense, int accuracy, int dodge, int maxHP, int hpPerHit, float moveSpeed, int fpConsume)
    {
        Tier = nTier;
        Level = level;
        PhysicalOffense = physicalOffense;
        MagicalOffense = magicalOffense;
        PhysicalDefense = physicalDefense;
        MagicalDefense = magicalDefense;
        Accuracy = accuracy;
        Dodge = dodge;
        MaxHP = maxHP;
        HpPerHit = hpPerHit;
        MoveSpeed = moveSpeed;
        FpConsume = fpConsume;
    }

    /// <summary>
    /// Every stat is float even though the constructor supplies whole numbers for most of them, so
    /// values set later may hold fractions.
    /// </summary>
    public float Accuracy { get; set; }
    public float Dodge { get; set; }
    public float FpConsume { get; set; }
    public float HpPerHit { get; set; }
    public int Level { get; set; }
    public float MagicalDefense { get; set; }
    public float MagicalOffense { get; set; }
    public float MaxHP { get; set; }
    public float MoveSpeed { get; set; }
    public float PhysicalDefense { get; set; }
    public float PhysicalOffense { get; set; }
    public int Tier { get; set; }
}
