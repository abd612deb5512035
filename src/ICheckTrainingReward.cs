/// <summary>
/// One parameterless call asking implementers to check their training reward.
/// </summary>
public interface ICheckTrainingReward
{
    void CheckTrainingReward();
}
