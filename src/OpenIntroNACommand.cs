/*
 * Sends the "OpenIntro" native call with no extra fields and expects an OpenIntroNAResponse.
 */
using LitJson;

public class OpenIntroNACommand : NativeApiCommand
{
    #region Init
    #endregion
    
    public OpenIntroNACommand() : base("OpenIntro")
    {}
    
    protected override NativeApiResponse CreateResponse()
    {
        return new OpenIntroNAResponse();
    }
}
