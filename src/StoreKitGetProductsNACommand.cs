/// <summary>
/// 네이티브 API "StoreKitGetProducts" 호출. 요청에 덧붙이는 값은 없다.
/// </summary>
public class StoreKitGetProductsNACommand : NativeApiCommand
{
    public StoreKitGetProductsNACommand() : base("StoreKitGetProducts")
    {
    }

    protected override NativeApiResponse CreateResponse()
    {
        return new StoreKitGetProductsNAResponse();
    }
}
