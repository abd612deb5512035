/*
 * Requests store banner info from the game server, adding the language id as a number to the base
 * content; the reply type holds nothing of its own.
 */
using LitJson;

/// <summary>
/// 상점 배너 정보(게임서버 "StoreBanners"); 요청에 LanguageId를 languageId로 싣는다.
/// </summary>
public class StoreBannersInfoGSCommand : GameServerCommand
{
    public StoreBannersInfoGSCommand()
        : base("StoreBanners")
    {
    }

    public int LanguageId { get; set; }

    protected override GameServerResponse CreateResponse()
    {
        return new StoreBannersInfoGSResponse();
    }

    protected override JsonData MakeRequestContent()
    {
        JsonData content = base.MakeRequestContent();
        content["languageId"] = LanguageId;
        return content;
    }
}
