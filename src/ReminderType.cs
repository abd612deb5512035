/// <summary>
/// Reminder type values, as the game code names them.
/// </summary>
public enum ReminderType
{
    PartyhDungeonLeavedBtnNo,
}
