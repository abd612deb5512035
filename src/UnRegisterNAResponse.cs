/*
 * Response to UnRegister; body handling adds nothing to the base class.
 */
using LitJson;

public class UnRegisterNAResponse : NativeApiResponse
{
    #region Init
    #endregion
    
    public UnRegisterNAResponse()
    {}

    protected override void HandleBody()
    {
        base.HandleBody();
    }

}
