/*
 * Refills the shared supported-language list from a successful auth server reply.
 */
using System.Linq;
using LitJson;

/// <summary>
/// 지원 언어 응답: "supportedLanguages" 배열의 languageId와 languageCode를 Config.instance.SupportedLanguageList에 담는다.
/// </summary>
public class SupportedLanguageASResponse : AuthServerResponse
{
    protected override void HandleBody()
    {
        base.HandleBody();

        if (m_nResult != 0)
            return;

        // Cleared only on result 0, so a failed reply keeps the old list; a repeated languageId
        // keeps its last code.
        Config.instance.SupportedLanguageList.Clear();
        foreach (JsonData joLanguage in LitJsonUtil.GetArrayProperty(m_joContent, "supportedLanguages").Cast<JsonData>())
        {
            Config.instance.SupportedLanguageList[(EnServerLanguage)LitJsonUtil.GetIntProperty(joLanguage, "languageId")] = LitJsonUtil.GetStringProperty(joLanguage, "languageCode");
        }
    }
}
