/*
 * Sends the "OpenHomepage" native call with no extra fields and expects an OpenHomepageNAResponse.
 */
using LitJson;

public class OpenHomepageNACommand : NativeApiCommand
{
    #region Init
    #endregion
    
    public OpenHomepageNACommand() : base("OpenHomepage")
    {}
    
    protected override NativeApiResponse CreateResponse()
    {
        return new OpenHomepageNAResponse();
    }
}
