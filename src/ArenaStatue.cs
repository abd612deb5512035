using ClientCommon.PacketData;
using System;

/// <summary>
/// A hero statue shown in the arena, copied from PDArenaStatue data.
/// </summary>
public class ArenaStatue
{
    public ArenaStatue(PDArenaStatue arenaStatue)
    {
        AccountHeroId = arenaStatue.accountHeroId;
        BattlePower = arenaStatue.battlePower;
        // The reference to the packet's gear array is shared rather than copied.
        EquippedGears = arenaStatue.equippedGears;
        HeroId = arenaStatue.heroId;
        Id = arenaStatue.id;
        // Tradition is folded into Level so that levels sort as one number; for example, level 35
        // at tradition 2 becomes 235.
        Level = arenaStatue.level + (arenaStatue.tradition * 100);
        Name = arenaStatue.name;
        CostumeId = arenaStatue.costumeId;
        CostumeVisible = arenaStatue.costumeVisible;
        MountTier = arenaStatue.mountTier;
    }

    /// <summary>
	/// 계정 캐릭터 ID(Read Only)
    /// </summary>
    public int AccountHeroId { get; set; }

    /// <summary>
    /// 전투력(Read Only)
    /// </summary>
    public int BattlePower { get; set; }

    /// <summary>
    /// 착용 장비 리스트(Read Only)
    /// </summary>
    public PDArenaStatueEquippedGear[] EquippedGears { get; set; }

    /// <summary>
    /// 영웅 ID(Read Only)
    /// </summary>
    public int HeroId { get; set; }

    /// <summary>
    /// 사막 투기장 항복Id(Read Only)
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// 레벨 + (100 * tradition)(Read Only)
    /// </summary>
    public int Level { get; set; }

    /// <summary>
    /// 원정대명(Read Only)
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 코스츔 아이디(Read Only)
    /// </summary>
    public int CostumeId { get; set; }

    /// <summary>
    /// 코스츔 착용 여부(Read Only)
    /// </summary>
    public bool CostumeVisible { get; set; }

    /// <summary>
    /// 탈것 티어(Read Only)
    /// </summary>
    public int MountTier { get; set; }

    /// <summary>
    /// This re-applies the whole packet and must stay field-for-field the same as the constructor,
    /// including the Level formula.
    /// </summary>
    public void Update(PDArenaStatue arenaStatue)
    {
        AccountHeroId = arenaStatue.accountHeroId;
        BattlePower = arenaStatue.battlePower;
        EquippedGears = arenaStatue.equippedGears;
        HeroId = arenaStatue.heroId;
        Id = arenaStatue.id;
        Level = arenaStatue.level + (arenaStatue.tradition * 100);
        Name = arenaStatue.name;
        CostumeId = arenaStatue.costumeId;
        CostumeVisible = arenaStatue.costumeVisible;
        MountTier = arenaStatue.mountTier;
    }
}
