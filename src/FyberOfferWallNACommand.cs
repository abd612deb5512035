/*
 * Sends the "FyberOfferWall" native call with no extra request fields and expects a
 * FyberOfferWallNAResponse back.
 */
using LitJson;

public class FyberOfferWallNACommand : NativeApiCommand
{
    #region Init
    #endregion
    
    public FyberOfferWallNACommand() : base("FyberOfferWall")
    {}
    
    protected override NativeApiResponse CreateResponse()
    {
        return new FyberOfferWallNAResponse();
    }
}
