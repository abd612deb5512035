/// <summary>
/// Flight mission admission conditions, tested as flags (Arena.ConditionsOfAdmission's comment: 0x01 day and time,
/// 0x02 main quest, 0x04 play count). Tier and Guild need bits of their own; which bits is a guess.
/// </summary>
[System.Flags]
public enum FlightMissionConditions
{
    Time = 0x01,
    MainQuest = 0x02,
    EnterCount = 0x04,
    Tier = 0x08,
    Guild = 0x10,
}
