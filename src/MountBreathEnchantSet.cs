using System.Collections.Generic;

/// <summary>
/// Game model: mount breath enchant set, with the members its users read.
/// </summary>
public class MountBreathEnchantSet
{
    public MountBreathEnchantSet(int mountBreathEnchantSetId, int tier, int breathCount)
    {
        MountBreathEnchantSetId = mountBreathEnchantSetId;
        Tier = tier;
        BreathCount = breathCount;
    }

    public int BreathCount { get; set; }
    public List<MountBreathEnchantSetBuff> MountBreathEnchantSetBuffList { get; set; } = new List<MountBreathEnchantSetBuff>();
    public int MountBreathEnchantSetId { get; set; }
    public int Tier { get; set; }
}
