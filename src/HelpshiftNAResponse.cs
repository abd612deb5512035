/*
 * Response type whose body handling adds nothing to the base class's handling.
 */
using LitJson;

public class HelpshiftNAResponse : NativeApiResponse
{
    #region Init
    #endregion
    
    public HelpshiftNAResponse()
    {}

    
    protected override void HandleBody()
    {
        base.HandleBody();
    }
}
