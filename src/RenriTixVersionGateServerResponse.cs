/// <summary>
/// 게이트서버 버전 확인의 응답. result 101은 업데이트가 필요함(DownloadUrl).
/// </summary>
public class RenriTixVersionGateServerResponse : AuthServerResponse
{
    public string ServerUrl { get; private set; }

    public string DownloadUrl { get; private set; }

    protected override void HandleBody()
    {
        base.HandleBody();

        ServerUrl = LitJsonUtil.GetStringProperty(m_joContent, "serverUrl");
        DownloadUrl = LitJsonUtil.GetStringProperty(m_joContent, "downloadUrl");
    }
}
