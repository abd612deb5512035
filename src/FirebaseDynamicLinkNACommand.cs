/*
 * Sends the "FirebaseDynamicLink" native API command for a share event. The caller sets the
 * properties, and MakeRequestContent writes them as JSON fields on top of the base request
 * content. The reply object is created as a FirebaseDynamicLinkNAResponse.
 */
using LitJson;

/// <summary>
/// 공유 이벤트의 다이나믹 링크 (네이티브 API "FirebaseDynamicLink").
/// </summary>
public class FirebaseDynamicLinkNACommand : NativeApiCommand
{
    public FirebaseDynamicLinkNACommand() : base("FirebaseDynamicLink")
    {
    }

    public int EventId { get; set; }
    public int GameServerId { get; set; }
    public int AccountHeroId { get; set; }
    public string AuthUrl { get; set; }
    public string Content { get; set; }
    public string AppStoreId { get; set; }

    protected override NativeApiResponse CreateResponse()
    {
        return new FirebaseDynamicLinkNAResponse();
    }

    /// <summary>
    /// Starts from the base class content and adds six fields whose keys are the camelCase property
    /// names. Properties are read when the request is built, so set them before that.
    /// </summary>
    protected override JsonData MakeRequestContent()
    {
        JsonData content = base.MakeRequestContent();
        content["eventId"] = EventId;
        content["gameServerId"] = GameServerId;
        content["accountHeroId"] = AccountHeroId;
        content["authUrl"] = AuthUrl;
        content["content"] = Content;
        content["appStoreId"] = AppStoreId;
        return content;
    }
}
