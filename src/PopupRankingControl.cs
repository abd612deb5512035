/*
 * Runs a ranking popup that lists the rankers of one of five categories, shows the selected
 * ranker's 3D model and cheer count, and lets the player cheer for or inspect that ranker.
 * Choosing a category raises a request event. A public Update…Ranking method later takes the
 * response body, rebuilds the sorted RankingInfo list and calls ChangeDisplay to redraw the list
 * from the top. Only a sliding window of ranks around the scroll position gets a card: a per-frame
 * coroutine watches the content offset and recycles pooled cards as that window moves. A
 * one-second coroutine shows the time left until the next server midnight and re-requests the
 * current category when the server date changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using RTLService;
using ClientCommon;
using ClientCommon.PacketData;

/// <summary>
/// Every outgoing request leaves through one of the events below, and data comes back into this
/// class only through the public Update… methods, UpdateCheer and UpdateAccountHeroCheerCount.
/// </summary>
public class PopupRankingControl : MonoBehaviour
{
    /// <summary>
    /// The five ranking request events carry no arguments; each is raised by its matching
    /// Send…Ranking method when a category toggle turns on or when the server date rolls over.
    /// </summary>
    public delegate void SendBattlePowerRankingDelegate();
    public event SendBattlePowerRankingDelegate SendBattlePowerRankingEvent;

    public delegate void SendLevelRankingDelegate();
    public event SendLevelRankingDelegate SendLevelRankingEvent;

    public delegate void SendGoldRankingDelegate();
    public event SendGoldRankingDelegate SendGoldRankingEvent;

    public delegate void SendFieldOfHonorRankingDelegate();
    public event SendFieldOfHonorRankingDelegate SendFieldOfHonorRankingEvent;

    public delegate void SendAbyssTowerRankingDelegate();
    public event SendAbyssTowerRankingDelegate SendAbyssTowerRankingEvent;

    /// <summary>
    /// A normal cheer identifies its target by account hero id, while the field-of-honor cheer
    /// below identifies it by the target's ranking number instead.
    /// </summary>
    public delegate void SendCheerDelegate(int nAccountHeroId);
    public event SendCheerDelegate SendCheerEvent;

    public delegate void SendFieldOfHonorCheerDelegate(int nTargetRanking);
    public event SendFieldOfHonorCheerDelegate SendFieldOfHonorCheerEvent;

    /// <summary>
    /// Raised on every new card selection, so the selected ranker's cheer count can be fetched and
    /// shown through UpdateAccountHeroCheerCount.
    /// </summary>
    public delegate void SendAccountHeroCheerCountDelegate(int nAccountHeroId);
    public event SendAccountHeroCheerCountDelegate SendAccountHeroCheerCountEvent;

    /// <summary>
    /// Every call in this class passes type 1 and ToastPosition.Center.
    /// </summary>
    public delegate void ToastingDelegate(string Msg, int type, ToastPosition position);
    public event ToastingDelegate ToastingEvent;

    /// <summary>
    /// Raised only for a ranker other than the player's own hero, and only after the ranking model
    /// camera has been switched off.
    /// </summary>
    public delegate void InquiryRankerDelegate(int nAccountHeroId);
    public event InquiryRankerDelegate InquiryRankerEvent;

    /// <summary>
    /// Receives "BTN" for clicks, "CHK" for the toggle sound and "CHEER" after a successful cheer.
    /// </summary>
    public delegate void PlaySoundDelegate(string sSound);
    public event PlaySoundDelegate PlaySound;    

    private Transform m_trnfBg = null;
    private Transform m_trnfContent = null;
    /// <summary>
    /// The scroll content rect; its anchored y offset grows as the list scrolls down and drives all
    /// the visible-row arithmetic.
    /// </summary>
    private RectTransform m_rtrnfContent = null;

    /// <summary>
    /// Matches ceil(700 / 97) = 8 rows visible in the viewport. The card window reaches 16 ranks
    /// above the bottom visible row and 8 below it, so it holds at most 24 cards, which is also the
    /// pool size built in InitTransform.
    /// </summary>
    private const int m_nCardsPerPage = 8;
    /// <summary>
    /// Reusable ranking cards, parented under the scroll content. A card with isActive false is
    /// free, and the list grows when no free card is left.
    /// </summary>
    private List<CardPool> m_cardPool = null;
    private Scrollbar m_scrollBar = null;

    private Transform m_trnfCharacterBox = null;
    private Transform m_trnfLastSelectedModel;
    /// <summary>
    /// Index 0 holds the scrolling ranking list, 1 the selected-ranker panel with the inquiry
    /// button and cheer count, and 2 the player's own rank and the reset countdown.
    /// </summary>
    private Transform[] m_trnfSections = new Transform[3];  
    private GameObject m_gmObjRankingItemPref = null;

    /// <summary>
    /// Holds the DisplayType value of the shown category. It starts at -1, so the first toggle
    /// always passes the same-category guard and UpdateDisplay matches no case until a category is
    /// chosen.
    /// </summary>
    private int m_nDisplayIndex = -1;

    /// <summary>
    /// Index into m_rankingInfoList, which equals Ranking - 1 for the selected card. It is reset to
    /// -1 on each full rebuild so that SelectRankingCard(0, …) is not skipped by its same-index
    /// guard.
    /// </summary>
    private int m_nSelectedRankingIndex =-1;

    /// <summary>
    /// Captured from the player's level just before each cheer request is raised.
    /// </summary>
    private int m_nCurrentLevel;

    /// <summary>
    /// Upper limit on the player's cheers. Both cheer paths refuse once GetCheerCount reaches it,
    /// and the counter text shows it as the denominator.
    /// </summary>
    private const int k_MaxCheerCount = 10;

    /// <summary>
    /// The card whose dim overlay currently marks the selection. It is dropped when that card is
    /// recycled.
    /// </summary>
    private CardPool _oldSelectCard;
    
    /// <summary>
    /// 1-based rank of the last row reaching the viewport bottom, from ceil((offsetY + 700) / 97).
    /// UpdateRankingCard compares it every frame to decide whether the window must move.
    /// </summary>
    private int m_nCurrentBottom;
    /// <summary>
    /// 1-based inclusive range of ranks that currently have active cards.
    /// </summary>
    private int m_nHideTop;
    private int m_nHideBottom;
    /// <summary>
    /// Target range computed by SetNewRanking. AssembleRankingCardList compares it with the current
    /// range, which is then overwritten with it.
    /// </summary>
    private int m_nNewHideTop;
    private int m_nNewHideBottom;
    private const int ViewportHeight = 700;
    private const int CardHeight = 97;

    /// <summary>
    /// While true, SetNewRanking, ClearRankingCardList and AssembleRankingCardList take their
    /// full-rebuild paths. AssembleRankingCardList sets it back to false.
    /// </summary>
    private bool m_bDisplayChange;

    /// <summary>
    /// One row of any category, reduced to common fields. Because it is a struct, entries stored in
    /// the list are copied out, changed and written back whenever CheeredCount is updated.
    /// </summary>
    private struct RankingInfo
    {
        public int AccountHeroId;
        /// <summary>
        /// The ranked metric, which depends on the constructor used: battle power, level, gold or
        /// floor. The field-of-honor constructor also stores battle power here.
        /// </summary>
        public long Value;      
        public int CharacterId;
        public int HeroLevel;
        public string Name;
        public int Ranking;
        /// <summary>
        /// Starts at 0 in every constructor and is filled only from cheer-count responses.
        /// </summary>
        public int CheeredCount;
        public int Tradition;
        public int CostumeId;
        public bool CostumeVisible;
        public int MountTier;
        public List<PDRankingEquippedGear> EquippedGear;

        /// <summary>
        /// All five constructors fill the same fields from their packet type. EquippedGear ends up
        /// referring to the list passed in, which is the gear filtered for this ranker's account
        /// hero id.
        /// </summary>
        public RankingInfo(PDBattlePowerRanking battlePowerRanking,List<PDRankingEquippedGear> rankingGearList)
        {
            AccountHeroId = battlePowerRanking.accountHeroId;
            Value = battlePowerRanking.battlePower;
            CharacterId = battlePowerRanking.heroId;
            HeroLevel = battlePowerRanking.heroLevel;
            Name = battlePowerRanking.name;
            Ranking = battlePowerRanking.ranking;
            CheeredCount = 0;
            Tradition = battlePowerRanking.tradition;
            CostumeId = battlePowerRanking.costumeId;
            CostumeVisible = battlePowerRanking.costumeVisible;
            MountTier = battlePowerRanking.mountTier;
            EquippedGear = new List<PDRankingEquippedGear>();
            EquippedGear.Clear();
            EquippedGear = rankingGearList;
        }

        public RankingInfo(PDLevelRanking levelRanking, List<PDRankingEquippedGear> rankingGearList)
        {
            AccountHeroId = levelRanking.accountHeroId;
            Value = levelRanking.level;
            CharacterId = levelRanking.heroId;
            HeroLevel = levelRanking.heroLevel;
            Name = levelRanking.name;
            Ranking = levelRanking.ranking;
            CheeredCount = 0;
            Tradition = levelRanking.tradition;
            CostumeId = levelRanking.costumeId;
            CostumeVisible = levelRanking.costumeVisible;
            MountTier = levelRanking.mountTier;
            EquippedGear = new List<PDRankingEquippedGear>();
            EquippedGear.Clear();
            EquippedGear = rankingGearList;
        }

        public RankingInfo(PDGoldRanking goldRanking, List<PDRankingEquippedGear> rankingGearList)
        {
            AccountHeroId = goldRanking.accountHeroId;
            Value = goldRanking.gold;
            CharacterId = goldRanking.heroId;
            HeroLevel = goldRanking.heroLevel;
            Name = goldRanking.name;
            Ranking = goldRanking.ranking;
            CheeredCount = 0;
            Tradition = goldRanking.tradition;
            CostumeId = goldRanking.costumeId;
            CostumeVisible = goldRanking.costumeVisible;
            MountTier = goldRanking.mountTier;
            EquippedGear = new List<PDRankingEquippedGear>();
            EquippedGear.Clear();
            EquippedGear = rankingGearList;
        }

        public RankingInfo(PDFieldOfHonorRanking fieldOfHonorRanking, List<PDRankingEquippedGear> rankingGearList)
        {
            AccountHeroId = fieldOfHonorRanking.accountHeroId;
            Value = fieldOfHonorRanking.battlePower;
            CharacterId = fieldOfHonorRanking.heroId;
            HeroLevel = fieldOfHonorRanking.heroLevel;
            Name = fieldOfHonorRanking.name;
            Ranking = fieldOfHonorRanking.ranking;
            CheeredCount = 0;
            Tradition = fieldOfHonorRanking.tradition;
            CostumeId = fieldOfHonorRanking.costumeId;
            CostumeVisible = fieldOfHonorRanking.costumeVisible;
            MountTier = fieldOfHonorRanking.mountTier;
            EquippedGear = new List<PDRankingEquippedGear>();
            EquippedGear.Clear();
            EquippedGear = rankingGearList;
        }

        public RankingInfo(PDAbyssTowerRanking abyssTowerRanking, List<PDRankingEquippedGear> rankingGearList)
        {
            AccountHeroId = abyssTowerRanking.accountHeroId;
            Value = abyssTowerRanking.floor;
            CharacterId = abyssTowerRanking.heroId;
            HeroLevel = abyssTowerRanking.heroLevel;
            Name = abyssTowerRanking.name;
            Ranking = abyssTowerRanking.ranking;
            CheeredCount = 0;
            Tradition = abyssTowerRanking.tradition;
            CostumeId = abyssTowerRanking.costumeId;
            CostumeVisible = abyssTowerRanking.costumeVisible;
            MountTier = abyssTowerRanking.mountTier;
            EquippedGear = new List<PDRankingEquippedGear>();
            EquippedGear.Clear();
            EquippedGear = rankingGearList;
        }

    };

    /// <summary>
    /// Cleared and refilled by each Update…Ranking call, then sorted by ascending Ranking. Card
    /// code reads rank i from position i - 1, so the ranks are expected to run 1, 2, 3… without
    /// gaps.
    /// </summary>
    private List<RankingInfo> m_rankingInfoList = new List<RankingInfo>();


    /// <summary>
    /// A pooled card and its looked-up child widgets. rankIndex holds the Ranking it shows, or 0
    /// while it is free.
    /// </summary>
    private class CardPool
    {
        public bool isActive;
        public Transform trnf;

        public Button button;
        public Text ranking;
        public Text name;
        public Text value;
        public int rankIndex;
        public GameObject dim;

        /// <summary>
        /// Parents the instance under the content, caches the TextRanking, TextName, TextValue and
        /// Dim children, resets the card's placement and hides it until AssembleRankingCard binds
        /// it to a row.
        /// </summary>
        public CardPool(GameObject obj, Transform parent, int nIndex, PopupRankingControl rankingCtrl)
        {
            isActive = false;
            trnf = obj.transform;
            trnf.SetParent(parent);

            // The name suffix is the card's pool index at creation, not a rank.
            obj.name = "RankingCard" + nIndex.ToString();

            rankIndex = 0;
            
            ranking = trnf.Find("TextRanking").GetComponent<Text>();
            name = trnf.Find("TextName").GetComponent<Text>();
            value = trnf.Find("TextValue").GetComponent<Text>();
            dim = trnf.Find("Dim").gameObject;

            button = obj.GetComponent<Button>();
            
            dim.SetActive(false);
            // Resets the position, rotation and scale that reparenting may have left on the
            // instance; AssembleRankingCard later sets the real row position.
            obj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            obj.GetComponent<RectTransform>().rotation = Quaternion.Euler(Vector3.zero);
            obj.GetComponent<RectTransform>().localScale = Vector3.one;
            obj.SetActive(false);
        }
    }

    /// <summary>
    /// InitTransform must run first, because the other three look up children of m_trnfBg and
    /// m_trnfSections, which it assigns.
    /// </summary>
    private void Awake()
    {
        InitTransform();
        InitString();
        InitToggle();
        InitButton();
    }

    private void InitTransform()
    {
        m_trnfBg = transform.Find("PopupBackground");
        m_trnfSections[0] = m_trnfBg.Find("Section0");
        m_trnfSections[1] = m_trnfBg.Find("Section1");
        m_trnfSections[2] = m_trnfBg.Find("Section2");
        m_trnfContent = m_trnfSections[0].Find("ScrollView/Viewport/Content");
        m_rtrnfContent = m_trnfContent.GetComponent<RectTransform>();

        m_trnfCharacterBox = m_trnfBg.Find("CharacterModel");

        // The card prefab comes from the "gui_ranking" asset bundle and is cloned for every pool
        // entry.
        m_gmObjRankingItemPref = Config.instance.LoadBundleAsset<GameObject>("gui_ranking", "RankingCard");
        m_scrollBar = m_trnfSections[0].Find("ScrollView/Scrollbar").GetComponent<Scrollbar>();

        m_cardPool = new List<CardPool>();
        
        // Pre-creates 8 * 3 = 24 cards, enough for the largest window SetNewRanking can produce.
        int nCount = m_nCardsPerPage * 3;
        for (int i = 0; i < nCount; i++)
        {
            m_cardPool.Add(new CardPool(Instantiate(m_gmObjRankingItemPref), m_trnfContent, i, this));
        }
    }

    private void InitString()
    {
        // Fills static labels from the localized dictionary; a missing key fails on the Dic
        // lookup.
        m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A12_NAME_001"];

        Transform trnfToggles = m_trnfBg.Find("Toggles");
        trnfToggles.Find("Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A12_BTN_001"];
        trnfToggles.Find("Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A12_BTN_002"];
        trnfToggles.Find("Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A12_BTN_003"];
        trnfToggles.Find("Toggle3/Label").GetComponent<Text>().text = Config.instance.Dic["A12_BTN_004"];
        trnfToggles.Find("Toggle4/Label").GetComponent<Text>().text = Config.instance.Dic["A12_BTN_005"];

        m_trnfSections[0].Find("ImageBanner/TextRank").GetComponent<Text>().text = Config.instance.Dic["A12_TXT_001"];
        m_trnfSections[0].Find("ImageBanner/TextCharacter").GetComponent<Text>().text = Config.instance.Dic["A12_TXT_002"];
        m_trnfSections[0].Find("TextNoRanking").GetComponent<Text>().text = Config.instance.Dic["A12_TXT_040"];
        m_trnfSections[1].Find("ButtonInquiry/Text").GetComponent<Text>().text = Config.instance.Dic["A12_BTN_006"];
        m_trnfSections[2].Find("TextRank").GetComponent<Text>().text = Config.instance.Dic["A12_TXT_004"];
        m_trnfSections[2].Find("Text1").GetComponent<Text>().text = Config.instance.Dic["A12_TXT_041"];

        m_trnfBg.Find("ImageTextBg/TextCheer").GetComponent<Text>().text = Config.instance.Dic["A12_TXT_006"];
        // Shows the player's cheers used against the limit of 10. UpdateCheer rewrites the same
        // text after each cheer.
        m_trnfBg.Find("ImageTextBg/TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A12_TXT_007"], Config.instance.SelectedPlayCharacter.GetCheerCount(),k_MaxCheerCount);
        m_trnfBg.Find("ButtonCheer/Text").GetComponent<Text>().text = Config.instance.Dic["A12_BTN_007"]; 
    }

    private void InitToggle()
    {
        Transform trnfToggles = m_trnfBg.Find("Toggles");
        // The toggle's child index equals the DisplayType value. OnChangeLeftToggleValue later
        // looks the toggle up by the name "Toggle" + index, so child n must be named Toggle n.
        trnfToggles.GetChild((int)DisplayType.BattlePower).GetComponent<Toggle>().onValueChanged
            .AddListener(delegate (bool value)
            {
                if (value) { OnChangeLeftToggleValue((int)DisplayType.BattlePower); }
                else { OffChangeLeftToggleValue((int)DisplayType.BattlePower); }
            });

        trnfToggles.GetChild((int)DisplayType.Level).GetComponent<Toggle>().onValueChanged
            .AddListener(delegate (bool value)
            {
                if (value) { OnChangeLeftToggleValue((int)DisplayType.Level); }
                else { OffChangeLeftToggleValue((int)DisplayType.Level); }
            });

        trnfToggles.GetChild((int)DisplayType.Gold).GetComponent<Toggle>().onValueChanged
            .AddListener(delegate (bool value)
            {
                if (value) { OnChangeLeftToggleValue((int)DisplayType.Gold); }
                else { OffChangeLeftToggleValue((int)DisplayType.Gold); }
            });

        trnfToggles.GetChild((int)DisplayType.FieldOfHonor).GetComponent<Toggle>().onValueChanged
            .AddListener(delegate (bool value)
            {
                if (value) { OnChangeLeftToggleValue((int)DisplayType.FieldOfHonor); }
                else { OffChangeLeftToggleValue((int)DisplayType.FieldOfHonor); }
            });

        trnfToggles.GetChild((int)DisplayType.AbyssTower).GetComponent<Toggle>().onValueChanged
            .AddListener(delegate (bool value)
            {
                if (value) { OnChangeLeftToggleValue((int)DisplayType.AbyssTower); }
                else { OffChangeLeftToggleValue((int)DisplayType.AbyssTower); }
            });

        // Replaces each toggle's EventTrigger entries with a click that plays the button sound.
        InsertSoundEvent(trnfToggles.GetChild((int)DisplayType.BattlePower), 1);
        InsertSoundEvent(trnfToggles.GetChild((int)DisplayType.Level), 1);
        InsertSoundEvent(trnfToggles.GetChild((int)DisplayType.Gold), 1);
        InsertSoundEvent(trnfToggles.GetChild((int)DisplayType.FieldOfHonor), 1);
        InsertSoundEvent(trnfToggles.GetChild((int)DisplayType.AbyssTower), 1);
    }

    private void InitButton()
    {
        // Listeners are cleared first so that running InitButton again does not stack handlers.
        m_trnfBg.Find("ButtonCheer").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("ButtonCheer").GetComponent<Button>().onClick.AddListener
            (() =>
             {
                // The field-of-honor category uses its own cheer path, which targets the ranking
                // number instead of the account hero id.
                if (m_nDisplayIndex == (int)DisplayType.FieldOfHonor) { SendFieldOfHonorRankingCheer(); }
                else { SendCheer(); }
             }
            );

        m_trnfSections[1].Find("ButtonInquiry").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfSections[1].Find("ButtonInquiry").GetComponent<Button>().onClick.AddListener
            (()=> { InquiryRanker(); } );

        // Type 1 gives both buttons the "BTN" click sound.
        InsertSoundEvent(m_trnfBg.Find("ButtonCheer"), 1);
        InsertSoundEvent(m_trnfSections[1].Find("ButtonInquiry"), 1);
    }
    
    private void Start()
    {
        // The countdown runs for the popup's whole lifetime; OnDestroy stops it along with the
        // per-frame UpdateRanking loop.
        StartCoroutine(StartDisplayRemainTime());
    }
    
    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    private IEnumerator StartDisplayRemainTime()
    {
        // Remembers the server date at start so that a later date change can be detected.
        DateTime dtOpen = Config.instance.GameConfig.GetCurrentServerTime().Date;
        WaitForSeconds delay = new WaitForSeconds(1.0f);

        while (true)
        {
            DateTime dtCur = Config.instance.GameConfig.GetCurrentServerTime();
            // The next server midnight. For example, at 21:30:15 the span is 2:29:45, shown as
            // "02" and "29".
            DateTime dtTo = dtCur.AddDays(1).Date;

            TimeSpan ts = dtTo - dtCur;
            // Casting TotalHours rather than reading Hours keeps the whole hour count; minutes
            // come from Minutes with two digits.
            m_trnfSections[2].Find("Text1/TextTime").GetComponent<Text>().text
                = string.Format(Config.instance.Dic["A12_TXT_042"], ((int)ts.TotalHours).ToString("00"), ts.Minutes.ToString("00"));

            // Once the server date moves on, the shown category is requested again and the new
            // date is remembered, so this triggers once per day change.
            if (dtOpen.Date != dtCur.Date)
            {
                UpdateDisplay();
                dtOpen = Config.instance.GameConfig.GetCurrentServerTime().Date;
            }

            yield return delay;
        }
    }

    public void EntryAction()
    {
        // Turning Toggle0 on fires its onValueChanged listener (only if it was off) and so
        // requests the first category.
        m_trnfBg.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
        // Starts the per-frame window check that recycles cards while scrolling.
        StartCoroutine(UpdateRanking());
    }

    public void OnChangeLeftToggleValue(int nDisplayIndex)
    {
        // Re-selecting the shown category sends no new request.
        if (m_nDisplayIndex == nDisplayIndex) { return; }
        
        // Restyles the newly selected label to the large, outlined look.
        Toggle toggle = m_trnfBg.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
        ChangeToggleLabel(toggle);

        // Stored before the request so that the response's ChangeDisplay and the cheer button both
        // see the new category.
        m_nDisplayIndex = nDisplayIndex;

        switch (nDisplayIndex)
        {
            case (int)DisplayType.BattlePower:
                SendBattlePowerRanking();
                break;

            case (int)DisplayType.Level:
                SendLevelRanking();
                break;

            case (int)DisplayType.Gold:
                SendGoldRanking();
                break;

            case (int)DisplayType.FieldOfHonor:
                SendFieldOfHonorRanking();
                break;

            case (int)DisplayType.AbyssTower:
                SendAbyssTowerRanking();
                break;
        }
    }

    public void OffChangeLeftToggleValue(int nDisplayIndex)
    {
        // Called when a toggle turns off, so its label returns to the small, plain style.
        Toggle toggle = m_trnfBg.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
        ChangeToggleLabel(toggle);
    }

    /// <summary>
    /// isOn is read at call time: on gives size 33, dark brown and outline, off gives size 30,
    /// light brown and no outline.
    /// </summary>
    private void ChangeToggleLabel(Toggle toggle)
    {
        Text label = toggle.transform.Find("Label").GetComponent<Text>();
        if (toggle.isOn)
        {
            label.fontSize = 33;
            label.resizeTextMaxSize = 33;
            label.color = new Color32(109, 60, 30, 255);
            label.GetComponent<Outline>().enabled = true;
        }
        else
        {
            label.fontSize = 30;
            label.resizeTextMaxSize = 30;
            label.color = new Color32(219, 167, 113, 255);
            label.GetComponent<Outline>().enabled = false;
        }
    }

    /// <summary>
    /// Shows a category's freshly loaded list from the top. It sets the header of the value column,
    /// sizes the content for every row, scrolls to the top and forces a full card rebuild.
    /// </summary>
    private void ChangeDisplay(int nIndex)
    {
        switch(nIndex)
        { 
            case (int)DisplayType.BattlePower:
                m_trnfSections[0].Find("ImageBanner/TextBP").GetComponent<Text>().text = Config.instance.Dic["A12_TXT_003"];
                break;

            case (int)DisplayType.Level:
                m_trnfSections[0].Find("ImageBanner/TextBP").GetComponent<Text>().text = Config.instance.Dic["A12_TXT_010"]; 
                break;

            case (int)DisplayType.Gold:
                m_trnfSections[0].Find("ImageBanner/TextBP").GetComponent<Text>().text = Config.instance.Dic["A12_TXT_017"];
                break;

            case (int)DisplayType.FieldOfHonor:
                m_trnfSections[0].Find("ImageBanner/TextBP").GetComponent<Text>().text = Config.instance.Dic["A12_TXT_024"];
                break;

            case (int)DisplayType.AbyssTower:
                m_trnfSections[0].Find("ImageBanner/TextBP").GetComponent<Text>().text = Config.instance.Dic["A12_TXT_031"];
                break;
        }

        // These ranges are later replaced by SetNewRanking's result; an empty list yields 0 for
        // the top.
        m_nHideTop = m_rankingInfoList.Count == 0 ? 0 : 1;
        m_nHideBottom = m_rankingInfoList.Count > 16 ? 16 : m_rankingInfoList.Count;

        // Row r's card centre sits at -46 - 97 * (r - 1), so 92 + 97 * (n - 1) reaches the bottom
        // of the last row; with 100 rankers the height is 92 + 97 * 99 = 9695.
        m_rtrnfContent.sizeDelta = new Vector2(856, 92 + CardHeight * (m_rankingInfoList.Count - 1));
        m_rtrnfContent.anchoredPosition3D = Vector3.zero;
        
        // Forces every following window step onto its full-rebuild path, so stale cards from the
        // previous category are all released.
        m_bDisplayChange = true;
        m_scrollBar.value = 1;
        
        if (m_bDisplayChange)
        {   
            // The order matters: compute the target window, release cards, bind new ones, then
            // adopt the target as the current window.
            SetNewRanking();
            ClearRankingCardList();
            AssembleRankingCardList();

            m_nHideBottom = m_nNewHideBottom;
            m_nHideTop = m_nNewHideTop;
        }
    }
    /// <summary>
    /// Re-requests whichever category is shown, without touching toggles or labels; with no
    /// category chosen nothing is sent.
    /// </summary>
    private void UpdateDisplay()
    {
        switch (m_nDisplayIndex)
        {
            case (int)DisplayType.BattlePower:
                SendBattlePowerRanking();
                break;

            case (int)DisplayType.Level:
                SendLevelRanking();
                break;

            case (int)DisplayType.Gold:
                SendGoldRanking();
                break;

            case (int)DisplayType.FieldOfHonor:
                SendFieldOfHonorRanking();
                break;

            case (int)DisplayType.AbyssTower:
                SendAbyssTowerRanking();
                break;
        }
    }

    /// <summary>
    /// Runs once per frame for the rest of the popup's life.
    /// </summary>
    private IEnumerator UpdateRanking()
    {
        while (true)
        {
            UpdateRankingCard();
            yield return null;
        }
    }

    private void UpdateRankingCard()
    {
        // Nothing changes until the bottom visible row changes. At offset 0, ceil(700 / 97) = 8;
        // at offset 970, ceil(1670 / 97) = 18.
        if (m_nCurrentBottom == Convert.ToInt32(Math.Ceiling(Convert.ToDouble((m_rtrnfContent.anchoredPosition3D.y + ViewportHeight) / CardHeight)))) { return; }

        SetNewRanking();
        ClearRankingCardList();
        AssembleRankingCardList();

        m_nHideBottom = m_nNewHideBottom;
        m_nHideTop = m_nNewHideTop;
    }

    /// <summary>
    /// Computes m_nNewHideTop, m_nNewHideBottom and m_nCurrentBottom, all as 1-based ranks, from
    /// the list size and either the top-of-list state or the scroll offset.
    /// </summary>
    private void SetNewRanking()
    {
        int nCount = m_rankingInfoList.Count;

        if(m_bDisplayChange)
        {
            // A fresh category always starts at rank 1. For 5 rankers the window is 1..5; for 100
            // it is 1..16, with 8 rows visible.
            m_nNewHideTop = 1;
            if (nCount <= m_nCardsPerPage)
            {
                m_nNewHideBottom =  m_nCurrentBottom = nCount;
            }            
            else
            {
                m_nCurrentBottom = m_nCardsPerPage;
                m_nNewHideBottom = nCount <= m_nCardsPerPage * 2? nCount : m_nCardsPerPage * 2;
            }
        }
        else
        {
            // Lists of up to 16 rankers always keep every row bound, whatever the scroll position.
            if (nCount <= m_nCardsPerPage * 2)
            {
                m_nNewHideTop = 1;
                m_nNewHideBottom = nCount;

                if (nCount <= m_nCardsPerPage)
                {
                    m_nCurrentBottom = nCount;
                }
                else
                {
                    m_nCurrentBottom = m_nCardsPerPage;
                }
            }
            else
            {
                // For longer lists the window follows the scroll, with the bottom visible row
                // capped at the list size.
                m_nCurrentBottom = Convert.ToInt32(Math.Ceiling(Convert.ToDouble((m_rtrnfContent.anchoredPosition3D.y + ViewportHeight) / CardHeight)));
                if (m_nCurrentBottom >= nCount)
                {                    
                    m_nCurrentBottom = nCount;
                }

                if (m_nCurrentBottom <= (m_nCardsPerPage * 2))
                {
                    m_nNewHideTop = 1;
                }
                else
                {
                    // The window keeps 16 rows up to and including the bottom visible one; a
                    // bottom row of 18 gives a top of 18 - 16 + 1 = 3.
                    m_nNewHideTop = m_nCurrentBottom - (m_nCardsPerPage * 2) + 1;
                }

                // Extends 8 rows past the bottom visible row, capped at the list end. With 100
                // rankers and a bottom row of 18 the window is 3..26, 24 cards.
                if (m_nCurrentBottom + m_nCardsPerPage >= nCount)
                {
                    m_nNewHideBottom = nCount;
                            
                }
                else
                {
                    m_nNewHideBottom = m_nCurrentBottom + m_nCardsPerPage;
                }
            }
        }       
    }

    /// <summary>
    /// On a full rebuild every card is released. Otherwise only cards whose rank left the new
    /// window are released, so rows still in range keep their cards.
    /// </summary>
    private void ClearRankingCardList()
    {
        if(m_bDisplayChange)
        {
            ClearRankingCardListAll();
        }
        else
        {
            for (int i = 0; i < m_cardPool.Count; i++)
            {
                if (m_cardPool[i].isActive == false) { continue; }

                // Compares the card's Ranking with window bounds that are list positions plus one,
                // which match only while ranks run 1..n.
                if (m_cardPool[i].rankIndex < m_nNewHideTop || m_cardPool[i].rankIndex > m_nNewHideBottom)
                {
                    OffRankingCard(m_cardPool[i]);
                }
            }
        }
    }

    private void ClearRankingCardListAll()
    {
        for (int i = 0; i < m_cardPool.Count; i++)
        {
            if (m_cardPool[i].isActive == false) { continue; }              
            OffRankingCard(m_cardPool[i]);
        }
    }

    /// <summary>
    /// Binds cards to ranks entering the window. A full rebuild fills the whole window and selects
    /// its first row; an incremental update fills only the ranks just scrolled into view.
    /// </summary>
    private void AssembleRankingCardList()
    {
        // The empty-list message is shown exactly when no ranker came back.
        m_trnfSections[0].Find("TextNoRanking").gameObject.SetActive(m_rankingInfoList.Count == 0);

        CardPool firstCard = null;

        if (m_bDisplayChange)
        {
            // Clearing the selection first lets the SelectRankingCard(0, …) call below pass its
            // same-index guard.
            m_nSelectedRankingIndex = -1;

            for (int i = m_nNewHideTop; i <= m_nNewHideBottom; i++)
            {
                CardPool cardPool = null;

                // Takes the first free card in pool order.
                for (int j = 0; j < m_cardPool.Count; j++)
                {
                    if (m_cardPool[j].isActive == false)
                    {
                        cardPool = m_cardPool[j];
                        break;
                    }
                }

                // Grows the pool when every card is bound; new cards stay in the pool for later
                // reuse.
                if (cardPool == null)
                {
                    cardPool = new CardPool(Instantiate(m_gmObjRankingItemPref), m_trnfContent, m_cardPool.Count, this);
                    m_cardPool.Add(cardPool);
                }

                // The list is 0-based and ranks are 1-based, so rank i is read from position i -
                // 1.
                AssembleRankingCard(m_rankingInfoList[i - 1], cardPool);

                if (m_nNewHideTop == i)
                {
                    firstCard = cardPool;
                }
            }

            // Selects the top row, which fetches its cheer count and shows its model. With an
            // empty list firstCard stays null and SelectRankingCard returns at its first check.
            SelectRankingCard(0, firstCard);
            m_bDisplayChange = false;
        }
        else
        {
            // Scrolled up: the new window starts above the old one.
            if (m_nHideTop > m_nNewHideTop)
            {
                // After a jump of more than 8 rows the old cards share little with the new window,
                // so all are released and the whole window is rebound.
                if (m_nHideTop - m_nNewHideTop > m_nCardsPerPage)
                {
                    ClearRankingCardListAll();

                    for (int i = m_nNewHideTop; i <= m_nNewHideBottom; i++)
                    {
                        CardPool cardPool = null;

                        for (int j = 0; j < m_cardPool.Count; j++)
                        {
                            if (m_cardPool[j].isActive == false)
                            {
                                cardPool = m_cardPool[j];
                                break;
                            }
                        }

                        if (cardPool == null)
                        {
                            cardPool = new CardPool(Instantiate(m_gmObjRankingItemPref), m_trnfContent, m_cardPool.Count, this);
                            m_cardPool.Add(cardPool);
                        }

                        AssembleRankingCard(m_rankingInfoList[i - 1], cardPool);
                    }
                }
                else
                {
                    // Binds only the ranks from the new top down to just above the old top; rows
                    // below were kept by ClearRankingCardList.
                    for (int i = m_nNewHideTop; i < m_nHideTop; i++)
                    {
                        CardPool cardPool = null;

                        for (int j = 0; j < m_cardPool.Count; j++)
                        {
                            if (m_cardPool[j].isActive == false)
                            {
                                cardPool = m_cardPool[j];
                                break;
                            }
                        }

                        if (cardPool == null)
                        {
                            cardPool = new CardPool(Instantiate(m_gmObjRankingItemPref), m_trnfContent, m_cardPool.Count, this);
                            m_cardPool.Add(cardPool);
                        }

                        AssembleRankingCard(m_rankingInfoList[i - 1], cardPool);
                    }
                }
            }
            else if (m_nNewHideBottom > m_nHideBottom)
            {
                // Scrolled down: the same large-jump rule applies, measured at the bottom edge.
                if (m_nNewHideBottom - m_nHideBottom > m_nCardsPerPage)
                {
                    ClearRankingCardListAll();

                    for (int i = m_nNewHideTop; i <= m_nNewHideBottom; i++)
                    {
                        CardPool cardPool = null;

                        for (int j = 0; j < m_cardPool.Count; j++)
                        {
                            if (m_cardPool[j].isActive == false)
                            {
                                cardPool = m_cardPool[j];
                                break;
                            }
                        }

                        if (cardPool == null)
                        {
                            cardPool = new CardPool(Instantiate(m_gmObjRankingItemPref), m_trnfContent, m_cardPool.Count, this);
                            m_cardPool.Add(cardPool);
                        }

                        AssembleRankingCard(m_rankingInfoList[i - 1], cardPool);
                    }
                }
                else
                {
                    // Binds only the ranks just below the old bottom, down to the new bottom.
                    for (int i = m_nHideBottom + 1; i <= m_nNewHideBottom; i++)
                    {
                        CardPool cardPool = null;

                        for (int j = 0; j < m_cardPool.Count; j++)
                        {
                            if (m_cardPool[j].isActive == false)
                            {
                                cardPool = m_cardPool[j];
                                break;
                            }
                        }

                        if (cardPool == null)
                        {
                            cardPool = new CardPool(Instantiate(m_gmObjRankingItemPref), m_trnfContent, m_cardPool.Count, this);
                            m_cardPool.Add(cardPool);
                        }

                        AssembleRankingCard(m_rankingInfoList[i - 1], cardPool);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Frees a card for reuse. If it carried the selection highlight, the highlight is removed and
    /// forgotten, so a recycled card never shows a stale dim.
    /// </summary>
    private void OffRankingCard(CardPool cardPool)
    {
        cardPool.isActive = false;
        cardPool.trnf.gameObject.SetActive(false);
        cardPool.rankIndex = 0;

        if (_oldSelectCard != null && _oldSelectCard == cardPool)
        {            
            cardPool.dim.SetActive(false);
            _oldSelectCard = null;
        }
    }

    /// <summary>
    /// Fills a card from one ranker and places it in its row slot. The selection highlight is
    /// restored when this ranker is the selected one, so the highlight survives the card being
    /// recycled during scrolling.
    /// </summary>
    private void AssembleRankingCard(RankingInfo rankingInfo, CardPool cardPool)
    {
        cardPool.rankIndex = rankingInfo.Ranking;
        cardPool.isActive = true;
 
        // The name is run through RTL.Convert with the English number format before display.
        cardPool.name.text = RTL.Convert(rankingInfo.Name, RTL.NumberFormat.English, false);
        cardPool.value.text = rankingInfo.Value.ToString();
        cardPool.ranking.text = rankingInfo.Ranking.ToString();

        // Clears the handler from the card's previous row before binding the new one. The lambda
        // captures this row's RankingInfo copy and this card.
        cardPool.button.onClick.RemoveAllListeners();
        cardPool.button.onClick.AddListener(()=>{
			SelectRankingCard(rankingInfo.Ranking - 1, cardPool);
            PlaySound("BTN");
        } );
        
        // Row 3, for example, is placed at y = -46 - 97 * 2 = -240.
        cardPool.trnf.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(422, -46 + -CardHeight * (rankingInfo.Ranking - 1), 0);
        cardPool.trnf.gameObject.SetActive(true);

        // Compares the selected list index with this row's list index, Ranking - 1.
        if (m_nSelectedRankingIndex == rankingInfo.Ranking - 1)
        {
            _oldSelectCard = cardPool;
            cardPool.dim.SetActive(true);            
        }

    }

    /// <summary>
    /// Moves the highlight to card, asks for the ranker's cheer count and rebuilds the model.
    /// nSelectIndex is a list index, that is Ranking - 1.
    /// </summary>
    private void SelectRankingCard(int nSelectIndex, CardPool card)    
    {
        // With no rankers there is nothing to select.
        if (m_rankingInfoList.Count <= 0) { return; }
        // Clicking the selected card again does nothing, so no duplicate cheer-count request or
        // model rebuild happens.
        if (m_nSelectedRankingIndex == nSelectIndex) { return; }
        card.dim.SetActive(true);
        if (_oldSelectCard != null) { _oldSelectCard.dim.SetActive(false); }
        _oldSelectCard = card;

        // The cheer count itself arrives later through UpdateAccountHeroCheerCount, which writes
        // into the row at m_nSelectedRankingIndex.
        SendAccountHeroCheerCount(m_rankingInfoList[nSelectIndex].AccountHeroId);
		
		m_nSelectedRankingIndex = nSelectIndex;
		
        DisplayModel(m_rankingInfoList[nSelectIndex]);
    }

    /// <summary>
    /// Asks for details of the selected ranker. The player's own hero gets a toast instead of an
    /// inquiry.
    /// </summary>
    private void InquiryRanker()
    {
        // The row's account hero id is compared with the selected character's account id.
        if ( m_rankingInfoList[m_nSelectedRankingIndex].AccountHeroId == Config.instance.SelectedPlayCharacter.CharacterAccountId )
        {
            ToastingEvent(Config.instance.Dic["A22_TXT_038"], 1, ToastPosition.Center);
            return;
        }

        // The model camera is switched off before the inquiry is raised; RevivalRankingCamera
        // switches it back on.
        SleepRankingCamera();
        InquiryRankerEvent(m_rankingInfoList[m_nSelectedRankingIndex].AccountHeroId);
        return;
    }

    /// <summary>
    /// Turning Toggle3 on fires its listener and, through it, the category request for that child
    /// index.
    /// </summary>
    public void DirectGoFieldOfHonorRanking()
    {
        m_trnfBg.Find("Toggles/Toggle3").GetComponent<Toggle>().isOn = true;
    }

    private void SleepRankingCamera()
    {
        m_trnfCharacterBox.Find("Camera").gameObject.SetActive(false);
    }

    public void RevivalRankingCamera()
    {
        m_trnfCharacterBox.Find("Camera").gameObject.SetActive(true);
    }

    /// <summary>
    /// Builds a fresh model of the ranker's parent hero, dressed in the costume or gear, under the
    /// character box, and only then destroys the previous model.
    /// </summary>
    private void DisplayModel(RankingInfo rankingInfo)
    {
        m_trnfCharacterBox.gameObject.SetActive(true);

        Camera camera = m_trnfCharacterBox.Find("Camera").GetComponent<Camera>();
        // The prefab path uses the parent hero id with two digits, so id 3 loads
        // "Characters/Player03".
        Transform prefab = Resources.Load<GameObject>("Characters/Player" + Config.instance.GetParentHeroId(rankingInfo.CharacterId).ToString("D2")).transform;
        Transform transformPlayer = Instantiate(prefab, Vector3.zero, Quaternion.identity);
        
        camera.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        camera.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        // Resets the camera's local placement, viewport rect and orthographic size each time a
        // model is shown.
        camera.rect = new Rect(0.1f, 0.1f, 1.45f, 1.0f);
        camera.orthographicSize = 2.0f;
        
        transformPlayer.SetParent(m_trnfCharacterBox);
        // Turned 180 degrees about the vertical axis and placed 10 units along the local z axis
        // from the box origin.
        transformPlayer.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
        transformPlayer.localPosition = new Vector3(2.05f, -1.15f, 10f);
        transformPlayer.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        SwitchEquipment switchEquipment = transformPlayer.GetComponent<SwitchEquipment>();
        // The mount tier goes to SetBroom with false, whichever branch follows.
        switchEquipment.SetBroom(false, rankingInfo.MountTier);
        // A visible costume replaces the gear look, so only the gear of slots 6 and 7 is applied,
        // through ChangeWeapon. Without a costume every equipped gear entry is applied.
        if (rankingInfo.CostumeId > 0 && rankingInfo.CostumeVisible == true)
        {
            switchEquipment.SetCharacterIdx(Config.instance.GetParentHeroId(rankingInfo.CharacterId));
            ChangeWeapon(switchEquipment, rankingInfo.EquippedGear);
            switchEquipment.SetCostume(rankingInfo.CostumeId, null);

        }
        else
        {
            switchEquipment.Init(Config.instance.GetParentHeroId(rankingInfo.CharacterId));
            switchEquipment.RemoveCostume();
            for (int i = 0; i < rankingInfo.EquippedGear.Count; ++i)
            {
                transformPlayer.GetComponent<SwitchEquipment>().ChangeEquipment(rankingInfo.EquippedGear[i].slotId, rankingInfo.EquippedGear[i].gearId, rankingInfo.EquippedGear[i].enchantLevel);
            }
        }

    // The old model is destroyed after the new one is parented, and the field then points at the
    // new one.
    if (m_trnfLastSelectedModel != null)
        {
            DestroyImmediate(m_trnfLastSelectedModel.gameObject);
        }

        m_trnfLastSelectedModel = transformPlayer;
    }

    /// <summary>
    /// Replaces every trigger on the object's EventTrigger with a single click entry: type 1 plays
    /// "BTN", type 2 plays "CHK". The object must carry an EventTrigger component.
    /// </summary>
    private void InsertSoundEvent(Transform trnf, int nType)
    {
        EventTrigger.Entry eventTriggerEntry = new EventTrigger.Entry();
        eventTriggerEntry.callback.RemoveAllListeners();
        eventTriggerEntry.eventID = EventTriggerType.PointerClick;

        switch (nType)
        {
            case 1:
                eventTriggerEntry.callback.AddListener(PlayButtonSound);
                break;

            case 2:
                eventTriggerEntry.callback.AddListener(PlayToggleSound);
                break;
        }

        trnf.GetComponent<EventTrigger>().triggers.Clear();
        trnf.GetComponent<EventTrigger>().triggers.Add(eventTriggerEntry);
    }
    
    private void PlayButtonSound(BaseEventData data) { PlaySound("BTN"); }
    private void PlayToggleSound(BaseEventData data) { PlaySound("CHK"); }
    //----------------------------------
    // BattlePower Ranking
    //----------------------------------
    private void SendBattlePowerRanking()
    {
        // Raised with no arguments; nothing more happens here until UpdateBattlePowerRanking is
        // called with the response.
        SendBattlePowerRankingEvent();
        return;
    }

    /// <summary>
    /// Rebuilds the list from a battle-power response: it pairs each ranker with its own gear,
    /// finds the player's rank, sorts by Ranking, redraws from the top and updates the own-rank
    /// text.
    /// </summary>
    public void UpdateBattlePowerRanking(ClientCommon.CommandBody.BattlePowerRankingsResponseBody responseBody)
    {
        PDBattlePowerRanking[] battlePowerRankingArray = responseBody.battlePowerRankings;
        List<PDRankingEquippedGear> gearList = new List<PDRankingEquippedGear>();
        // 101 marks "player not in the list"; it stays 101 unless a row matches the player's
        // account id.
        int nMyRank = 101;
        
        gearList.Clear();
        // Copies the response's gear array into a list so that FindAll can pick each ranker's
        // entries.
        for (int i = 0; i < responseBody.rankingEquippedGear.Length; ++i)
        {
            gearList.Add(responseBody.rankingEquippedGear[i]);
        }

        m_rankingInfoList.Clear();
        for (int i = 0; i < battlePowerRankingArray.Length; ++i)
        {
            // A fresh local on each pass gives every FindAll lambda its own id.
            int CharacterId = battlePowerRankingArray[i].accountHeroId;
            // Each ranker gets only the gear whose accountHeroId matches its own.
            RankingInfo charData = new RankingInfo(battlePowerRankingArray[i], gearList.FindAll(gear=> {return gear.accountHeroId == CharacterId; }));
            m_rankingInfoList.Add(charData);
            if (charData.AccountHeroId == Config.instance.SelectedPlayCharacter.CharacterAccountId)
            {
                nMyRank = charData.Ranking;
            }
        }

        // Ascending Ranking puts rank 1 at position 0, which the card code's i - 1 indexing
        // expects.
        m_rankingInfoList.Sort((RankingInfo info1, RankingInfo info2) =>
        {
            if (info1.Ranking < info2.Ranking) { return -1; }
            else if (info1.Ranking == info2.Ranking) { return 0; }
            else { return 1; }
        });

        // Redraws with the full-rebuild path and resets the scroll to the top.
        ChangeDisplay(m_nDisplayIndex);

        // When the player is absent a fixed localized text is shown; otherwise the rank is
        // formatted in, for example "7".
        if (nMyRank == 101) { m_trnfSections[2].Find("TextRank/TextValue").GetComponent<Text>().text = Config.instance.Dic["A12_TXT_039"]; }
        else { m_trnfSections[2].Find("TextRank/TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A12_TXT_043"], nMyRank.ToString()); }
    }

    //----------------------------------
    // Level Ranking
    //----------------------------------
    private void SendLevelRanking()
    {
        SendLevelRankingEvent();
        return;
    }

    /// <summary>
    /// Same steps as UpdateBattlePowerRanking, with the level value as the ranked metric.
    /// </summary>
    public void UpdateLevelRanking(ClientCommon.CommandBody.LevelRankingsResponseBody responseBody)
    {
        PDLevelRanking[] levelRankingArray = responseBody.levelRankings;
        List<PDRankingEquippedGear> gearList = new List<PDRankingEquippedGear>();
        int nMyRank = 101;

        gearList.Clear();
        for (int i = 0; i < responseBody.rankingEquippedGear.Length; ++i)
        {
            gearList.Add(responseBody.rankingEquippedGear[i]);
        }

        m_rankingInfoList.Clear();
        for (int i = 0; i < levelRankingArray.Length; ++i)
        {
            int CharacterId = levelRankingArray[i].accountHeroId;
            RankingInfo charData = new RankingInfo(levelRankingArray[i], gearList.FindAll(gear => { return gear.accountHeroId == CharacterId; }));
            m_rankingInfoList.Add(charData);
            if (charData.AccountHeroId == Config.instance.SelectedPlayCharacter.CharacterAccountId)
            {
                nMyRank = charData.Ranking;
            }
        }

        m_rankingInfoList.Sort((RankingInfo info1, RankingInfo info2) =>
        {
            if (info1.Ranking < info2.Ranking) { return -1; }
            else if (info1.Ranking == info2.Ranking) { return 0; }
            else { return 1; }
        });

        ChangeDisplay(m_nDisplayIndex);

        if (nMyRank == 101) { m_trnfSections[2].Find("TextRank/TextValue").GetComponent<Text>().text = Config.instance.Dic["A12_TXT_039"]; }
        else { m_trnfSections[2].Find("TextRank/TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A12_TXT_043"], nMyRank.ToString()); }
    }

    //----------------------------------
    // Gold Ranking
    //----------------------------------
    private void SendGoldRanking()
    {
        SendGoldRankingEvent();
        return;
    }

    /// <summary>
    /// Same steps as UpdateBattlePowerRanking, with gold as the ranked metric.
    /// </summary>
    public void UpdateGoldRanking(ClientCommon.CommandBody.GoldRankingsResponseBody responseBody)
    {
        PDGoldRanking[] goldRankingArray = responseBody.goldRankings;
        List<PDRankingEquippedGear> gearList = new List<PDRankingEquippedGear>();
        int nMyRank = 101;

        gearList.Clear();
        for (int i = 0; i < responseBody.rankingEquippedGear.Length; ++i)
        {
            gearList.Add(responseBody.rankingEquippedGear[i]);
        }

        m_rankingInfoList.Clear();
        for (int i = 0; i < goldRankingArray.Length; ++i)
        {
            int CharacterId = goldRankingArray[i].accountHeroId;
            RankingInfo charData = new RankingInfo(goldRankingArray[i], gearList.FindAll(gear => { return gear.accountHeroId == CharacterId; }));
            m_rankingInfoList.Add(charData);
            if (charData.AccountHeroId == Config.instance.SelectedPlayCharacter.CharacterAccountId)
            {
                nMyRank = charData.Ranking;
            }
        }

        m_rankingInfoList.Sort((RankingInfo info1, RankingInfo info2) =>
        {
            if (info1.Ranking < info2.Ranking) { return -1; }
            else if (info1.Ranking == info2.Ranking) { return 0; }
            else { return 1; }
        });

        ChangeDisplay(m_nDisplayIndex);

        if (nMyRank == 101) { m_trnfSections[2].Find("TextRank/TextValue").GetComponent<Text>().text = Config.instance.Dic["A12_TXT_039"]; }
        else { m_trnfSections[2].Find("TextRank/TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A12_TXT_043"], nMyRank.ToString()); }
    }
    
    //----------------------------------
    // Field Of Honor Ranking
    //----------------------------------
    private void SendFieldOfHonorRanking()
    {
        SendFieldOfHonorRankingEvent();
        return;
    }

    /// <summary>
    /// Same steps as UpdateBattlePowerRanking, but this response names its gear array
    /// rankingEquippedGears.
    /// </summary>
    public void UpdateFieldOfHonorRankings(ClientCommon.CommandBody.FieldOfHonorRankingsResponseBody responseBody)
    {
        PDFieldOfHonorRanking[] fieldOfHonorRankings = responseBody.fieldOfHonorRankings;
        List<PDRankingEquippedGear> gearList = new List<PDRankingEquippedGear>();
        int nMyRank = 101;

        gearList.Clear();
        for (int i = 0; i < responseBody.rankingEquippedGears.Length; ++i)
        {
            gearList.Add(responseBody.rankingEquippedGears[i]);
        }

        m_rankingInfoList.Clear();
        for (int i = 0; i < fieldOfHonorRankings.Length; ++i)
        {
            int CharacterId = fieldOfHonorRankings[i].accountHeroId;
            RankingInfo charData = new RankingInfo(fieldOfHonorRankings[i], gearList.FindAll(gear => { return gear.accountHeroId == CharacterId; }));
            m_rankingInfoList.Add(charData);
            if (charData.AccountHeroId == Config.instance.SelectedPlayCharacter.CharacterAccountId)
            {
                nMyRank = charData.Ranking;
            }
        }

        m_rankingInfoList.Sort((RankingInfo info1, RankingInfo info2) =>
        {
            if (info1.Ranking < info2.Ranking) { return -1; }
            else if (info1.Ranking == info2.Ranking) { return 0; }
            else { return 1; }
        });

        ChangeDisplay(m_nDisplayIndex);

        if (nMyRank == 101) { m_trnfSections[2].Find("TextRank/TextValue").GetComponent<Text>().text = Config.instance.Dic["A12_TXT_039"]; }
        else { m_trnfSections[2].Find("TextRank/TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A12_TXT_043"], nMyRank.ToString()); }
    }

    //----------------------------------
    // Abyss Tower Ranking
    //----------------------------------
    private void SendAbyssTowerRanking()
    {
        SendAbyssTowerRankingEvent();
        return;
    }

    /// <summary>
    /// Same steps as UpdateBattlePowerRanking, with the tower floor as the ranked metric.
    /// </summary>
    public void UpdateAbyssTowerRanking(ClientCommon.CommandBody.AbyssTowerRankingsResponseBody responseBody)
    {
        PDAbyssTowerRanking[] abyssTowerRankingArray = responseBody.abyssTowerRankings;
        List<PDRankingEquippedGear> gearList = new List<PDRankingEquippedGear>();
        int nMyRank = 101;
        
        gearList.Clear();
        for (int i = 0; i < responseBody.rankingEquippedGear.Length; ++i)
        {
            gearList.Add(responseBody.rankingEquippedGear[i]);
        }

        m_rankingInfoList.Clear();
        for (int i = 0; i < abyssTowerRankingArray.Length; ++i)
        {
            int CharacterId = abyssTowerRankingArray[i].accountHeroId;
            RankingInfo charData = new RankingInfo(abyssTowerRankingArray[i], gearList.FindAll(gear => { return gear.accountHeroId == CharacterId; }));
            m_rankingInfoList.Add(charData);
            if (charData.AccountHeroId == Config.instance.SelectedPlayCharacter.CharacterAccountId)
            {
                nMyRank = charData.Ranking;
            }
        }

        m_rankingInfoList.Sort((RankingInfo info1, RankingInfo info2) =>
        {
            if (info1.Ranking < info2.Ranking) { return -1; }
            else if (info1.Ranking == info2.Ranking) { return 0; }
            else { return 1; }
        });

        ChangeDisplay(m_nDisplayIndex);

        if (nMyRank == 101) { m_trnfSections[2].Find("TextRank/TextValue").GetComponent<Text>().text = Config.instance.Dic["A12_TXT_039"]; }
        else { m_trnfSections[2].Find("TextRank/TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A12_TXT_043"], nMyRank.ToString()); }
    }

    //----------------------------------
    // Cheer
    //----------------------------------
    private void SendCheer()
    {
        // A hero already in the player's cheer list gets a toast and no request.
        if (Config.instance.SelectedPlayCharacter.CheerAccountHeroList.Contains(m_rankingInfoList[m_nSelectedRankingIndex].AccountHeroId))
        {
            ToastingEvent(Config.instance.Dic["A12_TXT_037"], 1, ToastPosition.Center);
            return;
        }

        // At 10 cheers or more the request is refused with a toast.
        if ( Config.instance.SelectedPlayCharacter.GetCheerCount() >= k_MaxCheerCount )
        {
            ToastingEvent(Config.instance.Dic["A12_TXT_038"], 1, ToastPosition.Center);
            return;
        }

        m_nCurrentLevel = Config.instance.SelectedPlayCharacter.Level;
        // The target is identified by account hero id; the confirmation later arrives through
        // UpdateCheer.
        SendCheerEvent(m_rankingInfoList[m_nSelectedRankingIndex].AccountHeroId);
    }

    //----------------------------------
    // Field Of Honor Ranking Cheer
    //----------------------------------
    private void SendFieldOfHonorRankingCheer()
    {
        if (Config.instance.SelectedPlayCharacter.CheerAccountHeroList.Contains(m_rankingInfoList[m_nSelectedRankingIndex].AccountHeroId))
        {
            ToastingEvent(Config.instance.Dic["A12_TXT_037"], 1, ToastPosition.Center);
            return;
        }

        if ( Config.instance.SelectedPlayCharacter.GetCheerCount() >= k_MaxCheerCount )
        {
            ToastingEvent(Config.instance.Dic["A12_TXT_038"], 1, ToastPosition.Center);
            return;
        }

        m_nCurrentLevel = Config.instance.SelectedPlayCharacter.Level;
        // The field-of-honor request carries the selected row's ranking number instead of the
        // account hero id.
        SendFieldOfHonorCheerEvent(m_rankingInfoList[m_nSelectedRankingIndex].Ranking);
    }

    /// <summary>
    /// Records a confirmed cheer for the selected ranker, refreshes the counter, stores the new
    /// cheer count in the row, shows the reward toast and plays the cheer sound.
    /// </summary>
    public void UpdateCheer(DateTime dateTime, long exp, int cheerCount)
    {
        float fNormalizedPosition = m_trnfSections[0].Find("ScrollView").GetComponent<ScrollRect>().verticalNormalizedPosition;
        
        // Adds the selected ranker with the response's time to the player's cheer list, so that a
        // repeat cheer is refused by the checks above.
        Config.instance.SelectedPlayCharacter.AddCheerHero(dateTime, m_rankingInfoList[m_nSelectedRankingIndex].AccountHeroId );
        m_trnfBg.Find("ImageTextBg/TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A12_TXT_007"], Config.instance.SelectedPlayCharacter.GetCheerCount(), k_MaxCheerCount);
        // The struct is copied out of the list, changed and written back, because changing a copy
        // alone would leave the list entry untouched.
        RankingInfo rankingInfo = m_rankingInfoList[m_nSelectedRankingIndex];
        rankingInfo.CheeredCount = cheerCount;
        m_rankingInfoList[m_nSelectedRankingIndex] = rankingInfo;
        // The reward text uses the training reward exp of the player's tradition, formatted with
        // group separators, for example 12500 becomes "12,500".
        ToastingEvent(string.Format(Config.instance.Dic["A12_TXT_036"],
            Config.instance.TraditionList.Find(tradition => tradition.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardExp.ToString("#,###,##0")),
            1, ToastPosition.Center);
        SelectRankingCard(m_nSelectedRankingIndex, _oldSelectCard);
        // Also writes the count into the row and updates the panel text.
        UpdateAccountHeroCheerCount(cheerCount);

        PlaySound("CHEER");
    }

    private void SendAccountHeroCheerCount(int nAccountHeroId)
    {
        // The count comes back through UpdateAccountHeroCheerCount, which applies it to whichever
        // row is selected when it arrives.
        SendAccountHeroCheerCountEvent(nAccountHeroId);
        return;
    }

    /// <summary>
    /// Stores the count in the selected row with the same copy-and-write-back step and shows it in
    /// section 1.
    /// </summary>
    public void UpdateAccountHeroCheerCount(int cheerCount)
    {
        RankingInfo rankingInfo = m_rankingInfoList[m_nSelectedRankingIndex];
        rankingInfo.CheeredCount = cheerCount;
        m_rankingInfoList[m_nSelectedRankingIndex] = rankingInfo;

        m_trnfSections[1].Find("ImageGra/TextCheer").GetComponent<Text>().text = string.Format(Config.instance.Dic["A12_TXT_005"], cheerCount);
    }
    /// <summary>
    /// Applies only the entries for slots 6 and 7 from the ranker's gear. If no slot 6 entry
    /// exists, slot 6 is set with gear 0 and enchant level 0.
    /// </summary>
    public void ChangeWeapon(SwitchEquipment switchEquipment, List<PDRankingEquippedGear> heroGear)
    {
        PDRankingEquippedGear equip = null;
        bool WeaponYN = false;
        for (int j = 0; j < heroGear.Count; j++)
        {
            equip = heroGear[j];
            if (equip.slotId == 6)
            {
                switchEquipment.ChangeEquipment(equip.slotId, equip.gearId, equip.enchantLevel);
                WeaponYN = true;
            }
            if (equip.slotId == 7)
            {
                switchEquipment.ChangeEquipment(equip.slotId, equip.gearId, equip.enchantLevel);
            }
        }

        // WeaponYN is set only when a slot 6 entry was applied in the loop.
        if (!WeaponYN)
        {
            switchEquipment.ChangeEquipment(6, 0, 0);
        }
    }

}
