/// <summary>
/// 네이티브 API "AccessAuthority" 호출. 요청에 덧붙이는 값은 없다.
/// </summary>
public class AccessAuthorityNACommand : NativeApiCommand
{
    public AccessAuthorityNACommand() : base("AccessAuthority")
    {
    }
}
