/*
 * Response to HealthCheckServer; body handling adds nothing to the base class.
 */
using LitJson;

public class HealthCheckServerNAResponse : NativeApiResponse
{
    #region Init
    #endregion
    
    public HealthCheckServerNAResponse()
    {}

    protected override void HandleBody()
    {
        base.HandleBody();
    }

}
