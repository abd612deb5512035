/// <summary>
/// 네이티브 API "GetPush" 호출. 요청에 덧붙이는 값은 없다.
/// </summary>
public class GetPushNACommand : NativeApiCommand
{
    public GetPushNACommand() : base("GetPush")
    {
    }

    protected override NativeApiResponse CreateResponse()
    {
        return new GetPushNAResponse();
    }
}
