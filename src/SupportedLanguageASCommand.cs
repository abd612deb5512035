/// <summary>
/// 지원 언어 조회(인증서버 "SupportedLanguages").
/// </summary>
public class SupportedLanguageASCommand : AuthServerCommand
{
    public SupportedLanguageASCommand()
        : base("SupportedLanguages")
    {
    }

    /// <summary>
    /// Pairs the request, which adds nothing to the base content, with SupportedLanguageASResponse,
    /// which fills the language list.
    /// </summary>
    protected override AuthServerResponse CreateResponse()
    {
        return new SupportedLanguageASResponse();
    }
}
