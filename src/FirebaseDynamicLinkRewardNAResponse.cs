/*
 * Response type for dynamic link rewards; body handling adds nothing to the base class.
 */
using LitJson;

public class FirebaseDynamicLinkRewardNAResponse : NativeApiResponse
{
    #region Init
    #endregion
    
    public FirebaseDynamicLinkRewardNAResponse()
    {}

    protected override void HandleBody()
    {
        base.HandleBody();
    }

}
