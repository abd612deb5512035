/// <summary>
/// 업적 트로피 활성화
/// </summary>
public class ActivateAchieveTrophy
{
    /// <summary>
    /// Records the trophy, switch and switch-entry ids that name one achievement trophy activation;
    /// all three properties stay publicly settable after construction.
    /// </summary>
    public ActivateAchieveTrophy(int achieveTrophyId, int achieveTrophySwitchId, int achieveTrophySwitchEntryId)
    {
        AchieveTrophyId = achieveTrophyId;
        AchieveTrophySwitchId = achieveTrophySwitchId;
        AchieveTrophySwitchEntryId = achieveTrophySwitchEntryId;
    }

    public int AchieveTrophyId { get; set; }
    public int AchieveTrophySwitchId { get; set; }
    public int AchieveTrophySwitchEntryId { get; set; }
}
