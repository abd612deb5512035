/*
 * Sends the "UnRegister" native call with no extra fields and expects an UnRegisterNAResponse.
 */
using LitJson;

public class UnRegisterNACommand : NativeApiCommand
{
    #region Init
    #endregion
    
    public UnRegisterNACommand() : base("UnRegister")
    {}
    
    protected override NativeApiResponse CreateResponse()
    {
        return new UnRegisterNAResponse();
    }
}
