/*
 * Sends the "OpenHelp" native call with no extra fields and expects an OpenHelpNAResponse.
 */
using LitJson;

public class OpenHelpNACommand : NativeApiCommand
{
    #region Init
    #endregion
    
    public OpenHelpNACommand() : base("OpenHelp")
    {}
    
    protected override NativeApiResponse CreateResponse()
    {
        return new OpenHelpNAResponse();
    }
}
