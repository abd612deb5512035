/*
 * Keeps one guild member's data, built either from explicit values or from a PDGuildMember packet.
 * LogoutTimeName compares the logout date with the current server date to choose a localized
 * status text. TotalLevel combines tradition and level the same way statue levels do. Only Grade
 * and LogoutTime can change after construction.
 */
using System;

using ClientCommon.PacketData;

public class GuildMember
{
    public GuildMember(int accountHeroId, int battlePower, int characterId, int level, int tradition, int grade, string name, DateTime logoutTime)
    {
        AccountHeroId = accountHeroId;
        BattlePower = battlePower;
        CharacterId = characterId;
        Level = level;
        Tradition = tradition;
        Grade = grade;
        Name = name;
        LogoutTime = logoutTime;
    }

    public GuildMember(PDGuildMember guildMember)
    {
        AccountHeroId = guildMember.accountHeroId;
        BattlePower = guildMember.battlePower;
        // The packet's heroId fills CharacterId.
        CharacterId = guildMember.heroId;
        Level = guildMember.level;
        Tradition = guildMember.tradition;
        Grade = guildMember.guildMemberGrade;
        Name = guildMember.name;
        LogoutTime = guildMember.logoutTime;
    }

    public int AccountHeroId { get; private set; }
    public int BattlePower { get; private set; }
    public int CharacterId { get; private set; }
    public int Level { get; private set; }
    public int Tradition { get; private set; }
    public int Grade { get; private set; }
    public string Name { get; private set; }
    public DateTime LogoutTime { get; set; }

    public string LogoutTimeName
    {
        get
        {
            // DateTime.MinValue gets its own text before any date arithmetic runs on it.
            if (LogoutTime == DateTime.MinValue)
            {
                return Config.instance.Dic["A27_TXT_077"];
            }

            // Only calendar dates are compared, so any logout earlier on the same server day
            // matches here.
            if (LogoutTime.Date == Config.instance.GameConfig.GetCurrentServerTime().Date)
            {
                return Config.instance.Dic["A27_TXT_078"];
            }

            // Both sides are midnight dates, so TotalDays is a whole number. A logout 3 days ago
            // formats 3 into the text, while 100 or more days falls through to the fixed text
            // below.
            if ((Config.instance.GameConfig.GetCurrentServerTime().Date - LogoutTime.Date).TotalDays < 100)
            {
                return string.Format(Config.instance.Dic["A27_TXT_079"], (Config.instance.GameConfig.GetCurrentServerTime().Date - LogoutTime.Date).TotalDays);
            }

            return Config.instance.Dic["A27_TXT_080"];
        }
    }

    public int TotalLevel
    {
        get
        {
            // For example, tradition 2 and level 35 give 235.
            return (Tradition * 100) + Level;
        }
    }

    public void SetGrade(int nGrade)
    {
        Grade = nGrade;
    }
}
