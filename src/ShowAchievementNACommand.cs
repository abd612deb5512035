/*
 * Sends the "ShowAchievement" native call with no extra request fields and expects a
 * ShowAchievementNAResponse.
 */
using LitJson;

public class ShowAchievementNACommand : NativeApiCommand
{
    #region Init
    #endregion
    
    public ShowAchievementNACommand() : base("ShowAchievement")
    {}
    
    protected override NativeApiResponse CreateResponse()
    {
        return new ShowAchievementNAResponse();
    }
}
