/*
 * Response to OpenHomepage; body handling adds nothing to the base class.
 */
using LitJson;

public class OpenHomepageNAResponse : NativeApiResponse
{
    #region Init
    #endregion
    
    public OpenHomepageNAResponse()
    {}

    protected override void HandleBody()
    {
        base.HandleBody();
    }

}
