/*
 * Response type for SetUserProperty with no handling beyond the base.
 */
using LitJson;


public class SetUserPropertyNAResponse : NativeApiResponse
{
    protected override void HandleBody()
    {
        base.HandleBody();
    }
}
