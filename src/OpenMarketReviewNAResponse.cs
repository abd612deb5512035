/*
 * Response to OpenMarketReview; body handling adds nothing to the base class.
 */
using LitJson;

public class OpenMarketReviewNAResponse : NativeApiResponse
{
    #region Init
    #endregion
    
    public OpenMarketReviewNAResponse()
    {}

    protected override void HandleBody()
    {
        base.HandleBody();
    }

}
