/*
 * Asks the gate server for the auth server address: builds a "ClientVersion" request carrying
 * platform id, version name and build number, posts it to Config.instance.GateServerApiUrl, and
 * reads the reply as a RenriTixVersionGateServerResponse.
 */
using System.Collections;
using LitJson;

/// <summary>
/// 게이트서버 버전 확인: 플랫폼과 클라이언트 버전을 Config.instance.GateServerApiUrl 로 보내고,
/// 인증서버 주소(또는 업데이트가 필요하면 다운로드 주소)를 받는다.
/// </summary>
public class RenriTixVersionGateServerCommand : AuthServerCommand
{
    public RenriTixVersionGateServerCommand()
        : base("ClientVersion")
    {
    }

    public int PlatformId { get; set; }

    public string VersionName { get; set; }

    public int BuildNo { get; set; }

    protected override AuthServerResponse CreateResponse()
    {
        return new RenriTixVersionGateServerResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        // Starts from the base content so the three version fields are added to whatever the base
        // request already carries.
        JsonData content = base.MakeRequestContent();
        content["platformId"] = PlatformId;
        content["versionName"] = VersionName;
        content["buildNo"] = BuildNo;
        return content;
    }

    protected override IEnumerator Transmit(string sRequest)
    {
        return PostJson(Config.instance.GateServerApiUrl, sRequest);
    }
}
