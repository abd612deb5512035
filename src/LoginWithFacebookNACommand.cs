/*
 * Sends the "LoginWithFacebook" native call with no extra request fields and expects a
 * LoginWithFacebookNAResponse.
 */
using LitJson;

public class LoginWithFacebookNACommand : NativeApiCommand
{
    #region Init
    #endregion
    
    public LoginWithFacebookNACommand() : base("LoginWithFacebook")
    {}
    
    protected override NativeApiResponse CreateResponse()
    {
        return new LoginWithFacebookNAResponse();
    }
}
