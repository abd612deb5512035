/*
 * Holds one trophy switch, keyed by trophy and switch id, with its list of switch entries and a
 * flag for whether it is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchieveTrophySwitch
{
    public List<AchieveTrophySwitchEntry> SwitchEntryList = new List<AchieveTrophySwitchEntry>();

    public AchieveTrophySwitch(int trophyId, int switchId)
    {
        TrophyId = trophyId;
        SwitchId = switchId;
    }

    public int TrophyId { get; private set; }
    public int SwitchId { get; private set; }
    public bool IsActive { get; set; } // 서버에서 활성화된 스위치인지
}
