/*
 * Response to ShowAchievement; body handling adds nothing to the base class.
 */
using LitJson;

public class ShowAchievementNAResponse : NativeApiResponse
{
    #region Init
    #endregion
    
    public ShowAchievementNAResponse()
    {}

    protected override void HandleBody()
    {
        base.HandleBody();
    }

}
