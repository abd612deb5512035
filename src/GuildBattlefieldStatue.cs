/*
 * Builds a battlefield statue's client-side data from a PDGuildBattlefieldStatue packet. Update
 * repeats the constructor's mapping, so an existing instance can be refreshed in place from a
 * newer packet.
 */
using System;

using ClientCommon.PacketData;

public class GuildBattlefieldStatue
{
    public GuildBattlefieldStatue(PDGuildBattlefieldStatue guildBattlefieldStatue)
    {
        AccountHeroId = guildBattlefieldStatue.accountHeroId;
        BattlePower = guildBattlefieldStatue.battlePower;
        EquippedGears = guildBattlefieldStatue.equippedGears;
        HeroId = guildBattlefieldStatue.heroId;
        Id = guildBattlefieldStatue.id;
        // Folds tradition into a single level number. For example, level 35 with tradition 2 gives
        // 35 + 200 = 235.
        Level = guildBattlefieldStatue.level + (guildBattlefieldStatue.tradition * 100);
        Name = guildBattlefieldStatue.name;
        CostumeId = guildBattlefieldStatue.costumeId;
        CostumeVisible = guildBattlefieldStatue.costumeVisible;
		this.MountTier = guildBattlefieldStatue.mountTier;
    }

    public int AccountHeroId { get; set; }
    public int BattlePower { get; set; }
    /// <summary>
    /// Array assignment copies the reference, so this shares the packet's gear array rather than
    /// holding its own copy.
    /// </summary>
    public PDGuildBattlefieldStatueEquippedGear[] EquippedGears { get; set; }
    public int HeroId { get; set; }
    public Guid Id { get; set; }
    public int Level { get; set; }
    public string Name { get; set; }
    public int CostumeId { get; set; }
    public bool CostumeVisible { get; set; }
    public int MountTier { get; set; }

    /// <summary>
    /// Mirrors the constructor field by field, Id included, so the two mappings have to be changed
    /// together.
    /// </summary>
    public void Update(PDGuildBattlefieldStatue guildBattlefieldStatue)
    {
        AccountHeroId = guildBattlefieldStatue.accountHeroId;
        BattlePower = guildBattlefieldStatue.battlePower;
        EquippedGears = guildBattlefieldStatue.equippedGears;
        HeroId = guildBattlefieldStatue.heroId;
        Id = guildBattlefieldStatue.id;
        Level = guildBattlefieldStatue.level + (guildBattlefieldStatue.tradition * 100);
        Name = guildBattlefieldStatue.name;
        CostumeId = guildBattlefieldStatue.costumeId;
        CostumeVisible = guildBattlefieldStatue.costumeVisible;
		this.MountTier = guildBattlefieldStatue.mountTier;
    }
}
