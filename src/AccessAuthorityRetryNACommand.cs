/// <summary>
/// 네이티브 API "AccessAuthorityRetry" 호출. 요청에 덧붙이는 값은 없다.
/// </summary>
public class AccessAuthorityRetryNACommand : NativeApiCommand
{
    public AccessAuthorityRetryNACommand() : base("AccessAuthorityRetry")
    {
    }
}
