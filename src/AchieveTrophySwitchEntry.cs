using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One entry of a trophy switch, unlocked at RequiredAchievePoint.
/// </summary>
public class AchieveTrophySwitchEntry
{
    public List<AchieveTrophySwitchEntryBuff> SwitchEntryBuffList = new List<AchieveTrophySwitchEntryBuff>();

	/// <summary>
    /// 업적 트로피 절환 엔트리
    /// </summary>
    /// <param name="trophyId">트로피ID</param>
    /// <param name="switchId">트로피 스위치ID</param>
    /// <param name="entryId">트로피 스위치 엔트리ID</param>
    /// <param name="progressPercentage">진행율 퍼센티지. 0(0%), 1(50%, 하급), 2(100%, 중급), 3(100%, 상급)</param>
    /// <param name="requiredAchievePoint">활성화 될 업적포인트</param>
    public AchieveTrophySwitchEntry(int trophyId, int switchId, int entryId, int progressPercentage, int requiredAchievePoint)
    {
        TrophyId = trophyId;
        SwitchId = switchId;
        EntryId = entryId;
        // Allowed values run 0 to 3; this is a level code, not a literal percent (1 means 50%,
        // while both 2 and 3 mean 100%).
        ProgressPercentage = progressPercentage;
        RequiredAchievePoint = requiredAchievePoint;
    }

    public int TrophyId { get; private set; }
    public int SwitchId { get; private set; }
    public int EntryId { get; private set; }
    public int ProgressPercentage { get; private set; }
    public int RequiredAchievePoint { get; private set; }
    public bool IsActivate { get; set; }
}
