/*
 * Holds one received mail and turns the title and content keys into display text at construction.
 * FormatText resolves a key through Config.instance.Dic when the type is non-zero and the key
 * exists, filling in arguments if any are given; otherwise it keeps the given string as it is.
 * setValue overwrites this instance from another one, so anything holding this object sees the new
 * values.
 */
using System.Collections.Generic;

/// <summary>
/// 우편 한 통. 제목/내용은 종류가 0이 아니고 키가 있으면 클라이언트 텍스트에 인자를 넣어 만든다.
/// </summary>
public class PostMail
{
    public PostMail(int nId, string sMailId, bool bOpened, bool bReceived, int nTitleType, string sTitle, string[] titleTextArgs,
        string sSenderName, int nContentType, string sContent, string[] contentTextArgs, double fRemainTime,
        int nBonusDia, int nOwnDia, int nOwnGold, int nMagicPowder, List<MailAttach> mailAttachList)
    {
        this.nId = nId;
        this.sMailId = sMailId;
        this.bOpened = bOpened;
        this.bReceived = bReceived;
        this.sTitle = FormatText(nTitleType, sTitle, titleTextArgs);
        this.sSenderName = sSenderName;
        this.sContent = FormatText(nContentType, sContent, contentTextArgs);
        nRemainTime = fRemainTime;
        this.nBonusDia = nBonusDia;
        this.nOwnDia = nOwnDia;
        this.nOwnGold = nOwnGold;
        this.nMagicPowder = nMagicPowder;
        lMailAttachments = mailAttachList;
    }

    public int nId { get; private set; }
    public string sMailId { get; private set; }
    public bool bOpened { get; set; }
    public bool bReceived { get; set; }
    /// <summary>
    /// Not set by the constructor, so a new mail starts unselected. setValue does copy it from the
    /// source mail.
    /// </summary>
    public bool bSelected { get; set; }
    public string sTitle { get; private set; }
    public string sSenderName { get; private set; }
    public string sContent { get; private set; }
    public double nRemainTime { get; private set; }
    public int nBonusDia { get; private set; }
    public int nOwnDia { get; private set; }
    public int nOwnGold { get; private set; }
    public int nMagicPowder { get; private set; }
    public List<MailAttach> lMailAttachments { get; private set; }

    public void SetMailId(int nMailId)
    {
        nId = nMailId;
    }

    /// <summary>
    /// 받은 우편 정보로 이 우편의 값을 모두 바꾼다.
    /// </summary>
    public void setValue(PostMail mail)
    {
        nId = mail.nId;
        sMailId = mail.sMailId;
        bOpened = mail.bOpened;
        bReceived = mail.bReceived;
        bSelected = mail.bSelected;
        sTitle = mail.sTitle;
        sSenderName = mail.sSenderName;
        sContent = mail.sContent;
        nRemainTime = mail.nRemainTime;
        nBonusDia = mail.nBonusDia;
        nOwnDia = mail.nOwnDia;
        nOwnGold = mail.nOwnGold;
        nMagicPowder = mail.nMagicPowder;
        // The attachment list is shared by reference with the source mail, not copied.
        lMailAttachments = mail.lMailAttachments;
    }

    private static string FormatText(int nType, string sText, string[] args)
    {
        // For example, type 1 with the key present and one string in args gives the text with {0}
        // filled in. Type 0, an unknown key or a null text returns sText unchanged, which may be
        // null.
        if (nType != 0 && sText != null && Config.instance.Dic.ContainsKey(sText))
            return args != null && args.Length > 0 ? string.Format(Config.instance.Dic[sText], args) : Config.instance.Dic[sText];
        return sText;
    }
}
