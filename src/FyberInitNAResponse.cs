/*
 * Response to FyberInit; it parses nothing beyond what the base class handles.
 */
using LitJson;

public class FyberInitNAResponse : NativeApiResponse
{
    #region Init
    #endregion
    
    public FyberInitNAResponse()
    {}

    protected override void HandleBody()
    {
        base.HandleBody();
    }

}
