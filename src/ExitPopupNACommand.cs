/// <summary>
/// 네이티브 API "ExitPopup" 호출. 요청에 덧붙이는 값은 없다.
/// </summary>
public class ExitPopupNACommand : NativeApiCommand
{
    public ExitPopupNACommand() : base("ExitPopup")
    {
    }

    protected override NativeApiResponse CreateResponse()
    {
        return new ExitPopupNAResponse();
    }
}
