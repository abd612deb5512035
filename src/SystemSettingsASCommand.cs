/// <summary>
/// 시스템 설정 조회(인증서버 "SystemSettings").
/// </summary>
public class SystemSettingsASCommand : AuthServerCommand
{
    public SystemSettingsASCommand()
        : base("SystemSettings")
    {
    }

    protected override AuthServerResponse CreateResponse()
    {
        return new SystemSettingsASResponse();
    }
}
