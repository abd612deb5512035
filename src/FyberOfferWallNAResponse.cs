/*
 * Response to FyberOfferWall; body handling is left entirely to the base class.
 */
using LitJson;

public class FyberOfferWallNAResponse : NativeApiResponse
{
    #region Init
    #endregion
    
    public FyberOfferWallNAResponse()
    {}

    protected override void HandleBody()
    {
        base.HandleBody();
    }

}
