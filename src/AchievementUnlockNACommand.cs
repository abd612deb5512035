/*
 * Asks the native layer to unlock a platform achievement. Callers set achievementId, for example
 * to one of the constants below, before the command is sent, and the request JSON carries it under
 * "achievementId".
 */
using LitJson;

/// <summary>
/// 플랫폼 업적 잠금해제(네이티브 API "AchievementUnlock").
/// </summary>
public class AchievementUnlockNACommand : NativeApiCommand
{
    // 플랫폼 업적 ID
    public const string kAchievementId_FirstFriend = "FirstFriend";
    public const string kAchievementId_FirstQuest = "FirstQuest";
    public const string kAchievementId_MasterTradition = "MasterTradition";
    public const string kAchievementId_Millonaire = "Millonaire";
    public const string kAchievementId_BloodWarrior = "BloodWarrior";
    public const string kAchievementId_BeginnerGladiator = "BeginnerGladiator";

    public AchievementUnlockNACommand() : base("AchievementUnlock")
    {
    }

    public string achievementId { get; set; }

    protected override NativeApiResponse CreateResponse()
    {
        return new AchievementUnlockNAResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        JsonData content = base.MakeRequestContent();
        // The id is added to the object the base returns, so any fields the base puts in stay in
        // the request.
        content["achievementId"] = achievementId;
        return content;
    }
}
