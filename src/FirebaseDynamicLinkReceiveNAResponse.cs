/*
 * Response type for receiving dynamic links; body handling adds nothing to the base class.
 */
using LitJson;

public class FirebaseDynamicLinkReceiveNAResponse : NativeApiResponse
{
    #region Init
    #endregion
    
    public FirebaseDynamicLinkReceiveNAResponse()
    {}

    protected override void HandleBody()
    {
        base.HandleBody();
    }

}
