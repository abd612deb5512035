/*
 * Models for guild data: a changeable Guild with a member list and a static grade-name lookup, and
 * three structs that copy fields out of packet data objects. A Guild is built either with full
 * details or with only an id, and both paths create an empty GuildMemberList.
 */
using System.Collections.Generic;
using ClientCommon;
using UnityEngine;

public class Guild
{
    /// <summary>
    /// Public field that both constructors create empty; callers add members to it.
    /// </summary>
    public List<GuildMember> GuildMemberList;

    public Guild(string guildId, string name, int level, int masterId, string masterName, int memberCount, long battlePower, long gold, int water,   int guildPoint, string notice, int guildMemberGrade)
    {
        GuildId = guildId;
        Name = name;
        Level = level;
        MasterId = masterId;
        MasterName = masterName;
        MemberCount = memberCount;
        BattlePower = battlePower;
        Gold = gold;
        Water = water;
        GuildPoint = guildPoint;
        // The notice argument is stored in Message.
        Message = notice;
        GuildMemberGrade = guildMemberGrade;

        GuildMemberList = new List<GuildMember>();
    }

    /// <summary>
    /// 내 길드가 없는 경우
    /// </summary>
    public Guild(string guildId)
    {
        // Only the id and an empty member list are set here. Name and the other strings stay null,
        // and the numeric values stay 0.
        GuildId = guildId;
        GuildMemberList = new List<GuildMember>();
    }

    public string GuildId { get; set; }
    public string Name { get; set; }
    public int Level { get; set; }
    public int MasterId { get; set; }
    public string MasterName { get; set; }
    public int MemberCount { get; set; }
    public long BattlePower { get; set; }
    public long Gold { get; set; }
    public int Water { get; set; }
    public int GuildPoint { get; set; }
    public string Message { get; set; }
    public int GuildMemberGrade { get; set; }
    /// <summary>
    /// Neither constructor sets these three, so they start as false or 0 until a caller assigns
    /// them.
    /// </summary>
    public bool GuildAutoJoin { get; set; }
    public bool IsDisbanding { get; set; }
    public float DisbandRemainingTime { get; set; }

    /// <summary>
    /// Turns a member grade number into localized text by matching it against the MASTER, KNIGHT
    /// and DEFAULT values of EnumDefine.guildMemberGrade and reading the matching key from
    /// Config.instance.Dic.
    /// </summary>
    public static string GetGradeName(int nGrade)
    {
        // A grade that matches none of the three cases returns this empty string.
        string strGradeName = string.Empty;

        switch (nGrade)
        {
            case (int)EnumDefine.guildMemberGrade.MASTER:       strGradeName = Config.instance.Dic["A27_BTN_038"]; break;
            case (int)EnumDefine.guildMemberGrade.KNIGHT:       strGradeName = Config.instance.Dic["A27_BTN_039"]; break;
            case (int)EnumDefine.guildMemberGrade.DEFAULT:      strGradeName = Config.instance.Dic["A27_BTN_040"]; break;
        }

        return strGradeName;
    }
}

/// <summary>
/// Summary of a guild built from a PDGuild packet; because it is a struct, it is copied on
/// assignment.
/// </summary>
public struct GuildCard
{
    public string GuildId;
    public string Name;
    public string MasterName;
    public int MasterId;
    public int Level;
    public int MemberCount;
    public long BattlePower;

    public GuildCard(ClientCommon.PacketData.PDGuild pdGuild)
    {
        // The packet id is turned into a string to match the string GuildId used by Guild.
        GuildId = pdGuild.id.ToString();
        Name = pdGuild.name;
        MasterName = pdGuild.masterName;
        MasterId = pdGuild.masterId;
        Level = pdGuild.level;
        BattlePower = pdGuild.battlePower;
        MemberCount = pdGuild.memberCount;
    }
}

public struct GuildApplication
{
    public int AccountHeroId;
    public int CharacterId;
    public int Level;
    public int Tradition;
    public string Name;

    public GuildApplication(ClientCommon.PacketData.PDGuildApplyUser pdGuildApplyUser)
    {
        AccountHeroId = pdGuildApplyUser.accountHeroId;
        // CharacterId comes from the packet's heroId, while AccountHeroId comes from
        // accountHeroId.
        CharacterId = pdGuildApplyUser.heroId;
        Level = pdGuildApplyUser.level;
        Tradition = pdGuildApplyUser.tradition;
        Name = pdGuildApplyUser.name;
    }
}

/// <summary>
/// One guild activity log entry copied from a PDGuildActiveLog packet; RegTime keeps the string as
/// received and is not parsed.
/// </summary>
public struct GuildActiveLog
{
    public string HeroName;
    public string RegTime;
    public int Type;
    public int Damage;
    public int DonationCount;
    public int DungeonId;
    public int MemberNewGrade;
    public int MemberOldGrade;
    public int UnOwnGold;
    public int WaterOfLife;

    public GuildActiveLog(ClientCommon.PacketData.PDGuildActiveLog pdGuildActiveLog)
    {
        // HeroName takes the packet's accountHeroName, and newMemberGrade and oldMemberGrade fill
        // MemberNewGrade and MemberOldGrade.
        HeroName = pdGuildActiveLog.accountHeroName;
        RegTime = pdGuildActiveLog.regTime;
        Type = pdGuildActiveLog.type;
        Damage = pdGuildActiveLog.damage;
        DonationCount = pdGuildActiveLog.donationCount;
        DungeonId = pdGuildActiveLog.dungeonId;
        MemberNewGrade = pdGuildActiveLog.newMemberGrade;
        MemberOldGrade = pdGuildActiveLog.oldMemberGrade;
        UnOwnGold = pdGuildActiveLog.unOwnGold;
        WaterOfLife = pdGuildActiveLog.waterOfLife;
    }
}
