/*
 * Response to OpenEvent; it parses nothing beyond the base class handling.
 */
using LitJson;

public class OpenEventNAResponse : NativeApiResponse
{
    #region Init
    #endregion
    
    public OpenEventNAResponse()
    {}

    protected override void HandleBody()
    {
        base.HandleBody();
    }

}
