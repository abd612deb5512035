/// <summary>
/// 클라이언트 텍스트 키 (Config.Dic)
/// </summary>
public static class MessageCollectionKeyString
{
    public const string A19_TXT_060 = "A19_TXT_060";
    public const string A22_TXT_039 = "A22_TXT_039";
}
