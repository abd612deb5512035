/*
 * Describes one concrete gear item: instance id, grade, ownership flag, enchant and elemental
 * values and socket count, all fixed by the constructor, plus an attribute list and a reward id
 * that stay changeable.
 */
using System.Collections.Generic;

public class GearInstance
{
    /// <summary>
    /// Public field that the constructor creates empty; callers add GearInstanceAttr entries to it
    /// and can also replace the whole list.
    /// </summary>
    public List<GearInstanceAttr> GearInstanceAttrList;

    public GearInstance(int nGearInstanceId, int nGrade, bool bOwned, int nEnchantLevel, int nElemental, int nElementalLevel, int nSocketCount)
    {
        GearInstanceId = nGearInstanceId;
        Grade = nGrade;
        Owned = bOwned;
        EnchantLevel = nEnchantLevel;
        Elemental = nElemental;
        ElementalLevel = nElementalLevel;
        SocketCount = nSocketCount;
        GearInstanceAttrList = new List<GearInstanceAttr>();
    }

    public int GearInstanceId { get; private set; }
    public int Grade { get; private set; }
    public bool Owned { get; private set; }
    public int EnchantLevel { get; private set; }
    public int Elemental { get; private set; }
    public int ElementalLevel { get; private set; }
    public int SocketCount { get; private set; }

    /// <summary>
    /// Unlike the other properties it can be set publicly, and the constructor leaves it at 0.
    /// </summary>
    public int RewardId { get; set; }
}
