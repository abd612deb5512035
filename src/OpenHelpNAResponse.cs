/*
 * Response to OpenHelp; it parses nothing beyond the base class handling.
 */
using LitJson;

public class OpenHelpNAResponse : NativeApiResponse
{
    #region Init
    #endregion
    
    public OpenHelpNAResponse()
    {}

    protected override void HandleBody()
    {
        base.HandleBody();
    }

}
