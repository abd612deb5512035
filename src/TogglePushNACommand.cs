/*
 * Sends the "TogglePush" native call with no extra fields and expects a TogglePushNAResponse.
 */
using LitJson;

public class TogglePushNACommand : NativeApiCommand
{
    #region Init
    #endregion
    
    public TogglePushNACommand() : base("TogglePush")
    {}
    
    protected override NativeApiResponse CreateResponse()
    {
        return new TogglePushNAResponse();
    }
}
