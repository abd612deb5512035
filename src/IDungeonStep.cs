/// <summary>
/// Step updates carry an id and an object name defaulting empty.
/// </summary>
public interface IDungeonStep
{
    void UpdateDungeonStep(int nStepId, string sObjectName = "");
}
