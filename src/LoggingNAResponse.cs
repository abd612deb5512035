/*
 * Response to Logging; it parses nothing beyond the base class handling.
 */
using LitJson;

public class LoggingNAResponse : NativeApiResponse
{
    #region Init
    #endregion
    
    public LoggingNAResponse()
    {}

    protected override void HandleBody()
    {
        base.HandleBody();
    }

}
