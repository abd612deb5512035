/// <summary>
/// 사용자 생성 응답: 새 사용자의 userId와 userSecret.
/// </summary>
public class CreateUserASResponse : AuthServerResponse
{
    public string userId { get; private set; }

    public string userSecret { get; private set; }

    protected override void HandleBody()
    {
        base.HandleBody();

        userId = LitJsonUtil.GetStringProperty(m_joContent, "userId");
        userSecret = LitJsonUtil.GetStringProperty(m_joContent, "userSecret");
    }
}
