/// <summary>
/// 사용자 위치 조회의 응답. 기반이 읽는 것 외에 읽는 값은 없다.
/// </summary>
public class TrackingLocationsASResponse : AuthServerResponse
{
}
