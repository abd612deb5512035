/*
 * Sends the "LoginWithGoogle" native call with no extra request fields and expects a
 * LoginWithGoogleNAResponse.
 */
using LitJson;

public class LoginWithGoogleNACommand : NativeApiCommand
{
    #region Init
    #endregion
    
    public LoginWithGoogleNACommand() : base("LoginWithGoogle")
    {}
    
    protected override NativeApiResponse CreateResponse()
    {
        return new LoginWithGoogleNAResponse();
    }
}
