/// <summary>
/// 서버가 지원하는 언어
/// </summary>
public enum EnServerLanguage
{
    Korean = 1,
    English,
    ChineseTraditional,
    ChineseSimplified,
    Japanese,
    German,
    French,
    Thai,
    Arabic,
}
