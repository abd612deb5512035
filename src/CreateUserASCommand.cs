/// <summary>
/// 사용자 생성 명령의 기반(게스트, 구글, 페이스북, 퍼블리셔). 응답으로 로그인에 쓸 userId와 userSecret을 받는다.
/// </summary>
public class CreateUserASCommand : AuthServerCommand
{
    public CreateUserASCommand(string sApiName)
        : base(sApiName)
    {
    }

    protected override AuthServerResponse CreateResponse()
    {
        return new CreateUserASResponse();
    }
}
