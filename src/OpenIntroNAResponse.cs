/*
 * Response to OpenIntro; it parses nothing beyond the base class handling.
 */
using LitJson;

public class OpenIntroNAResponse : NativeApiResponse
{
    #region Init
    #endregion
    
    public OpenIntroNAResponse()
    {}

    protected override void HandleBody()
    {
        base.HandleBody();
    }

}
