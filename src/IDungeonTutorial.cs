/// <summary>
/// One parameterless call asking implementers to start a tutorial.
/// </summary>
public interface IDungeonTutorial
{
    void StartTutorial();
}
