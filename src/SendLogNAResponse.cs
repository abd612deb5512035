/*
 * Response to SendLog; it parses nothing beyond the base class handling.
 */
using LitJson;

public class SendLogNAResponse : NativeApiResponse
{
    #region Init
    #endregion
    
    public SendLogNAResponse()
    {}

    protected override void HandleBody()
    {
        base.HandleBody();
    }
}
