/*
 * Sends the "LoginWithCalraro" native call with no extra request fields and expects a
 * LoginWithCalraroNAResponse.
 */
using LitJson;

public class LoginWithCalraroNACommand : NativeApiCommand
{
    #region Init
    #endregion
    
    public LoginWithCalraroNACommand() : base("LoginWithCalraro")
    {}
    
    protected override NativeApiResponse CreateResponse()
    {
        return new LoginWithCalraroNAResponse();
    }
}
