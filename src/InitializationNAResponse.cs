/*
 * Response to Initialization; it parses nothing beyond what the base class handles.
 */
using LitJson;

public class InitializationNAResponse : NativeApiResponse
{
    #region Init
    #endregion
    
    public InitializationNAResponse()
    {}

    protected override void HandleBody()
    {
        base.HandleBody();
    }

}
