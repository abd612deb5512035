using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An achievement trophy, open once the hero's achievement reaches RequiredAchieveId; it holds
/// its switches.
/// </summary>
public class AchieveTrophy
{
	public List<AchieveTrophySwitch> TrophySwitchList = new List<AchieveTrophySwitch>();

	/// <summary>
    /// 업적 트로피 생성자
    /// </summary>
    /// <param name="trophyId">트로피ID</param>
    /// <param name="requiredAchieveId">활성화를 위해 필요한 업적포인트</param>
    public AchieveTrophy(int trophyId, int requiredAchieveId)
	{
		TrophyId = trophyId;
		RequiredAchieveId = requiredAchieveId;
	}

    public int TrophyId { get; private set; }
    public int RequiredAchieveId { get; private set; }
}
