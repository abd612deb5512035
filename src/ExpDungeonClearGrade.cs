/// <summary>
/// Game model: exp dungeon clear grade, with the members its users read.
/// </summary>
public class ExpDungeonClearGrade
{
    public ExpDungeonClearGrade(int expDungeonClearGradeId, int playTimeLimit, int expRewardRate)
    {
        ExpDungeonClearGradeId = expDungeonClearGradeId;
        PlayTimeLimit = playTimeLimit;
        ExpRewardRate = expRewardRate;
    }

    public int ExpDungeonClearGradeId { get; set; }
    public int ExpRewardRate { get; set; }
    public int PlayTimeLimit { get; set; }
}
