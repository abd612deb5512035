/*
 * Drives the dungeon selection popup. On first activation it looks up its UI transforms, the
 * shared GameUI and an item prefab from an asset bundle, then fills static labels with localized
 * strings from Config.instance.Dic and wires the button and toggle handlers. Each time the popup
 * is shown, OnEnable selects the first tab, restarts the party-list refresh coroutine and rebuilds
 * the notice and the continent page. The per-panel setup methods use their panel's Transform field
 * directly, so that field must be assigned before the method runs.
 */
using ClientCommon.PacketData;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public partial class PopupDungeonControl : MonoBehaviour
{
    /// <summary>
    /// Tab identifiers for the popup. MAX comes after the four real entries, so its value is 4, the
    /// same as the number of toggles (Toggle0 to Toggle3) that InitString labels.
    /// </summary>
    enum Menu
    {
        Continent,
        Daily,
        Spire,
        SkyDungeon,
        MAX
    }
    // UIObject
    private DungeonType _selectDungeon;                     // 던전Type
    private Transform m_trnfBg;                                                // 팝업 배경
    private Transform m_trnfToggle;                                            // 토글

    private Transform m_trnfPopup;                                             // 팝업
    private Transform m_trnfStoryDungeon;                                      // 스토리 던전 팝업
    private Transform m_trnfDailyDungeon;                                      // 일일 던전 팝업
    private Transform m_trnfPartyDungeon;                                      // 파티 던전 팝업
    private Transform m_trnfSkyDungeon;

    private Transform m_trnfPopupStory;                                        // 팝업 스토리
    private Transform m_trnfPopupDaily;                                        // 팝업 데일리
    private Transform m_trnfPopupParty;                                        // 팝업 파티
    private Transform m_trnfPopupExit;                                         // 팝업 파티 던전 퇴장
    private Transform m_trnfPopupItemInfo;                                     // 팝업 아이템 정보

    // 스토리 던전 대륙 ScrollView parent
    private Transform m_ParentStoryContinent;
    // 스토리 던전 ScrollView parent
    private Transform m_ParentStoryDungeon;

    // 일일 던전 ScrollView parent
    private Transform m_ParentDailyDungeon;

    // 파티 던전 ScrollView parent
    private Transform m_ParentPartyDungeon;

    // 파티 던전 파티 리스트 parent
    private Transform m_ParentPartyList;

    // 파티 던전 파티원 리스트 parent
    private Transform m_ParentMemberList;

    private Transform m_ParentSkyDungeon;
    // 팝업
    private Transform m_ParentStoryPopup;
    private Transform m_ParentDailyPopup;

    private GameUI m_GameUI;

    // 스토리 스크롤뷰 아이템 프리펩
    private GameObject gmObjItemPref;

    // Snap 스크립트
    private ScrollSnap m_scrollSnapCont;
    private ScrollSnap m_scrollSnapDun;

    // Status

    private int m_nMenu;           // 메뉴(Story, Daily, Party)
    private int m_nConPage;     // 대륙 현재 페이지
    private int m_nDunPage;     // 던전 현재 페이지
    private int m_nDifficulty;  // 난이도 (Easy, Normal, Hard)

    private int m_nSelContId;   // 선택한 대륙 id
    private int m_nSelAccountHeroId;    // 선택한 Hero id

    // 스토리 던전 관련

    private int m_nStoryDungeonId;
    private bool m_bClosePopup = false;    // 던전 입장 팝업창을 쓰기 위해서 필요한 변수
    private string m_sInputBattlePower;   // 입력한 전투력
    private bool m_bGetBattlePower = false;
    private bool m_bGetAutoStart = false;
    private bool _isCreate = false;

    private bool m_bStoryDungeonPopupInit = false;


    private SkyDungeon m_SkyDungeon;


    // 파티 리스트 계속 갱신
    private Coroutine m_RefreshPartyList = null;

    private Toggle _selectedContinent;
    private bool hasParty;

    /// <summary>
    /// Because these are events, only code of this class can raise them; other objects can only add
    /// or remove handlers.
    /// </summary>
    public event StoryDungeonInfoDelegate StoryDungeonInfoEvent;
    public event ExpDungeonInfoDelegate ExpDungeonInfoEvent;
    public event GoldDungeonInfoDelegate GoldDungeonInfoEvent;
    public event StoryDungeonSweepDelegate StoryDungeonSweepEvent;
    public event CursedDockListDelegate CursedDockListEvent;
    public event CursedDockCreateDelegate CursedDockCreateEvent;
    public event EnterDelegate CursedDockEnterEvent;
    public event EnterDelegate FallenCityEnterEvent;
    public event EnterDelegate SecretChamberEnterEvent;
    public event EnterSkyDelegate SkyDungeonEnterEvent;
    public event CursedDockExitDelegate CursedDockExitEvent;
    public event PartyDungeonMemberChangeReadyDelegate PartyDungeonMemberChangeReadyEvent;
    public event PartyDungeonBanishMemberDelegate PartyDungeonBanishMemberEvent;
    public event PartyDungeonChangeMasterDelegate PartyDungeonChangeMasterEvent;
    public event FallenCityCreateDelegate FallenCityCreateEvent;
    public event FallenCityExitDelegate FallenCityExitEvent;
    public event FallenCityListDelegate FallenCityListEvent;
    public event SecretChamberCreateDelegate SecretChamberCreateEvent;
    public event SecretChamberExitDelegate SecretChamberExitEvent;
    public event SecretChamberListDelegate SecretChamberListEvent;
    public event SkyDungeonCreateDelegate SkyDungeonCreateEvent;
    public event SkyDungeonExitDelegate SkyDungeonExitEvent;
    public event SkyDungeonListDelegate SkyDungeonListEvent;
    private bool _isReceive = true;
    // 첫 호출
    void Awake()
    {
        // Parent 설정
        m_trnfBg = this.transform.Find("PopupBackground");
        // The tab toggles sit under the background, not directly under the popup root, so this
        // search starts from m_trnfBg; if "PopupBackground" is missing, m_trnfBg is null and this
        // line throws.
        m_trnfToggle = m_trnfBg.Find("Toggles");
        m_trnfPopup = this.transform.Find("Popup");

        // GameObject.Find only returns active objects, so an active object named "GameUI" must
        // exist when this popup wakes, or GetComponent is called on null.
        m_GameUI = GameObject.Find("GameUI").GetComponent<GameUI>();

        // Prefef Load
        gmObjItemPref = Config.instance.LoadBundleAsset<GameObject>("gui_popupdungeon", "Item0");

        // String
        InitString();

        // 파라미터 초기화
        InitParameter();
        // 버튼 초기화
        InitButton();

        // Started here and restarted in OnEnable. Unity stops a coroutine when its GameObject is
        // deactivated, so after the popup is hidden and shown again this handle may no longer be
        // running.
        m_RefreshPartyList = StartCoroutine(RefreshPartyList());

        // Awake runs once per object, so this placement is shown on the popup's first activation
        // only, not on each reopening through OnEnable.
        Config.instance.ShowTapjoyPlacement(Config.instance.PlacementOpenDungeonsMenu);
    }

    // 활성화 될 때 호출
    void OnEnable()
    {
        // Forces the first tab on every time the popup is shown, so it reopens on the same tab
        // regardless of the tab left selected before. This relies on Awake having already set
        // m_trnfToggle, which Unity guarantees because Awake runs before OnEnable.
        m_trnfToggle.Find("Toggle0").GetComponent<Toggle>().isOn = true;
        // Stopping the stored handle first keeps only one refresh loop alive. On the very first
        // activation this stops the loop that Awake just started and replaces it.
        if (m_RefreshPartyList != null)
            StopCoroutine(m_RefreshPartyList);
        m_RefreshPartyList = StartCoroutine(RefreshPartyList());
        // UI에 쓰이는 String 초기화
        UpdateDungeonNotice();

        // 초기화
        ContinentPageChange();
    }

    /// <summary>
    /// Requires m_trnfBg and m_trnfToggle to be set, which is why Awake calls it only after the
    /// Find calls.
    /// </summary>
    private void InitString()
    {
        m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A07_NAME_001"];

        // Each label wraps its localized text in a rich-text color tag. Toggle0 uses a different
        // color from the other three, which matches it being the tab that OnEnable switches on.
        m_trnfToggle.Find("Toggle0/Label").GetComponent<Text>().text = "<color=#6D3C1EFF>" + Config.instance.Dic["A07_BTN_001"] + "</color>";

        m_trnfToggle.Find("Toggle1/Label").GetComponent<Text>().text = "<color=#DBA771FF>" + Config.instance.Dic["A07_BTN_002"] + "</color>";

        m_trnfToggle.Find("Toggle2/Label").GetComponent<Text>().text = "<color=#DBA771FF>" + Config.instance.Dic["A07_BTN_071"] + "</color>";
        m_trnfToggle.Find("Toggle3/Label").GetComponent<Text>().text = "<color=#DBA771FF>" + Config.instance.Dic["A07_BTN_103"] + "</color>";
    }

    // 스토리 던전 String 초기화
    private void InitString_StoryDungeon()
    {
        m_trnfStoryDungeon.Find("Continent/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_001"];
        m_trnfStoryDungeon.Find("Dungeon/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_002"];
    }

    // 파티 던전 String 초기화
    private void InitString_PartyDungeon()
    {
        // The party and sky panels use the same child layout under "Party/Buttons", so the two
        // setup methods differ mainly in the dictionary keys they use.
        m_trnfPartyDungeon.Find("Party/Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_075"];
        m_trnfPartyDungeon.Find("Party/Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_076"];
        m_trnfPartyDungeon.Find("Party/Buttons/ButtonGroup/Button2/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_102"];

        // Disabling only the Button component keeps the button and its image visible, but clicks
        // are ignored. The listener added below stays attached and can only fire after something
        // enables the component again.
        m_trnfPartyDungeon.Find("Party/Buttons/ButtonGroup/Button2/Image").gameObject.SetActive(true);
        m_trnfPartyDungeon.Find("Party/Buttons/ButtonGroup/Button2").GetComponent<Button>().enabled = false;

        m_trnfPartyDungeon.Find("Party/Text0").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_082"];
        m_trnfPartyDungeon.Find("Party/Text1").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_083"];

        // Each listener is cleared before it is added, so running this setup again leaves one
        // handler per button rather than stacking copies.
        m_trnfPartyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfPartyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>().onClick.AddListener(OnClickJoinParty);

        m_trnfPartyDungeon.Find("Party/Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfPartyDungeon.Find("Party/Buttons/Button1").GetComponent<Button>().onClick.AddListener(OnClickRecruitParty);

        m_trnfPartyDungeon.Find("Party/Buttons/ButtonGroup/Button2").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfPartyDungeon.Find("Party/Buttons/ButtonGroup/Button2").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            // 파티원 모집
            m_GameUI.SendPartyDungeonAdvertise();
        });

        m_trnfPartyDungeon.Find("Party/Buttons/ButtonGroup/ButtonChat").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfPartyDungeon.Find("Party/Buttons/ButtonGroup/ButtonChat").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            // 채팅
            m_GameUI.OpenChatPopup();
        });
    }

    /// <summary>
    /// Follows the party-dungeon setup and its clear-then-add pattern, but uses its own keys for
    /// the texts.
    /// </summary>
    private void InitString_SkyDungeon()
    {
        m_trnfSkyDungeon.Find("Party/Buttons/ButtonGroup/Button2/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_102"];
        m_trnfSkyDungeon.Find("Party/Buttons/ButtonGroup/Button2/Image").gameObject.SetActive(true);
        m_trnfSkyDungeon.Find("Party/Buttons/ButtonGroup/Button2").GetComponent<Button>().enabled = false;
        m_trnfSkyDungeon.Find("Party/Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_105"];

        m_trnfSkyDungeon.Find("Party/Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_106"];
        m_trnfSkyDungeon.Find("Party/Text0").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_150"];
        m_trnfSkyDungeon.Find("Party/Text1").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_151"];

        m_trnfSkyDungeon.Find("Party/Buttons/ButtonGroup/Button2").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfSkyDungeon.Find("Party/Buttons/ButtonGroup/Button2").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            // 파티원 모집
            m_GameUI.SendPartyDungeonAdvertise();
        });

        m_trnfSkyDungeon.Find("Party/Buttons/ButtonGroup/ButtonChat").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfSkyDungeon.Find("Party/Buttons/ButtonGroup/ButtonChat").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            // 채팅
            m_GameUI.OpenChatPopup();
        });

        // Button0 and Button1 here call the same OnClickJoinParty and OnClickRecruitParty handlers
        // as the party panel, so any change to those handlers affects both panels.
        m_trnfSkyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfSkyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>().onClick.AddListener(OnClickJoinParty);

        m_trnfSkyDungeon.Find("Party/Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfSkyDungeon.Find("Party/Buttons/Button1").GetComponent<Button>().onClick.AddListener(OnClickRecruitParty);
    }
    // 스토리 던전 팝업 String 초기화
    private void InitString_PopupStory()
    {
        Transform trnfDisplay = null;
        trnfDisplay = m_trnfPopupStory.Find("Display0");
        trnfDisplay.Find("ImageLimit/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_003"];
        trnfDisplay.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_005"];
        trnfDisplay.Find("TextList/TextPower/Text0").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_011"];
        // The requirement line is left blank here rather than filled from the dictionary.
        trnfDisplay.Find("TextList/TextRequire/Text0").GetComponent<Text>().text = string.Empty;

        trnfDisplay.Find("Toggles/Toggle1/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_006"];
        trnfDisplay.Find("Toggles/Toggle2/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_007"];
        trnfDisplay.Find("Toggles/Toggle3/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_008"];

        // The same trnfDisplay variable is reused, so everything below until the next reassignment
        // targets Display1.
        trnfDisplay = m_trnfPopupStory.Find("Display1");
        trnfDisplay.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_014"];
        trnfDisplay.Find("ImageLine0/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_015"];
        trnfDisplay.Find("ImageLine1/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_016"];


        // Display0
        m_trnfPopupStory.Find("Display0/ImageLimit/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_003"];

        // Display1
        m_trnfPopupStory.Find("Display1/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_014"];

        // Buttons
        m_trnfPopupStory.Find("Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_034"];
        m_trnfPopupStory.Find("Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_035"];

        // Only the toggle being switched on forwards its number. A toggle turning off calls
        // nothing, so choosing Toggle2 results in OnValueChangedHardnessToggle(2) alone. These
        // listeners are added without clearing the old ones first, so each further call of this
        // method would make one click run the handler one more time.
        m_trnfPopupStory.Find("Display0/Toggles/Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool value) {
            if (value)
            {
                this.OnValueChangedHardnessToggle(1);
            }
        });
        m_trnfPopupStory.Find("Display0/Toggles/Toggle2").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool value) {
            if (value)
            {
                this.OnValueChangedHardnessToggle(2);
            }
        });
        m_trnfPopupStory.Find("Display0/Toggles/Toggle3").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool value) {
            if (value)
            {
                this.OnValueChangedHardnessToggle(3);
            }
        });

        // Like the toggle listeners above, this close handler is added without clearing the old
        // one, so every call of this method adds another CloseStoryDungeonPopup call per click.
        m_trnfPopupStory.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.AddListener(delegate () {
            this.CloseStoryDungeonPopup();
        });
    }
    // 일일 던전 팝업 String 초기화
    private void InitString_PopupDaily()
    {
        // The daily popup mirrors the story popup, but has no difficulty toggles and only one
        // labelled button.
        Transform trnfDisplay = null;
        trnfDisplay = m_trnfPopupDaily.Find("Display0");
        trnfDisplay.Find("ImageLimit/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_053"];

        trnfDisplay.Find("TextList/TextPower/Text0").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_057"];

        trnfDisplay = m_trnfPopupDaily.Find("Display1");
        // This title does not last: the assignment to the same "Display1/ImageTitle/Text" further
        // down replaces it with A07_TXT_014.
        trnfDisplay.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_058"];
        trnfDisplay.Find("ImageLine0/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_059"];
        trnfDisplay.Find("ImageLine1/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_061"];

        // Display0
        m_trnfPopupDaily.Find("Display0/ImageLimit/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_053"];
        // Display1
        m_trnfPopupDaily.Find("Display1/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_014"];
        // Buttons
        m_trnfPopupDaily.Find("Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_046"];

        // The close listener is added without clearing the old ones, so each call of this method
        // adds one more CloseDailyDungeonPopup call per click.
        m_trnfPopupDaily.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.AddListener(delegate () {
            this.CloseDailyDungeonPopup();
        });
    }

    // 파티 던전 퇴장 팝업 String 초기화
    private void InitString_PopupExit()
    {
        // Only sets the exit popup's title, message and two button labels. No click handlers are
        // attached here.
        m_trnfPopupExit.Find("PopupBackground/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A07_NAME_033"];
        m_trnfPopupExit.Find("PopupBackground/Image/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_092"];
        m_trnfPopupExit.Find("PopupBackground/Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_082"];
        m_trnfPopupExit.Find("PopupBackground/Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_083"];
    }
}
