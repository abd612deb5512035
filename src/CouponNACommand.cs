/*
 * Sends a coupon number to the native layer under the API name "Coupon", adding couponNumber to
 * the base request JSON and reading the reply as CouponNAResponse.
 */
using LitJson;

/// <summary>
/// 퍼블리셔의 쿠폰 입력(네이티브 API "Coupon").
/// </summary>
public class CouponNACommand : NativeApiCommand
{
    public CouponNACommand() : base("Coupon")
    {
    }

    public string couponNumber { get; set; }

    protected override NativeApiResponse CreateResponse()
    {
        return new CouponNAResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        JsonData content = base.MakeRequestContent();
        content["couponNumber"] = couponNumber;
        return content;
    }
}
