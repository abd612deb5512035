/// <summary>
/// 네이티브 계층이 알려주는 인증 관련 설정: 플랫폼, 서비스, 게이트서버 주소, 에셋번들 경로, 화폐 설정.
/// </summary>
public class AuthServerInfoNAResponse : NativeApiResponse
{
    /// <summary>
    /// These properties have private setters and are filled only by HandleBody.
    /// </summary>
    public int PlatformId { get; private set; }
    public int ServiceCode { get; private set; }
    public int ServiceMode { get; private set; }
    public string GateServerApiUrl { get; private set; }
    public string AssetBundlePath { get; private set; }
    public bool Exchange { get; private set; }
    public int MoneyType { get; private set; }

    /// <summary>
    /// The base call comes first so that result and errorMessage are filled. The fields below are
    /// then read from the same reply content.
    /// </summary>
    protected override void HandleBody()
    {
        base.HandleBody();

        PlatformId = LitJsonUtil.GetIntProperty(m_joContent, "platformId");
        ServiceCode = LitJsonUtil.GetIntProperty(m_joContent, "serviceCode");
        ServiceMode = LitJsonUtil.GetIntProperty(m_joContent, "serviceMode");
        GateServerApiUrl = LitJsonUtil.GetStringProperty(m_joContent, "gateServerApiUrl");
        AssetBundlePath = LitJsonUtil.GetStringProperty(m_joContent, "assetBundlePath");
        // Exchange is the only boolean read from the reply.
        Exchange = LitJsonUtil.GetBooleanProperty(m_joContent, "exchange");
        MoneyType = LitJsonUtil.GetIntProperty(m_joContent, "moneyType");
    }
}
