/*
 * Builds and wires the training/challenge popup. Awake locates the background, toggle strip and
 * popup children, loads an item prefab, and finds the scene's GameUI. It then runs InitParameter,
 * InitString and InitButton in that order before switching Toggle0 on, so the state and listeners
 * are ready when that switch fires. Every menu toggle goes through OnValueChangedMenuToggle. The
 * per-content Init methods fill labels from Config.instance.Dic and attach click handlers. The
 * public events let other components react to the popup's requests without this class calling them
 * directly.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Text;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DG.Tweening;
using ClientCommon;
using UnityEngine.UI.Extensions;

public partial class PopupTrainingControl : MonoBehaviour
{
    /// <summary>
    /// Starts at 30, but InitParameter replaces it with GameConfig.GouthanMineMiningCount during
    /// Awake, so 30 holds only before Awake runs.
    /// </summary>
    private int m_nCollectionCount = 30;
    private const int k_nAnkouEnterMin1 = 0;
    private const int k_nAnkouEnterMin2 = 30;
    private const int k_nBossEnterHour1 = 12;
    private const int k_nBossEnterHour2 = 18;
    private const int k_nTradeShipEnterMin1 = 15;
    private const int k_nTradeShipEnterMin2 = 45;
    private const int k_nArenaEnterHour1 = 21;
    /// <summary>
    /// Number of continents whose BossMonsterId is nonzero, counted once in Awake. For example,
    /// nine continents with two zero ids give 7.
    /// </summary>
    private int _bossCount;

    #region UI Variable
    private Transform m_trnfBg;
    private Transform m_trnfToggle;
    private Transform m_trnfPopup;

    private Transform m_trnfTraining;
    private Transform m_trnfRealTraining;
    private Transform m_trnfSpecificTraining;
    private Transform m_trnfGouthanMine;
    private Transform m_trnfFieldOfHonor;
    private Transform m_trnfAbyssTower;

    private Transform _panelFieldBoss;
    private Transform _panelFieldBossLeftTop;
    private Transform _panelFieldBossRightTop;
    private Transform _panelFieldBossBottom;


    private Transform m_trnfBattleField;

    /// <summary>
    /// One slot per menu, matching k_nDisplayCount. InitParameter resets all eight to null, so any
    /// non-null slot was filled after Awake.
    /// </summary>
    private Transform[] m_trnfDisplay = new Transform[8];
    private Transform m_trnfPopup_Enter;
    private Transform m_trnfPopup_ItemInfo;
    private Transform m_trnfSpecificTrainingParent;
    private Transform m_trnfBattleFieldParent;
    private Transform m_ParentEnterPopup;


    private Text m_txtAnkouTombTime;
    private Text m_txtBossAnnihilationTime;
    private Text m_txtTradeShipTime;
    private Text m_txtArenaTime;
    private Text m_txtTournamentArenaTrialTime;
    private Text m_txtTeamBattleFieldTime;
    private Text m_txtGuildBattleFieldTime;
    private Text m_txtPopupTime;

    private GameObject gmObjItemPref;
    #endregion
    private GameUI m_GameUI;

    /// <summary>
    /// m_nMenu is set to -1 in InitParameter, before Awake turns Toggle0 on.
    /// </summary>
    private int m_nMenu, m_nTrainingExp, m_nTrainingStarEssense, nGoldCost, nDiaCost;

    #region 컨텐츠별 변수
    private DateTime CurTime;
    private TimeSpan AnkouTombTime;
    private DateTime AnkouNextDuration;
    private TimeSpan BossAnnihilationTime;
    private DateTime BossAnnihilationNextDuration;
    private TimeSpan TradeShipTime;
    private DateTime TradeShipNextDuration;
    private TimeSpan ArenaTime;
    private DateTime ArenaNextDuration;
    private TimeSpan TeamBattlefieldTime;
    private DateTime TeamBattlefieldNextDuration;
    private TimeSpan GuildBattlefieldTime;
    private DateTime GuildBattlefieldNextDuration;
    private const int m_nMarginOfError = 0;
    #endregion
    private int m_nTrainingStartDelayTime;

    private Transform _bossModel;
    private float[] _bossModelPositions;
    private float[] _bossModelScales;
    private int _fieldBossPageCount;
    private int _fieldBossRewardPageCount;
    private int _currentFieldBossPage;
    private int _currentFieldBossRewardPage;
    private int _selectedContinentId;
    private int m_nNowPage;
    private ScrollSnap m_scrollSnap;
    /// <summary>
    /// Equals the length of m_trnfDisplay and the number of toggles wired in InitButton (Toggle0 to
    /// Toggle7).
    /// </summary>
    private const int k_nDisplayCount = 8;
    private Coroutine m_trainingTime;
    private bool m_bCreateAlert;
    private GameObject m_objBattleRecord;
    private Transform m_trnfBattleRecordContent;
    private bool m_bCreateBattleRecord;
    private bool m_bCreateRankingReward;
    private GameObject m_objRankingReward;
    private Coroutine m_rewardRemainTimeRoutine;
    private bool m_bCreateSweepResult;
    private Transform m_trnfCamera;
    private Transform m_trnfCharacterBox;
    private Transform m_trnfRankerInfoContent;
    private int m_nSelectedChallengeIndex;
    private bool m_bCreateTopRankerModel;
    private float m_nCurrentWaitTime;
    private const int k_FloorLimitCount = 20;
    private const int k_SweepMaxCount = 1;
    private const int k_AbyssTowerMaxFloor = 200;
    private GameObject m_objTowerFloor;
    private GameObject m_objLockFloor;
    private Transform m_trnfTowerContent;
    private Transform m_trnfSelectArrow;

    /// <summary>
    /// Three model slots sharing y -0.65 and z 0, with x falling from left to right in index order.
    /// </summary>
    private readonly Vector3[] k_RankerModelPosition = new Vector3[] { new Vector3(2.35f, -0.65f, 0f), new Vector3(0.05f, -0.65f, 0f), new Vector3(-2.1f, -0.65f, 0f) };
    /// <summary>
    /// Same three-slot layout as k_RankerModelPosition, shifted about 8 units further along x (2.35
    /// to 10.4, 0.05 to 8.3, -2.1 to 6).
    /// </summary>
    private readonly Vector3[] k_HighRankerModelPosition = new Vector3[] { new Vector3(10.4f, -0.65f, 0f), new Vector3(8.3f, -0.65f, 0f), new Vector3(6f, -0.65f, 0f) };
    private Dictionary<int, FieldOfHonorRanker> m_nRankerAccountHeroIdDic = new Dictionary<int, FieldOfHonorRanker>();

    public delegate void StartTrainingDelegate();
    public delegate void EndTrainingDelegate();
    public delegate void ReceiveTrainingDelegate();
    public delegate void ReceiveTraining2xDelegate();
    public delegate void ReceiveTraining4xDelegate();
    public delegate void AnkouTombInfoDelegate();
    public delegate void AnkouTombEnterDelegate();
    public delegate void BossAnnihilationInfoDelegate(bool bDirect);
    public delegate void BossAnnihilationEnterDelegate();
    public delegate void TradeShipInfoDelegate();
    public delegate void TradeShipEnterDelegate();
    public delegate void ArenaInfoDelegate(bool bDirect);
    public delegate void TournamentArenaInfoDelegate(bool bDirect);
    public delegate void ArenaEnterDelegate();
    public delegate void TournamentArenaEnterDelegate();
    public delegate void TeamBattleFieldInfoDelegate(bool bDirect);
    public delegate void TeamBattleFieldEnterDelegate();
    public delegate void GuildBattleFieldInfoDelegate(bool bDirect);
    public delegate void GuildBattleFieldEnterDelegate();
    public delegate void JobBattleFieldInfoDelegate(bool bDirect);
    public delegate void JobBattleFieldEnterDelegate();
    public delegate void FieldOfHonorMatchingRankerListDelegate();
    public delegate void FieldOfHonorTopRankerListDelegate();
    public delegate void FieldOfHonorChallengeDelegate(int nAccountHeroId, int nRanking, bool isFree);
    public delegate void FieldOfHonorBattleRecordListDelegate();
    public delegate void FieldOfHonorWaitingTimeRemoveDelegate();
    public delegate void FieldOfHonorRankingRewardReceiveDelegate();
    public delegate void ActualTrainingEnterDelegate();
    public delegate void AbyssTowerInfoDelegate();
    public delegate void AbyssTowerEnterDelegate();
    public delegate void AbyssTowerSweepDelegate();
    public delegate void GoRankingDelegate();
    public delegate void GoHonorDelegate();
    public delegate void ToastingDelegate(string sMsg, int nType, ToastPosition position);
    public delegate void PlaySoundDelegate(string sSnd);

    public event StartTrainingDelegate StartTrainingEvent;
    public event EndTrainingDelegate EndTrainingEvent;
    public event ReceiveTrainingDelegate ReceiveTrainingEvent;
    public event ReceiveTraining2xDelegate ReceiveTraining2xEvent;
    public event ReceiveTraining4xDelegate ReceiveTraining4xEvent;
    public event AnkouTombInfoDelegate AnkouTombInfoEvent;
    public event AnkouTombEnterDelegate AnkouTombEnterEvent;
    public event BossAnnihilationInfoDelegate BossAnnihilationInfoEvent;
    public event BossAnnihilationEnterDelegate BossAnnihilationEnterEvent;
    public event TradeShipInfoDelegate TradeShipInfoEvent;
    public event TradeShipEnterDelegate TradeShipEnterEvent;
    public event ArenaInfoDelegate ArenaInfoEvent;
    public event TournamentArenaInfoDelegate TournamentArenaTrialInfoEvent;
    public event ArenaEnterDelegate ArenaEnterEvent;
    public event TournamentArenaEnterDelegate TournamentArenaTrialEnterEvent;
    public event TeamBattleFieldInfoDelegate TeamBattleFieldInfoEvent;
    public event TeamBattleFieldEnterDelegate TeamBattleFieldEnterEvent;
    public event GuildBattleFieldInfoDelegate GuildBattleFieldInfoEvent;
    public event GuildBattleFieldEnterDelegate GuildBattleFieldEnterEvent;
    public event JobBattleFieldInfoDelegate JobBattleFieldInfoEvent;
    public event JobBattleFieldEnterDelegate JobBattleFieldEnterEvent;
    public event FieldOfHonorMatchingRankerListDelegate FieldOfHonorMatchingRankerListEvent;
    public event FieldOfHonorTopRankerListDelegate FieldOfHonorTopRankerListEvent;
    public event FieldOfHonorChallengeDelegate FieldOfHonorChallengeEvent;
    public event FieldOfHonorBattleRecordListDelegate FieldOfHonorBattleRecordListEvent;
    public event FieldOfHonorWaitingTimeRemoveDelegate FieldOfHonorWaitingTimeRemoveEvent;
    public event FieldOfHonorRankingRewardReceiveDelegate FieldOfhonorRankingRewardReceiveEvent;
    public event ActualTrainingEnterDelegate ActualTrainingEnterEvent;
    public event AbyssTowerInfoDelegate AbyssTowerInfoEvent;
    public event AbyssTowerEnterDelegate AbyssTowerEnterEvent;
    public event AbyssTowerSweepDelegate AbyssTowerSweepEvent;
    public event GoRankingDelegate GoRanking;
    public event GoHonorDelegate GoHonor;
    public event ToastingDelegate ToastingEvent;
    public event PlaySoundDelegate PlaySound;

    /// <summary>
    /// A single one-second wait created once per component, so coroutines in this class can yield
    /// it repeatedly without allocating a new instance each time.
    /// </summary>
    WaitForSeconds delay = new WaitForSeconds(1f);

    private void Awake()
    {
        // transform.Find returns null for a missing child, and the next lines dereference these
        // results. The "PopupBackground" child and its "Toggles" child must therefore exist in the
        // prefab.
        m_trnfBg = transform.Find("PopupBackground");
        m_trnfPopup = transform.Find("Popup");

        m_trnfToggle = m_trnfBg.Find("Toggles");

        gmObjItemPref = Config.instance.LoadBundleAsset<GameObject>("gui_training", "Item0");

        // Looked up by object name, so a GameObject named "GameUI" with a GameUI component must be
        // in the scene. InitButton reads m_GameUI, so this must come before that call.
        m_GameUI = GameObject.Find("GameUI").GetComponent<GameUI>();

        // Order matters here. Listeners from InitButton must exist before Toggle0.isOn is set
        // below. Setting isOn to true raises onValueChanged only if the toggle was off, because
        // Unity's Toggle ignores a set to its current value.
        InitParameter();
        InitString();
        InitButton();

        m_trnfToggle.Find("Toggle0").GetComponent<Toggle>().isOn = true;
        // The green child of Button3 is visible exactly when the selected character is not
        // training, so it reflects IsTraining at the moment the popup opens.
        m_trnfTraining.Find("ImageBottom/Buttons/Button3").transform.Find("ButtonGreen").gameObject.SetActive(!Config.instance.SelectedPlayCharacter.IsTraining);

        // Uses a strict comparison. With RequiredMainQuestId 50, a character at quest 50 still has
        // Toggle3 hidden, and one at quest 51 sees it. This runs after InitButton, so it overrides
        // any visibility set there.
        m_trnfToggle.Find("Toggle3").gameObject.SetActive(Config.instance.SelectedPlayCharacter.MainQuestId > Config.instance.GouthanMine.RequiredMainQuestId);

        // Both arrays hold nine entries. Index 4 is the only nonzero position offset (-1), and
        // scales run from 0.35 to 1.5.
        _bossModelPositions = new float[9] { 0, 0, 0, 0, -1, 0, 0, 0, 0 };
        _bossModelScales = new float[9] { 1.5f, .75f, 1f, 1f, .75f, 1f, 1f, .5f, .35f };
        
        _bossCount = 0;
        // Rebuilt from scratch on each Awake because _bossCount is zeroed first. This keeps the
        // count from carrying over from an earlier value.
        for (int i = 0; i < Config.instance.ContinentList.Count; i++)
        {
            if (Config.instance.ContinentList[i].BossMonsterId != 0)
            {
                _bossCount++;
            }
        }
        Config.instance.ShowTapjoyPlacement(Config.instance.PlacementOpenChallengeMenu);
    }

    private void InitString()
    {
        // Labels are fetched by key from Config.instance.Dic at open time, so the displayed text
        // follows whatever dictionary is loaded then.
        m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A10_NAME_001"];

        m_trnfToggle.Find("Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A10_BTN_001"];
        m_trnfToggle.Find("Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A10_BTN_002"];
        m_trnfToggle.Find("Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A10_BTN_003"];
        m_trnfToggle.Find("Toggle3/Label").GetComponent<Text>().text = Config.instance.Dic["A10_BTN_041"];
        m_trnfToggle.Find("Toggle4/Label").GetComponent<Text>().text = Config.instance.Dic["A09_BTN_001"];
        m_trnfToggle.Find("Toggle5/Label").GetComponent<Text>().text = Config.instance.Dic["A09_BTN_002"];
        m_trnfToggle.Find("Toggle6/Label").GetComponent<Text>().text = Config.instance.Dic["A10_BTN_043"];
        m_trnfToggle.Find("Toggle7/Label").GetComponent<Text>().text = Config.instance.Dic["A10_BTN_051"];

        // Runs after all eight labels are assigned, so ChangeToggleLabel sees the final text.
        // Every child of Toggles must carry a Toggle component, or GetComponent hands it null.
        for (int nIndex = 0; nIndex < m_trnfToggle.childCount; ++nIndex)
        {
            ChangeToggleLabel(m_trnfToggle.GetChild(nIndex).GetComponent<Toggle>());
        }
    }

    private void InitParameter()
    {
        m_nMenu = -1;

        // The mining count comes from game config here, which overrides the field's inline
        // default.
        m_nCollectionCount = Config.instance.GameConfig.GouthanMineMiningCount;

        // The bound 8 is hard-coded and matches both the array length and k_nDisplayCount.
        for (int nCount = 0; nCount < 8; nCount++)
        {
            m_trnfDisplay[nCount] = null;
        }
    }

    private void InitButton()
    {
        // The bool argument is discarded and the toggle is found again by name.
        // OnValueChangedMenuToggle therefore receives the Toggle itself and is called on both the
        // on and the off transition.
        m_trnfToggle.Find("Toggle0").GetComponent<Toggle>().onValueChanged.AddListener(
            delegate (bool value)
            {
                OnValueChangedMenuToggle(m_trnfToggle.Find("Toggle0").GetComponent<Toggle>());
            }
        );

        m_trnfToggle.Find("Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(
            delegate (bool value)
            {
                OnValueChangedMenuToggle(m_trnfToggle.Find("Toggle1").GetComponent<Toggle>());
            }
        );

        m_trnfToggle.Find("Toggle2").GetComponent<Toggle>().onValueChanged.AddListener(
            delegate (bool value)
            {
                OnValueChangedMenuToggle(m_trnfToggle.Find("Toggle2").GetComponent<Toggle>());
            }
        );

        m_trnfToggle.Find("Toggle3").GetComponent<Toggle>().onValueChanged.AddListener(
            delegate (bool value)
            {
                OnValueChangedMenuToggle(m_trnfToggle.Find("Toggle3").GetComponent<Toggle>());
            }
        );

        m_trnfToggle.Find("Toggle4").GetComponent<Toggle>().onValueChanged.AddListener(
            delegate (bool value)
            {
                OnValueChangedMenuToggle(m_trnfToggle.Find("Toggle4").GetComponent<Toggle>());
            }
        );

        m_trnfToggle.Find("Toggle5").GetComponent<Toggle>().onValueChanged.AddListener(
            delegate (bool value)
            {
                OnValueChangedMenuToggle(m_trnfToggle.Find("Toggle5").GetComponent<Toggle>());
            }
        );

        m_trnfToggle.Find("Toggle6").GetComponent<Toggle>().onValueChanged.AddListener(
            delegate (bool value)
            {
                OnValueChangedMenuToggle(m_trnfToggle.Find("Toggle6").GetComponent<Toggle>());
            }
        );

        m_trnfToggle.Find("Toggle7").GetComponent<Toggle>().onValueChanged.AddListener(
            delegate (bool value)
            {
                OnValueChangedMenuToggle(m_trnfToggle.Find("Toggle7").GetComponent<Toggle>());
            }
        );

        // Toggles 1, 4 and 5 are shown only when GameUI reports their menu ids active. Toggles 6
        // and 7 are forced visible. Toggles 0 and 2 keep their prefab state, and Awake decides
        // Toggle3 afterwards.
        m_trnfToggle.Find("Toggle1").gameObject.SetActive(m_GameUI.IsMenuActivated(23));
        m_trnfToggle.Find("Toggle4").gameObject.SetActive(m_GameUI.IsMenuActivated(8));
        m_trnfToggle.Find("Toggle5").gameObject.SetActive(m_GameUI.IsMenuActivated(29));
        m_trnfToggle.Find("Toggle6").gameObject.SetActive(true);
        m_trnfToggle.Find("Toggle7").gameObject.SetActive(true);
    }

    private void InitTraining()
    {
        // All panel text comes from dictionary keys. Button0 and Button2 receive detail text, and
        // Button1 and Button3 receive plain text.
        m_trnfTraining.Find("ImageTop/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_001"];
        m_trnfTraining.Find("ImageTop/TextTime").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_002"];
        m_trnfTraining.Find("ImageTop/Text").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_003"];
        m_trnfTraining.Find("ImageTop/TextRes").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_005"];
        m_trnfTraining.Find("ImageTop/TextPvp").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_202"];
        m_trnfTraining.Find("ImageBottom/Buttons/Button0/TextDetail").GetComponent<Text>().text = Config.instance.Dic["A10_BTN_004"];
        m_trnfTraining.Find("ImageBottom/Buttons/Button2/TextDetail").GetComponent<Text>().text = Config.instance.Dic["A10_BTN_005"];
        m_trnfTraining.Find("ImageBottom/Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A10_BTN_006"];
        m_trnfTraining.Find("ImageBottom/Buttons/Button3/Text").GetComponent<Text>().text = Config.instance.Dic["A10_BTN_007"];
        m_trnfTraining.Find("ImageBottom/Buttons/Button3/ButtonGreen/Text").GetComponent<Text>().text = Config.instance.Dic["A10_BTN_008"];
        // Button0 runs GetDoubleReward, Button1 GetNormalReward, and Button2 GetQuadrupleReward.
        // AddListener appends, so each call of InitTraining adds one more handler per button.
        m_trnfTraining.Find("ImageBottom/Buttons/Button0").GetComponent<Button>().onClick.AddListener(GetDoubleReward);
        m_trnfTraining.Find("ImageBottom/Buttons/Button1").GetComponent<Button>().onClick.AddListener(GetNormalReward);
        m_trnfTraining.Find("ImageBottom/Buttons/Button2").GetComponent<Button>().onClick.AddListener(GetQuadrupleReward);
        // Button3 is a Toggle, not a Button. The delegate ignores the new value and calls
        // OnValueChangedTrainingToggle on both the on and the off change.
        m_trnfTraining.Find("ImageBottom/Buttons/Button3").GetComponent<Toggle>().onValueChanged.AddListener(
        delegate
        {
            OnValueChangedTrainingToggle();
        }
        );
    }

    private void InitRealTraining()
    {
        string strButtonValue = string.Empty;
        string strButtonText = string.Empty;

        // Only an exact zero RemainTime selects the first pair of texts. In that case, A10_TXT_183
        // is formatted with ActualTrainingTurn as {0} and the constant 3 as {1}; turn 2 gives 2
        // and 3. Any other RemainTime uses fixed dictionary strings.
        if (Config.instance.ActualTraining.RemainTime == 0)
        {
            strButtonValue = Config.instance.Dic["A07_TXT_137"];
            strButtonText = string.Format(Config.instance.Dic["A10_TXT_183"], Config.instance.ActualTraining.ActualTrainingTurn, 3);
        }
        else
        {
            strButtonValue = Config.instance.Dic["A10_BTN_010"];
            strButtonText = Config.instance.Dic["A10_TXT_013"];
        }

        // The listener is appended on each call, the same as the training buttons.
        m_trnfRealTraining.Find("Button").GetComponent<Button>().onClick.AddListener(EnterRealTraining);
        m_trnfRealTraining.Find("Button/Text").GetComponent<Text>().text = strButtonValue;
        // Two dictionary strings are joined with a newline so they display as two lines in one
        // Text component.
        m_trnfRealTraining.Find("Image/Text").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_160"] + "\n" + Config.instance.Dic["A10_TXT_161"];
        m_trnfRealTraining.Find("TextTime").GetComponent<Text>().text = strButtonText;
    }

    private void InitGouthanMine()
    {
        m_trnfGouthanMine.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A10_BTN_042"];
        m_trnfGouthanMine.Find("Image/Crystal0/Text").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_133"];
        m_trnfGouthanMine.Find("Image/Crystal0/Image/Text").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_134"];
        m_trnfGouthanMine.Find("Image/Crystal1/Text").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_128"];
        m_trnfGouthanMine.Find("Image/Crystal1/Image/Text0").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_129"];
        // The A10_TXT_130 template is formatted with the fixed argument 10.
        m_trnfGouthanMine.Find("Image/Crystal1/Image/Text1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_130"], 10);
        m_trnfGouthanMine.Find("Image/Crystal2/Text").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_131"];
        m_trnfGouthanMine.Find("Image/Crystal2/Image/Text").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_132"];
        m_trnfGouthanMine.Find("Image/Crystal3/Text").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_135"];
        m_trnfGouthanMine.Find("Image/Crystal3/Image/Text").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_136"];
        m_trnfGouthanMine.Find("ImageHelp/Text").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_199"];

        var sb = new StringBuilder();
        // Each schedule entry becomes one formatted segment. With integer seconds, a StartTime of
        // 45000 gives 45000/3600 = hour 12 and 45000%3600/60 = minute 30, shown as "12:30". An
        // EndTime of 50400 gives "14:00". ToString("00") pads single digits, so 9 becomes "09".
        for (var loop = 0; loop < Config.instance.GouthanMine.GouthanMineEventScheduleList.Count; loop++)
        {
            sb.Append(string.Format(Config.instance.Dic["A10_TXT_137"],
                (Config.instance.GouthanMine.GouthanMineEventScheduleList[loop].StartTime / 3600).ToString("00") + ":" +
                (Config.instance.GouthanMine.GouthanMineEventScheduleList[loop].StartTime % 3600 / 60).ToString("00"),
                (Config.instance.GouthanMine.GouthanMineEventScheduleList[loop].EndTime / 3600).ToString("00") + ":" +
                (Config.instance.GouthanMine.GouthanMineEventScheduleList[loop].EndTime % 3600 / 60).ToString("00"),
                Config.instance.GouthanMine.GouthanMineEventScheduleList[loop].RewardFactor));
            // A space is added between segments but not after the last one. An empty schedule list
            // leaves Text0 empty, and a single entry adds no space.
            if (loop < Config.instance.GouthanMine.GouthanMineEventScheduleList.Count - 1)
            {
                sb.Append(" ");
            }
        }

        m_trnfGouthanMine.Find("ImageNotice/Text0").GetComponent<Text>().text = sb.ToString();
        m_trnfGouthanMine.Find("TextTime").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_139"];
        // The Enter button is wired after its label is set. AddListener appends, so repeated calls
        // stack handlers on this button too.
        m_trnfGouthanMine.Find("Button").GetComponent<Button>().onClick.AddListener(EnterGouthanMine);
    }
}
