/// <summary>
/// Main quest target ids for instance quests: -7 the Ankou tomb (GameUI.UpdateAnkouTombEnter tests the same target).
/// </summary>
public enum MainQuestTargetContinentId
{
    MONSTER_ARENA = -7,
}
