/*
 * Sends the "Linking" native call with no extra fields and expects a LinkingNAResponse.
 */
using LitJson;

public class LinkingNACommand : NativeApiCommand
{
    #region Init
    #endregion
    
    public LinkingNACommand() : base("Linking")
    {}
    
    protected override NativeApiResponse CreateResponse()
    {
        return new LinkingNAResponse();
    }
}
