/*
 * Sends the "NativeClientInfo" native call with no extra request fields and expects a
 * NativeClientInfoNAResponse.
 */
using LitJson;

public class NativeClientInfoNACommand : NativeApiCommand
{
    #region Init
    #endregion
    
    public NativeClientInfoNACommand() : base("NativeClientInfo")
    {}
    
    protected override NativeApiResponse CreateResponse()
    {
        return new NativeClientInfoNAResponse();
    }
}
