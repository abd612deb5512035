using ClientCommon.PacketData;
using System;
/// <summary>
/// A battlefield participant; one constructor handles team battles and the other guild battles.
/// </summary>
public class BattleFieldMember
{
    public BattleFieldMember(PDTeamBattlefieldMember teamBattleMember)
    {
        // Team battles set TeamNo, while Guid and TeamName stay at their default values.
        AccountHeroId = teamBattleMember.id;
        Name = teamBattleMember.name;

        TeamNo = teamBattleMember.teamNo;
        KillCount = teamBattleMember.killCount;
        Point = teamBattleMember.point;
        PointUpdateTime = teamBattleMember.pointUpdateTime;
    }

    public BattleFieldMember(PDGuildBattlefieldMember guildBattleMember, string sTeamName)
    {
        // Guild battles set Guid and TeamName, while TeamNo stays 0.
        AccountHeroId = guildBattleMember.id;
        Name = guildBattleMember.name;
        Guid = guildBattleMember.campId;

        KillCount = guildBattleMember.killCount;
        Point = guildBattleMember.point;
        PointUpdateTime = guildBattleMember.pointUpdateTime;

        // This repeats the campId assignment made above; the result is unchanged.
        Guid = guildBattleMember.campId;
        TeamName = sTeamName;
    }

    /// <summary>
    /// 계정 캐릭터 ID(Read Only)
    /// </summary>
	public int AccountHeroId { get; set; }

    /// <summary>
    /// 계정 캐릭터명(Read Only)
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 팀넘버(Read Only)
    /// </summary>
    public int TeamNo { get; set; }

    /// <summary>
    /// 킬 카운트(Read Only)
    /// </summary>
    public int KillCount { get; set; }

    /// <summary>
    /// 점수(Read Only)
    /// NOTE : 원정대전쟁과 길드전쟁에서의 점수를 표현하는 데 모두 사용되는 변수(ArenaMember와 다름)
    /// </summary>
    public int Point { get; set; }

    /// <summary>
    /// 포인트 마지막 계산 시간
    /// </summary>
    public DateTimeOffset PointUpdateTime { get; set; }
   
    /// <summary>
    /// 캠프아이디(Read Only)
    /// </summary>
    public Guid Guid { get; set; }

    /// <summary>
    /// 팀명(Read Only)
    /// </summary>
    public string TeamName { get; set; }

    /// <summary>
    /// 킬&포인트 업데이트
    /// </summary>
    public void UpdateBattleFieldMember(int nKillCount, int nPoint, DateTimeOffset dateTimeOffset)
    {
        // Kill count, point and point time are replaced together.
        KillCount = nKillCount;
        Point = nPoint;
        PointUpdateTime = dateTimeOffset;
    }
}
