/// <summary>
/// Main quest target continent id values, as the game code names them.
/// </summary>
public enum MainQuestTargetContinentId
{
    MONSTER_ARENA,
}
