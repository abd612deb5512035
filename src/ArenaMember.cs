using ClientCommon.PacketData;
using System;

/// <summary>
/// A live arena participant, built from hero packet data with its score fields zeroed.
/// </summary>
public class ArenaMember
{
    public ArenaMember(PDAccountHero arenaMember)
    {
        AccountHeroId = arenaMember.accountHeroId;
        Name = arenaMember.name;

        KillCount = 0;
        Point = 0;
        // The MinValue setting marks that no point update has been received yet.
        PointUpdateTime = DateTimeOffset.MinValue;
    }
    /// <summary>
	/// 메세지 전달을 위한 속성, name(원정대장 명)(Read Only)
    /// </summary>
    public int AccountHeroId { get; set; }

    /// <summary>
    /// 원정대장 명(Read Only)
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 킬 카운트(Read Only)
    /// </summary>
    public int KillCount { get; set; }

    /// <summary>
    /// 점수(승점이 아닌, 명성 점수)
    /// </summary>
    public int Point { get; set; }

    /// <summary>
    /// 점수 갱신 타겟
    /// </summary>
    public DateTimeOffset PointUpdateTime { get; set; }

    /// <summary>
    /// 킬 & 점수 갱신
    /// </summary>
    public void UpdateBattleFieldMember(int nKillCount, int nPoint, DateTimeOffset dateTimeOffset)
    {
        // All three values are replaced together, so the time stays matched to the point.
        KillCount = nKillCount;
        Point = nPoint;
        PointUpdateTime = dateTimeOffset;
    }
}
