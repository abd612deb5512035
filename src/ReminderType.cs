/// <summary>
/// Reminder type values, as the game code names them. The party-dungeon replies filter PartyhDungeonLeavedBtnNo
/// among refusal codes, success (0) included in what falls through, so it is no code the server sends for success;
/// which code it is, is a guess.
/// </summary>
public enum ReminderType
{
    PartyhDungeonLeavedBtnNo = -1,
}
