/*
 * Sends the "OpenMarketReview" native call with no extra request fields and expects an
 * OpenMarketReviewNAResponse.
 */
using LitJson;

public class OpenMarketReviewNACommand : NativeApiCommand
{
    #region Init
    #endregion
    
    public OpenMarketReviewNACommand() : base("OpenMarketReview")
    {}
    
    protected override NativeApiResponse CreateResponse()
    {
        return new OpenMarketReviewNAResponse();
    }
}
