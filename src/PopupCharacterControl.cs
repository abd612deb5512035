/*
 * Sets up the character popup when it wakes: it caches the background, character-model and
 * mount-model children, fills the tab labels from the localized dictionary, loads the inventory
 * and flight item prefabs from an asset bundle, and picks up the selected play character and the
 * scene's GameUI. A secondary panel is created lazily by InstantiatePopCharcPopupCtrl, placed
 * under Canvas2, and its events are bound to handlers of this class. InitString reads m_trnfBg, so
 * Awake calls it only after the child lookups.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.UI.Extensions;

public partial class PopupCharacterControl : MonoBehaviour
{
    /// <summary>
    /// Root of the popup frame; InitString finds the title and every toggle label beneath it, so
    /// this must be assigned first.
    /// </summary>
    private Transform m_trnfBg;
    private Transform m_trnfMdl;
    private Transform m_trnfMnt;

    private PopupCharacterPopupControl m_popCharcPopupCtrl;
    private Transform m_trnfInvenPref;
    private Transform m_trnfFlightPref;
    private Transform m_trnfTogglepref;
    private Transform m_trPopupReinforcementBreath;
    private Transform m_trPopupSpellOfTheWitch;
    private Transform m_trPopupBlessingOfTheWind;
    private ScrollSnap m_scrollSnap;
    private int m_nPage;
    private int m_nRemainStat;
    public Character m_character;
    private GameUI m_gameUI;
    private float m_fTime;
    private bool m_bAutoEnchantBreath;
    private bool _isAuto;
    private bool m_bInvenOpened;
    private int m_nSelectedCostumeId;
    private int m_nSelCostumeId;
    private Constellation m_constellation;
    private MountTier m_mountSelected;
    private int m_nDv;
    private bool m_isUse;
    private AccountHeroSkill SelectedAccountHeroSkill;
    private int m_nSelIdx;
    private string skillValue;
    private string nextSkillValue;
    private string charName;
    private string skillName;
    private bool[] m_arrPage = new bool[5];
    private int m_nConstellationStep = 1;
    private StepperControl[] m_stepperCtrls = new StepperControl[4];
    private List<InventorySlot> m_invenList = new List<InventorySlot>();
    private int m_nSelectedBreathId = -1;
    private List<InventorySlot> m_hpList = new List<InventorySlot>();
    private string m_sAccountHeroGearIds = string.Empty;
    public event ChangeAutoDistributeDelegate ChangeAutoDistribute;

    public event InitiateStatsDelegate InitiateStats;
    public event ChangeStatsDelegate ChangeStats;

    public event PutOnGearDelegate PutOnGear;
    public event TakeOffGearDelegate TakeOffGear;
    public event DisassembleGearDelegate DisassembleGear;

    public event GoRefineryDelegate GoRefinery;
    public event GoUltimateRefineryDelegate GoUltimateRefinery;

    public event UseHeroItemDelegate UseHeroItem;
    public event SellHeroItemDelegate SellHeroItem;
    public event SplitHeroItemDelegate SplitHeroItem;
    public event ExtendSlotsDelegate ExtendSlots;
    public event ArrangeInventoryDelegate ArrangeInventory;

    public event LevelUpSkillDelegate LevelUpSkill;

    public event AcquireTraditionDelegate AcquireTradition;

    public event IdentifyGearDelegate IdentifyGear;

    public event AcquireOrbDelegate AcquireOrb;

    public event GoResourceDelegate GoResource;

    public event EnchantMountDelegate EnchantMount;
    public event EvolveMountDelegate EvolveMount;

    public event AcquireConstellationDelegate AcquireConstellation;

    public event AcquireConstellationStepDelegate AcquireConstellationStep;

    public event PlaySoundDelegate PlaySound;
    public event DisplayMessageDelegate DisplayMessage;
    public event DisplaytoastDelegate DisplayToast;

    public event ConfirmDelegate Confirm;

    public event CostumeEnchantDelegate CostumeEnchant;
    public event CostumeEquipDelegate CostumeEquip;
    public event CostumeUnequipDelegate CostumeUnequip;
    public event CostumeVisibilityChangeDelegate CostumeVisibilityChange;
    public event DisassembleCostumeTicketDelegate DisassembleCostumeTicket;
    public event DisassembleCostumeDelegate DisassembleCostume;

    public event UpdateMenuActivationByLevelDelegate UpdateMenuActivationByLevelEvent;

    public event OpenCostumeCollectionDelegate OpenCostumeCollectionEvent;

    /// <summary>
    /// Awake sets this to -1 rather than leaving the default 0.
    /// </summary>
    public float HpCoolTime { get; set; }

    public event SendMountBreathEnchantDelegate SendMountBreathEnchantEvent;
    public event SendMountBreathEvolveDelegate SendMountBreathEvolveEvent;
    public event SendMountAdditionalEnchantDelegate SendMountAdditionalEnchantEvent;

    public bool DisassembleCheck { get; set; }

    private void Awake()
    {
        // Transform.Find returns null when the path is absent, and InitString would then fail on
        // the first label lookup.
        m_trnfBg = transform.Find("PopupBackground");
        m_trnfMdl = transform.Find("CharacterModel");
        m_trnfMnt = transform.Find("MountModel");

        // Must follow the m_trnfBg assignment above; moving it earlier leaves m_trnfBg null.
        InitString();

        m_nPage = 0;

        // Both prefabs come from the same bundle and are kept only as Transforms for later
        // cloning.
        m_trnfInvenPref = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "InvenItem").transform;
        m_trnfFlightPref = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "ImageFlightItem").transform;

        // Read once here, so a later change to Config.instance.SelectedPlayCharacter is not seen
        // until m_character is reassigned.
        m_character = Config.instance.SelectedPlayCharacter;
        // Looks up by object name, so the scene must contain an object called GameUI with a GameUI
        // component.
        m_gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        HpCoolTime = -1f;
    }

    /// <summary>
    /// Builds the secondary panel on the first call and reuses it afterwards; bTuto is applied on
    /// every call, so the tutorial flag always reflects the latest caller.
    /// </summary>
    private void InstantiatePopCharcPopupCtrl(bool bTuto = false)
    {
        // Handlers are attached only inside this branch, so repeated calls never subscribe them
        // twice.
        if (m_popCharcPopupCtrl == null)
        {
            GameObject trnfPrefab;

            // A pooled prefab under "popChPop" is preferred; the bundle is loaded only when the
            // pool lacks it.
            if (Config.instance.GuiPoolList.ContainsKey("popChPop"))
            {
                trnfPrefab = Config.instance.GuiPoolList["popChPop"];
            }
            else
            {
                trnfPrefab = Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "PanelPopupCharacterPopup");
            }

            // The clone is placed in the scene; the pooled or loaded prefab itself stays
            // untouched.
            GameObject trnfPopCharcPopupCtrl = Instantiate(trnfPrefab);
            RectTransform rctrTrnfPopCharcPopupCtrl = trnfPopCharcPopupCtrl.transform.GetComponent<RectTransform>();
            rctrTrnfPopCharcPopupCtrl.name = "PanelPopupCharacterPopup";
            // SetParent keeps world position by default, so the next lines reset position,
            // offsets, scale and rotation; zero offsets make the panel fill Canvas2 when its
            // anchors stretch.
            rctrTrnfPopCharcPopupCtrl.SetParent(GameObject.Find("Canvas2").transform);
            rctrTrnfPopCharcPopupCtrl.anchoredPosition3D = new Vector3(0, 0, 0);
            rctrTrnfPopCharcPopupCtrl.offsetMax = new Vector2(0, 0);
            rctrTrnfPopCharcPopupCtrl.offsetMin = new Vector2(0, 0);
            rctrTrnfPopCharcPopupCtrl.localScale = new Vector3(1, 1, 1);
            rctrTrnfPopCharcPopupCtrl.localEulerAngles = new Vector3(0, 0, 0);
            m_popCharcPopupCtrl = rctrTrnfPopCharcPopupCtrl.GetComponent<PopupCharacterPopupControl>();
            m_popCharcPopupCtrl.IsTutorial = bTuto;
            m_popCharcPopupCtrl.InitiateStats += OnInitStats;
            m_popCharcPopupCtrl.ChangeStats += OnChangeStat;
            m_popCharcPopupCtrl.PutOnGear += OnPutOnGear;
            m_popCharcPopupCtrl.TakeOffGear += OnTakeOffGear;
            m_popCharcPopupCtrl.DisassembleGear += OnDisassembleGear;
            m_popCharcPopupCtrl.GoRefinery += OnGoRefinery;
            m_popCharcPopupCtrl.GoUltimateRefinery += OnGoUltimateRefinery;
            m_popCharcPopupCtrl.UseHeroItem += OnUseHeroItem;
            m_popCharcPopupCtrl.SellHeroItem += OnSellHeroItem;
            m_popCharcPopupCtrl.SplitHeroItem += OnSplitHeroItem;
            m_popCharcPopupCtrl.ExtendSlots += OnExtendSlots;
            m_popCharcPopupCtrl.IdentifyGear += OnIdentifyGear;
            m_popCharcPopupCtrl.PlaySound += OnPlaySound;
            m_popCharcPopupCtrl.DisassembleCostumeTicket += OnDisassembleCostumeTicket;
            // Binds the Invoke of whatever delegate this event holds right now, so this event must
            // already have a subscriber when the panel is first built, and subscribers added later
            // are not reached from the panel.
            m_popCharcPopupCtrl.UpdateMenuActivationByLevelEvent += UpdateMenuActivationByLevelEvent.Invoke;
        }
        else {
            // An existing panel keeps its subscriptions and only gets the new tutorial flag.
            m_popCharcPopupCtrl.IsTutorial = bTuto;
        }
    }

    /// <summary>
    /// Fills localized texts and decides which optional tabs are visible; each text comes from a
    /// fixed key in Config.instance.Dic.
    /// </summary>
    void InitString() {
        m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A03_NAME_001"];
        m_trnfBg.Find("Toggles/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_001"];
        m_trnfBg.Find("Toggles/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_002"];
        m_trnfBg.Find("Toggles/Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_003"];
        m_trnfBg.Find("Toggles/Toggle3/Label").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_004"];
        m_trnfBg.Find("Toggles/Toggle4/Label").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_061"];
        // List.Find yields the default value when nothing matches, so MenuActivationList must
        // contain a Costume entry; the tab is shown only when that entry is activated.
        m_trnfBg.Find("Toggles/Toggle5").gameObject.SetActive(Config.instance.MenuActivationList.Find(
            delegate (MenuActivation a) {
                return a.ActivationNo == MenuActivation.MenuActivationEnum.Costume;
            }
            ).IsMenuActivated);
        // The label is written even when the tab is hidden, so it is ready if the tab is shown
        // later.
        m_trnfBg.Find("Toggles/Toggle5/Label").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_071"];
        
        // Same check as the Costume tab, using the Title activation entry.
        m_trnfBg.Find("Toggles/Toggle6").gameObject.SetActive(Config.instance.MenuActivationList.Find(
            delegate (MenuActivation a) {
                return a.ActivationNo == MenuActivation.MenuActivationEnum.Title;
            }
        ).IsMenuActivated);
        m_trnfBg.Find("Toggles/Toggle6/Label").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_072"];
        // Toggle7 has no activation check here, so its visibility comes from the prefab.
        m_trnfBg.Find("Toggles/Toggle7/Label").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_100"];
    }
}
