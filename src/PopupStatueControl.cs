/*
 * Shows the owner of the arena statue or the guild battlefield winner statue, and raises events
 * for praise and character inquiry without sending any requests itself. Init stores the statue
 * type, rewires the three buttons and draws the info. DisplayInfo is public and re-reads
 * Config.instance on every call, picking the data by the stored type.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 석상 팝업 (투기장 / 길드 전장 우승자 석상): 주인 정보, 찬양(0: 골드, 1: 다이아), 캐릭터 조회.
/// </summary>
public class PopupStatueControl : MonoBehaviour
{
    public delegate void PraiseStatueDelegate(GameUI.StatueType statueType, int nType);
    public event PraiseStatueDelegate PraiseStatue;

    public delegate void InquiryHeroDelegate(int nAccountHeroId);
    public event InquiryHeroDelegate InquiryHero;

    public delegate void PlaySoundDelegate(string sSnd);
    public event PlaySoundDelegate PlaySound;

    /// <summary>
    /// Stays NONE until Init runs. With NONE, both the info display and the inquiry fall through to
    /// their defaults.
    /// </summary>
    private GameUI.StatueType m_statueType = GameUI.StatueType.NONE;
    private Transform m_trnfBg;

    public void Init(GameUI.StatueType type)
    {
        m_statueType = type;
        m_trnfBg = transform.Find("PopupBackground");

        Button btnGold = m_trnfBg.Find("ButtonPraiseGold").GetComponent<Button>();
        // Listeners are cleared first, so repeated Init calls leave one handler per button.
        btnGold.onClick.RemoveAllListeners();
        btnGold.onClick.AddListener(() => OnPraise(0));

        Button btnDia = m_trnfBg.Find("ButtonPraiseDia").GetComponent<Button>();
        btnDia.onClick.RemoveAllListeners();
        btnDia.onClick.AddListener(() => OnPraise(1));

        Button btnInquiry = m_trnfBg.Find("ButtonInquiry").GetComponent<Button>();
        btnInquiry.onClick.RemoveAllListeners();
        btnInquiry.onClick.AddListener(OnInquiry);

        DisplayInfo();
    }

    public void DisplayInfo()
    {
        // These defaults apply when the type is NONE or its statue data is null: an empty name,
        // zeros, and both praise buttons disabled.
        string sName = string.Empty;
        int nLevel = 0;
        int nBattlePower = 0;
        bool bPossiblePraise = false;

        if (m_statueType == GameUI.StatueType.ARENA && Config.instance.ArenaStatue != null)
        {
            sName = Config.instance.ArenaStatue.Name;
            nLevel = Config.instance.ArenaStatue.Level;
            nBattlePower = Config.instance.ArenaStatue.BattlePower;
            bPossiblePraise = Config.instance.SelectedPlayCharacter.PossiblePraise;
        }
        else if (m_statueType == GameUI.StatueType.GUILD && Config.instance.GuildBattlefieldStatue != null)
        {
            sName = Config.instance.GuildBattlefieldStatue.Name;
            nLevel = Config.instance.GuildBattlefieldStatue.Level;
            nBattlePower = Config.instance.GuildBattlefieldStatue.BattlePower;
            bPossiblePraise = Config.instance.SelectedPlayCharacter.PossibleGuildBattlefieldStatuePraise;
        }

        m_trnfBg.Find("TextName").GetComponent<Text>().text = sName;
        m_trnfBg.Find("TextLevel").GetComponent<Text>().text = nLevel.ToString();
        m_trnfBg.Find("TextBattlePower").GetComponent<Text>().text = nBattlePower.ToString("#,##0");
        // Prices come from the game config and are shown whatever the statue type.
        m_trnfBg.Find("ButtonPraiseGold/TextPrice").GetComponent<Text>().text = Config.instance.GameConfig.PraiseTotalGold.ToString("#,##0");
        m_trnfBg.Find("ButtonPraiseDia/TextPrice").GetComponent<Text>().text = Config.instance.GameConfig.PraiseUnOwnDia.ToString("#,##0");
        m_trnfBg.Find("ButtonPraiseGold").GetComponent<Button>().interactable = bPossiblePraise;
        m_trnfBg.Find("ButtonPraiseDia").GetComponent<Button>().interactable = bPossiblePraise;
    }

    private void OnPraise(int nType)
    {
        // The click sound plays before the praise event, and each event is raised only when it has
        // a subscriber.
        if (PlaySound != null)
            PlaySound("BTN");
        if (PraiseStatue != null)
            PraiseStatue(m_statueType, nType);
    }

    private void OnInquiry()
    {
        int nAccountHeroId = 0;
        if (m_statueType == GameUI.StatueType.ARENA && Config.instance.ArenaStatue != null)
            nAccountHeroId = Config.instance.ArenaStatue.AccountHeroId;
        else if (m_statueType == GameUI.StatueType.GUILD && Config.instance.GuildBattlefieldStatue != null)
            nAccountHeroId = Config.instance.GuildBattlefieldStatue.AccountHeroId;

        // 0 means no statue owner was found, so no sound plays and no inquiry is raised.
        if (nAccountHeroId == 0)
            return;

        if (PlaySound != null)
            PlaySound("BTN");
        if (InquiryHero != null)
            InquiryHero(nAccountHeroId);
    }
}
