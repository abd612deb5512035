/*
 * Sends the "OpenEvent" native call with no extra fields and expects an OpenEventNAResponse.
 */
using LitJson;

public class OpenEventNACommand : NativeApiCommand
{
    #region Init
    #endregion
    
    public OpenEventNACommand() : base("OpenEvent")
    {}
    
    protected override NativeApiResponse CreateResponse()
    {
        return new OpenEventNAResponse();
    }
}
