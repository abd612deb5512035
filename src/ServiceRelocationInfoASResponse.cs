/// <summary>
/// 서비스 이관 "ServiceRelocationInfo"의 응답.
/// </summary>
public class ServiceRelocationInfoASResponse : AuthServerResponse
{
    public string emailAddress { get; private set; }

    public bool requestCompleted { get; private set; }

    /// <summary>
    /// Base handling runs first; then emailAddress and requestCompleted are read from the reply
    /// content through LitJsonUtil, with no result code checked here.
    /// </summary>
    protected override void HandleBody()
    {
        base.HandleBody();

        emailAddress = LitJsonUtil.GetStringProperty(m_joContent, "emailAddress");
        requestCompleted = LitJsonUtil.GetBooleanProperty(m_joContent, "requestCompleted");
    }
}
