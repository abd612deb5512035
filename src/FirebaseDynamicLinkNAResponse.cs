/*
 * Response type for dynamic link calls; body handling adds nothing to the base class.
 */
using LitJson;

public class FirebaseDynamicLinkNAResponse : NativeApiResponse
{
    #region Init
    #endregion
    
    public FirebaseDynamicLinkNAResponse()
    {}

    protected override void HandleBody()
    {
        base.HandleBody();
    }

}
