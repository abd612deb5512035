/*
 * Response to PlayerInfo; body handling adds nothing to the base class.
 */
using LitJson;

public class PlayerInfoNAResponse : NativeApiResponse
{
    #region Init
    #endregion
    
    public PlayerInfoNAResponse()
    {}

    protected override void HandleBody()
    {
        base.HandleBody();
    }
}
