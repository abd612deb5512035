/// <summary>
/// 서비스 이관 "ServiceRelocationStartInfo"의 응답.
/// </summary>
public class ServiceRelocationStartInfoASResponse : AuthServerResponse
{
    public string emailAddress { get; private set; }

    public bool relocationConfirmed { get; private set; }

    public bool relocationCompleted { get; private set; }

    protected override void HandleBody()
    {
        // Base handling runs first.
        base.HandleBody();

        // These three are read from the reply content with no result code checked here.
        emailAddress = LitJsonUtil.GetStringProperty(m_joContent, "emailAddress");
        relocationConfirmed = LitJsonUtil.GetBooleanProperty(m_joContent, "relocationConfirmed");
        relocationCompleted = LitJsonUtil.GetBooleanProperty(m_joContent, "relocationCompleted");
    }
}
