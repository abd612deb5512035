/// <summary>
/// NativeApiCommand의 응답 기반.
/// </summary>
public class NativeApiResponse : ApiResponse
{
}
