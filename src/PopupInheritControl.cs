/*
 * Drives a three-page refinery popup that moves a gear's enchant level, attribute-enchant level or
 * rune values from a chosen source gear onto a chosen goal gear. EntryAction builds the equipped
 * and inventory lists on the right, and ChangeDisplay builds each left-hand page from a bundle
 * prefab the first time it is shown. Picking runs in two phases held in m_nFilterPhase: phase 1
 * lists gear that can give, and phase 2 lists gear that can receive from m_selectedGear. An apply
 * button checks the cost, queues confirmation alerts in m_nAlertCodeList and then raises one of
 * the send events. The public Update methods take the outcome, rewrite the two gear objects,
 * refresh the rows and reset the page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ClientCommon;

public class PopupInheritControl : MonoBehaviour {

    /// <summary>
    /// Raised by SendInheritGearEnchantLevel on page 0 with the source gear's AccountHeroGearId
    /// first, then the goal gear's id, then the state of the use-owned toggle, then whether
    /// diamonds pay. UpdateInheritGearEnchantLevel is the public entry that applies the outcome.
    /// </summary>
    public delegate void SendInheritGearEnchantLevelDelegate(string sExtractionGearID, string sInheritGearID, bool bUseOwn, bool bUseDia);
    public event SendInheritGearEnchantLevelDelegate SendInheritGearEnchantLevelEvent;

    /// <summary>
    /// Same argument order as the enchant-level send, raised by SendInheritGearElementalLevel on
    /// page 1. UpdateInheritGearAttrEnchantLevel applies its outcome.
    /// </summary>
    public delegate void SendInheritGearAttrEnchantLevelDelegate(string sExtractionGearID, string sInheritGearID, bool bUseOwn, bool bUseDia);
    public event SendInheritGearAttrEnchantLevelDelegate SendInheritGearAttrEnchantLevelEvent;

    /// <summary>
    /// Same argument order again, raised by SendInheritGearRune on page 2. UpdateInheritGearRune
    /// applies its outcome by rebuilding both rune lists.
    /// </summary>
    public delegate void SendInheritGearRuneDelegate(string sExtractionGearID, string sInheritGearID, bool bUseOwn, bool bUseDia);
    public event SendInheritGearRuneDelegate SendInheritGearRuneEvent;

    /// <summary>
    /// Raised at the start of OpenGearPopup and OpenItemPopup. OpenGearPopup then looks up
    /// PopupInfo under m_trnfRefinery, so that object has to be in place once the handler returns.
    /// </summary>
    public delegate void CreateInfoPopupDelegate();
    public event CreateInfoPopupDelegate CreateInfoPopupEvent;


    /// <summary>
    /// Raised by OpenAlert just before it looks up PopupAlert/PopupBackground under m_trnfRefinery,
    /// so the handler has to leave that object there.
    /// </summary>
    public delegate void CreateAlertPopupDelegate();
    public event CreateAlertPopupDelegate CreateAlertPopupEvent;

    /// <summary>
    /// Raised by CallGetWay with the kind of currency that ran short and the refinery root as the
    /// calling popup.
    /// </summary>
    public delegate void OpenGetWayDelegate(ShortageItem shortage, Transform trnfCallPopup);
    public event OpenGetWayDelegate OpenGetWayEvent;

    /// <summary>
    /// Raised when an apply button is pressed while either the source slot or the goal slot is
    /// empty.
    /// </summary>
    public delegate void ToastingDelegate(string Msg, int type, ToastPosition position);
    public event ToastingDelegate ToastingEvent;

    public delegate void PlaySoundDelegate(string sSnd);
    public event PlaySoundDelegate PlaySound;


    public delegate void UpdateBattlePowerDelegate();
    public event UpdateBattlePowerDelegate UpdateBattlePowerEvent;


    /// <summary>
    /// The five shortcut buttons in InitButton pass fixed codes here. This class only forwards the
    /// codes and does not read them.
    /// </summary>
    public delegate void ShortCutRefineryDelegate(int nCombinationIndex);
    public event ShortCutRefineryDelegate ShortCutRefineryEvent;

    /// <summary>
    /// The shortcut buttons inside the gear info popup pass a fixed code together with the
    /// AccountHeroGearId of the gear being shown.
    /// </summary>
    public delegate void ShortCutRefineryDetailDelegate(int nCombinationIndex, string sAccountHeroGearId);
    public event ShortCutRefineryDetailDelegate ShortCutRefineryDetailEvent;

    
    /// <summary>
    /// The page-switch buttons inside each page pass a fixed page number here before they switch
    /// the page.
    /// </summary>
    public delegate void SetPopupPageDelegate(int nPg);
    public event SetPopupPageDelegate SetPopupPageEvent;
    
    /// <summary>
    /// OnGoUltimateRefinery raises this with a code and the id of the gear last shown in the info
    /// popup.
    /// </summary>
    public delegate void GoUltimateRefineryDelegate(int nDv, string sAccountHeroGearId);
    public event GoUltimateRefineryDelegate GoUltimateRefinery;

    /// <summary>
    /// The grandparent transform of this object. PopupInfo and PopupAlert are looked up under it by
    /// OpenGearPopup, OpenAlert and the alert handlers.
    /// </summary>
    Transform m_trnfRefinery;

    /// <summary>
    /// Prefabs for the three pages, indexed like m_nDisplayIndex: 0 is the enchant page, 1 the
    /// attribute-enchant page and 2 the rune page. LoadResource fills them, and ChangeDisplay loads
    /// any entry that is still null.
    /// </summary>
    GameObject[] m_objDisplay = new GameObject[3];
    /// <summary>
    /// Live clones of the page prefabs. Each entry stays null until ChangeDisplay first shows that
    /// page.
    /// </summary>
    Transform[] m_trnfDisplay = new Transform[3];

    /// <summary>
    /// The source gear picked in phase 1. It survives page changes only while m_bIsDirect is true.
    /// </summary>
    HeroGear m_selectedGear;
    /// <summary>
    /// Always points at m_selectedGear or m_goalGear and is never a copy, so any change made for a
    /// preview lands on the real object and has to be undone afterwards.
    /// </summary>
    HeroGear m_previewGear;
    /// <summary>
    /// The goal gear picked in phase 2. It is cleared by InitDisplay and by OnCancelSlot.
    /// </summary>
    HeroGear m_goalGear;
    /// <summary>
    /// The row index on the current board. ActivateTabEvent moves the select mark onto this row,
    /// and the popup apply button relies on the value that the slot click set before opening.
    /// </summary>
    int m_nSelectedItemIndex;

    /// <summary>
    /// Stays -1 until a page is chosen. m_bUseOwned, ChangeDisplay and the filters all index arrays
    /// or build transform paths with this value, so a page has to be active before they run.
    /// </summary>
    int m_nDisplayIndex = -1;
    /// <summary>
    /// The diamond cost of the diamond-paid apply, taken from the recipe's UnOwnDia or from
    /// GameConfig on the rune page.
    /// </summary>
    int m_nRequireResourceCount1;
    /// <summary>
    /// The gold cost of a gold-paid apply. CheckEnoughResource and the cost colouring compare it
    /// with OwnGold plus Gold.
    /// </summary>
    long m_nRequireWealth;
    /// <summary>
    /// A snapshot of the character's OwnGold, taken when a source is picked and again after a
    /// failed send.
    /// </summary>
    long m_nOwnWealth;
    /// <summary>
    /// A snapshot of the character's Dia, compared with m_nRequireResourceCount1 when the diamond
    /// apply is used.
    /// </summary>
    int m_nUnownResourceCount1;
    /// <summary>
    /// A snapshot of the character's Gold. It is added to m_nOwnWealth for every gold check.
    /// </summary>
    long m_nUnownWealth;
    /// <summary>
    /// The battle point recorded just before a send: the source's if the source is equipped,
    /// otherwise the goal's.
    /// </summary>
    int m_nCurBattlePoint;

    const int k_nDisplayCount = 3;

    /// <summary>
    /// A single marker that is reparented onto whichever row's tab was picked last.
    /// </summary>
    RectTransform m_trnfSelectMark;
    /// <summary>
    /// The row prefab used for both gear lists. CreateGearList and CreateGear load it themselves if
    /// LoadResource has not finished yet.
    /// </summary>
    GameObject m_objRefineryItem;

    //right data
    Transform m_trnfRightDisplay;
    /// <summary>
    /// Identified inventory gear at first build. After RefreshGear this list also holds
    /// unidentified gear, which the filters hide.
    /// </summary>
    List<HeroGear> m_invenGearList = new List<HeroGear>();
    List<HeroGear> m_equippedGearList = new List<HeroGear>();

    RectTransform m_trnfNowBoard;
    /// <summary>
    /// Always one of the two lists above, never a copy. Child i of m_trnfNowBoard shows element i
    /// of this list, and every filter depends on that pairing.
    /// </summary>
    List<HeroGear> m_nowGearList = new List<HeroGear>();
    /// <summary>
    /// 0 selects the equipped tab and 1 the inventory tab. These match the values CheckContain
    /// returns.
    /// </summary>
    int m_nInventoryIndex;

    /// <summary>
    /// 1 while picking a source and 2 while picking a goal. The value decides which filter runs and
    /// which slot a pick fills.
    /// </summary>
    int m_nFilterPhase;
    /// <summary>
    /// When true, InitDisplay and the page switches keep the current source and tab, and
    /// FirstFilterGear scrolls to the source and then clears the flag.
    /// </summary>
    bool m_bIsDirect;

    Toggle m_toggleUseOwned;
    /// <summary>
    /// Reads the use-owned toggle of the current page. It looks the toggle up under
    /// m_trnfDisplay[m_nDisplayIndex] only when nothing is cached, and InitDisplay replaces the
    /// cache with each page's own toggle, so the value follows the page that is on screen.
    /// </summary>
    bool m_bUseOwned
    {
        get
        {
            if (m_toggleUseOwned == null)
            {
                m_toggleUseOwned = m_trnfDisplay[m_nDisplayIndex].Find("ImageMidBg/Toggles/ToggleLeft").GetComponent<Toggle>();
            }
            return m_toggleUseOwned.isOn;
        }
    }
    /// <summary>
    /// Set by CheckEnoughResource(1) when Dia is below the diamond cost, and cleared when it is
    /// not.
    /// </summary>
    bool m_bShortageResource1;
    /// <summary>
    /// Set by CheckEnoughResource(3) when OwnGold plus Gold is below the gold cost, and cleared
    /// when it is not.
    /// </summary>
    bool m_bShortageWealth;
    /// <summary>
    /// True only for a diamond apply. SetAlertCode reads it, ManageEventSending uses it to choose
    /// the shortage flag to test, and it is passed on to the send event.
    /// </summary>
    bool m_bUseDiaInherit;

    /// <summary>
    /// Confirmations still waiting for the apply currently in progress. ManageEventSending shows
    /// the first entry, and OnApplyAlert removes it.
    /// </summary>
    List<int> m_nAlertCodeList = new List<int>();
    int m_nAlertCode;

    /// <summary>
    /// The option-row prefab that CreateInfoOpt clones into the info popup.
    /// </summary>
    Transform m_trnfTextOpt;

    void Awake()
    {
        // Starts the staggered prefab load. A page opened before the load finishes gets its prefab
        // loaded synchronously in ChangeDisplay instead.
        StartCoroutine(LoadResource());
    }

    void InitTransform()
    {
        // Two levels up is the refinery root that holds PopupInfo and PopupAlert.
        m_trnfRefinery = transform.parent.parent;
        m_trnfRightDisplay = transform.Find("RightDisplay");
        m_trnfSelectMark = m_trnfRightDisplay.Find("ImageSelect").GetComponent<RectTransform>();

        // Loaded once here so that CreateInfoOpt can clone it for each option row.
        m_trnfTextOpt = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "TextOpt").transform;
    }

    void InitString()
    {
        Transform trnfButtons = transform.Find("Toggles");
        trnfButtons.Find("Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_026"];
    }

    void InitToggle()
    {
        Transform trnfToggle = transform.Find("Toggles");
        // Toggle0 is the only page toggle. Turning it on rebuilds page 0 through
        // OnChangeLeftToggleValue, and turning it off only restyles its label.
        trnfToggle.Find("Toggle0").GetComponent<Toggle>().onValueChanged.AddListener(
            delegate (bool value)
            {
                if (value)
                {
                    OnChangeLeftToggleValue(0);
                }
                else
                {
                    OffChangeLeftToggleValue(0);
                }
            }
        );
        InsertSoundEvent(trnfToggle.Find("Toggle0"), 1);
    }

    void InitButton()
    {
        Transform trnfButtons = transform.Find("Toggles");
        trnfButtons.Find("Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_005"];
        trnfButtons.Find("Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_006"];
        trnfButtons.Find("Button2/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_072"];
        trnfButtons.Find("Button3/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_020"];
        trnfButtons.Find("Button4/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_068"];

        // Each shortcut passes a fixed code to ShortCutRefineryEvent. Nothing here checks for a
        // subscriber, so the handler has to be attached before a click.
        trnfButtons.Find("Button0").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            ShortCutRefineryEvent(11);
        });
        trnfButtons.Find("Button1").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            ShortCutRefineryEvent(12);
        });
        trnfButtons.Find("Button2").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            ShortCutRefineryEvent(13);
        });
        trnfButtons.Find("Button3").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            ShortCutRefineryEvent(21);
        });
        trnfButtons.Find("Button4").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            ShortCutRefineryEvent(44);
        });
        // Button4 is shown only when the MenuActivationList entry with ActivationNo 19 reports
        // IsMenuActivated.
        trnfButtons.Find("Button4").gameObject.SetActive(Config.instance.MenuActivationList.Find(m => m.ActivationNo == 19).IsMenuActivated);
    }

    IEnumerator LoadResource()
    {
        // The first yield pushes loading to the next frame, and the yield inside the loop loads
        // one page prefab per frame, spreading bundle work over several frames.
        yield return null;

        for (int i = 0; i < k_nDisplayCount; i++)
        {
            m_objDisplay[i] = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "InheritDisplay" + i);
            yield return null;
        }

        // The row prefab is loaded last. FindGear may run before this point, which is why
        // CreateGearList loads the prefab itself when it is still null.
        m_objRefineryItem = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "RefineryItem");
    }

    void InitInheritEnchant()
    {
        // Finds the page by name, so ChangeDisplay has to rename the clone to Display0 and parent
        // it under LeftDisplay before calling this.
        Transform trnfDisplay = transform.Find("LeftDisplay/Display0");

        trnfDisplay.Find("SlotTopLeft/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_084"];
        trnfDisplay.Find("SlotTopRight/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_085"];
        trnfDisplay.Find("ImageMidBg/TextDescription").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_086"];
        trnfDisplay.Find("ImageBotLeftBg/TextGold").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_087"];
        trnfDisplay.Find("ImageBotRightBg/TextSuccess").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_088"];
        trnfDisplay.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_028"];
        // 100 is formatted into the diamond button's label. The diamond cost text starts empty,
        // and ActivateInheritEnchantLevel fills it once a source is picked.
        trnfDisplay.Find("ButtonApplyHigher/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_BTN_074"], 100);
        trnfDisplay.Find("ButtonApplyHigher/ImageDia/Text").GetComponent<Text>().text = string.Empty;
        trnfDisplay.Find("ImageMidBg/Toggles/ToggleLeft/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_178"];
        // Only the left use-owned toggle is used on this page, and the right one is hidden.
        trnfDisplay.Find("ImageMidBg/Toggles/ToggleRight").gameObject.SetActive(false);


        Transform trnfInventory = transform.Find("RightDisplay");
        trnfInventory.Find("Toggles0/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_029"];
        trnfInventory.Find("Toggles0/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_030"];

        // Every handler on this page is cleared before it is added, so building the page again
        // does not stack duplicate handlers.
        trnfDisplay.Find("SlotTopLeft").GetComponent<Button>().onClick.RemoveAllListeners();
        // Previews the source as it is now. The popup opens in preview mode, so it cannot pick or
        // redirect.
        trnfDisplay.Find("SlotTopLeft").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_selectedGear != null)
            {
                m_previewGear = m_selectedGear;
                OpenGearPopup(m_previewGear, true);
            }
        });


        trnfDisplay.Find("SlotTopRight").GetComponent<Button>().onClick.RemoveAllListeners();
        // Previews the goal as it would look after inheriting. The source level is written into
        // the goal for the duration of the popup, using AwakeningLevel for ultimate gear and
        // EnchantLevel otherwise, and the saved value is written back afterwards. m_previewGear is
        // m_goalGear itself, so the restore must come after OpenGearPopup has read the value;
        // without it the goal would keep a level it does not have.
        trnfDisplay.Find("SlotTopRight").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_goalGear != null)
            {
                int defaultGoalGearLevel = m_goalGear.EnchantAwakeningLevel; // 미리보기 이후에 원래 데이터로 복구해줌
                m_previewGear = m_goalGear;

                if(m_previewGear.Gear.IsUltimateGear)
                {
                    m_previewGear.AwakeningLevel = m_selectedGear.EnchantAwakeningLevel;
                }
                else
                {
                    m_previewGear.EnchantLevel = m_selectedGear.EnchantAwakeningLevel;
                }


                OpenGearPopup(m_previewGear, true);

                if(m_previewGear.Gear.IsUltimateGear)
                {
                    m_previewGear.AwakeningLevel = defaultGoalGearLevel;
                }
                else
                {
                    m_previewGear.EnchantLevel = defaultGoalGearLevel;
                }
            }
        });

        InsertSoundEvent(trnfDisplay.Find("SlotTopLeft"), 1);
        InsertSoundEvent(trnfDisplay.Find("SlotTopRight"), 1);
        InsertSoundEvent(trnfDisplay.Find("ImageMidBg/Toggles/ToggleLeft"), 2);

        trnfDisplay.Find("SlotTopLeft/ButtonDelete").GetComponent<Button>().onClick.RemoveAllListeners();
        // Clearing the source also clears the goal, because OnCancelSlot(0) cancels slot 1 first.
        trnfDisplay.Find("SlotTopLeft/ButtonDelete").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_selectedGear != null)
            {
                OnCancelSlot(0);
            }
        });


        trnfDisplay.Find("SlotTopRight/ButtonDelete").GetComponent<Button>().onClick.RemoveAllListeners();
        // The goal's delete button is guarded on the source. A goal can only be set in phase 2,
        // which needs a source first.
        trnfDisplay.Find("SlotTopRight/ButtonDelete").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_selectedGear != null)
            {
                OnCancelSlot(1);
            }
        });

        InsertSoundEvent(trnfDisplay.Find("SlotTopLeft/ButtonDelete"), 1);
        InsertSoundEvent(trnfDisplay.Find("SlotTopRight/ButtonDelete"), 1);

        trnfDisplay.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        // The gold-paid apply. m_bUseDiaInherit must be set before SetAlertCode, which reads it,
        // and CheckEnoughResource(3) must run before ManageEventSending, which reads
        // m_bShortageWealth.
        trnfDisplay.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_selectedGear == null || m_goalGear == null)
            {
                ToastingEvent(Config.instance.Dic["A05_TXT_176"], 0, ToastPosition.Center);
                return;
            }

            m_bUseDiaInherit = false;
            m_nAlertCodeList.Clear();
            SetAlertCode();
            
            CheckEnoughResource(3);
            ManageEventSending();
        });
        InsertSoundEvent(trnfDisplay.Find("ButtonApply"), 1);

        trnfDisplay.Find("ButtonApplyHigher").GetComponent<Button>().onClick.RemoveAllListeners();
        // The diamond-paid apply. It follows the same order but checks Dia against the diamond
        // cost through type 1, and ManageEventSending then tests m_bShortageResource1.
        trnfDisplay.Find("ButtonApplyHigher").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_selectedGear == null || m_goalGear == null)
            {
                ToastingEvent(Config.instance.Dic["A05_TXT_176"], 0, ToastPosition.Center);
                return;
            }

            m_bUseDiaInherit = true;
            m_nAlertCodeList.Clear();
            SetAlertCode();

            CheckEnoughResource(1);
            ManageEventSending();
        });
        InsertSoundEvent(trnfDisplay.Find("ButtonApplyHigher"), 1);

        trnfInventory.Find("Toggles0/Toggle0").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        // The tab toggles for this page live under Toggles0. Turning one on points the lists at
        // that tab and reruns the current phase's filter, and turning one off only restyles its
        // label.
        trnfInventory.Find("Toggles0/Toggle0").GetComponent<Toggle>().onValueChanged.AddListener(
            delegate (bool value)
            {
                if (value)
                {
                    OnChangeInventoryToggleValue(0);
                }
                else
                {
                    OffChangeInventoryToggleValue(0);
                }
            }
        );
        trnfInventory.Find("Toggles0/Toggle1").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfInventory.Find("Toggles0/Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(
            delegate (bool value)
            {
                if (value)
                {
                    OnChangeInventoryToggleValue(1);
                }
                else
                {
                    OffChangeInventoryToggleValue(1);
                }
            }
        );
        InsertSoundEvent(trnfInventory.Find("Toggles0/Toggle0"), 1);
        InsertSoundEvent(trnfInventory.Find("Toggles0/Toggle1"), 1);


        // Builds the page-switch buttons with button 0 marked as the current page.
        InitTopButtons(trnfDisplay, 0);
    }

    void InitInheritElemental()
    {
        // Wired the same way as the enchant page, but for Display1 and the Toggles1 tab group.
        Transform trnfDisplay = transform.Find("LeftDisplay/Display1");

        trnfDisplay.Find("SlotTopLeft/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_090"];
        trnfDisplay.Find("SlotTopRight/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_091"];
        trnfDisplay.Find("ImageMidBg/TextDescription").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_092"];
        trnfDisplay.Find("ImageBotLeftBg/TextGold").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_093"];
        trnfDisplay.Find("ImageBotRightBg/TextSuccess").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_094"];
        trnfDisplay.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_031"];
        trnfDisplay.Find("ImageMidBg/Toggles/ToggleLeft/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_179"];
        trnfDisplay.Find("ButtonApplyHigher/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_BTN_074"], 100);
        trnfDisplay.Find("ButtonApplyHigher/ImageDia/Text").GetComponent<Text>().text = string.Empty;

        trnfDisplay.Find("ImageMidBg/Toggles/ToggleRight").gameObject.SetActive(false);

        Transform trnfInventory = transform.Find("RightDisplay");
        trnfInventory.Find("Toggles1/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_032"];
        trnfInventory.Find("Toggles1/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_033"];

        trnfDisplay.Find("SlotTopLeft").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfDisplay.Find("SlotTopLeft").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_selectedGear != null)
            {
                m_previewGear = m_selectedGear;
                OpenGearPopup(m_previewGear, true);
            }
        });


        trnfDisplay.Find("SlotTopRight").GetComponent<Button>().onClick.RemoveAllListeners();
        // The goal preview for attribute enchant shows the source level capped at the goal's
        // MaxGearAttrEnchantLevel. A source at 8 with a cap of 5 previews as 5, and a source at 3
        // previews as 3. The goal's own level is written back once the popup is filled.
        trnfDisplay.Find("SlotTopRight").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_goalGear != null)
            {
                int defaultGoalGearLevel = m_goalGear.AttrEnchantLevel; // 미리보기 이후에 원래 데이터로 복구해줌
                m_previewGear = m_goalGear;

                if (m_selectedGear.AttrEnchantLevel > m_goalGear.MaxGearAttrEnchantLevel)
                {
                    m_previewGear.AttrEnchantLevel = m_goalGear.MaxGearAttrEnchantLevel;
                }
                else
                {
                    m_previewGear.AttrEnchantLevel = m_selectedGear.AttrEnchantLevel;
                }

                OpenGearPopup(m_previewGear, true);
                m_previewGear.AttrEnchantLevel = defaultGoalGearLevel;
            }
        });

        InsertSoundEvent(trnfDisplay.Find("SlotTopLeft"), 1);
        InsertSoundEvent(trnfDisplay.Find("SlotTopRight"), 1);
        InsertSoundEvent(trnfDisplay.Find("ImageMidBg/Toggles/ToggleLeft"), 2);


        trnfDisplay.Find("SlotTopLeft/ButtonDelete").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfDisplay.Find("SlotTopLeft/ButtonDelete").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_selectedGear != null)
            {
                OnCancelSlot(0);
            }
        });


        trnfDisplay.Find("SlotTopRight/ButtonDelete").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfDisplay.Find("SlotTopRight/ButtonDelete").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_selectedGear != null)
            {
                OnCancelSlot(1);
            }
        });

        InsertSoundEvent(trnfDisplay.Find("SlotTopLeft/ButtonDelete"), 1);
        InsertSoundEvent(trnfDisplay.Find("SlotTopRight/ButtonDelete"), 1);

        trnfDisplay.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        // The gold-paid apply for the attribute page, with the same ordering rules as the enchant
        // page.
        trnfDisplay.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_selectedGear == null || m_goalGear == null)
            {
                ToastingEvent(Config.instance.Dic["A05_TXT_176"], 0, ToastPosition.Center);
                return;
            }

            m_bUseDiaInherit = false;
            m_nAlertCodeList.Clear();
            SetAlertCode();

            CheckEnoughResource(3);
            ManageEventSending();
        });
        InsertSoundEvent(trnfDisplay.Find("ButtonApply"), 1);

        trnfDisplay.Find("ButtonApplyHigher").GetComponent<Button>().onClick.RemoveAllListeners();
        // The diamond-paid apply for the attribute page.
        trnfDisplay.Find("ButtonApplyHigher").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_selectedGear == null || m_goalGear == null)
            {
                ToastingEvent(Config.instance.Dic["A05_TXT_176"], 0, ToastPosition.Center);
                return;
            }

            m_bUseDiaInherit = true;
            m_nAlertCodeList.Clear();
            SetAlertCode();

            CheckEnoughResource(1);
            ManageEventSending();
        });
        InsertSoundEvent(trnfDisplay.Find("ButtonApplyHigher"), 1);

        trnfInventory.Find("Toggles1/Toggle0").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        // The attribute page's tab toggles live under Toggles1 and drive the same handlers as the
        // other pages.
        trnfInventory.Find("Toggles1/Toggle0").GetComponent<Toggle>().onValueChanged.AddListener(
            delegate (bool value)
            {
                if (value)
                {
                    OnChangeInventoryToggleValue(0);
                }
                else
                {
                    OffChangeInventoryToggleValue(0);
                }
            }
        );
        trnfInventory.Find("Toggles1/Toggle1").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfInventory.Find("Toggles1/Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(
            delegate (bool value)
            {
                if (value)
                {
                    OnChangeInventoryToggleValue(1);
                }
                else
                {
                    OffChangeInventoryToggleValue(1);
                }
            }
        );
        InsertSoundEvent(trnfInventory.Find("Toggles1/Toggle0"), 1);
        InsertSoundEvent(trnfInventory.Find("Toggles1/Toggle1"), 1);


        InitTopButtons(trnfDisplay, 1);
    }

    void InitInheritRune()
    {
        // Wired the same way as the other two pages, but for Display2 and Toggles2. The
        // description and button texts use their own keys.
        Transform trnfDisplay = transform.Find("LeftDisplay/Display2");

        trnfDisplay.Find("SlotTopLeft/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_090"];
        trnfDisplay.Find("SlotTopRight/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_091"];
        trnfDisplay.Find("ImageMidBg/TextDescription").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_216"];
        trnfDisplay.Find("ImageBotLeftBg/TextGold").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_093"];
        trnfDisplay.Find("ImageBotRightBg/TextSuccess").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_094"];
        trnfDisplay.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_073"];
        trnfDisplay.Find("ImageMidBg/Toggles/ToggleLeft/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_179"];
        trnfDisplay.Find("ButtonApplyHigher/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_BTN_074"], 100);
        trnfDisplay.Find("ButtonApplyHigher/ImageDia/Text").GetComponent<Text>().text = string.Empty;

        trnfDisplay.Find("ImageMidBg/Toggles/ToggleRight").gameObject.SetActive(false);

        Transform trnfInventory = transform.Find("RightDisplay");
        trnfInventory.Find("Toggles2/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_032"];
        trnfInventory.Find("Toggles2/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_033"];

        trnfDisplay.Find("SlotTopLeft").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfDisplay.Find("SlotTopLeft").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_selectedGear != null)
            {
                m_previewGear = m_selectedGear;
                OpenGearPopup(m_previewGear, true);
            }
        });


        trnfDisplay.Find("SlotTopRight").GetComponent<Button>().onClick.RemoveAllListeners();
        // The rune preview rebuilds the goal's rune list from the source's runes. Each value is
        // capped at the MaxValue of the GearRuneEnchantSetting for the goal's GearId and Grade and
        // the rune's RuneId, and a rune with no setting keeps the source value uncapped. A source
        // rune of 5 against a max of 3 previews as 3. Runes the goal has but the source lacks do
        // not appear in the preview.
        trnfDisplay.Find("SlotTopRight").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_goalGear != null)
            {
                List<HeroGearRune> defaultRuneList = new List<HeroGearRune>(m_goalGear.HeroGearRuneList); // 미리보기 이후에 원래 데이터로 복구해줌
                m_previewGear = m_goalGear;

                m_previewGear.HeroGearRuneList.Clear();
   
                for(int i = 0; i < m_selectedGear.HeroGearRuneList.Count; i++)
                {
                    GearRuneEnchantSetting runeSetting = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == m_previewGear.GearId && a.Grade == m_previewGear.Grade && a.RuneId == m_selectedGear.HeroGearRuneList[i].RuneId);
                    float maxValue = runeSetting != null ? runeSetting.MaxValue : m_selectedGear.HeroGearRuneList[i].Value;
                    if (m_selectedGear.HeroGearRuneList[i].Value > maxValue)
                    {
                        m_previewGear.HeroGearRuneList.Add(
                            new HeroGearRune(m_previewGear.AccountHeroGearId, m_selectedGear.HeroGearRuneList[i].RuneId, maxValue)
                            );

                    }
                    else
                    {
                        m_previewGear.HeroGearRuneList.Add(
                            new HeroGearRune(m_previewGear.AccountHeroGearId, m_selectedGear.HeroGearRuneList[i].RuneId, m_selectedGear.HeroGearRuneList[i].Value)
                            );
                    }
                }

                OpenGearPopup(m_previewGear, true);

                // The preview entries were new objects, so reinstating a copy of the saved list
                // returns the goal to its own rune values.
                m_previewGear.HeroGearRuneList.Clear();
                m_previewGear.HeroGearRuneList = new List<HeroGearRune>(defaultRuneList);

            }
        });

        InsertSoundEvent(trnfDisplay.Find("SlotTopLeft"), 1);
        InsertSoundEvent(trnfDisplay.Find("SlotTopRight"), 1);
        InsertSoundEvent(trnfDisplay.Find("ImageMidBg/Toggles/ToggleLeft"), 2);


        trnfDisplay.Find("SlotTopLeft/ButtonDelete").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfDisplay.Find("SlotTopLeft/ButtonDelete").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_selectedGear != null)
            {
                OnCancelSlot(0);
            }
        });


        trnfDisplay.Find("SlotTopRight/ButtonDelete").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfDisplay.Find("SlotTopRight/ButtonDelete").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_selectedGear != null)
            {
                OnCancelSlot(1);
            }
        });

        InsertSoundEvent(trnfDisplay.Find("SlotTopLeft/ButtonDelete"), 1);
        InsertSoundEvent(trnfDisplay.Find("SlotTopRight/ButtonDelete"), 1);

        trnfDisplay.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        // The gold-paid apply for the rune page. GameConfig supplies the cost here instead of a
        // recipe.
        trnfDisplay.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_selectedGear == null || m_goalGear == null)
            {
                ToastingEvent(Config.instance.Dic["A05_TXT_176"], 0, ToastPosition.Center);
                return;
            }

            m_bUseDiaInherit = false;
            m_nAlertCodeList.Clear();
            SetAlertCode();

            CheckEnoughResource(3);
            ManageEventSending();
        });
        InsertSoundEvent(trnfDisplay.Find("ButtonApply"), 1);

        trnfDisplay.Find("ButtonApplyHigher").GetComponent<Button>().onClick.RemoveAllListeners();
        // The diamond-paid apply for the rune page.
        trnfDisplay.Find("ButtonApplyHigher").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_selectedGear == null || m_goalGear == null)
            {
                ToastingEvent(Config.instance.Dic["A05_TXT_176"], 0, ToastPosition.Center);
                return;
            }

            m_bUseDiaInherit = true;
            m_nAlertCodeList.Clear();
            SetAlertCode();

            CheckEnoughResource(1);
            ManageEventSending();
        });
        InsertSoundEvent(trnfDisplay.Find("ButtonApplyHigher"), 1);

        trnfInventory.Find("Toggles2/Toggle0").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfInventory.Find("Toggles2/Toggle0").GetComponent<Toggle>().onValueChanged.AddListener(
            delegate (bool value)
            {
                if (value)
                {
                    OnChangeInventoryToggleValue(0);
                }
                else
                {
                    OffChangeInventoryToggleValue(0);
                }
            }
        );
        trnfInventory.Find("Toggles2/Toggle1").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfInventory.Find("Toggles2/Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(
            delegate (bool value)
            {
                if (value)
                {
                    OnChangeInventoryToggleValue(1);
                }
                else
                {
                    OffChangeInventoryToggleValue(1);
                }
            }
        );
        InsertSoundEvent(trnfInventory.Find("Toggles2/Toggle0"), 1);
        InsertSoundEvent(trnfInventory.Find("Toggles2/Toggle1"), 1);


        InitTopButtons(trnfDisplay, 2);
    }

    /// <summary>
    /// The opening sequence. InitTransform must run first because FindGear builds rows under
    /// m_trnfRightDisplay. m_nInventoryIndex and m_nFilterPhase are set before Toggle0 is switched
    /// on, because that toggle's handler builds page 0 and refilters using both values.
    /// bEnchantable only controls the notice mark on Button0.
    /// </summary>
    public void EntryAction(bool bEnchantable = false)
	{	
        InitTransform();
        InitString();
        InitToggle();
        InitButton();

        FindGear();

        m_nInventoryIndex = 0;
        m_nFilterPhase = 1;

        transform.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
        transform.Find("Toggles/Button0/ContentsNoticeMark").gameObject.SetActive(bEnchantable);
    }

    /// <summary>
    /// Labels and wires the three page-switch buttons inside one page, with nDisplayIndex marking
    /// the current one. The handlers are cleared first because each page runs this once when it is
    /// built.
    /// </summary>
    void InitTopButtons(Transform trnfParentDisplay, int nDisplayIndex)
    {
        Transform trnfButtons = trnfParentDisplay.Find("ToggleBg/Buttons");
        trnfButtons.Find("Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_069"];
        trnfButtons.Find("Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_070"];
        trnfButtons.Find("Button2/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_071"];

        Button button0 = trnfButtons.Find("Button0").GetComponent<Button>();
        Button button1 = trnfButtons.Find("Button1").GetComponent<Button>();
        Button button2 = trnfButtons.Find("Button2").GetComponent<Button>();
        ChangeTopButtons(button0, nDisplayIndex, 0);
        ChangeTopButtons(button1, nDisplayIndex, 1);
        ChangeTopButtons(button2, nDisplayIndex, 2);

        button0.onClick.RemoveAllListeners();
        button1.onClick.RemoveAllListeners();
        button2.onClick.RemoveAllListeners();

        // m_nDisplayIndex is assigned before ChangeDisplay because ChangeDisplay, InitDisplay's
        // callers and the filters all work from the field. The page is reset and the right list
        // reopens on the equipped tab unless direct mode is active.
        button0.onClick.AddListener(delegate ()
        {
            SetPopupPageEvent(1931);
            m_nDisplayIndex = 0;
            ChangeDisplay(0);
            InitDisplay(m_trnfDisplay[0]);
            
            if (m_bIsDirect == false)
            {
                m_nInventoryIndex = 0;
            }
            ActivateInventory();
        });
        button1.onClick.AddListener(delegate ()
        {
            SetPopupPageEvent(1932);
            m_nDisplayIndex = 1;
            ChangeDisplay(1);
            InitDisplay(m_trnfDisplay[1]);

            if (m_bIsDirect == false)
            {
                m_nInventoryIndex = 0;
            }
            ActivateInventory();
        });
        button2.onClick.AddListener(delegate ()
        {
            SetPopupPageEvent(1933);
            m_nDisplayIndex = 2;
            ChangeDisplay(2);
            InitDisplay(m_trnfDisplay[2]);

            if (m_bIsDirect == false)
            {
                m_nInventoryIndex = 0;
            }
            ActivateInventory();
        });
    }

    /// <summary>
    /// Closes an alert only if one is open, because GameObject.Find returns active objects only. It
    /// then restyles the toggle, rebuilds the chosen page from an empty state and reopens the right
    /// list. UpdateInheritGearEnchantLevel also calls this to reset the page after a successful
    /// send.
    /// </summary>
    void OnChangeLeftToggleValue(int nDisplayIndex)
    {
        GameObject goAlert = GameObject.Find("PanelPopupRefinery/PopupAlert");
        if (goAlert != null)
        {
            goAlert.SetActive(false);
        }

        Toggle toggle = transform.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
        ChangeToggleLabel(toggle);

        m_nDisplayIndex = nDisplayIndex;

        ChangeDisplay(nDisplayIndex);
        InitDisplay(m_trnfDisplay[nDisplayIndex]);
        if (m_bIsDirect == false)
        {
            m_nInventoryIndex = 0;
        }
        ActivateInventory();
    }

    /// <summary>
    /// Restyles the label only. The page stays as it was until another toggle is turned on.
    /// </summary>
    void OffChangeLeftToggleValue(int nDisplayIndex)
    {
        Toggle toggle = transform.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
        ChangeToggleLabel(toggle);
    }

    /// <summary>
    /// An on toggle gets size 33, the darker colour and an outline; an off toggle gets size 30, the
    /// lighter colour and no outline. resizeTextMaxSize is set together with fontSize so that a
    /// best-fit label cannot grow past the chosen size.
    /// </summary>
    void ChangeToggleLabel(Toggle toggle)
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
    /// Only the check mark, colour and outline differ between the current button and the others.
    /// The size is 28 in both cases.
    /// </summary>
    void ChangeTopButtons(Button button, int nDisplayIndex, int nButtonIndex)
    {
        Text label = button.transform.Find("Text").GetComponent<Text>();
        if (nDisplayIndex == nButtonIndex)
        {
            button.transform.Find("Background/CheckMark").gameObject.SetActive(true);

            label.fontSize = 28;
            label.resizeTextMaxSize = 28;
            label.color = new Color32(109, 60, 30, 255);
            label.GetComponent<Outline>().enabled = true;
        }
        else
        {
            button.transform.Find("Background/CheckMark").gameObject.SetActive(false);

            label.fontSize = 28;
            label.resizeTextMaxSize = 28;
            label.color = new Color32(219, 167, 113, 255);
            label.GetComponent<Outline>().enabled = false;
        }
    }

    /// <summary>
    /// Hides every page that has been built, then shows the page at m_nDisplayIndex, building it on
    /// first use. Callers set m_nDisplayIndex before calling.
    /// </summary>
    public void ChangeDisplay(int nDisplayIndex)
    {
        Debug.Log("Change Display");
        for (int i = 0; i < m_trnfDisplay.Length; i++)
        {
            if (m_trnfDisplay[i] != null)
            {
                m_trnfDisplay[i].gameObject.SetActive(false);
            }
        }

        // First use of this page: clone the prefab, loading it here if LoadResource has not
        // reached it yet.
        if (m_trnfDisplay[m_nDisplayIndex] == null)
        {
            if (m_objDisplay[m_nDisplayIndex] == null)
            {
                m_objDisplay[m_nDisplayIndex] = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "InheritDisplay" + m_nDisplayIndex);
            }
            m_trnfDisplay[m_nDisplayIndex] = Instantiate(m_objDisplay[m_nDisplayIndex]).transform;
            m_trnfDisplay[m_nDisplayIndex].name = "Display" + m_nDisplayIndex;
            // SetParent keeps the world transform by default, so the anchored position and scale
            // are set afterwards to place the clone inside LeftDisplay at panel scale.
            m_trnfDisplay[m_nDisplayIndex].SetParent(transform.Find("LeftDisplay"));
            m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-450f, -21f, 0f);
            m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().localScale = Vector3.one;
        

            // Wiring runs after the clone is named and parented, because each InitInherit method
            // finds its page as LeftDisplay/Display{n}. It runs only once per page, and later
            // visits take the else branch.
            switch (m_nDisplayIndex)
            {
                case 0:
                    {
                        InitInheritEnchant();
                        break;
                    }
                case 1:
                    {
                        InitInheritElemental();
                        break;
                    }
                case 2:
                    {
                        InitInheritRune();
                        break;
                    }
            }
        }
        else
        {
            m_trnfDisplay[m_nDisplayIndex].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Resets a page to its empty state: costs at zero, no goal or preview, phase 1, select mark
    /// hidden, both slots blank with the grd_01 frame, and cost and rate texts at "0". The source
    /// and the use-owned toggle survive only in direct mode.
    /// </summary>
    void InitDisplay(Transform trnf)
    {
        m_nRequireWealth = 0;
        m_nOwnWealth = 0;
        m_nUnownWealth = 0;

        if (m_bIsDirect == false)
        {
            m_selectedGear = null;
            m_nSelectedItemIndex = -1;
        }

        m_goalGear = null;
        m_previewGear = null;

        m_nFilterPhase = 1;

        m_trnfSelectMark.gameObject.SetActive(false);

        if (trnf.Find("SlotTopLeft") != null)
        {
            Transform trnfDiv = trnf.Find("SlotTopLeft");
            trnfDiv.Find("TextValue").gameObject.SetActive(false);
            trnfDiv.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            trnfDiv.Find("ImageItem").gameObject.SetActive(false);
            trnfDiv.Find("ImageEffect").gameObject.SetActive(false);
            trnfDiv.Find("ImageArrow").gameObject.SetActive(true);
            trnfDiv.Find("ImageLock").gameObject.SetActive(false);
            trnfDiv.Find("TextTier").gameObject.SetActive(false);

            if (trnfDiv.Find("ButtonDelete") != null)
            {
                trnfDiv.Find("ButtonDelete").gameObject.SetActive(false);
            }
        }

        if (trnf.Find("SlotTopRight") != null)
        {
            Transform trnfDiv = trnf.Find("SlotTopRight");
            trnfDiv.Find("TextValue").gameObject.SetActive(false);
            trnfDiv.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            trnfDiv.Find("ImageItem").gameObject.SetActive(false);
            trnfDiv.Find("ImageEffect").gameObject.SetActive(false);
            trnfDiv.Find("ImageLock").gameObject.SetActive(false);
            trnfDiv.Find("TextTier").gameObject.SetActive(false);

            if (trnfDiv.Find("ImageArrow") != null)
            {
                trnfDiv.Find("ImageArrow").gameObject.SetActive(false);
            }

            if (trnfDiv.Find("ButtonDelete") != null)
            {
                trnfDiv.Find("ButtonDelete").gameObject.SetActive(false);
            }
        }

        if (trnf.Find("TextUpBP") != null)
        {
            trnf.Find("TextUpBP").gameObject.SetActive(false);
        }

        if (trnf.Find("ImageIconArrow") != null)
        {
            trnf.Find("ImageIconArrow").gameObject.SetActive(false);
        }

        if (trnf.Find("ImageMidBg") != null)
        {
            trnf.Find("ImageMidBg/TextDescription").gameObject.SetActive(true);

            if (trnf.Find("ImageMidBg/Toggles") != null)
            {
                // The toggles stay hidden until a source is picked, and the ActivateInherit
                // methods show them again.
                trnf.Find("ImageMidBg/Toggles").gameObject.SetActive(false);
            }
            if (trnf.Find("ImageMidBg/Toggles/ToggleLeft") != null)
            {
                // Replaces the cached toggle behind m_bUseOwned with this page's toggle, so later
                // reads follow the page on screen.
                m_toggleUseOwned = trnf.Find("ImageMidBg/Toggles/ToggleLeft").GetComponent<Toggle>();
                if (m_bIsDirect == false)
                {
                    // Outside direct mode, each reset turns use-owned back on.
                    m_toggleUseOwned.isOn = true;
                }
            }
        }

        if (trnf.Find("ImageBotLeftBg") != null)
        {
            trnf.Find("ImageBotLeftBg/TextValue").GetComponent<Text>().text = "0";
        }
        if (trnf.Find("ImageBotRightBg") != null)
        {
            trnf.Find("ImageBotRightBg/TextValue").GetComponent<Text>().text = "0";
        }

        trnf.Find("ButtonApplyHigher/ImageDia/Text").GetComponent<Text>().text = string.Empty;
    }

    /// <summary>
    /// Setting isOn to false fires onValueChanged only when the value changes, so toggles that are
    /// already off get their handler invoked by hand. Either way every toggle's off handler runs
    /// and its label is restyled.
    /// </summary>
    void SetAllToggleOff(Transform trnfToggleGroup)
    {
        for (int i = 0; i < trnfToggleGroup.childCount; i++)
        {
            int nTmp = i;
            if (trnfToggleGroup.GetChild(nTmp).GetComponent<Toggle>().isOn)
            {
                trnfToggleGroup.GetChild(nTmp).GetComponent<Toggle>().isOn = false;
            }
            else
            {
                trnfToggleGroup.GetChild(nTmp).GetComponent<Toggle>().onValueChanged.Invoke(false);
            }
        }
    }

    /// <summary>
    /// Builds both lists from the selected character: every equipped gear, plus inventory slots of
    /// item type 1 that are identified, cast to HeroGear. Both lists are sorted before rows are
    /// made, so row i on each board stands for element i. CreateGearList only appends rows, so
    /// running this on a populated board would add a second set; later updates go through
    /// RefreshGear, which reuses rows.
    /// </summary>
    void FindGear()
    {
        m_equippedGearList.Clear();
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
        {
            m_equippedGearList.Add(Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear);
        }

        m_invenGearList.Clear();
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.InventoryList.Count; i++)
        {
            if (Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItemType == 1)
            {
                if( ((HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem ).Identified == false)
                {
                    continue; 
                }
                m_invenGearList.Add((HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem);
            }
        }

        SortGearList(m_equippedGearList);
        SortGearList(m_invenGearList);
        CreateGearList(m_equippedGearList, m_trnfRightDisplay.Find("Equipped/Mask/Board"));
        CreateGearList(m_invenGearList, m_trnfRightDisplay.Find("Inventory/Mask/Board"));
    }

    /// <summary>
    /// Orders by GearType ascending. Within one type it orders by a packed key descending, then by
    /// GearId descending. The key is Tier*100000 + Grade*10000 + EnchantAwakeningLevel*100 +
    /// AttrEnchantLevel: tier 3, grade 2, level 5, attribute 4 gives 320504, which sorts ahead of
    /// tier 3, grade 1, level 9, attribute 9 at 310909.
    /// </summary>
    void SortGearList(List<HeroGear> gearList)
    {
        gearList.Sort(delegate (HeroGear gear1, HeroGear gear2)
        {
            if (gear1.GearType < gear2.GearType)
            {
                return -1;
            }
            else if (gear1.GearType == gear2.GearType)
            {
                uint u1 = 0;
                uint u2 = 0;
                // Each term keeps to its own digits only while AttrEnchantLevel and
                // EnchantAwakeningLevel stay below 100 and Grade stays below 10. Past those
                // bounds, one term spills into the next and the ranking mixes.
                u1 += (uint)(gear1.Tier * 100000);
                u1 += (uint)(gear1.Grade * 10000);
                u1 += (uint)(gear1.EnchantAwakeningLevel * 100);
                u1 += (uint)(gear1.AttrEnchantLevel);

                u2 += (uint)(gear2.Tier * 100000);
                u2 += (uint)(gear2.Grade * 10000);
                u2 += (uint)(gear2.EnchantAwakeningLevel * 100);
                u2 += (uint)(gear2.AttrEnchantLevel);

                if ( u1 < u2 )
                {
                    return 1;
                }
                else if(u1 == u2)
                {
                    if(gear1.GearId < gear2.GearId)
                    {
                        return 1;
                    }
                    else if (gear1.GearId == gear2.GearId)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return 1;
            }
        });
    }

    /// <summary>
    /// Clones one row per gear, in list order, under trnfParent, then fills its slot and its tab.
    /// Position, offsets, scale and rotation are reset after SetParent so the row sits on its
    /// anchors at panel scale.
    /// </summary>
    void CreateGearList(List<HeroGear> gearList, Transform trnfParent)
    {
        if (m_objRefineryItem == null)
        {
            m_objRefineryItem = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "RefineryItem");
        }


        for (int z = 0; z < gearList.Count; z++)
        {
            GameObject goRefineryItem = Instantiate(m_objRefineryItem);
            RectTransform trnfNew = goRefineryItem.GetComponent<RectTransform>();
            trnfNew.SetParent(trnfParent);
            trnfNew.anchoredPosition3D = Vector3.zero;
            trnfNew.offsetMin = Vector2.zero;
            trnfNew.offsetMax = Vector2.zero;
            trnfNew.localScale = Vector3.one;
            trnfNew.localRotation = Quaternion.Euler(Vector3.zero);

            AssembleGearSlot(goRefineryItem.transform.Find("Slot"), gearList[z]);
            AssembleGearTab(goRefineryItem.transform.Find("Tab"), gearList[z]);

        }
    }

    /// <summary>
    /// Appends one blank row. RefreshGear fills it by index straight afterwards, so the new row
    /// must end up as the last child.
    /// </summary>
    void CreateGear(Transform trnfParent)
    {
        if (m_objRefineryItem == null)
        {
            m_objRefineryItem = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "RefineryItem");
        }

        GameObject goRefineryItem = Instantiate(m_objRefineryItem);
        RectTransform trnfNew = goRefineryItem.GetComponent<RectTransform>();
        trnfNew.SetParent(trnfParent);
        trnfNew.anchoredPosition3D = Vector3.zero;
        trnfNew.offsetMin = Vector2.zero;
        trnfNew.offsetMax = Vector2.zero;
        trnfNew.localScale = Vector3.one;
        trnfNew.localRotation = Quaternion.Euler(Vector3.zero);
    }

    /// <summary>
    /// Rebuilds both lists from the character after an inherit and reuses existing rows by index.
    /// Row i gets gear i, rows beyond the list are hidden, and missing rows are appended. Unlike
    /// FindGear, this keeps unidentified inventory gear, and the filters hide it later.
    /// </summary>
    void RefreshGear()
    {
        m_equippedGearList.Clear();
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
        {
            m_equippedGearList.Add(Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear);
        }

        m_invenGearList.Clear();
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.InventoryList.Count; i++)
        {
            if (Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItemType == 1)
            {
                m_invenGearList.Add((HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem);
            }
        }

        SortGearList(m_equippedGearList);
        SortGearList(m_invenGearList);

        Transform nowBoard = m_trnfRightDisplay.Find("Equipped/Mask/Board");
        for (int i = 0; i < nowBoard.childCount; i++)
        {
            if (i < m_equippedGearList.Count)
            {
                AssembleGearSlot(nowBoard.GetChild(i).Find("Slot"), m_equippedGearList[i]);
                AssembleGearTab(nowBoard.GetChild(i).Find("Tab"), m_equippedGearList[i]);
            }
            else
            {
                // Surplus rows stay hidden, because the filters only visit rows below the list
                // count.
                nowBoard.GetChild(i).gameObject.SetActive(false);
            }
        }

        // Each CreateGear call appends at index i, because childCount equals i on every pass of
        // this loop.
        if (nowBoard.childCount < m_equippedGearList.Count)
        {
            for (int i = nowBoard.childCount; i < m_equippedGearList.Count; i++)
            {
                CreateGear(nowBoard);
                AssembleGearSlot(nowBoard.GetChild(i).Find("Slot"), m_equippedGearList[i]);
                AssembleGearTab(nowBoard.GetChild(i).Find("Tab"), m_equippedGearList[i]);
            }
        }


        nowBoard = m_trnfRightDisplay.Find("Inventory/Mask/Board");
        for (int i = 0; i < nowBoard.childCount; i++)
        {
            if (i < m_invenGearList.Count)
            {
                AssembleGearSlot(nowBoard.GetChild(i).Find("Slot"), m_invenGearList[i]);
                AssembleGearTab(nowBoard.GetChild(i).Find("Tab"), m_invenGearList[i]);
            }
            else
            {
                nowBoard.GetChild(i).gameObject.SetActive(false);
            }
        }

        if (nowBoard.childCount < m_invenGearList.Count)
        {
            for (int i = nowBoard.childCount; i < m_invenGearList.Count; i++)
            {
                CreateGear(nowBoard);
                AssembleGearSlot(nowBoard.GetChild(i).Find("Slot"), m_invenGearList[i]);
                AssembleGearTab(nowBoard.GetChild(i).Find("Tab"), m_invenGearList[i]);
            }
        }
    }

    /// <summary>
    /// Phase 1. Shows the panel for m_nInventoryIndex scrolled to the top, then turns on only the
    /// rows whose gear has something to give on the current page. Rows are addressed in step with
    /// m_nowGearList, so the board and the list must match in order and length.
    /// </summary>
    void FirstFilterGear()
    {
        RectTransform nowBoard = null;
        if (m_nInventoryIndex == 0)
        {
            m_trnfRightDisplay.Find("Inventory").gameObject.SetActive(false);
            m_trnfRightDisplay.Find("Equipped").gameObject.SetActive(true);
            nowBoard = m_trnfNowBoard;
            m_trnfRightDisplay.Find("Equipped").GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
        }
        else if (m_nInventoryIndex == 1)
        {
            m_trnfRightDisplay.Find("Equipped").gameObject.SetActive(false);
            m_trnfRightDisplay.Find("Inventory").gameObject.SetActive(true);
            nowBoard = m_trnfNowBoard;
            m_trnfRightDisplay.Find("Inventory").GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
        }

        switch (m_nDisplayIndex)
        {
            case 0:
                {
                    for (int i = 0; i < m_nowGearList.Count; i++)
                    {
                        // Enchant page: hides gear whose EquippedSlotId is 12 and gear whose
                        // EnchantAwakeningLevel is zero or below.
                        if (m_nowGearList[i].EquippedSlotId == 12 || m_nowGearList[i].EnchantAwakeningLevel <= 0)
                        {
                            nowBoard.GetChild(i).gameObject.SetActive(false);
                        }
                        else
                        {
                            int nTmp = i;
                            DraftActiveRefineryGear(nowBoard.GetChild(nTmp), nTmp);
                        }
                    }
                    break;
                }
            case 1:
                {
                    for (int i = 0; i < m_nowGearList.Count; i++)
                    {
                        // Attribute page: hides GearType above 400 and gear with no
                        // attribute-enchant level.
                        if (m_nowGearList[i].GearType > 400 || m_nowGearList[i].AttrEnchantLevel <= 0)
                        {
                            nowBoard.GetChild(i).gameObject.SetActive(false);
                        }
                        else
                        {
                            int nTmp = i;
                            DraftActiveRefineryGear(nowBoard.GetChild(nTmp), nTmp);
                        }
                    }

                    break;
                }
            case 2:
                {
                    for (int i = 0; i < m_nowGearList.Count; i++)
                    {
                        int nTmp = i;
                        // Rune page: needs GearType of at most 400, Grade 2 or higher and at least
                        // one rune with a positive value.
                        if (m_nowGearList[i].GearType > 400 || m_nowGearList[i].Grade < 2)
                        {
                            nowBoard.GetChild(i).gameObject.SetActive(false);
                        }
                        else
                        {
                            bool hasValue = false;
                            for (int z = 0; z < m_nowGearList[i].HeroGearRuneList.Count; z++)
                            {
                                if (m_nowGearList[i].HeroGearRuneList[z].Value > 0)
                                {
                                    hasValue = true;
                                    break;
                                }
                            }

                            if (hasValue)
                            {
                                DraftActiveRefineryGear(nowBoard.GetChild(nTmp), nTmp);
                            }
                            else
                            {
                                nowBoard.GetChild(i).gameObject.SetActive(false);
                            }
                        }
                    }

                    break;
                }
        }

        // Runs after the page filter, so unidentified gear stays hidden even when it passed.
        for (int i = 0; i < m_nowGearList.Count; i++)
        {
            if (m_nowGearList[i].Identified == false)
            {
                nowBoard.GetChild(i).gameObject.SetActive(false);
            }
        }

        // Direct mode: locate the preset source in the list while counting hidden rows up to it,
        // mark it, scroll to it, and then leave direct mode.
        if (m_bIsDirect)
        {
            int nTempCount = 0;
            for (int i = 0; i < m_nowGearList.Count; i++)
            {
                if (nowBoard.GetChild(i).gameObject.activeSelf == false)
                {
                    nTempCount++;
                }
                if (m_nowGearList[i].AccountHeroGearId == m_selectedGear.AccountHeroGearId)
                {
                    m_nSelectedItemIndex = i;
                    break;
                }
            }
            ActivateTabEvent();
            // The position is 1 minus the row's offset divided by the scrollable height, which is
            // the board height minus one row. The row read for the offset sits at the source index
            // minus the hidden rows counted. A row at y -300 on a 1200-high board with 200-high
            // rows gives 1 - 300/1000 = 0.7.
            nowBoard.parent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1 - (Mathf.Abs(nowBoard.GetChild(m_nSelectedItemIndex- nTempCount).GetComponent<RectTransform>().anchoredPosition.y) / (nowBoard.GetComponent<RectTransform>().rect.height - nowBoard.GetChild(m_nSelectedItemIndex).GetComponent<RectTransform>().rect.height));
            // Cleared so that later page switches and refilters reset the selection normally.
            m_bIsDirect = false;
        }
    }

    /// <summary>
    /// Phase 2. Shows only the rows that can receive from m_selectedGear on the current page. The
    /// panel and scroll handling are the same as in phase 1.
    /// </summary>
    void SecondFilterGear()
    {
        RectTransform nowBoard = null;
        if (m_nInventoryIndex == 0)
        {
            m_trnfRightDisplay.Find("Inventory").gameObject.SetActive(false);
            m_trnfRightDisplay.Find("Equipped").gameObject.SetActive(true);
            nowBoard = m_trnfNowBoard;
            m_trnfRightDisplay.Find("Equipped").GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
        }
        else if (m_nInventoryIndex == 1)
        {
            m_trnfRightDisplay.Find("Equipped").gameObject.SetActive(false);
            m_trnfRightDisplay.Find("Inventory").gameObject.SetActive(true);
            nowBoard = m_trnfNowBoard;
            m_trnfRightDisplay.Find("Inventory").GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
        }

        switch (m_nDisplayIndex)
        {
            case 0:
                {
                    for (int i = 0; i < m_nowGearList.Count; i++)
                    {
                        // Enchant page: the goal must share the source's parent hero, be ultimate
                        // when the source is, be identified, fill the same EquippedSlotId and have
                        // a lower level. The strict level test also excludes the source itself,
                        // since its level equals its own.
                        if (Config.instance.GetParentHeroId(m_selectedGear.CharacterId) != Config.instance.GetParentHeroId(m_nowGearList[i].CharacterId))
                        {
                            nowBoard.GetChild(i).gameObject.SetActive(false);
                        }
                        else if(m_selectedGear.Gear.IsUltimateGear && !m_nowGearList[i].Gear.IsUltimateGear)
                        {
                             nowBoard.GetChild(i).gameObject.SetActive(false);
                        }
                        else if (m_nowGearList[i].Identified == false)
                        {
                            nowBoard.GetChild(i).gameObject.SetActive(false);
                        }
                        else if(m_selectedGear.EnchantAwakeningLevel <= m_nowGearList[i].EnchantAwakeningLevel || m_selectedGear.EquippedSlotId != m_nowGearList[i].EquippedSlotId)
                        {
                            nowBoard.GetChild(i).gameObject.SetActive(false);
                        }
                        else
                        {
                            int nTmp = i;
                            DraftActiveRefineryGear(nowBoard.GetChild(nTmp), nTmp);
                        }
                    }
                    break;
                }
            case 1:
                {
                    for (int i = 0; i < m_nowGearList.Count; i++)
                    {
                        // Attribute page: the same tests apply, using AttrEnchantLevel, and the
                        // goal must also have a Tier above 1.
                        if (Config.instance.GetParentHeroId(m_selectedGear.CharacterId) != Config.instance.GetParentHeroId(m_nowGearList[i].CharacterId))
                        {
                            nowBoard.GetChild(i).gameObject.SetActive(false);
                        }
                        else if (m_selectedGear.Gear.IsUltimateGear && !m_nowGearList[i].Gear.IsUltimateGear)
                        {
                            nowBoard.GetChild(i).gameObject.SetActive(false);
                        }
                        else if (m_nowGearList[i].Identified == false)
                        {
                            nowBoard.GetChild(i).gameObject.SetActive(false);
                        }
                        else if(m_selectedGear.AttrEnchantLevel <= m_nowGearList[i].AttrEnchantLevel || m_selectedGear.EquippedSlotId != m_nowGearList[i].EquippedSlotId)
                        {
                            nowBoard.GetChild(i).gameObject.SetActive(false);
                        }
                        else if(m_nowGearList[i].Tier <= 1)
                        {
                            nowBoard.GetChild(i).gameObject.SetActive(false);
                        }
                        else
                        {
                            int nTmp = i;
                            DraftActiveRefineryGear(nowBoard.GetChild(nTmp), nTmp);
                        }
                    }
                    break;
                }
            case 2:
                {
                    for (int i = 0; i < m_nowGearList.Count; i++)
                    {
                        // Rune page: there is no level test, so the source is excluded by
                        // comparing ids. The goal also needs Grade 2 or higher, the same parent
                        // hero, identification, the same slot and the ultimate rule.
                        if (m_nowGearList[i].Grade < 2)
                        {
                            nowBoard.GetChild(i).gameObject.SetActive(false);
                        }
                        else if (m_selectedGear.AccountHeroGearId.CompareTo(m_nowGearList[i].AccountHeroGearId) == 0)
                        {
                            nowBoard.GetChild(i).gameObject.SetActive(false);
                        }
                        else if (m_selectedGear.Gear.IsUltimateGear && !m_nowGearList[i].Gear.IsUltimateGear)
                        {
                            nowBoard.GetChild(i).gameObject.SetActive(false);
                        }
                        else if (Config.instance.GetParentHeroId(m_selectedGear.CharacterId) != Config.instance.GetParentHeroId(m_nowGearList[i].CharacterId))
                        {
                            nowBoard.GetChild(i).gameObject.SetActive(false);
                        }
                        else if (m_nowGearList[i].Identified == false)
                        {
                            nowBoard.GetChild(i).gameObject.SetActive(false);
                        }
                        else if(m_selectedGear.EquippedSlotId != m_nowGearList[i].EquippedSlotId)
                        {
                            nowBoard.GetChild(i).gameObject.SetActive(false);
                        }
                        else
                        {
                            // The row is shown only if some source rune is missing on the
                            // candidate or has a lower value there. A source with {A:5, B:3} hides
                            // a candidate holding {A:5, B:4}, but shows one holding only {A:2}.
                            bool hasHigher = false;
                            for (int z = 0; z < m_selectedGear.HeroGearRuneList.Count; z++)
                            {
                                HeroGearRune gearRune = m_nowGearList[i].HeroGearRuneList.Find(gear => gear.RuneId == m_selectedGear.HeroGearRuneList[z].RuneId);
                                if (gearRune != null)
                                {
                                    if (gearRune.Value < m_selectedGear.HeroGearRuneList[z].Value)
                                    {
                                        hasHigher = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    hasHigher = true;
                                    break;
                                }
                            }

                            if (hasHigher)
                            {
                                int nTmp = i;
                                DraftActiveRefineryGear(nowBoard.GetChild(nTmp), nTmp);
                            }
                            else
                            {
                                nowBoard.GetChild(i).gameObject.SetActive(false);
                            }
                        }
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Turns on a row and rebinds its clicks to list index nListIndex. The slot opens the info
    /// popup in pick mode, and the tab picks at once: m_selectedGear in phase 1, m_goalGear in
    /// phase 2. Listeners are reset because rows are reused across filters and pages.
    /// </summary>
    void DraftActiveRefineryGear(Transform trnfGear, int nListIndex)
    {
        trnfGear.gameObject.SetActive(true);

        trnfGear.Find("Slot").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfGear.Find("Slot").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            m_nSelectedItemIndex = nListIndex;
            OpenGearPopup(m_nowGearList[nListIndex], false);
            PlaySound("BTN");
        });

        trnfGear.Find("Tab").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfGear.Find("Tab").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (m_nFilterPhase == 1)
            {
                m_selectedGear = m_nowGearList[nListIndex];
            }
            else if (m_nFilterPhase == 2)
            {
                m_goalGear = m_nowGearList[nListIndex];
            }

            m_nSelectedItemIndex = nListIndex;
            ActivateTabEvent();
            PlaySound("BTN");
        });
    }

    /// <summary>
    /// Points m_nowGearList and m_trnfNowBoard at the chosen tab (0 equipped, 1 inventory) and
    /// reruns the filter for the current phase. The toggle is found under Toggles{m_nDisplayIndex},
    /// so a page must be active.
    /// </summary>
    public void OnChangeInventoryToggleValue(int nInventory)
    {
        Toggle toggle = m_trnfRightDisplay.Find("Toggles" + m_nDisplayIndex + "/Toggle" + nInventory).GetComponent<Toggle>();
        ChangeInventoryToggleLabel(toggle);

        m_nInventoryIndex = nInventory;
        switch (nInventory)
        {
            case 0:
                {
                    m_nowGearList = m_equippedGearList;
                    m_trnfNowBoard = m_trnfRightDisplay.Find("Equipped/Mask/Board").GetComponent<RectTransform>();
                    break;
                }
            case 1:
                {
                    m_nowGearList = m_invenGearList;
                    m_trnfNowBoard = m_trnfRightDisplay.Find("Inventory/Mask/Board").GetComponent<RectTransform>();
                    break;
                }
        }

        switch (m_nFilterPhase)
        {
            case 1:
                {
                    FirstFilterGear();
                    break;
                }
            case 2:
                {
                    SecondFilterGear();
                    break;
                }
        }
    }

    /// <summary>
    /// Off only restyles the label. The lists and the board stay pointed at whatever the on handler
    /// chose.
    /// </summary>
    public void OffChangeInventoryToggleValue(int nInventory)
    {
        Toggle toggle = m_trnfRightDisplay.Find("Toggles" + m_nDisplayIndex + "/Toggle" + nInventory).GetComponent<Toggle>();
        ChangeInventoryToggleLabel(toggle);
    }

    /// <summary>
    /// Only the colour and the outline change between the on and off states.
    /// </summary>
    public void ChangeInventoryToggleLabel(Toggle toggle)
    {
        Text label = toggle.transform.Find("Label").GetComponent<Text>();

        if (toggle.isOn)
        {
            label.color = new Color32(109, 60, 30, 255);
            label.GetComponent<Outline>().enabled = true;
        }
        else
        {
            label.color = new Color32(247, 215, 146, 255);
            label.GetComponent<Outline>().enabled = false;
        }
    }

    /// <summary>
    /// Shows only the current page's tab group. Turning all of its toggles off first makes the
    /// following isOn = true a change, so its listener always runs and refilters for the current
    /// phase. The ActivateInherit methods and OnCancelSlot switch phases through this.
    /// </summary>
    void ActivateInventory()
    {
        for (int i = 0; i < m_trnfDisplay.Length; i++)
        {
            if (i == m_nDisplayIndex)
            {
                SetAllToggleOff(m_trnfRightDisplay.Find("Toggles" + i));
                m_trnfRightDisplay.Find("Toggles" + i + "/Toggle" + m_nInventoryIndex).GetComponent<Toggle>().isOn = true;
                m_trnfRightDisplay.Find("Toggles" + i).gameObject.SetActive(true);
            }
            else
            {
                m_trnfRightDisplay.Find("Toggles" + i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Moves the select mark onto the tab of row m_nSelectedItemIndex on the current board, then
    /// dispatches by page and phase. Phase 1 loads the source and moves on to phase 2; phase 2
    /// fills the goal slot.
    /// </summary>
    void ActivateTabEvent()
    {
        m_trnfSelectMark.SetParent(m_trnfNowBoard.GetChild(m_nSelectedItemIndex).Find("Tab"));
        // After reparenting, the mark is offset 6 units right and its scale is reset, so it
        // follows its row when the list scrolls.
        m_trnfSelectMark.anchoredPosition3D = Vector3.right * 6f;
        m_trnfSelectMark.localScale = Vector3.one;

        if (m_trnfSelectMark.gameObject.activeSelf == false)
        {
            m_trnfSelectMark.gameObject.SetActive(true);
        }

        switch (m_nDisplayIndex)
        {
            case 0:
                {
                    if(m_nFilterPhase == 1)
                    {
                        ActivateInheritEnchantLevel();
                    }
                    else if(m_nFilterPhase == 2)
                    {
                        ExtraWorkInheritEnchantLevel();
                    }
                    break;
                }
            case 1:
                {
                    if (m_nFilterPhase == 1)
                    {
                        ActivateInheritAttrEnchantLevel();
                    }
                    else if (m_nFilterPhase == 2)
                    {
                        ExtraWorkInheritAttrEnchantLevel();
                    }
                    break;
                }
            case 2:
                {
                    if (m_nFilterPhase == 1)
                    {
                        ActivateInheritRune();
                    }
                    else if (m_nFilterPhase == 2)
                    {
                        ExtraWorkInheritRune();
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Loads the enchant page for the source just picked. It finds the recipe whose EnchantLevel
    /// equals the source's EnchantAwakeningLevel, stores that recipe's costs with fresh OwnGold,
    /// Gold and Dia snapshots, fills the source slot and cost texts, blanks the goal slot, then
    /// switches to phase 2 and refilters.
    /// </summary>
    void ActivateInheritEnchantLevel()
    {
        GearEnchantLevelInheritRecipe recipe = Config.instance.GearEnchantLevelInheritRecipeList.Find(item => item.EnchantLevel == m_selectedGear.EnchantAwakeningLevel);
        m_nRequireWealth = recipe.Gold;
        m_nRequireResourceCount1 = recipe.UnOwnDia;
        m_nOwnWealth = Config.instance.SelectedPlayCharacter.OwnGold;
        m_nUnownWealth = Config.instance.SelectedPlayCharacter.Gold;
        m_nUnownResourceCount1 = Config.instance.SelectedPlayCharacter.Dia;


        Transform trnfDiv;
        if (m_trnfDisplay[0].Find("ImageMidBg/Toggles") != null)
        {
            m_trnfDisplay[0].Find("ImageMidBg/Toggles").gameObject.SetActive(true);
        }

        trnfDiv = m_trnfDisplay[0].Find("SlotTopLeft");
        AssembleGearSlot(trnfDiv, m_selectedGear);
        trnfDiv.Find("ImageArrow").gameObject.SetActive(false);
        trnfDiv.Find("ButtonDelete").gameObject.SetActive(true);

        trnfDiv = m_trnfDisplay[0].Find("ImageBotLeftBg");
        // "###,###,##0" groups thousands and keeps a lone zero: 1234567 shows as 1,234,567 and 0
        // shows as 0.
        trnfDiv.Find("TextValue").GetComponent<Text>().text = m_nRequireWealth.ToString("###,###,##0");
        // The cost turns red (GetColor32(8)) when OwnGold plus Gold falls below it, and white
        // otherwise. OwnGold 300 plus Gold 900 against a cost of 1000 stays white.
        ChangeTextColorTroughCompare(m_nOwnWealth + m_nUnownWealth, m_nRequireWealth, trnfDiv.Find("TextValue").GetComponent<Text>());

        trnfDiv = m_trnfDisplay[0].Find("ImageBotRightBg");
        // GoldRate is shown divided by 100, so 7500 appears as 75.
        trnfDiv.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_089"], recipe.GoldRate / 100);

        trnfDiv = m_trnfDisplay[0].Find("ButtonApplyHigher");
        trnfDiv.Find("ImageDia/Text").GetComponent<Text>().text = recipe.UnOwnDia.ToString();

        trnfDiv = m_trnfDisplay[0].Find("SlotTopRight");
        trnfDiv.Find("ImageArrow").gameObject.SetActive(true);
        trnfDiv.Find("ButtonDelete").gameObject.SetActive(false);
        trnfDiv.Find("TextValue").gameObject.SetActive(false);
        trnfDiv.Find("ImageItem").gameObject.SetActive(false);
        trnfDiv.Find("ImageEffect").gameObject.SetActive(false);
        trnfDiv.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");


        // The phase changes before ActivateInventory, so the refilter that follows runs
        // SecondFilterGear.
        m_nFilterPhase = 2;
        ActivateInventory();
    }

    /// <summary>
    /// Fills the goal slot and labels it with the recipe's EnchantLevel, which equals the source's
    /// level because the recipe was looked up by it.
    /// </summary>
    void ExtraWorkInheritEnchantLevel()
    {
        GearEnchantLevelInheritRecipe recipe = Config.instance.GearEnchantLevelInheritRecipeList.Find(item => item.EnchantLevel == m_selectedGear.EnchantAwakeningLevel);

        Transform trnfDiv;
        trnfDiv = m_trnfDisplay[0].Find("SlotTopRight");
        AssembleGearSlot(trnfDiv, m_goalGear);
        trnfDiv.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_131"], recipe.EnchantLevel);
        trnfDiv.Find("TextValue").gameObject.SetActive(true);
        trnfDiv.Find("ButtonDelete").gameObject.SetActive(true);
        trnfDiv.Find("ImageArrow").gameObject.SetActive(false);
    }

    /// <summary>
    /// The attribute-enchant counterpart of ActivateInheritEnchantLevel. The recipe is keyed by
    /// AttrEnchantLevel, and the source slot is drawn by AssembleElementGearSlot with its level
    /// text shown.
    /// </summary>
    void ActivateInheritAttrEnchantLevel()
    {
        GearAttrEnchantLevelInheritRecipe recipe = Config.instance.GearAttrEnchantLevelInheritRecipeList.Find(item => item.AttrEnchantLevel == m_selectedGear.AttrEnchantLevel);
        m_nRequireWealth = recipe.Gold;
        m_nRequireResourceCount1 = recipe.UnOwnDia;
        m_nOwnWealth = Config.instance.SelectedPlayCharacter.OwnGold;
        m_nUnownWealth = Config.instance.SelectedPlayCharacter.Gold;
        m_nUnownResourceCount1 = Config.instance.SelectedPlayCharacter.Dia;


        Transform trnfDiv;
        if (m_trnfDisplay[1].Find("ImageMidBg/Toggles") != null)
        {
            m_trnfDisplay[1].Find("ImageMidBg/Toggles").gameObject.SetActive(true);
        }

        trnfDiv = m_trnfDisplay[1].Find("SlotTopLeft");
        AssembleElementGearSlot(trnfDiv, m_selectedGear);
        trnfDiv.Find("TextValue").gameObject.SetActive(true);
        trnfDiv.Find("ImageArrow").gameObject.SetActive(false);
        trnfDiv.Find("ButtonDelete").gameObject.SetActive(true);

        trnfDiv = m_trnfDisplay[1].Find("ImageBotLeftBg");
        trnfDiv.Find("TextValue").GetComponent<Text>().text = m_nRequireWealth.ToString("###,###,##0");
        ChangeTextColorTroughCompare(m_nOwnWealth + m_nUnownWealth, m_nRequireWealth, trnfDiv.Find("TextValue").GetComponent<Text>());

        trnfDiv = m_trnfDisplay[1].Find("ImageBotRightBg");
        trnfDiv.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_089"], recipe.GoldRate / 100);

        trnfDiv = m_trnfDisplay[1].Find("ButtonApplyHigher");
        trnfDiv.Find("ImageDia/Text").GetComponent<Text>().text = recipe.UnOwnDia.ToString();

        trnfDiv = m_trnfDisplay[1].Find("SlotTopRight");
        trnfDiv.Find("ImageArrow").gameObject.SetActive(true);
        trnfDiv.Find("ButtonDelete").gameObject.SetActive(false);
        trnfDiv.Find("TextValue").gameObject.SetActive(false);
        trnfDiv.Find("ImageItem").gameObject.SetActive(false);
        trnfDiv.Find("ImageEffect").gameObject.SetActive(false);
        trnfDiv.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");


        m_nFilterPhase = 2;
        ActivateInventory();
    }

    /// <summary>
    /// Shows the goal with the level it would receive: the source's attribute level capped at the
    /// goal's MaxGearAttrEnchantLevel, the same rule the preview uses.
    /// </summary>
    void ExtraWorkInheritAttrEnchantLevel()
    {
        GearAttrEnchantLevelInheritRecipe recipe = Config.instance.GearAttrEnchantLevelInheritRecipeList.Find(item => item.AttrEnchantLevel == m_selectedGear.AttrEnchantLevel);

        Transform trnfDiv;
        trnfDiv = m_trnfDisplay[1].Find("SlotTopRight");

        // This writes the goal's current level into the slot text, and the lines below overwrite
        // it with the level after inheriting.
        AssembleElementGearSlot(trnfDiv, m_goalGear);

        if(m_selectedGear.AttrEnchantLevel > m_goalGear.MaxGearAttrEnchantLevel)
        {
            trnfDiv.Find("TextValue").GetComponent<Text>().text = m_goalGear.MaxGearAttrEnchantLevel.ToString();
        }
        else
        {
            trnfDiv.Find("TextValue").GetComponent<Text>().text = m_selectedGear.AttrEnchantLevel.ToString();
        }
        trnfDiv.Find("TextValue").gameObject.SetActive(true);
        trnfDiv.Find("ButtonDelete").gameObject.SetActive(true);
        trnfDiv.Find("ImageArrow").gameObject.SetActive(false);
    }

    /// <summary>
    /// Costs come from fixed GameConfig values instead of a recipe, so every rune transfer shows
    /// the same gold, rate and diamond figures whatever the source holds.
    /// </summary>
    void ActivateInheritRune()
    {
        int nRequireWealth = Config.instance.GameConfig.GearRuneInheritGold;
        m_nRequireWealth = nRequireWealth;
        m_nRequireResourceCount1 = Config.instance.GameConfig.GearRuneInheritUnOwnDia;
        m_nOwnWealth = Config.instance.SelectedPlayCharacter.OwnGold;
        m_nUnownWealth = Config.instance.SelectedPlayCharacter.Gold;
        m_nUnownResourceCount1 = Config.instance.SelectedPlayCharacter.Dia;


        Transform trnfDiv;
        if (m_trnfDisplay[2].Find("ImageMidBg/Toggles") != null)
        {
            m_trnfDisplay[2].Find("ImageMidBg/Toggles").gameObject.SetActive(true);
        }

        trnfDiv = m_trnfDisplay[2].Find("SlotTopLeft");
        AssembleRuneGearSlot(trnfDiv, m_selectedGear);
        trnfDiv.Find("ImageArrow").gameObject.SetActive(false);
        trnfDiv.Find("ButtonDelete").gameObject.SetActive(true);

        trnfDiv = m_trnfDisplay[2].Find("ImageBotLeftBg");
        trnfDiv.Find("TextValue").GetComponent<Text>().text = m_nRequireWealth.ToString("###,###,##0");
        ChangeTextColorTroughCompare(m_nOwnWealth + m_nUnownWealth, m_nRequireWealth, trnfDiv.Find("TextValue").GetComponent<Text>());

        trnfDiv = m_trnfDisplay[2].Find("ImageBotRightBg");
        trnfDiv.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_089"], Config.instance.GameConfig.GearRuneInheritGoldRate / 100);
        Debug.Log("GoldRate : " + Config.instance.GameConfig.GearRuneInheritGoldRate / 100);
        trnfDiv = m_trnfDisplay[2].Find("ButtonApplyHigher");
        trnfDiv.Find("ImageDia/Text").GetComponent<Text>().text = Config.instance.GameConfig.GearRuneInheritUnOwnDia.ToString();
        Debug.Log("Dia : " + Config.instance.GameConfig.GearRuneInheritUnOwnDia);

        trnfDiv = m_trnfDisplay[2].Find("SlotTopRight");
        trnfDiv.Find("ImageArrow").gameObject.SetActive(true);
        trnfDiv.Find("ButtonDelete").gameObject.SetActive(false);
        trnfDiv.Find("ImageItem").gameObject.SetActive(false);
        trnfDiv.Find("ImageEffect").gameObject.SetActive(false);
        trnfDiv.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");

        m_nFilterPhase = 2;
        ActivateInventory();
    }

    /// <summary>
    /// Fills the goal slot only. The rune slot hides its level text, so no value is written.
    /// </summary>
    void ExtraWorkInheritRune()
    {
        int nRequireWealth = Config.instance.GameConfig.GearRuneInheritGold;

        Transform trnfDiv;
        trnfDiv = m_trnfDisplay[2].Find("SlotTopRight");
        AssembleRuneGearSlot(trnfDiv, m_goalGear);
        trnfDiv.Find("ButtonDelete").gameObject.SetActive(true);
        trnfDiv.Find("ImageArrow").gameObject.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the confirmation queue for the pending apply. It adds at most one ownership code (2
    /// or 1) followed by at most one cap code (5), so only codes 1, 2 and 5 ever enter the list.
    /// </summary>
    void SetAlertCode()
    {
        m_nAlertCodeList.Clear();

        long unusedWealth = m_nOwnWealth + m_nUnownWealth;
        int nAlert = 0;

        // Goal without the Owned flag: code 2 when the source has the flag. For a gold apply it is
        // also code 2 when use-owned is on and OwnGold is positive, or when use-owned is off and
        // Gold alone falls short while the total exceeds the cost.
        if (m_goalGear.Owned == false)
        {
            if (m_bUseOwned)
            {
                if (m_selectedGear.Owned)
                {
                    nAlert = 2;
                }
                else if (m_bUseDiaInherit == false && m_nOwnWealth > 0)
                {
                    nAlert = 2;
                }
            }
            else
            {
                if (m_selectedGear.Owned)
                {
                    nAlert = 2;
                }
                else if (m_bUseDiaInherit == false && unusedWealth > m_nRequireWealth && m_nUnownWealth < m_nRequireWealth)
                {
                    nAlert = 2;
                }
            }

            if (nAlert != 0)
            {
                m_nAlertCodeList.Add(nAlert);
            }
        }
        else
        {
            // Goal with the Owned flag: code 1 when use-owned is on, gold pays, the total exceeds
            // the cost and OwnGold alone does not cover it. OwnGold 300, Gold 900 and a cost of
            // 1000 give 1200 > 1000 and 300 < 1000, so code 1 is added.
            if (m_bUseOwned && m_bUseDiaInherit == false && unusedWealth > m_nRequireWealth && m_nOwnWealth < m_nRequireWealth)
            {
                nAlert = 1;
            }

            if (nAlert != 0)
            {
                m_nAlertCodeList.Add(nAlert);
            }
        }

        // Code 5 is added when the source exceeds what the goal can hold: its attribute level is
        // above the goal's cap on page 1, or any of its runes is above the goal's setting MaxValue
        // on page 2. A rune with no setting never adds the code.
        if(m_nDisplayIndex == 1)
        {
            if(m_selectedGear.AttrEnchantLevel > m_goalGear.MaxGearAttrEnchantLevel)
            {
                m_nAlertCodeList.Add(5);
            }
        }
        else if(m_nDisplayIndex == 2)
        {
            for(int i = 0; i < m_selectedGear.HeroGearRuneList.Count; i++)
            {
                int nTempRuneId = m_selectedGear.HeroGearRuneList[i].RuneId;
                GearRuneEnchantSetting setting = Config.instance.GearRuneEnchantSettingList.Find(
                        a => a.GearId == m_goalGear.GearId && a.Grade == m_goalGear.Grade && a.RuneId == nTempRuneId
                    );

                if(setting != null)
                {
                    if(m_selectedGear.HeroGearRuneList[i].Value > setting.MaxValue)
                    {
                        m_nAlertCodeList.Add(5);
                        break;
                    }
                }
            }
        }
    }
    
    // 1 : Resource, 3 : Wealth
    void CheckEnoughResource(int nResourceType)
    {
        // Type 1 compares Dia with the diamond cost, and type 3 compares OwnGold plus Gold with
        // the gold cost. Equal amounts count as enough. Only the flag for the checked type is
        // updated, and ManageEventSending reads only the flag that matches m_bUseDiaInherit, which
        // every apply button pairs with the same type.
        long remainResource = 0;
        long requireResource = 0;

        switch (nResourceType)
        {
            case 1:
                {
                    remainResource = m_nUnownResourceCount1;
                    requireResource = m_nRequireResourceCount1;
                    break;
                }
            case 3:
                {
                    remainResource = m_nOwnWealth + m_nUnownWealth;
                    requireResource = m_nRequireWealth;
                    break;
                }
        }

        if (remainResource < requireResource)
        {
            switch (nResourceType)
            {
                case 1:
                    {
                        m_bShortageResource1 = true;
                        break;
                    }
                case 3:
                    {
                        m_bShortageWealth = true;
                        break;
                    }
            }
        }
        else
        {
            switch (nResourceType)
            {
                case 1:
                    {
                        m_bShortageResource1 = false;
                        break;
                    }
                case 3:
                    {
                        m_bShortageWealth = false;
                        break;
                    }
            }
            
        }
    }

    /// <summary>
    /// 0 opens the get-way popup for TotalGold and 1 for Dia. Any other value does nothing.
    /// </summary>
    void CallGetWay(int nItemId)
    {
        switch (nItemId)
        {
            case 0:
                {
                    OpenGetWayEvent(ShortageItem.TotalGold, m_trnfRefinery);
                    break;
                }
            case 1:
                {
                    OpenGetWayEvent(ShortageItem.Dia, m_trnfRefinery);
                    break;
                }
        }
    }

    /// <summary>
    /// Raises CreateAlertPopupEvent first and only then looks up PopupAlert, so the handler's
    /// object exists by the time it is found. Apply continues the queue. Close and Cancel only hide
    /// the alert and leave the queue as it is; the next apply click rebuilds the queue anyway.
    /// </summary>
    void OpenAlert(int nAlertCode)
    {
        CreateAlertPopupEvent();
        Transform trnfBackground = m_trnfRefinery.Find("PopupAlert/PopupBackground");

        switch (nAlertCode)
        {
            case 1:
                {
                    trnfBackground.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_058"];
                    break;
                }
            case 2:
                {
                    trnfBackground.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_059"];
                    break;
                }
            case 3:
                {
                    trnfBackground.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_060"];
                    break;
                }
            case 4:
                {
                    trnfBackground.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_192"];
                    break;
                }
            case 5:
                {
                    trnfBackground.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_217"];
                    break;
                }
        }

        trnfBackground.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfBackground.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            OnApplyAlert();
        });
        trnfBackground.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfBackground.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            OnCloseAlert();
        });
        trnfBackground.Find("ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfBackground.Find("ButtonCancel").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            OnCancelAlert();
        });

        InsertSoundEvent(trnfBackground.Find("ButtonApply"), 1);
        InsertSoundEvent(trnfBackground.Find("ButtonClose"), 1);
        InsertSoundEvent(trnfBackground.Find("ButtonCancel"), 1);

        trnfBackground.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Removes the alert just confirmed, then re-enters ManageEventSending, which shows the next
    /// alert or sends once the queue is empty. The confirmed code is at index 0, because
    /// ManageEventSending shows the first entry and the list only ever holds codes it handles.
    /// </summary>
    void OnApplyAlert()
    {
        Transform trnfBackground = m_trnfRefinery.Find("PopupAlert/PopupBackground");
        trnfBackground.parent.gameObject.SetActive(false);
        m_nAlertCodeList.RemoveAt(0);
        ManageEventSending();
    }

    void OnCancelAlert()
    {
        Transform trnfBackground = m_trnfRefinery.Find("PopupAlert/PopupBackground");
        trnfBackground.parent.gameObject.SetActive(false);
    }

    void OnCloseAlert()
    {
        Transform trnfBackground = m_trnfRefinery.Find("PopupAlert/PopupBackground");
        trnfBackground.parent.gameObject.SetActive(false);
    }

    HeroGear m_SelectGear;

    /// <summary>
    /// Fills PopupInfo for heroGear. The right side holds identity, requirements and base options;
    /// the left side holds comparison, rare, attribute, rune, bless, ultimate and gem sections.
    /// bPreview hides the pick and shortcut buttons so a slot preview cannot change the selection.
    /// Rows made by CreateInfoOpt stay until CloseGearPopup destroys them.
    /// </summary>
    void OpenGearPopup(HeroGear heroGear, bool bPreview)
    {
        CreateInfoPopupEvent();

        // Kept so that the ultimate and gem shortcut buttons can send this gear's id through
        // OnGoUltimateRefinery.
        m_SelectGear = heroGear;

        Transform trnfLeftDisplay = m_trnfRefinery.Find("PopupInfo/ImageEquipmentOptions/Scroll View/Viewport/Content");
        Transform trnfRightDisplay = m_trnfRefinery.Find("PopupInfo/ImageEquipmentInfo");
        int nIndex = 1;
        Dictionary<Attribute, float> dicOpt = new Dictionary<Attribute, float>();

        trnfRightDisplay.Find("ItemName").GetComponent<Text>().text = heroGear.ItemName;

        trnfRightDisplay.Find("ItemName").GetComponent<Text>().text = heroGear.ItemName;

        Transform trnfRightSectionItem = trnfRightDisplay.Find("Sections/ItemSection");
        // The frame sprite name pads the grade to two digits, so grade 3 loads grd_03.
        trnfRightSectionItem.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("D2"));
        trnfRightSectionItem.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId.ToString());

        SetTierTextColor(trnfRightSectionItem.Find("Item/TextCount"), heroGear);

        if (GetIsBlessed(heroGear))
        {
            trnfRightSectionItem.Find("Item/ImageOption").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + heroGear.Grade.ToString("D2"));
            trnfRightSectionItem.Find("Item/ImageOption").gameObject.SetActive(true);
        }
        else
        {
            trnfRightSectionItem.Find("Item/ImageOption").gameObject.SetActive(false);
        }

        trnfRightSectionItem.Find("Item/ImageEquipment").gameObject.SetActive(true);
        trnfRightSectionItem.Find("Item/ImageBelong").gameObject.SetActive(heroGear.Owned);
        trnfRightSectionItem.Find("TextBattlePower/Text").GetComponent<Text>().text = heroGear.BattlePoint.ToString();
        trnfRightSectionItem.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_051"], heroGear.ItemColor, heroGear.Tier, heroGear.GradeName);

        if (heroGear.EnchantAwakeningLevel > 0)
        {
            trnfRightSectionItem.Find("Item/TextValue").gameObject.SetActive(true);
            trnfRightSectionItem.Find("Item/TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_131"], heroGear.EnchantAwakeningLevel);
        }
        else
        {
            trnfRightSectionItem.Find("Item/TextValue").gameObject.SetActive(false);
        }

        // GearType / 100 == 1 selects types 100 to 199, which get the hand and type lines. Integer
        // division sends 199 to 1 and 200 to 2.
        if (heroGear.GearType / 100 == 1)
        {
            trnfRightSectionItem.Find("TextHand").GetComponent<Text>().text = heroGear.TwoHand ? Config.instance.Dic["A03_TXT_206"] : Config.instance.Dic["A03_TXT_205"];
            trnfRightSectionItem.Find("TextWeapon").GetComponent<Text>().text = heroGear.GearTypeName;

            trnfRightSectionItem.Find("TextHand").gameObject.SetActive(true);
            trnfRightSectionItem.Find("TextWeapon").gameObject.SetActive(true);
            trnfRightSectionItem.Find("Image").gameObject.SetActive(true);
        }
        else
        {
            trnfRightSectionItem.Find("TextHand").gameObject.SetActive(false);
            trnfRightSectionItem.Find("TextWeapon").gameObject.SetActive(false);
            trnfRightSectionItem.Find("Image").gameObject.SetActive(false);
        }

        Transform trnfRightSectionQf = trnfRightDisplay.Find("Sections/QualificationSection");
        if (heroGear.CheckCharacterType)
        {
            trnfRightSectionQf.Find("TextJob").GetComponent<Text>().color = GetColor32(1);
            trnfRightSectionQf.Find("TextJob/Text").GetComponent<Text>().color = GetColor32(1);
        }
        else
        {
            trnfRightSectionQf.Find("TextJob").GetComponent<Text>().color = GetColor32(8);
            trnfRightSectionQf.Find("TextJob/Text").GetComponent<Text>().color = GetColor32(8);
        }
        trnfRightSectionQf.Find("TextJob/Text").GetComponent<Text>().text = heroGear.CharacterName;

        if (heroGear.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
        {
            trnfRightSectionQf.Find("TextLvl").GetComponent<Text>().color = GetColor32(8);
            trnfRightSectionQf.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(8);
        }
        else
        {
            trnfRightSectionQf.Find("TextLvl").GetComponent<Text>().color = GetColor32(1);
            trnfRightSectionQf.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(1);
        }
        trnfRightSectionQf.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_187"], heroGear.RequiredHeroLevel.ToString());

        nIndex = 0;

        // Both requirement slots start hidden, and only positive requirements turn them back on.
        trnfRightSectionQf.Find("TextStat1").gameObject.SetActive(false);
        trnfRightSectionQf.Find("TextStat2").gameObject.SetActive(false);
        // Positive requirements are checked in the order strength, agility, intelligence, stamina.
        // The first one goes to TextStat1 and any later one to TextStat2. Each is tinted FF0000
        // when the character's stat is below it, and FFFFFF otherwise.
        if (heroGear.RequiredStrength > 0)
        {
            string sRequire = "FFFFFF";
            if (heroGear.RequiredStrength > Config.instance.SelectedPlayCharacter.CharacterStrength)
            {
                sRequire = "FF0000";
            }
            if (nIndex == 0)
            {
                trnfRightSectionQf.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sRequire, Config.instance.GetAttrName(1));
                trnfRightSectionQf.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sRequire, heroGear.RequiredStrength);
                trnfRightSectionQf.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnfRightSectionQf.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sRequire, Config.instance.GetAttrName(1));
                trnfRightSectionQf.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sRequire, heroGear.RequiredStrength);
                trnfRightSectionQf.Find("TextStat2").gameObject.SetActive(true);
            }
            nIndex++;
        }
        if (heroGear.RequiredAgility > 0)
        {
            string sRequire = "FFFFFF";
            if (heroGear.RequiredAgility > Config.instance.SelectedPlayCharacter.CharacterAgility)
            {
                sRequire = "FF0000";
            }
            if (nIndex == 0)
            {
                trnfRightSectionQf.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sRequire, Config.instance.GetAttrName(2));
                trnfRightSectionQf.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sRequire, heroGear.RequiredAgility);
                trnfRightSectionQf.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnfRightSectionQf.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sRequire, Config.instance.GetAttrName(2));
                trnfRightSectionQf.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sRequire, heroGear.RequiredAgility);
                trnfRightSectionQf.Find("TextStat2").gameObject.SetActive(true);
            }
            nIndex++;
        }
        if (heroGear.RequiredIntelligence > 0)
        {
            string sRequire = "FFFFFF";
            if (heroGear.RequiredIntelligence > Config.instance.SelectedPlayCharacter.CharacterIntelligence)
            {
                sRequire = "FF0000";
            }
            if (nIndex == 0)
            {
                trnfRightSectionQf.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sRequire, Config.instance.GetAttrName(3));
                trnfRightSectionQf.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sRequire, heroGear.RequiredIntelligence);
                trnfRightSectionQf.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnfRightSectionQf.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sRequire, Config.instance.GetAttrName(3));
                trnfRightSectionQf.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sRequire, heroGear.RequiredIntelligence);
                trnfRightSectionQf.Find("TextStat2").gameObject.SetActive(true);
            }
            nIndex++;
        }
        if (heroGear.RequiredStamina > 0)
        {
            string sRequire = "FFFFFF";
            if (heroGear.RequiredStamina > Config.instance.SelectedPlayCharacter.CharacterStamina)
            {
                sRequire = "FF0000";
            }
            if (nIndex == 0)
            {
                trnfRightSectionQf.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sRequire, Config.instance.GetAttrName(4));
                trnfRightSectionQf.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sRequire, heroGear.RequiredStamina);
                trnfRightSectionQf.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnfRightSectionQf.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sRequire, Config.instance.GetAttrName(4));
                trnfRightSectionQf.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sRequire, heroGear.RequiredStamina);
                trnfRightSectionQf.Find("TextStat2").gameObject.SetActive(true);
            }
        }

        Transform trnfRightSectionOpt = trnfRightDisplay.Find("Sections/OptionSection");
        nIndex = 1;
        dicOpt.Clear();
        dicOpt.Add(Attribute.Strength, heroGear.Strength);
        dicOpt.Add(Attribute.Agility, heroGear.Agility);
        dicOpt.Add(Attribute.Intelligence, heroGear.Intelligence);
        dicOpt.Add(Attribute.Stamina, heroGear.Stamina);

        dicOpt.Add(Attribute.MaxHp, heroGear.MaxHp);
        dicOpt.Add(Attribute.MaxMp, heroGear.MaxMp);
        dicOpt.Add(Attribute.PhysicalOffense, heroGear.PhysicalOffense);
        dicOpt.Add(Attribute.MagicalOffense, heroGear.MagicalOffense);
        dicOpt.Add(Attribute.PhysicalDefense, heroGear.PhysicalDefense);
        dicOpt.Add(Attribute.MagicalDefense, heroGear.MagicalDefense);
        dicOpt.Add(Attribute.Accuracy, heroGear.Accuracy);
        dicOpt.Add(Attribute.Dodge, heroGear.Dodge);
        dicOpt.Add(Attribute.Critical, heroGear.Critical);
        dicOpt.Add(Attribute.Block, heroGear.Block);
        dicOpt.Add(Attribute.AttackSpeed, heroGear.AttackSpeed);
        dicOpt.Add(Attribute.MoveSpeed, heroGear.MoveSpeed);
        dicOpt.Add(Attribute.PhysicalOffenseAmp, heroGear.PhysicalOffenseAmp);
        dicOpt.Add(Attribute.MagicalOffenseAmp, heroGear.MagicalOffenseAmp);
        dicOpt.Add(Attribute.PhysicalDefenseAmp, heroGear.PhysicalDefenseAmp);
        dicOpt.Add(Attribute.MagicalDefenseAmp, heroGear.MagicalDefenseAmp);
        dicOpt.Add(Attribute.HpAmp, heroGear.HpAmp);

        // Hides the three option slots, then fills them with the first positive base stats in the
        // dictionary's order. The loop stops once nIndex reaches 4.
        for (int i = 1; i < 4; i++)
        {
            trnfRightSectionOpt.Find("TextOpt" + i).gameObject.SetActive(false);
        }

        foreach (KeyValuePair<Attribute, float> pair in dicOpt)
        {
            if (pair.Value > 0)
            {
                AssembleInfoOpt(trnfRightSectionOpt.Find("TextOpt" + nIndex), (int)pair.Key, pair.Value);
                trnfRightSectionOpt.Find("TextOpt" + nIndex).gameObject.SetActive(true);
                nIndex++;
                if (nIndex >= 4)
                {
                    break;
                }
            }
        }

        if (heroGear.Gear.IsUltimateGear)
        {
            trnfRightSectionOpt.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"] + " " + string.Format(Config.instance.Dic["A03_TXT_496"], heroGear.GetUltimateNormalEnchantRate());
        }
        else
        {
            trnfRightSectionOpt.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
        }


        Transform trnfRightSectionDs = trnfRightDisplay.Find("Sections/DisassembleSection");
        trnfRightSectionDs.Find("TextDisassemble/Text").GetComponent<Text>().text = heroGear.MagicPowderCount.ToString("#,###,##0");


        HeroGear compareGear = null;
        // Compares with whatever is equipped in this gear's EquippedSlotId. Each nonzero
        // difference becomes a row, colour 6 for a gain and 8 (red) for a loss, and zeros are
        // skipped. Previewing the equipped gear itself gives all zeros, so no rows appear, but the
        // section still shows.
        if ((Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(gear => gear.SlotId == heroGear.EquippedSlotId)) != null)
        {
            compareGear = (Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(gear => gear.SlotId == heroGear.EquippedSlotId)).HeroGear;
        }
        if (compareGear != null)
        {
            dicOpt.Clear();
            dicOpt.Add(Attribute.Strength, heroGear.TotalStrength - compareGear.TotalStrength);
            dicOpt.Add(Attribute.Agility, heroGear.TotalAgility - compareGear.TotalAgility);
            dicOpt.Add(Attribute.Intelligence, heroGear.TotalIntelligence - compareGear.TotalIntelligence);
            dicOpt.Add(Attribute.Stamina, heroGear.TotalStamina - compareGear.TotalStamina);

            dicOpt.Add(Attribute.MaxHp, heroGear.TotalMaxHp - compareGear.TotalMaxHp);
            dicOpt.Add(Attribute.MaxMp, heroGear.TotalMaxMp - compareGear.TotalMaxMp);
            dicOpt.Add(Attribute.PhysicalOffense, heroGear.TotalPhysicalOffense - compareGear.TotalPhysicalOffense);
            dicOpt.Add(Attribute.MagicalOffense, heroGear.TotalMagicalOffense - compareGear.TotalMagicalOffense);
            dicOpt.Add(Attribute.PhysicalDefense, heroGear.TotalPhysicalDefense - compareGear.TotalPhysicalDefense);
            dicOpt.Add(Attribute.MagicalDefense, heroGear.TotalMagicalDefense - compareGear.TotalMagicalDefense);
            dicOpt.Add(Attribute.Accuracy, heroGear.TotalAccuracy - compareGear.TotalAccuracy);
            dicOpt.Add(Attribute.Dodge, heroGear.TotalDodge - compareGear.TotalDodge);
            dicOpt.Add(Attribute.Critical, heroGear.TotalCritical - compareGear.TotalCritical);
            dicOpt.Add(Attribute.Block, heroGear.TotalBlock - compareGear.TotalBlock);
            dicOpt.Add(Attribute.AttackSpeed, heroGear.TotalAttackSpeed - compareGear.TotalAttackSpeed);
            dicOpt.Add(Attribute.MoveSpeed, heroGear.TotalMoveSpeed - compareGear.TotalMoveSpeed);
            // Amplification differences are multiplied by 10000 before formatting, so a difference
            // of 0.015 is passed on as 150.
            dicOpt.Add(Attribute.PhysicalOffenseAmp, (heroGear.TotalPhysicalOffenseAmp - compareGear.TotalPhysicalOffenseAmp) * 10000f);
            dicOpt.Add(Attribute.MagicalOffenseAmp, (heroGear.TotalMagicalOffenseAmp - compareGear.TotalMagicalOffenseAmp) * 10000f);
            dicOpt.Add(Attribute.HpAmp, (heroGear.TotalHpAmp - compareGear.TotalHpAmp) * 10000f);
            dicOpt.Add(Attribute.MpAmp, (heroGear.TotalMpAmp - compareGear.TotalMpAmp) * 10000f);

            dicOpt.Add(Attribute.HpPerSecond, heroGear.TotalHpPerSecond - compareGear.TotalHpPerSecond);
            dicOpt.Add(Attribute.MpPerSecond, heroGear.TotalMpPerSecond - compareGear.TotalMpPerSecond);
            dicOpt.Add(Attribute.HpPerHit, heroGear.TotalHpPerHit - compareGear.TotalHpPerHit);
            dicOpt.Add(Attribute.MpPerHit, heroGear.TotalMpPerHit - compareGear.TotalMpPerHit);
            dicOpt.Add(Attribute.AddDamage, heroGear.TotalAddDamage - compareGear.TotalAddDamage);
            dicOpt.Add(Attribute.DamageReduction, heroGear.TotalDamageReduction - compareGear.TotalDamageReduction);
            dicOpt.Add(Attribute.DamageReflex, heroGear.TotalOptDamageReflex - compareGear.TotalOptDamageReflex);
            dicOpt.Add(Attribute.AllStat, heroGear.TotalAllStat - compareGear.TotalAllStat);

            foreach (KeyValuePair<Attribute, float> pair in dicOpt)
            {
                if (pair.Value > 0)
                {
                    CreateInfoOpt(trnfLeftDisplay.Find("TextOptionChange"), (int)pair.Key, pair.Value, 6);
                }
                else if (pair.Value < 0)
                {
                    CreateInfoOpt(trnfLeftDisplay.Find("TextOptionChange"), (int)pair.Key, pair.Value, 8);
                }
            }

            trnfLeftDisplay.Find("TextOptionChange").gameObject.SetActive(true);
            trnfLeftDisplay.Find("ImageSplit1").gameObject.SetActive(true);
        }
        else
        {
            trnfLeftDisplay.Find("TextOptionChange").gameObject.SetActive(false);
            trnfLeftDisplay.Find("ImageSplit1").gameObject.SetActive(false);
        }

        // Rare options exist only above grade 1. TextNo shows when no option is positive, and also
        // for grade 1 gear.
        if (heroGear.Grade > 1)
        {
            nIndex = 0;
            dicOpt.Clear();
            dicOpt.Add(Attribute.Strength, heroGear.OptStrength);
            dicOpt.Add(Attribute.Agility, heroGear.OptAgility);
            dicOpt.Add(Attribute.Intelligence, heroGear.OptIntelligence);
            dicOpt.Add(Attribute.Stamina, heroGear.OptStamina);

            dicOpt.Add(Attribute.MaxHp, heroGear.OptMaxHp);
            dicOpt.Add(Attribute.MaxMp, heroGear.OptMaxMp);
            dicOpt.Add(Attribute.PhysicalOffense, heroGear.OptPhysicalOffense);
            dicOpt.Add(Attribute.MagicalOffense, heroGear.OptMagicalOffense);
            dicOpt.Add(Attribute.PhysicalDefense, heroGear.OptPhysicalDefense);
            dicOpt.Add(Attribute.MagicalDefense, heroGear.OptMagicalDefense);
            dicOpt.Add(Attribute.Accuracy, heroGear.OptAccuracy);
            dicOpt.Add(Attribute.Dodge, heroGear.OptDodge);
            dicOpt.Add(Attribute.Critical, heroGear.OptCritical);
            dicOpt.Add(Attribute.Block, heroGear.OptBlock);
            dicOpt.Add(Attribute.AttackSpeed, heroGear.OptAttackSpeed);
            dicOpt.Add(Attribute.MoveSpeed, heroGear.OptMoveSpeed);
            dicOpt.Add(Attribute.PhysicalOffenseAmp, heroGear.OptPhysicalOffenseAmp);
            dicOpt.Add(Attribute.MagicalOffenseAmp, heroGear.OptMagicalOffenseAmp);
            dicOpt.Add(Attribute.HpAmp, heroGear.OptHpAmp);
            dicOpt.Add(Attribute.MpAmp, heroGear.OptMpAmp);

            dicOpt.Add(Attribute.HpPerSecond, heroGear.OptHpPerSecond);
            dicOpt.Add(Attribute.MpPerSecond, heroGear.OptMpPerSecond);
            dicOpt.Add(Attribute.HpPerHit, heroGear.OptHpPerHit);
            dicOpt.Add(Attribute.MpPerHit, heroGear.OptMpPerHit);
            dicOpt.Add(Attribute.AddDamage, heroGear.OptAddDamage);
            dicOpt.Add(Attribute.DamageReduction, heroGear.OptDamageReduction);
            dicOpt.Add(Attribute.DamageReflex, heroGear.OptDamageReflex);
            dicOpt.Add(Attribute.AllStat, heroGear.OptAllStat);

            foreach (KeyValuePair<Attribute, float> pair in dicOpt)
            {
                if (pair.Value > 0)
                {
                    CreateInfoOpt(trnfLeftDisplay.Find("TextOptionRare"), (int)pair.Key, pair.Value);
                    nIndex++;
                }
            }

            if (nIndex > 0)
            {
                trnfLeftDisplay.Find("TextOptionRare/TextNo").gameObject.SetActive(false);
            }
            else
            {
                trnfLeftDisplay.Find("TextOptionRare/TextNo").gameObject.SetActive(true);
            }
        }
        else
        {
            trnfLeftDisplay.Find("TextOptionRare/TextNo").gameObject.SetActive(true);
        }

        Transform trnfLeftDisplayAttr = trnfLeftDisplay.Find("TextOptionAttr");
        // The attribute section shows the level against the grade's MaxGearAttrEnchantLevel and
        // lists at most two attribute lines. Level 0 shows TextNo instead of lines.
        if (heroGear.attrEnchantEnabled)
        {
            Grade thisGrade = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade);
            int nAttrEnchantLimit = thisGrade.MaxGearAttrEnchantLevel;

            trnfLeftDisplayAttr.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_138"], heroGear.AttrEnchantLevel, nAttrEnchantLimit);
            trnfLeftDisplayAttr.Find("TextNo/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_179"];
            trnfLeftDisplayAttr.gameObject.SetActive(true);
            trnfLeftDisplay.Find("ImageSplit2").gameObject.SetActive(true);
            if (heroGear.AttrEnchantLevel == 0)
            {
                trnfLeftDisplayAttr.Find("TextNo").gameObject.SetActive(true);

                for (int i = 0; i < 2; i++)
                {
                    trnfLeftDisplayAttr.Find("TextAttr" + i).gameObject.SetActive(false);
                }
            }
            else
            {
                trnfLeftDisplayAttr.Find("TextNo").gameObject.SetActive(false);
                List<GearAttrEnchantLevelAttr> attrList = heroGear.GetGearAttrEnchantLevelAttrList();
                for (int i = 0; i < 2; i++)
                {
                    if (i < attrList.Count)
                    {
                        Transform trnfNew = trnfLeftDisplayAttr.Find("TextAttr" + i);
                        trnfNew.gameObject.SetActive(true);
                        trnfNew.GetComponent<Text>().text = Config.instance.GetAttrName(attrList[i].AttrId);
                        // The icon name is elem_ plus the last two digits of the gear type's
                        // AttrEnchantMaterialItemId, so 40203 gives elem_3.
                        trnfNew.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + Config.instance.GearTypeList.Find(a => a.GearTypeId == heroGear.GearType).AttrEnchantMaterialItemId % 100);
                        trnfNew.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(attrList[i].AttrId, attrList[i].Value));
                    }
                    else
                    {
                        trnfLeftDisplayAttr.Find("TextAttr" + i).gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            trnfLeftDisplayAttr.gameObject.SetActive(false);
            trnfLeftDisplay.Find("ImageSplit2").gameObject.SetActive(false);
        }

        Transform trnfLeftDisplayRune = trnfLeftDisplay.Find("TextOptionPiercing");
        Grade thisGrade2 = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade);
        // The rune section needs both the gear's and the grade's RuneEnchantEnabled. It has one
        // row per rune of the gear type, a rune the gear lacks shows 0, and the max text switches
        // to the alternate key when no setting exists or its MaxValue is zero or below.
        if (heroGear.RuneEnchantEnabled && thisGrade2.RuneEnchantEnabled)
        {
            trnfLeftDisplayRune.gameObject.SetActive(true);
            trnfLeftDisplay.Find("ImageSplit3").gameObject.SetActive(true);
            trnfLeftDisplayRune.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_401"];
            List<GearTypeRune> listRune = Config.instance.GearTypeRuneList.FindAll(a => a.GearType == heroGear.GearType);

            trnfLeftDisplay.Find("ImageSplit3").gameObject.SetActive(true);
            trnfLeftDisplayRune.gameObject.SetActive(true);

            for (int i = 0; i < listRune.Count; i++)
            {
                Transform trnf = trnfLeftDisplayRune.Find("TextP" + i);
                trnf.gameObject.SetActive(true);

                HeroGearRune heroGearRune = heroGear.HeroGearRuneList.Find(a => a.RuneId == listRune[i].RuneId);
                if (heroGearRune != null)
                {
                    trnf.GetComponent<Text>().text = Config.instance.GetAttrName(heroGearRune.AttrId);
                    GearRune gearrune = Config.instance.GearRuneList.Find(a => a.RuneId == heroGearRune.RuneId);
                    // The socket icon uses the material id modulo 100, so 30512 loads socket_12.
                    trnf.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gearrune.MaterialItemId % 100);
                    trnf.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(heroGearRune.AttrId, heroGearRune.Value);

                    GearRuneEnchantSetting setting = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == heroGearRune.RuneId);
                  

                    if (setting != null)
                    {
                        trnf.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(heroGearRune.AttrId, setting.MaxValue));

                        if (setting.MaxValue <= 0)
                        {
                            trnf.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                        }
                    }
                    else
                    {
                        trnf.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                    }
                }
                else
                {
                    GearRune gearrune = Config.instance.GearRuneList.Find(a => a.RuneId == listRune[i].RuneId);
                    trnf.GetComponent<Text>().text = Config.instance.GetAttrName(gearrune.AttrId);
                    trnf.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gearrune.MaterialItemId % 100);
                    trnf.Find("Text").GetComponent<Text>().text = "0";

                    GearRuneEnchantSetting setting = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == listRune[i].RuneId);

                    if (setting != null)
                    {
                        trnf.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(gearrune.AttrId, setting.MaxValue));

                        if (setting.MaxValue <= 0)
                        {
                            trnf.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                        }
                    }
                    else
                    {
                        trnf.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                    }
                }
            }
        }
        else
        {
            trnfLeftDisplayRune.gameObject.SetActive(false);
            trnfLeftDisplay.Find("ImageSplit3").gameObject.SetActive(false);
        }

        dicOpt.Clear();
        dicOpt.Add(Attribute.Strength, heroGear.BlessStrength);
        dicOpt.Add(Attribute.Agility, heroGear.BlessAgility);
        dicOpt.Add(Attribute.Intelligence, heroGear.BlessIntelligence);
        dicOpt.Add(Attribute.Stamina, heroGear.BlessStamina);
        dicOpt.Add(Attribute.Critical, heroGear.BlessCritical);
        // Bless lines appear only when GetIsBlessed holds, and only for stats with a positive
        // value.
        if (GetIsBlessed(heroGear))
        {
            foreach (KeyValuePair<Attribute, float> pair in dicOpt)
            {
                if (pair.Value > 0)
                {
                    AssembleInfoOpt(trnfLeftDisplay.Find("TextOptionBless/TextBless"), (int)pair.Key, pair.Value);
                }
            }
            trnfLeftDisplay.Find("TextOptionBless").gameObject.SetActive(true);
            trnfLeftDisplay.Find("ImageSplit4").gameObject.SetActive(true);
        }
        else
        {
            trnfLeftDisplay.Find("TextOptionBless").gameObject.SetActive(false);
            trnfLeftDisplay.Find("ImageSplit4").gameObject.SetActive(false);
        }


        Transform trnfLeftDisplayUltiAwake = trnfLeftDisplay.Find("TextOptionUltimate");

        trnfLeftDisplayUltiAwake.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfLeftDisplayUltiAwake.Find("Button").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            OnGoUltimateRefinery(22);
        });

        // The awaken section lists the type-4 entries for this GearId at the gear's
        // AwakeningLevel, sorted by AttrId ascending. It shows only for ultimate gear that has
        // entries.
        List<UltimateAwakeLevelAttr> listAttr = Config.instance.UltimateAwakeLevelAttrList.FindAll(level => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 4 );
        if (heroGear.Gear.IsUltimateGear == false || listAttr == null || listAttr.Count == 0)
        {
            trnfLeftDisplayUltiAwake.gameObject.SetActive(false);
            trnfLeftDisplay.Find("ImageSplit5").gameObject.SetActive(false);
        }
        else
        {
            trnfLeftDisplayUltiAwake.gameObject.SetActive(true);
            trnfLeftDisplay.Find("ImageSplit5").gameObject.SetActive(true);
            trnfLeftDisplayUltiAwake.Find("Button").gameObject.SetActive(false);

            if(heroGear.AwakeningLevel > 0)
            {
                trnfLeftDisplayUltiAwake.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_450"];
            }
            else
            {
                trnfLeftDisplayUltiAwake.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_450"];
            }

            listAttr.Sort(delegate (UltimateAwakeLevelAttr a, UltimateAwakeLevelAttr b) {
                if (a.AttrId > b.AttrId)
                {
                    return 1;
                }
                else if (a.AttrId < b.AttrId)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            });

            // Every child is hidden first. Then the button is re-enabled, and child i is turned on
            // and filled for entry i, so the rows are addressed by child position, not by name.
            for (int i = 0; i < trnfLeftDisplayUltiAwake.childCount; i++)
            {
                trnfLeftDisplayUltiAwake.GetChild(i).gameObject.SetActive(false);
            }

            trnfLeftDisplayUltiAwake.Find("Button").gameObject.SetActive(true);
            for (int i = 0; i < listAttr.Count; i++)
            {

                Transform trnfTmp = trnfLeftDisplayUltiAwake.GetChild(i);
                if (trnfTmp == null)
                {
                    continue;
                }

                trnfTmp.gameObject.SetActive(true);
                trnfTmp.GetComponent<Text>().text = Config.instance.GetAttrName(listAttr[i].AttrId);
                trnfTmp.Find("Text").GetComponent<Text>().text = Config.instance.GetAttrName(listAttr[i].AttrId);
                trnfTmp.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(listAttr[i].AttrId, heroGear.GetUltimateOption(listAttr[i].AttrId));
                trnfTmp.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(listAttr[i].AttrId, listAttr[i].AttrMaxValue));
            }
        }

        Transform trnfRightDisplayGem = trnfLeftDisplay.Find("TextOptionGem");

        trnfRightDisplayGem.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfRightDisplayGem.Find("Button").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            OnGoUltimateRefinery(23);
        });

        // The gem section is built the same way from the type-5 entries, but its rows are named
        // TextP{i}.
        listAttr = Config.instance.UltimateAwakeLevelAttrList.FindAll(level => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 5);
        if (heroGear.Gear.IsUltimateGear == false || listAttr == null || listAttr.Count == 0)
        {
            trnfRightDisplayGem.gameObject.SetActive(false);
            trnfLeftDisplay.Find("ImageSplit6").gameObject.SetActive(false);
        }
        else
        {
            trnfRightDisplayGem.gameObject.SetActive(true);
            trnfLeftDisplay.Find("ImageSplit6").gameObject.SetActive(true);

            if (heroGear.AwakeningLevel > 0)
            {
                trnfRightDisplayGem.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_451"];
            }
            else
            {
                trnfRightDisplayGem.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_451"];
            }

            listAttr.Sort(delegate (UltimateAwakeLevelAttr a, UltimateAwakeLevelAttr b) {
                if (a.AttrId > b.AttrId)
                {
                    return 1;
                }
                else if (a.AttrId < b.AttrId)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            });

            for (int i = 0; i < listAttr.Count; i++)
            {
                Transform trnfTmp = trnfRightDisplayGem.Find("TextP" + i);
                trnfTmp.GetComponent<Text>().text = Config.instance.GetAttrName(listAttr[i].AttrId);
                trnfTmp.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(listAttr[i].AttrId, heroGear.GetGemOption(listAttr[i].AttrId));
                trnfTmp.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(listAttr[i].AttrId, listAttr[i].AttrMaxValue));
            }
        }


        // Pick mode. The apply button, and the shortcut buttons whose conditions hold, are shown
        // and bound to this gear.
        if (bPreview == false)
        {
            trnfRightDisplay.Find("Buttons/ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
            trnfRightDisplay.Find("Buttons/ButtonApply").GetComponent<Button>().onClick.AddListener(delegate ()
            {
                // The pick goes to the slot for the current phase. m_nSelectedItemIndex was set by
                // the slot click that opened this popup, so the mark lands on that row.
                switch (m_nFilterPhase)
                {
                    case 1:
                        {
                            m_selectedGear = heroGear;
                            break;
                        }
                    case 2:
                        {
                            m_goalGear = heroGear;
                            break;
                        }
                }

                ActivateTabEvent();
                CloseGearPopup(m_trnfRefinery.Find("PopupInfo"));
            });
            InsertSoundEvent(trnfRightDisplay.Find("Buttons/ButtonApply"), 1);


            trnfRightDisplay.Find("Buttons/ButtonApply").gameObject.SetActive(true);


            // The rare-option shortcut appears only below grade 5, the attribute shortcut only
            // while the level is below its max, and the rune shortcut only when runes are enabled.
            // Each one closes the popup before forwarding.
            if (heroGear.Grade < 5)
            {
                trnfLeftDisplay.Find("TextOptionRare/Button").GetComponent<Button>().onClick.RemoveAllListeners();
                trnfLeftDisplay.Find("TextOptionRare/Button").GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    CloseGearPopup(m_trnfRefinery.Find("PopupInfo"));
                    ShortCutRefineryDetailEvent(22, heroGear.AccountHeroGearId);
                });
                InsertSoundEvent(trnfLeftDisplay.Find("TextOptionRare/Button"), 1);

                trnfLeftDisplay.Find("TextOptionRare/Button").gameObject.SetActive(true);
            }
            else
            {
                trnfLeftDisplay.Find("TextOptionRare/Button").gameObject.SetActive(false);
            }

            if(heroGear.AttrEnchantLevel < heroGear.MaxGearAttrEnchantLevel)
            {
                trnfLeftDisplay.Find("TextOptionAttr/Button").GetComponent<Button>().onClick.RemoveAllListeners();
                trnfLeftDisplay.Find("TextOptionAttr/Button").GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    CloseGearPopup(m_trnfRefinery.Find("PopupInfo"));
                    ShortCutRefineryDetailEvent(12, heroGear.AccountHeroGearId);
                });
                InsertSoundEvent(trnfLeftDisplay.Find("TextOptionAttr/Button"), 1);

                trnfLeftDisplay.Find("TextOptionAttr/Button").gameObject.SetActive(true);
            }
            else
            {
                trnfLeftDisplay.Find("TextOptionAttr/Button").gameObject.SetActive(false);
            }

            if (heroGear.RuneEnchantEnabled && thisGrade2.RuneEnchantEnabled)
            {
                trnfLeftDisplay.Find("TextOptionPiercing/Button").GetComponent<Button>().onClick.RemoveAllListeners();
                trnfLeftDisplay.Find("TextOptionPiercing/Button").GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    CloseGearPopup(m_trnfRefinery.Find("PopupInfo"));
                    ShortCutRefineryDetailEvent(42, heroGear.AccountHeroGearId);
                });
                InsertSoundEvent(trnfLeftDisplay.Find("TextOptionPiercing/Button"), 1);

                trnfLeftDisplay.Find("TextOptionPiercing/Button").gameObject.SetActive(true);
            }
            else
            {
                trnfLeftDisplay.Find("TextOptionPiercing/Button").gameObject.SetActive(false);
            }
        }
        else
        {
            // Preview mode hides every button that could change the selection or leave the
            // refinery page.
            trnfRightDisplay.Find("Buttons/ButtonApply").gameObject.SetActive(false);
            trnfLeftDisplay.Find("TextOptionRare/Button").gameObject.SetActive(false);
            trnfLeftDisplay.Find("TextOptionAttr/Button").gameObject.SetActive(false);
            trnfLeftDisplay.Find("TextOptionPiercing/Button").gameObject.SetActive(false);
        }

        m_trnfRefinery.Find("PopupInfo").gameObject.SetActive(true);
        m_trnfRefinery.Find("PopupInfo/ImageEquipmentOptions").gameObject.SetActive(true);
        m_trnfRefinery.Find("PopupInfo/ImageEquipmentInfo").gameObject.SetActive(true);

        trnfRightDisplay.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfRightDisplay.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            // trnfRightDisplay's parent is PopupInfo, so this closes the whole popup the same way
            // the apply path does.
            CloseGearPopup(trnfRightDisplay.parent);
        });
        InsertSoundEvent(trnfRightDisplay.Find("ButtonClose"), 1);
    }



    /// <summary>
    /// Destroys the rows that CreateInfoOpt added under TextOptionChange and TextOptionRare,
    /// keeping Button and TextNo, then resets the scroll and hides the popup. Destroy takes effect
    /// after the current frame, so childCount does not shrink during the loops. Without this step,
    /// the next OpenGearPopup would add its rows beside the old ones.
    /// </summary>
    void CloseGearPopup(Transform trnf)
    {
        Transform trnfContents = trnf.Find("ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionChange");
        for (int i = 0; i < trnfContents.childCount; i++)
        {
            Destroy(trnfContents.GetChild(i).gameObject);
        }

        trnfContents = trnf.Find("ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionRare");
        for (int i = 0; i < trnfContents.childCount; i++)
        {
            if(trnfContents.GetChild(i).name == "Button" || trnfContents.GetChild(i).name == "TextNo")
            {
                continue;
            }
            Destroy(trnfContents.GetChild(i).gameObject);
        }
        trnf.Find("ImageEquipmentOptions/Scroll View").GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;

        trnf.gameObject.SetActive(false);
        trnf.Find("ImageEquipmentOptions").gameObject.SetActive(false);
        trnf.Find("ImageEquipmentInfo").gameObject.SetActive(false);
    }

    /// <summary>
    /// Writes the attribute name, and the value through FormatAttributeValue. Mathf.Abs drops the
    /// sign, so -12 and 12 read the same.
    /// </summary>
    void AssembleInfoOpt(Transform trnfOpt, int nAttributeId, float nOptValue)
    {
        trnfOpt.GetComponent<Text>().text = Config.instance.GetAttrName(nAttributeId);
        trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
    }

    /// <summary>
    /// The coloured variant: it picks one format key for a positive value and another for a
    /// negative one. A zero leaves the value text as it was.
    /// </summary>
    void AssembleInfoOpt(Transform trnfOpt, int nAttributeId, float nOptValue, int nColor)
    {
        trnfOpt.GetComponent<Text>().text = CoverColorToString(nColor, Config.instance.GetAttrName(nAttributeId));
        if (nOptValue > 0)
        {
            trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_209"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
        else if (nOptValue < 0)
        {
            trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_210"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
    }

    /// <summary>
    /// Clones the TextOpt prefab under trnfParent, names it TextOpt plus the attribute id, and
    /// resets its layout values after SetParent. Clones made here are what CloseGearPopup destroys.
    /// </summary>
    void CreateInfoOpt(Transform trnfParent, int nAttributeId, float nOptValue)
    {
        Transform trnfOpt;
        trnfOpt = Instantiate(m_trnfTextOpt, trnfParent.position, Quaternion.identity);
        RectTransform trnfTmp = trnfOpt.GetComponent<RectTransform>();

        trnfTmp.SetParent(trnfParent);
        trnfTmp.name = "TextOpt" + nAttributeId;
        trnfTmp.anchoredPosition3D = new Vector3(0, 0, 0);
        trnfTmp.offsetMax = new Vector2(0, 1);
        trnfTmp.offsetMin = new Vector2(0, 1);
        trnfTmp.localScale = new Vector3(1, 1, 1);
        trnfTmp.localEulerAngles = new Vector3(0, 0, 0);

        trnfOpt.GetComponent<Text>().text = Config.instance.GetAttrName(nAttributeId);

        trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
    }

    /// <summary>
    /// Same as the plain clone, but the name and value are coloured by nColor and the value key is
    /// picked by sign, as in the coloured AssembleInfoOpt.
    /// </summary>
    void CreateInfoOpt(Transform trnfParent, int nAttributeId, float nOptValue, int nColor)
    {
        Transform trnfOpt;
        trnfOpt = Instantiate(m_trnfTextOpt, trnfParent.position, Quaternion.identity);
        RectTransform trnfTmp = trnfOpt.GetComponent<RectTransform>();

        trnfTmp.SetParent(trnfParent);
        trnfTmp.name = "TextOpt" + nAttributeId;
        trnfTmp.anchoredPosition3D = new Vector3(0, 0, 0);
        trnfTmp.offsetMax = new Vector2(0, 1);
        trnfTmp.offsetMin = new Vector2(0, 1);
        trnfTmp.localScale = new Vector3(1, 1, 1);
        trnfTmp.localEulerAngles = new Vector3(0, 0, 0);

        trnfOpt.GetComponent<Text>().text = CoverColorToString(nColor, Config.instance.GetAttrName(nAttributeId));
        if (nOptValue > 0)
        {
            trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_209"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
        else if (nOptValue < 0)
        {
            trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_210"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }

    }

    /// <summary>
    /// A null transform is ignored. Ultimate gear, or gear missing from GearList, gets an empty
    /// tier text. Otherwise the tier is written in white with an outline.
    /// </summary>
    void SetTierTextColor(Transform trText, HeroGear heroGear)
    {
        if (trText == null)
        {
            return;
        }

        Gear gearInfo = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);

        if (gearInfo == null || gearInfo.IsUltimateGear == true)
        {
            trText.GetComponent<Text>().text = string.Empty;
            return;
        }
        Text text = trText.GetComponent<Text>();
        text.text = string.Format(Config.instance.Dic["A03_TXT_437"], heroGear.Tier);
        text.color = new Color32(255, 255, 255, 255);

        Outline compo = trText.GetComponent<Outline>();

        // The outline is added when missing, and its values are then set again, so an outline that
        // was already there ends up with the same look.
        if (compo == null)
        {
            compo = trText.gameObject.AddComponent<Outline>();
            compo.effectColor = new Color32(44, 40, 37, 255);
            compo.effectDistance = new Vector2(1, -1);
            compo.useGraphicAlpha = true;
        }

        compo.effectColor = new Color32(44, 40, 37, 255);
        compo.effectDistance = new Vector2(1, -1);
        compo.useGraphicAlpha = true;

        trText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fills an item info panel under this object's own PopupInfo, not under the refinery root that
    /// OpenGearPopup uses. Its close button hides both the panel and its parent.
    /// </summary>
    void OpenItemPopup(Item item)
    {
        CreateInfoPopupEvent();
        Transform trnfItemInfo = transform.Find("PopupInfo/ImageItemInfo");

        trnfItemInfo.Find("ItemName").GetComponent<Text>().text = item.Name;
        trnfItemInfo.Find("Item/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
        trnfItemInfo.Find("Item/ImageItem").gameObject.SetActive(true);
        trnfItemInfo.Find("Item/ImageBelong").gameObject.SetActive(false);

        trnfItemInfo.Find("Item/TextType").GetComponent<Text>().text = item.ItemTypeName;

        if (item.CsRequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
        {
            trnfItemInfo.Find("Item/TextLvl").GetComponent<Text>().color = GetColor32(8);
            trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().color = GetColor32(8);
        }
        else
        {
            trnfItemInfo.Find("Item/TextLvl").GetComponent<Text>().color = GetColor32(1);
            trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().color = GetColor32(1);
        }
        trnfItemInfo.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_187"], item.CsRequiredHeroLevel.ToString());

        trnfItemInfo.Find("TextDescription").GetComponent<Text>().text = item.Description;
        trnfItemInfo.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>().text = item.SellingPrice.ToString("#,###,##0");

        transform.Find("PopupInfo").gameObject.SetActive(true);
        trnfItemInfo.gameObject.SetActive(true);

        trnfItemInfo.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfItemInfo.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            CloseItemPopup(trnfItemInfo.parent);
        });
        InsertSoundEvent(trnfItemInfo.Find("ButtonClose"), 1);
    }

    void CloseItemPopup(Transform trnfItem)
    {
        trnfItem.gameObject.SetActive(false);
        trnfItem.Find("ImageItemInfo").gameObject.SetActive(false);
    }

    // 0 : Equipped or not found, 1 : Inven
    int CheckContain(string sAccountHeroGearId, bool bSelection)
    {
        // Searches equipped gear first, then inventory slots of type 1, matching by
        // AccountHeroGearId. With bSelection set, it also points m_selectedGear at the matching
        // object from the character's data.
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
        {
            HeroGear tmpGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear;
            if (tmpGear.AccountHeroGearId == sAccountHeroGearId)
            {
                if (bSelection)
                {
                    m_selectedGear = tmpGear;
                }
                return 0;
            }
        }

        for (int i = 0; i < Config.instance.SelectedPlayCharacter.InventoryList.Count; i++)
        {
            if (Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItemType == 1)
            {
                HeroGear tmpGear = (HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem;
                if (tmpGear.AccountHeroGearId == sAccountHeroGearId)
                {
                    if (bSelection)
                    {
                        m_selectedGear = tmpGear;
                    }
                    return 1;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Clears one slot and refilters. Index 0 clears the source and returns to phase 1; index 1
    /// clears only the goal. The select mark is hidden in both cases.
    /// </summary>
    void OnCancelSlot(int nCancelIndex)
    {
        switch (nCancelIndex)
        {
            case 0:
                {
                    // Clearing the source first clears the goal, because a goal was filtered
                    // against the source being removed.
                    if (m_goalGear != null)
                    {
                        OnCancelSlot(1);
                    }
                    DisassembleItemSlot(m_trnfDisplay[m_nDisplayIndex].Find("SlotTopLeft"));
                    m_trnfDisplay[m_nDisplayIndex].Find("SlotTopLeft/ButtonDelete").gameObject.SetActive(false);
                    m_selectedGear = null;
                    // Back to phase 1, so ActivateInventory refilters with FirstFilterGear.
                    m_nFilterPhase = 1;
                    ActivateInventory();
                    m_trnfDisplay[m_nDisplayIndex].Find("ImageBotLeftBg/TextValue").GetComponent<Text>().text = "0";
                    m_trnfDisplay[m_nDisplayIndex].Find("ImageBotRightBg/TextValue").GetComponent<Text>().text = "0";
                    m_trnfDisplay[m_nDisplayIndex].Find("ButtonApplyHigher/ImageDia/Text").GetComponent<Text>().text = string.Empty;
                    if (m_trnfDisplay[m_nDisplayIndex].Find("ImageMidBg/Toggles") != null)
                    {
                        m_trnfDisplay[m_nDisplayIndex].Find("ImageMidBg/Toggles").gameObject.SetActive(false);
                    }
                    break;
                }
            case 1:
                {
                    DisassembleItemSlot(m_trnfDisplay[m_nDisplayIndex].Find("SlotTopRight"));
                    m_trnfDisplay[m_nDisplayIndex].Find("SlotTopRight/ButtonDelete").gameObject.SetActive(false);
                    m_goalGear = null;
                    // The phase stays at 2, so the refilter lists goals for the same source again.
                    ActivateInventory();
                    break;
                }
        }
        m_trnfSelectMark.gameObject.SetActive(false);
    }

    /// <summary>
    /// True when the five bless stats add up to more than zero. All zeros gives false, and
    /// BlessCritical 1 alone gives true.
    /// </summary>
    bool GetIsBlessed(HeroGear heroGear)
    {
        if (heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStrength + heroGear.BlessStamina + heroGear.BlessCritical > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Red (GetColor32(8)) when origin is below target, and white otherwise. Equal amounts stay
    /// white.
    /// </summary>
    void ChangeTextColorTroughCompare(long origin, long target, Text text)
    {
        if (origin < target)
        {
            text.color = GetColor32(8);
        }
        else
        {
            text.color = GetColor32(1);
        }
    }

    /// <summary>
    /// Runs the same handler as clicking page button nDisplayNo on the current page, so
    /// m_nDisplayIndex must already name a built page.
    /// </summary>
    public void ChangeDisplayByButton(int nDisplayNo)
    {
        m_trnfDisplay[m_nDisplayIndex].Find("ToggleBg/Buttons/Button" + nDisplayNo).GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>
    /// Draws a gear into a slot. The level text shows only above zero, ImageEffect uses the grade's
    /// opt sprite when the gear is blessed, and ImageLock follows Owned.
    /// </summary>
    void AssembleGearSlot(Transform trnf, HeroGear gear)
    {
        trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + gear.GearId.ToString());
        trnf.Find("ImageItem").gameObject.SetActive(true);

        trnf.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + gear.Grade.ToString("D2"));

        trnf.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_131"], gear.EnchantAwakeningLevel) ;
        SetTierTextColor(trnf.Find("TextTier"), gear);

        if (gear.EnchantAwakeningLevel > 0)
        {
            trnf.Find("TextValue").gameObject.SetActive(true);
        }
        else
        {
            trnf.Find("TextValue").gameObject.SetActive(false);
        }

        if (GetIsBlessed(gear))
        {
            trnf.Find("ImageEffect").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + gear.Grade.ToString("D2"));
            trnf.Find("ImageEffect").gameObject.SetActive(true);
        }
        else
        {
            trnf.Find("ImageEffect").gameObject.SetActive(false);
        }

        if (gear.Owned)
        {
            trnf.Find("ImageLock").gameObject.SetActive(true);
        }
        else
        {
            trnf.Find("ImageLock").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Draws a slot for the attribute page. The visibility of TextValue and its element icon come
    /// from m_selectedGear, not from gear, so the goal slot shows the source's element, and
    /// m_selectedGear must be set before this is called.
    /// </summary>
    void AssembleElementGearSlot(Transform trnf, HeroGear gear)
    {
        trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + gear.GearId.ToString());
        trnf.Find("ImageItem").gameObject.SetActive(true);

        trnf.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + gear.Grade.ToString("D2"));

        trnf.Find("TextValue").GetComponent<Text>().text = gear.AttrEnchantLevel.ToString();
        SetTierTextColor(trnf.Find("TextTier"), gear);
        if (m_selectedGear.AttrEnchantLevel != 0)
        {
            int nSin = m_selectedGear.attrEnchantMaterialItemId % 100;
            trnf.Find("TextValue/ImageElement").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + nSin);
            trnf.Find("TextValue").gameObject.SetActive(true);
        }
        else
        {
            trnf.Find("TextValue").gameObject.SetActive(false);
        }

        if (GetIsBlessed(gear))
        {
            trnf.Find("ImageEffect").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + gear.Grade.ToString("D2"));
            trnf.Find("ImageEffect").gameObject.SetActive(true);
        }
        else
        {
            trnf.Find("ImageEffect").gameObject.SetActive(false);
        }

        if (gear.Owned)
        {
            trnf.Find("ImageLock").gameObject.SetActive(true);
        }
        else
        {
            trnf.Find("ImageLock").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Draws a slot for the rune page. TextValue is always hidden here, and the rest matches
    /// AssembleGearSlot.
    /// </summary>
    void AssembleRuneGearSlot(Transform trnf, HeroGear gear)
    {
        trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + gear.GearId.ToString());
        trnf.Find("ImageItem").gameObject.SetActive(true);

        trnf.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + gear.Grade.ToString("D2"));

        trnf.Find("TextValue").gameObject.SetActive(false);
        SetTierTextColor(trnf.Find("TextTier"), gear);
        if (GetIsBlessed(gear))
        {
            trnf.Find("ImageEffect").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + gear.Grade.ToString("D2"));
            trnf.Find("ImageEffect").gameObject.SetActive(true);
        }
        else
        {
            trnf.Find("ImageEffect").gameObject.SetActive(false);
        }

        if (gear.Owned)
        {
            trnf.Find("ImageLock").gameObject.SetActive(true);
        }
        else
        {
            trnf.Find("ImageLock").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// For GearType below 400 with an attribute level, writes ElementalId onto the gear itself as
    /// the material id modulo 100, then shows the element name and level. Every other case shows
    /// the no-element text.
    /// </summary>
    void AssembleGearTab(Transform trnf, HeroGear gear)
    {
        trnf.Find("TextName").GetComponent<Text>().text = gear.ItemName;


        if(gear.GearType < 400)
        {
            if (gear.AttrEnchantLevel > 0)
            {
                gear.ElementalId = gear.attrEnchantMaterialItemId % 100;

                trnf.Find("TextNoElement").gameObject.SetActive(false);
                trnf.Find("ImageElement").gameObject.SetActive(true);
                trnf.Find("TextElement").gameObject.SetActive(true);

                trnf.Find("ImageElement").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + gear.ElementalId);
                trnf.Find("TextElement").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_041"], gear.ElementalName, gear.AttrEnchantLevel);
            }
            else
            {
                trnf.Find("TextNoElement").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_177"];
                trnf.Find("TextNoElement").gameObject.SetActive(true);
                trnf.Find("ImageElement").gameObject.SetActive(false);
                trnf.Find("TextElement").gameObject.SetActive(false);
            }
        }
        else
        {
            trnf.Find("TextNoElement").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_177"];
            trnf.Find("TextNoElement").gameObject.SetActive(true);
            trnf.Find("ImageElement").gameObject.SetActive(false);
            trnf.Find("TextElement").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns a slot to its blank look. The delete button and the arrow are handled by the
    /// callers.
    /// </summary>
    void DisassembleItemSlot(Transform trnf)
    {
        trnf.Find("ImageItem").gameObject.SetActive(false);
        trnf.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");

        trnf.Find("TextValue").gameObject.SetActive(false);
        trnf.Find("ImageEffect").gameObject.SetActive(false);
        trnf.Find("ImageLock").gameObject.SetActive(false);
        trnf.Find("TextTier").gameObject.SetActive(false);
    }

    /// <summary>
    /// Wraps text in a rich-text colour tag for types 1, 4, 6 and 8. Any other type returns an
    /// empty string, which drops the text.
    /// </summary>
    string CoverColorToString(int nColorType, string sContents)
    {
        string sMessageStart = string.Empty;
        switch (nColorType)
        {
            case 1:
                {
                    sMessageStart = "<color=#FFFFFFFF>" + sContents + "</color>";
                    break;
                }
            case 4:
                {
                    sMessageStart = "<color=#DBA771FF>" + sContents + "</color>";
                    break;
                }
            case 6:
                {
                    sMessageStart = "<color=#74E521FF>" + sContents + "</color>";
                    break;
                }
            case 8:
                {
                    sMessageStart = "<color=#FF0000FF>" + sContents + "</color>";
                    break;
                }
        }
        return sMessageStart;
    }

    /*
     * [DBA771FF] [74E521FF] [FF0000FF]
     */
    string GetHaxColor(int nColorType)
    {
        // Returns the bare hex value for format strings that build their own tag. Types other than
        // 4, 6 and 8, type 1 included, return an empty string.
        string sMessageStart = string.Empty;
        switch (nColorType)
        {
            case 4:
                {
                    sMessageStart = "DBA771FF";
                    break;
                }
            case 6:
                {
                    sMessageStart = "74E521FF";
                    break;
                }
            case 8:
                {
                    sMessageStart = "FF0000FF";
                    break;
                }
        }
        return sMessageStart;
    }

    Color32 GetColor32(int nColorType)
    {
        // Unlisted types fall back to opaque white. Type 1 is white and type 8 is pure red, the
        // pair used for enough and short.
        Color32 returnColor = new Color32(255, 255, 255, 255);
        switch (nColorType)
        {
            case 1:
                {
                    returnColor = new Color32(255, 255, 255, 255);
                    break;
                }
            case 4:
                {
                    returnColor = new Color32(219, 167, 113, 255);
                    break;
                }
            case 5:
                {
                    returnColor = new Color32(255, 213, 44, 255);
                    break;
                }
            case 6:
                {
                    returnColor = new Color32(116, 229, 33, 255);
                    break;
                }
            case 7:
                {
                    returnColor = new Color32(252, 41, 255, 255);
                    break;
                }
            case 8:
                {
                    returnColor = new Color32(255, 0, 0, 255);
                    break;
                }
            case 9:
                {
                    returnColor = new Color32(16, 213, 255, 255);
                    break;
                }
            case 10:
                {
                    returnColor = new Color32(255, 114, 0, 255);
                    break;
                }
            case 17:
                {
                    returnColor = new Color32(255, 100, 184, 255);
                    break;
                }
        }
        return returnColor;
    }

    /// <summary>
    /// Replaces every trigger on the object's EventTrigger with a single PointerClick entry, so
    /// repeat calls do not stack sounds. Type 1 plays BTN, type 2 plays CHK, and any other value
    /// adds an entry with no listener. The object needs an EventTrigger component.
    /// </summary>
    void InsertSoundEvent(Transform trnf, int nType)
    {
        EventTrigger.Entry temp = new EventTrigger.Entry();
        temp.callback.RemoveAllListeners();

        temp.eventID = EventTriggerType.PointerClick;
        switch (nType)
        {
            case 1:
                {
                    temp.callback.AddListener(PlayButtonSound);
                    break;
                }
            case 2:
                {
                    temp.callback.AddListener(PlayToggleSound);
                    break;
                }
        }
        trnf.GetComponent<EventTrigger>().triggers.Clear();
        trnf.GetComponent<EventTrigger>().triggers.Add(temp);
    }

    void PlayButtonSound(BaseEventData data)
    {
        PlaySound("BTN");
    }

    void PlayToggleSound(BaseEventData data)
    {
        PlaySound("CHK");
    }


    /// <summary>
    /// The final gate for an apply, re-entered by OnApplyAlert after each confirmation. A shortage
    /// in the chosen currency opens the get-way popup and stops. Otherwise the first queued alert
    /// is shown and stops. With the queue empty, it switches the right list to the tab holding the
    /// source and raises the current page's send.
    /// </summary>
    void ManageEventSending()
    {
        if (m_bUseDiaInherit == false)
        {
            if (m_bShortageWealth)
            {
                CallGetWay(0);
                return;
            }
        }
        else
        {
            if (m_bShortageResource1)
            {
                CallGetWay(1);
                return;
            }
        }

        if (m_nAlertCodeList.Count > 0)
        {
            for (int i = 0; i < m_nAlertCodeList.Count; i++)
            {
                if (m_nAlertCodeList[i] == 1)
                {
                    OpenAlert(1);
                    return;
                }
                else if (m_nAlertCodeList[i] == 2)
                {
                    OpenAlert(2);
                    return;
                }
                else if (m_nAlertCodeList[i] == 5)
                {
                    OpenAlert(5);
                    return;
                }
            }
        }
        else
        {
            m_nAlertCode = 0;
        }
       
        // CheckContain returns 0 for equipped gear and for gear not found, and 1 for inventory
        // gear. Turning that tab on reruns the current phase's filter there.
        if ( m_nInventoryIndex != CheckContain(m_selectedGear.AccountHeroGearId, false))
        {
            m_trnfRightDisplay.Find("Toggles" + m_nDisplayIndex + "/Toggle" + CheckContain(m_selectedGear.AccountHeroGearId, false)).GetComponent<Toggle>().isOn = true;
        }


        switch (m_nDisplayIndex)
        {
            case 0:
                {
                    SendInheritGearEnchantLevel(m_bUseDiaInherit);
                    break;
                }
            case 1:
                {
                    SendInheritGearElementalLevel(m_bUseDiaInherit);
                    break;
                }
            case 2:
                {
                    SendInheritGearRune(m_bUseDiaInherit);
                    break;
                }
        }
    }

    /// <summary>
    /// Records the battle point of the source if it is equipped, otherwise of the goal. It then
    /// raises the send with the source id, the goal id, the use-owned state and bUseDia.
    /// </summary>
    void SendInheritGearEnchantLevel(bool bUseDia)
    {
        if (m_nAlertCode == 0)
        {
            if (Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(gear => gear.HeroGear.AccountHeroGearId == m_selectedGear.AccountHeroGearId) != null)
            {
                m_nCurBattlePoint = m_selectedGear.BattlePoint;
            }
            else
            {
                m_nCurBattlePoint = m_goalGear.BattlePoint;
            }

            SendInheritGearEnchantLevelEvent(m_selectedGear.AccountHeroGearId, m_goalGear.AccountHeroGearId, m_bUseOwned, bUseDia);
        }
        else
        {
            Debug.Log("Inherit Gear Enchant Error");
        }
    }

    /// <summary>
    /// Applies the outcome of an enchant-level send. On failure it only refreshes the gold
    /// snapshots and recolours the cost. On success it writes the returned levels (AwakeningLevel
    /// for ultimate gear, EnchantLevel otherwise) and the goal's Owned flag, then refreshes the
    /// rows and resets the page.
    /// </summary>
    public void UpdateInheritGearEnchantLevel(int nExtractionEnchantLevel, int nExtractionAwakeningLevel, int nInheritEnchantLevel, int nInheritAwakeningLevel, bool bOwned, bool bSuccess)
    {
        if (bSuccess == false)
        {
            Transform trnf = m_trnfDisplay[0].Find("ImageBotLeftBg");
            m_nOwnWealth = Config.instance.SelectedPlayCharacter.OwnGold;
            m_nUnownWealth = Config.instance.SelectedPlayCharacter.Gold;
            ChangeTextColorTroughCompare(m_nOwnWealth + m_nUnownWealth, m_nRequireWealth, trnf.Find("TextValue").GetComponent<Text>());
            return;
        }

        // Whether each gear is equipped is checked by id before any change. SetEquipmentMaterial
        // below receives EnchantLevel after the new values are written.
        bool isContainInheritGear = !(Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(gear => gear.HeroGear.AccountHeroGearId == m_goalGear.AccountHeroGearId) == null);
        bool isContainSelectedGear = !(Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(gear => gear.HeroGear.AccountHeroGearId == m_selectedGear.AccountHeroGearId) == null);
        if (m_selectedGear.Gear.IsUltimateGear)
        {
            m_selectedGear.AwakeningLevel = nExtractionAwakeningLevel;
        }
        else
        {
            m_selectedGear.EnchantLevel = nExtractionEnchantLevel;
        }

        if (m_goalGear.Gear.IsUltimateGear)
        {
            m_goalGear.AwakeningLevel = nInheritAwakeningLevel;
        }
        else
        {
            m_goalGear.EnchantLevel = nInheritEnchantLevel;
        }

        m_goalGear.Owned = bOwned;

        if (isContainInheritGear)
        {
            InGameController.Inst.FindPlayer().GetComponent<SwitchEquipment>().SetEquipmentMaterial(m_goalGear.EquippedSlotId, m_goalGear.EnchantLevel);
        }
        if (isContainSelectedGear)
        {
            InGameController.Inst.FindPlayer().GetComponent<SwitchEquipment>().SetEquipmentMaterial(m_selectedGear.EquippedSlotId, m_selectedGear.EnchantLevel);
        }
        // Battle power is raised first, then RefreshGear redraws rows from the changed objects,
        // and finally OnChangeLeftToggleValue rebuilds the page in phase 1.
        UpdateBattlePowerEvent();
        RefreshGear();
        OnChangeLeftToggleValue(m_nDisplayIndex);
    }

    /// <summary>
    /// The attribute-enchant counterpart of the enchant send, with the same battle-point rule and
    /// argument order.
    /// </summary>
    void SendInheritGearElementalLevel(bool bUseDia)
    {
        if (m_nAlertCode == 0)
        {
            if (Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(gear => gear.HeroGear.AccountHeroGearId == m_selectedGear.AccountHeroGearId) != null)
            {
                m_nCurBattlePoint = m_selectedGear.BattlePoint;
            }
            else
            {
                m_nCurBattlePoint = m_goalGear.BattlePoint;
            }

            SendInheritGearAttrEnchantLevelEvent(m_selectedGear.AccountHeroGearId, m_goalGear.AccountHeroGearId, m_bUseOwned, bUseDia);
        }
        else
        {
            Debug.Log("Inherit Gear AttrEnchant Error");
        }
    }

    /// <summary>
    /// On success, writes both attribute levels and the goal's Owned flag, then refreshes the rows
    /// and resets page 1 directly instead of going through the page toggle.
    /// </summary>
    public void UpdateInheritGearAttrEnchantLevel(int nExtractionGearAttrEnchantLevel, int nInheritGearAttrEnchantLevel, bool bOwned, bool bSuccess)
    {
        if (bSuccess == false)
        {
            Transform trnf = m_trnfDisplay[1].Find("ImageBotLeftBg");
            m_nOwnWealth = Config.instance.SelectedPlayCharacter.OwnGold;
            m_nUnownWealth = Config.instance.SelectedPlayCharacter.Gold;
            ChangeTextColorTroughCompare(m_nOwnWealth + m_nUnownWealth, m_nRequireWealth, trnf.Find("TextValue").GetComponent<Text>());
            return;
        }

        m_selectedGear.AttrEnchantLevel = nExtractionGearAttrEnchantLevel;
        m_goalGear.AttrEnchantLevel = nInheritGearAttrEnchantLevel;
        m_goalGear.Owned = bOwned;

        UpdateBattlePowerEvent();
        RefreshGear();
        ChangeDisplay(1);
        InitDisplay(m_trnfDisplay[1]);

        if (m_bIsDirect == false)
        {
            m_nInventoryIndex = 0;
        }
        ActivateInventory();
    }

    /// <summary>
    /// The rune counterpart of the enchant send, with the same battle-point rule and argument
    /// order.
    /// </summary>
    void SendInheritGearRune(bool bUseDia)
    {
        if (m_nAlertCode == 0)
        {
            if (Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(gear => gear.HeroGear.AccountHeroGearId == m_selectedGear.AccountHeroGearId) != null)
            {
                m_nCurBattlePoint = m_selectedGear.BattlePoint;
            }
            else
            {
                m_nCurBattlePoint = m_goalGear.BattlePoint;
            }

            SendInheritGearRuneEvent(m_selectedGear.AccountHeroGearId, m_goalGear.AccountHeroGearId, m_bUseOwned, bUseDia);
        }
        else
        {
            Debug.Log("Inherit Gear Rune Error");
        }
    }

    /// <summary>
    /// On success, empties both rune lists and rebuilds them from the returned arrays, so a rune
    /// missing from an array is gone afterwards. It then refreshes the rows and resets page 2.
    /// </summary>
    public void UpdateInheritGearRune(ClientCommon.PacketData.PDAccountHeroGearRune[] extractionGearRunes, ClientCommon.PacketData.PDAccountHeroGearRune[] inheritGearRunes, bool bOwned, bool bSuccess)
    {
        if (bSuccess == false)
        {
            Transform trnf = m_trnfDisplay[2].Find("ImageBotLeftBg");
            m_nOwnWealth = Config.instance.SelectedPlayCharacter.OwnGold;
            m_nUnownWealth = Config.instance.SelectedPlayCharacter.Gold;
            ChangeTextColorTroughCompare(m_nOwnWealth + m_nUnownWealth, m_nRequireWealth, trnf.Find("TextValue").GetComponent<Text>());
            return;
        }

        m_selectedGear.HeroGearRuneList.Clear();
        m_goalGear.HeroGearRuneList.Clear();

        for (int i = 0; i < extractionGearRunes.Length; i++)
        {
            m_selectedGear.HeroGearRuneList.Add(new HeroGearRune(m_selectedGear.AccountHeroGearId, extractionGearRunes[i].id, extractionGearRunes[i].value));
        }

        for (int i = 0; i < inheritGearRunes.Length; i++)
        {
            m_goalGear.HeroGearRuneList.Add(new HeroGearRune(m_goalGear.AccountHeroGearId, inheritGearRunes[i].id, inheritGearRunes[i].value));
        }

        m_goalGear.Owned = bOwned;

        UpdateBattlePowerEvent();
        RefreshGear();
        ChangeDisplay(2);
        InitDisplay(m_trnfDisplay[2]);

        if (m_bIsDirect == false)
        {
            m_nInventoryIndex = 0;
        }
        ActivateInventory();
    }

    /// <summary>
    /// Uses m_SelectGear, the gear last passed to OpenGearPopup. The popup's ultimate and gem
    /// buttons call this with 22 and 23.
    /// </summary>
    public void OnGoUltimateRefinery(int nDv)
    {
        GoUltimateRefinery(nDv, m_SelectGear.AccountHeroGearId);
    } 
}
