/// <summary>
/// Facebook 계정 연결의 응답. result 101은 이미 다른 사용자에 연결된 계정.
/// </summary>
public class LinkFacebookAccountASResponse : AuthServerResponse
{
}
