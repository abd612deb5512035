/*
 * One person in the friend list, built either from a PDFriend packet that fills every field or
 * from the id, hero id, level, name and tradition alone. In the second case FaceId, BattlePower,
 * LocationId, IsOnline, Type and RegTime keep their defaults. TypeName turns Type into a localized
 * label.
 */
using System;
using ClientCommon.PacketData;

/// <summary>
/// 친구 목록의 한 사람. Type: 1 친구, 2 차단, 3 적.
/// </summary>
public class Friend
{
    public Friend(PDFriend friend)
    {
        AccountHeroId = friend.accountHeroId;
        HeroId = friend.heroId;
        FaceId = friend.faceId;
        Name = friend.name;
        Level = friend.level;
        Tradition = friend.tradition;
        BattlePower = friend.battlePower;
        LocationId = friend.locationId;
        IsOnline = friend.isOnline;
        Type = friend.type;
        RegTime = friend.regTime;
    }

    /// <summary>
    /// This constructor leaves Type at 0, so TypeName returns an empty string and IsOnline is
    /// false.
    /// </summary>
    public Friend(int accountHeroId, int heroId, int level, string name, int tradition)
    {
        AccountHeroId = accountHeroId;
        HeroId = heroId;
        Level = level;
        Name = name;
        Tradition = tradition;
    }

    public int AccountHeroId { get; set; }
    public int HeroId { get; set; }
    /// <summary>
    /// Read-only alias of HeroId, with no storage of its own.
    /// </summary>
    public int CharacterId { get { return HeroId; } }
    public int FaceId { get; set; }
    public string Name { get; set; }
    public int Level { get; set; }
    public int Tradition { get; set; }
    public int BattlePower { get; set; }
    public int LocationId { get; set; }
    public bool IsOnline { get; set; }
    public int Type { get; set; }
    public DateTime RegTime { get; set; }

    /// <summary>
    /// 친구 종류 이름
    /// </summary>
    public string TypeName
    {
        get
        {
            // Any Type other than 1, 2 or 3 gives an empty string. This includes 0 from the short
            // constructor.
            switch (Type)
            {
                case 1: return Config.instance.Dic["A16_TXT_053"];
                case 2: return Config.instance.Dic["A16_TXT_055"];
                case 3: return Config.instance.Dic["A16_TXT_054"];
                default: return string.Empty;
            }
        }
    }
}
