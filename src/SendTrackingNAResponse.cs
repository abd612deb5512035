/*
 * Response to SendTracking; body handling adds nothing to the base class.
 */
using LitJson;

public class SendTrackingNAResponse : NativeApiResponse
{
    #region Init
    #endregion
    
    public SendTrackingNAResponse()
    {}

    protected override void HandleBody()
    {
        base.HandleBody();
    }
}
