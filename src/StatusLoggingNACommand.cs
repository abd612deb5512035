/*
 * Sends the native API a connection status log: the base content plus user id, hero id, frame
 * rate, ping and url, each written as a string, answered by StatusLoggingNAResponse.
 */
using LitJson;

/// <summary>
/// 접속 상태(프레임, 핑) 기록(네이티브 API "StatusLogging").
/// </summary>
public class StatusLoggingNACommand : NativeApiCommand
{
    public StatusLoggingNACommand() : base("StatusLogging")
    {
    }

    public string UserId { get; set; }
    public string HeroId { get; set; }
    /// <summary>
    /// Frame rate and ping are strings here, so callers format them before sending.
    /// </summary>
    public string FrameRate { get; set; }
    public string Ping { get; set; }
    public string Url { get; set; }

    protected override NativeApiResponse CreateResponse()
    {
        return new StatusLoggingNAResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        JsonData content = base.MakeRequestContent();
        content["userId"] = UserId;
        content["heroId"] = HeroId;
        content["frameRate"] = FrameRate;
        content["ping"] = Ping;
        content["url"] = Url;
        return content;
    }
}
