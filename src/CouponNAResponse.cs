/// <summary>
/// 네이티브 API "Coupon"의 응답. 기반이 읽는 것 외에 읽는 값은 없다.
/// </summary>
public class CouponNAResponse : NativeApiResponse
{
}
