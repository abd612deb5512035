/*
 * Builds a party member from the server's PDPartyMember packet. It copies the packet's fields and
 * turns its position into a Unity Vector3 for map display.
 */
using ClientCommon.PacketData;
using UnityEngine;

/// <summary>
/// 파티원 정보와 지도에 표시할 위치
/// </summary>
public class PartyMember
{
    public PartyMember(PDPartyMember member)
    {
        AccountHeroId = member.accountHeroId;
        // The packet's heroId becomes CharacterId, while accountHeroId is the id that identifies
        // the member.
        CharacterId = member.heroId;
        FaceId = member.faceId;
        Name = member.name;
        Level = member.level;
        Tradition = member.tradition;
        BattlePower = member.battlePower;
        LocationId = member.locationId;
        IsSamePlace = member.isSamePlace;
        SetPosition(member.position);
    }

    /// <summary>
    /// Leaves every field at its default, with position at the zero vector.
    /// </summary>
    public PartyMember()
    {
    }

    public int AccountHeroId { get; set; }
    public int CharacterId { get; set; }
    public int FaceId { get; set; }
    public string Name { get; set; }
    public int Level { get; set; }
    public int Tradition { get; set; }
    /// <summary>
    /// Each tradition counts as a hundred levels, e.g. tradition 2 at level 35 gives 235.
    /// </summary>
    public int TotalLevel { get { return Tradition * 100 + Level; } }
    public int BattlePower { get; set; }
    public int LocationId { get; set; }
    public bool IsSamePlace { get; set; }
    public Vector3 position { get; set; }

    public void SetPosition(PDVector3 vector)
    {
        // Copies the three components into a new Vector3.
        position = new Vector3(vector.x, vector.y, vector.z);
    }
}
