/// <summary>
/// A forbidden word whose Type says which list it belongs to.
/// </summary>
public class BanWord
{
    public BanWord(int nType, string sWord)
    {
        Type = nType;
        Word = sWord;
    }

    /// <summary>
    /// 길드 금지 명 user 길드 금지 명 admin(Read Only)
    /// </summary>
    public int Type { get; private set; }

    /// <summary>
    /// 단어(Read Only)
    /// </summary>
    public string Word { get; private set; }
}
