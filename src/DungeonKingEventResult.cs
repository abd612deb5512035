/// <summary>
/// Dungeon king event result values, as the game code names them.
/// </summary>
public enum DungeonKingEventResult
{
    AlreadyReceiveEventReward,
    ClearCountNotSatisfied,
    EventPeriodEnded,
    ExistEmptyRewardSlot,
}
