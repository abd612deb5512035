/*
 * Sends the "FirebaseDynamicLinkReceive" native API command. The event id, game server id, account
 * hero id and auth URL are written as JSON fields onto the base request content, and the reply is
 * created as a FirebaseDynamicLinkReceiveNAResponse.
 */
using LitJson;

/// <summary>
/// 공유 이벤트의 다이나믹 링크 (네이티브 API "FirebaseDynamicLinkReceive").
/// </summary>
public class FirebaseDynamicLinkReceiveNACommand : NativeApiCommand
{
    public FirebaseDynamicLinkReceiveNACommand() : base("FirebaseDynamicLinkReceive")
    {
    }

    public int EventId { get; set; }
    public int GameServerId { get; set; }
    public int AccountHeroId { get; set; }
    public string AuthUrl { get; set; }

    protected override NativeApiResponse CreateResponse()
    {
        return new FirebaseDynamicLinkReceiveNAResponse();
    }

    /// <summary>
    /// Keeps whatever the base content holds and adds four camelCase keys. A value set after this
    /// call is not included.
    /// </summary>
    protected override JsonData MakeRequestContent()
    {
        JsonData content = base.MakeRequestContent();
        content["eventId"] = EventId;
        content["gameServerId"] = GameServerId;
        content["accountHeroId"] = AccountHeroId;
        content["authUrl"] = AuthUrl;
        return content;
    }
}
