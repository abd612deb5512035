/// <summary>
/// 무용 트로피 활성화
/// </summary>
public class ActivateFameTrophy
{
    /// <summary>
    /// Holds the fame trophy, switch and switch-entry ids for one activation, in the same shape as
    /// ActivateAchieveTrophy; each property can be reassigned.
    /// </summary>
    public ActivateFameTrophy(int fameTrophyId, int fameTrophySwitchId, int fameTrophySwitchEntryId)
    {
        FameTrophyId = fameTrophyId;
        FameTrophySwitchId = fameTrophySwitchId;
        FameTrophySwitchEntryId = fameTrophySwitchEntryId;
    }

    public int FameTrophyId { get; set; }
    public int FameTrophySwitchId { get; set; }
    public int FameTrophySwitchEntryId { get; set; }
}
