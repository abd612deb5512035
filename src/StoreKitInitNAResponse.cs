/*
 * Response for StoreKitInit with no body handling beyond the base.
 */
using LitJson;

public class StoreKitInitNAResponse : NativeApiResponse
{
	public const int kResult_Cancled = 101;

    protected override void HandleBody()
    {
		base.HandleBody();
    }
}
