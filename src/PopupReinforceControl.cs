/*
 * Runs the gear reinforcement popup. A row of left toggles switches between three displays:
 * display 0 is set up by InitEnchantGear, display 1 by InitEnchantGearElemental, and display 2 by
 * the rune routine in this file. Awake starts LoadResource, which preloads the display prefabs one
 * frame at a time. EntryAction must run before the popup is used, because it caches transforms,
 * sets labels, wires toggles and buttons, and then turns Toggle0 on. When a toggle turns on,
 * OnChangeLeftToggleValue picks the display, ChangeDisplay builds it the first time it is needed,
 * and InitDisplay clears selection and cost state. Toasts, page changes, sounds and menu checks go
 * out through the public events, which are invoked without null checks, so each must have a
 * handler first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using LitJson;
using ClientCommon;

public partial class PopupReinforceControl : MonoBehaviour
{
    #region 1. 주요 변수
    /// <summary>
    /// Set in InitTransform to this object's grandparent.
    /// </summary>
    private Transform m_trnfRefinery;
    private const int k_nProtectionScrollId = 15001;

    /// <summary>
    /// InitDisplay clears this unless m_bIsDirect is set. The rune display's apply button refuses
    /// to act while it is null.
    /// </summary>
    HeroGear m_selectedGear = null;
    HeroGear m_gearMaterial = null;
    HeroGear m_AttrInGear = null;
    /// <summary>
    /// InitDisplay always clears this. Clicking the rune display's top slot copies m_selectedGear
    /// into it before opening the gear popup.
    /// </summary>
    HeroGear m_previewGear = null;

    /// <summary>
    /// -1 means no inventory item is picked. It is reset together with m_selectedGear.
    /// </summary>
    int m_nSelectedItemIndex = -1;
    int m_nAssistantItemId = 0;                                                         // 보조제 ID

    /// <summary>
    /// InitDisplay sets this cost and its owned and unowned parts back to 0 on every display
    /// switch.
    /// </summary>
    long m_nRequireWealth = 0;                                                          // 비용
    long m_nOwnWealth = 0;                                                              // 비용 - 개인 재화
    long m_nUnownWealth = 0;                                                            // 비용 - 타 캐릭터 재화

    int m_nSuccessProbablity = 0;                                                       // 강화 성공 확률
    EnchantResource m_requireProtectionScroll = new EnchantResource();                                  // 강화 보호 주문서
    
    /// <summary>
    /// InitDisplay sets this back to 1 on every display switch.
    /// </summary>
    int m_nGoalElement = 1;                                                             // 등급

    List<EnchantResource> m_enchantResourceList = new List<EnchantResource>();

    int m_nCurBattlePoint = 0;

    int m_selectedRune = -1;
    #endregion

    #region 2. 오브젝트 캐싱, 리스트
    /// <summary>
    /// Prefab cache, one slot per display index. LoadResource fills it, or ChangeDisplay does when
    /// the coroutine has not reached that index yet.
    /// </summary>
    GameObject[] m_objDisplay = new GameObject[3];
    /// <summary>
    /// Instantiated displays, one per index. Each is created once and afterwards only shown or
    /// hidden.
    /// </summary>
    Transform[] m_trnfDisplay = new Transform[3];

    /// <summary>
    /// Must equal the length of both display arrays, since LoadResource indexes them with it.
    /// </summary>
    const int k_nDisplayCount = 3;
    /// <summary>
    /// Stays -1 until a left toggle first turns on. It is then used both as an array index and to
    /// rebuild the path "Toggle" + index.
    /// </summary>
    int m_nDisplayIndex = -1;
    /// <summary>
    /// Picks which of the five rune entries the apply button checks, so it must stay within 0 to 4.
    /// </summary>
    int runeSelecNum = 0;

    RectTransform m_trnfSelectMark;
    GameObject m_objRefineryItem;
    Transform m_trnfRightDisplay;
    RectTransform m_trnfNowBoard;

    List<HeroGear> m_invenGearList = new List<HeroGear>();
    List<HeroGear> m_equippedGearList = new List<HeroGear>();
    List<HeroGear> m_nowGearList = new List<HeroGear>();
    #endregion

    #region 3. 인벤토리
    int m_nInventoryIndex = 0;
    /// <summary>
    /// When true, InitDisplay and OnChangeLeftToggleValue keep the current selection, the inventory
    /// index and the resource toggle states instead of resetting them.
    /// </summary>
    bool m_bIsDirect = false;
    bool isBool = false;

    /// <summary>
    /// InitDisplay caches these two from the active display's ToggleLeft and ToggleRight. Unless
    /// m_bIsDirect is set, it resets them to owned on and scroll off.
    /// </summary>
    Toggle m_toggleUseOwned;
    Toggle m_toggleUseScroll;

    List<GameObject> t = new List<GameObject>();

    Transform m_trPopupAdjuvantInsert;
    #endregion

    #region 4. 팝업
    bool m_bShortageResource1 = false;                                                  // 강화석 | 내구도 수리 재료
    bool m_bShortageResource2 = false;                                                  // 루비앰 | 망각의 봉인석
    bool m_bShortageWealth = false;                                                     // 비용

    int m_nAlertCode = 0;
    /// <summary>
    /// The rune apply button clears this list before calling SetAlertCode, so codes from an earlier
    /// attempt do not carry over.
    /// </summary>
    List<int> m_nAlertCodeList = new List<int>();
    #endregion

    #region 5. 세부 텍스트 참조
    Transform m_trnfTextOpt;
    #endregion

    #region 6. RuneOption
    HeroGear m_SelectGear = null;
    GearRuneEnchantSetting testrune;
    #endregion

    #region 7. 이벤트
    /// <summary>
    /// Every event below is invoked directly, so a subscriber must exist before the matching code
    /// path runs.
    /// </summary>
    public event SendEnchantGearDelegate SendEnchantGearEvent;
    public event SendUltimateGearNormalEnchantDelegate SendUltimateGearNormalEnchantEvent;
    public event SendEnchantRuneDelegate SendEnchantRuneEvent;
    public event SendEnchantGearElementalDelegate SendEnchantGearElementalEvent;

    public event CreateInfoPopupDelegate CreateInfoPopupEvent;
    public event CreateAlertPopupDelegate CreateAlertPopupEvent;
    public event CreateSelectElementPopupDelegate CreateSelectElementPopupEvent;

    public event OpenGetWayDelegate OpenGetWayEvent;
    public event ToastingDelegate ToastingEvent;
    public event PlaySoundDelegate PlaySound;

    public event UpdateBattlePowerDelegate UpdateBattlePowerEvent;
    public event ShortCutRefineryDelegate ShortCutRefineryEvent;
    public event ShortCutRefineryDetailDelegate ShortCutRefineryDetailEvent;

    public event IsMenuActivate IsMenuActivateEvent;

    public event SetPopupPageDelegate SetPopupPageEvent;
    public event GoUltimateRefineryDelegate GoUltimateRefinery;

    #endregion



    private void Awake()
    {
        // Only starts the prefab preload. All wiring waits for EntryAction.
        StartCoroutine(LoadResource());
    }

    private void InitTransform()
    {
        // Two levels up from this popup.
        m_trnfRefinery = transform.parent.parent;

        m_trnfRightDisplay = transform.Find("RightDisplay");
        m_trnfSelectMark = m_trnfRightDisplay.Find("ImageSelect").GetComponent<RectTransform>();

        // Keeps the transform of the loaded asset itself; no instance is created here.
        m_trnfTextOpt = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "TextOpt").transform;
    }

    void InitString()
    {
        // Fills the three left toggle labels from the localized dictionary.
        Transform trnfToggles = transform.Find("Toggles");

        trnfToggles.Find("Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_005"];
        trnfToggles.Find("Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_006"];
        trnfToggles.Find("Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_072"];
    }

    void InitToggle()
    {
        Transform trnfToggles = transform.Find("Toggles");

        // Display 0 has no menu gate, so turning it on always switches displays.
        trnfToggles.Find("Toggle0").GetComponent<Toggle>().onValueChanged.AddListener((bool value) =>
        {
            if (value)
            {
                OnChangeLeftToggleValue(0);
            }
            else
            {
                OffChangeLeftToggleValue(0);
            }
        });

        trnfToggles.Find("Toggle1").GetComponent<Toggle>().onValueChanged.AddListener((bool value) =>
        {
            if (value)
            {
                // Display 1 is gated by IsMenuActivateEvent(30). If the gate fails, it toasts,
                // restyles this toggle as off, and turns the toggle for m_nDisplayIndex back on.
                // If that toggle had been switched off, its own listener runs again and re-enters
                // the earlier display.
                if (IsMenuActivateEvent(30))
                {
                    OnChangeLeftToggleValue(1);
                }
                else
                {
                    ToastingEvent(Config.instance.Dic["A03_TXT_280"], 1, ToastPosition.Center);
                    OffChangeLeftToggleValue(1);
                    trnfToggles.Find("Toggle" + m_nDisplayIndex).GetComponent<Toggle>().isOn = true;
                }
            }
            else
            {
                OffChangeLeftToggleValue(1);
            }
        });

        trnfToggles.Find("Toggle2").GetComponent<Toggle>().onValueChanged.AddListener((bool value) =>
        {
            if (value)
            {
                // Same gate pattern as Toggle1, with menu check 50.
                if (IsMenuActivateEvent(50))
                {
                    OnChangeLeftToggleValue(2);
                }
                else
                {
                    ToastingEvent(Config.instance.Dic["A03_TXT_280"], 1, ToastPosition.Center);
                    OffChangeLeftToggleValue(2);
                    trnfToggles.Find("Toggle" + m_nDisplayIndex).GetComponent<Toggle>().isOn = true;
                }
            }
            else
            {
                OffChangeLeftToggleValue(2);
            }
        });

        // Attaches a click sound (argument 1) to each left toggle.
        InsertSoundEvent(trnfToggles.Find("Toggle0"), 1);
        InsertSoundEvent(trnfToggles.Find("Toggle1"), 1);
        InsertSoundEvent(trnfToggles.Find("Toggle2"), 1);
    }

    void InitButton()
    {
        // Sets up three shortcut buttons that call ShortCutRefineryEvent with fixed codes. Button0
        // is always shown, while Button1 and Button2 follow menu checks 18 and 19.
        Transform trnfToggles = transform.Find("Toggles");

        trnfToggles.Find("Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_020"];
        trnfToggles.Find("Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_026"];
        trnfToggles.Find("Button2/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_068"];

        trnfToggles.Find("Button0").GetComponent<Button>().onClick.AddListener(() =>
        {
            ShortCutRefineryEvent(21);
        });
        trnfToggles.Find("Button1").GetComponent<Button>().onClick.AddListener(() =>
        {
            ShortCutRefineryEvent(31);
        });
        trnfToggles.Find("Button2").GetComponent<Button>().onClick.AddListener(() =>
        {
            ShortCutRefineryEvent(44);
        });

        trnfToggles.Find("Button0").gameObject.SetActive(true);
        trnfToggles.Find("Button1").gameObject.SetActive(IsMenuActivateEvent(18));
        trnfToggles.Find("Button2").gameObject.SetActive(IsMenuActivateEvent(19));
    }

    IEnumerator LoadResource()
    {
        // The first yield pushes all loading to the next frame. Each later yield loads one prefab
        // per frame, which spreads the work out.
        yield return null;

        for (int i = 0; i < k_nDisplayCount; i++)
        {
            m_objDisplay[i] = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "ReinforceDisplay" + i);

            yield return null;
        }

        // Loaded last, after all display prefabs.
        m_objRefineryItem = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "RefineryItem");
    }

    /// <summary>
    /// Order matters. Transforms must be cached before strings, toggles and buttons are wired, and
    /// listeners must exist before Toggle0 is turned on so that the switch reaches
    /// OnChangeLeftToggleValue. Setting isOn raises the listener only if Toggle0 was off.
    /// </summary>
    public void EntryAction(bool bEnchantable = false)
    {
        InitTransform();
        InitString();
        InitToggle();
        InitButton();

        FindGear();

        // Resets the inventory index even when m_bIsDirect is set; OnChangeLeftToggleValue only
        // resets it when m_bIsDirect is false.
        m_nInventoryIndex = 0;

        transform.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn = true;

        // Shows the notice mark on Toggle0 only when the caller passes bEnchantable as true.
        transform.Find("Toggles/Toggle0/ContentsNoticeMark").gameObject.SetActive(bEnchantable);
    }

    private void OnChangeLeftToggleValue(int nDisplayIndex, bool isBool = false)
    {
        // Looks up the alert by scene path and hides it when found, so an alert from the previous
        // display does not linger.
        GameObject popupAlert = GameObject.Find("PanelPopupRefinery/PopupAlert");
        if (popupAlert != null)
        {
            popupAlert.SetActive(false);
        }

        DestroyPopupAdjuvantInsert();

        Toggle toggle = transform.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();

        ChangeToggleLabel(toggle);

        // The index must be stored before ChangeDisplay, which reads m_nDisplayIndex rather than
        // its parameter. InitDisplay then runs on the instance ChangeDisplay has just made or
        // shown.
        m_nDisplayIndex = nDisplayIndex;
        ChangeDisplay(m_nDisplayIndex);

        InitDisplay(m_trnfDisplay[m_nDisplayIndex]);
        
        if (!m_bIsDirect)
        {
            m_nInventoryIndex = 0;
        }
        // Refreshes the inventory after the display and selection state are reset.
        ActivateInventory();
    }

    private void OffChangeLeftToggleValue(int nDisplayIndex)
    {
        // Turning a toggle off only restyles its label; display state is left to whichever toggle
        // turned on.
        Toggle toggle = transform.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();

        ChangeToggleLabel(toggle);
    }

    private void ChangeToggleLabel(Toggle toggle)
    {
        // Selected labels get size 33, a dark brown color and an outline; unselected labels get
        // size 30, a light tan color and no outline. resizeTextMaxSize is set too, so best-fit
        // cannot grow the text past these sizes.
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

    private void ChangeDisplay(int nDisplayIndex)
    {
        // Hides every display created so far before showing or creating the requested one.
        for (int i = 0; i < m_trnfDisplay.Length; i++)
        {
            if (m_trnfDisplay[i] != null)
            {
                m_trnfDisplay[i].gameObject.SetActive(false);
            }
        }

        if (m_trnfDisplay[m_nDisplayIndex] == null)
        {
            // Loads the prefab on demand when LoadResource has not reached this index yet, for
            // example when EntryAction runs in the first frames.
            if (m_objDisplay[m_nDisplayIndex] == null)
            {
                m_objDisplay[m_nDisplayIndex] = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "ReinforceDisplay" + m_nDisplayIndex);
            }

            m_trnfDisplay[m_nDisplayIndex] = GameObject.Instantiate(m_objDisplay[m_nDisplayIndex]).transform;
            // The name matters: InitEnchantGearRune and InitDisplay find children through paths
            // such as LeftDisplay/Display2.
            m_trnfDisplay[m_nDisplayIndex].name = "Display" + m_nDisplayIndex;
            // After parenting, the anchored position and scale are set explicitly, so the layout
            // does not depend on the instance's previous world transform.
            m_trnfDisplay[m_nDisplayIndex].SetParent(transform.Find("LeftDisplay"));
            m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-450, -21, 0);
            m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().localScale = Vector3.one;

            // Per-display setup runs only here, the first time an instance is created. Later
            // visits only re-show it.
            switch (m_nDisplayIndex)
            {
                case 0:
                    InitEnchantGear();
                    break;
                case 1:
                    InitEnchantGearElemental();
                    break;
                case 2:
                    InitEnchantGearRune();
                    break;
            }
        }
        else
        {
            m_trnfDisplay[m_nDisplayIndex].gameObject.SetActive(true);
        }

        // Reports a fixed page code for each display, whether the display is new or re-shown.
        switch (m_nDisplayIndex)
        {
            case 0:
                {
                    SetPopupPageEvent(1911);
                }
                break;
            case 1:
                {
                    SetPopupPageEvent(1912);
                }
                break;
            case 2:
                {
                    SetPopupPageEvent(1913);
                }
                break;
        }
    }

    #region 룬옵션 강화스크립트
    /// <summary>
    /// One-time setup of display 2: localized texts, reset rune socket images, and the top slot,
    /// apply button and inventory toggle listeners. It finds the display by name, so ChangeDisplay
    /// must have created and named it first.
    /// </summary>
    private void InitEnchantGearRune()
    {
        Transform trnfChild = transform.Find("LeftDisplay/Display2");
        trnfChild.Find("SlotTopCenter/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_001"];
        trnfChild.Find("ImageMidBg/Resource/Toggles/ToggleLeft/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_178"];
        trnfChild.Find("ImageBotLeftBg/TextGold").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_004"];
        trnfChild.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_072"];
        trnfChild.Find("ImageMidBg/TextDescription").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_224"];

        trnfChild.Find("ImageMidBg/TextDescription").gameObject.SetActive(true);
        trnfChild.Find("SlotTopCenter/ImageArrow").gameObject.SetActive(true);
        // The rune display has five sockets, matching the five entries in runeMaxValue and
        // runeStatValue.
        for (int i = 0; i < 5; i++)
        {
            trnfChild.Find("SlotTopCenter/RuneSockets/RuneSockets" + i + "/Image").gameObject.SetActive(false);
        }

        Transform trnfNowRune = transform.Find("RightDisplay");
        trnfNowRune.Find("Toggles2/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_009"];
        trnfNowRune.Find("Toggles2/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_010"];

        // Existing listeners are removed before each AddListener, so calling this again does not
        // stack handlers.
        trnfChild.Find("SlotTopCenter").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfChild.Find("SlotTopCenter").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (m_selectedGear != null)
            {
                m_previewGear = m_selectedGear;
                OpenGearPopup(m_previewGear, true);
            }
        });

        trnfChild.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfChild.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (m_selectedGear == null)
            {
                ToastingEvent(Config.instance.Dic["A05_TXT_176"], 0, ToastPosition.Center);
            }
            else
            {
                // Apply proceeds only while the chosen rune's stat is below its maximum. For
                // example, max 10 and stat 7 sends the request, while max 10 and stat 10 shows the
                // A05_TXT_222 toast.
                if(runeMaxValue[runeSelecNum] > runeStatValue[runeSelecNum])
                {
                    m_nAlertCodeList.Clear();
                    SetAlertCode();
                    ManageEventSending();
                }
                else
                { 
                    ToastingEvent(Config.instance.Dic["A05_TXT_222"], 0, ToastPosition.Center);
                }
            }
        });

        // The right-side Toggles2 pair switches the inventory view through
        // OnChangeInventoryToggleValue.
        trnfNowRune.Find("Toggles2/Toggle0").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfNowRune.Find("Toggles2/Toggle0").GetComponent<Toggle>().onValueChanged.AddListener((bool value) =>
        {
            if (value)
            {
                OnChangeInventoryToggleValue(0);
            }
            else
            {
                OffChangeInventoryToggleValue(0);
            }
        });

        trnfNowRune.Find("Toggles2/Toggle1").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfNowRune.Find("Toggles2/Toggle1").GetComponent<Toggle>().onValueChanged.AddListener((bool value) =>
        {
            if (value)
            {
                OnChangeInventoryToggleValue(1);
            }
            else
            {
                OffChangeInventoryToggleValue(1);
            }
        });

        // Adds a click sound to the Toggles0 pair under RightDisplay.
        InsertSoundEvent(trnfNowRune.Find("Toggles0/Toggle0"), 1);
        InsertSoundEvent(trnfNowRune.Find("Toggles0/Toggle1"), 1);
    }
    #endregion

    /// <summary>
    /// Resets shared cost, material and selection state, then puts the given display's slots, texts
    /// and toggles back to their empty look. Children are looked up before use, because each of the
    /// three display prefabs has a different set.
    /// </summary>
    private void InitDisplay(Transform trnf)
    {
        m_nRequireWealth = 0;
        m_nOwnWealth = 0;
        m_nUnownWealth = 0;

        m_nAssistantItemId = 0;

        m_gearMaterial = null;

        m_nGoalElement = 1;

        // On the rune display, turns all five socket toggles off and hides their rune images.
        if (m_nDisplayIndex == 2)
        {
            for (int i = 0; i < 5; i++)
            {
                trnf.Find("ImageMidBg/Sockets/Toggles/Toggle" + i).GetComponent<Toggle>().isOn = false;
                trnf.Find("SlotTopCenter/RuneSockets/RuneSockets" + i + "/Image").gameObject.SetActive(false);
            }
        }

        // A direct entry keeps the gear chosen before the display opened; otherwise the selection
        // is cleared.
        if (!m_bIsDirect)
        {
            m_selectedGear = null;
            m_nSelectedItemIndex = -1;
        }
        m_previewGear = null;
        // The selection marker is hidden on every reset, even when the selection is kept.
        m_trnfSelectMark.gameObject.SetActive(false);

        // Empties the rune display's top slot to the default frame sprite, leaving only the arrow
        // visible.
        if (m_nDisplayIndex == 2 && (trnf.Find("SlotTopCenter") != null))
        {
            Transform trnfChild = trnf.Find("SlotTopCenter");
            trnfChild.Find("TextValue").gameObject.SetActive(false);
            trnfChild.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            trnfChild.Find("ImageItem").gameObject.SetActive(false);
            trnfChild.Find("ImageEffect").gameObject.SetActive(false);
            trnfChild.Find("RuneSockets").gameObject.SetActive(false);
            trnfChild.Find("ImageLock").gameObject.SetActive(false);
            trnfChild.Find("ImageArrow").gameObject.SetActive(true);
            trnfChild.Find("TextTier").gameObject.SetActive(false);
        }

        // Empties the enchant display's top slot, showing its default image, and hides both
        // enchant rate texts.
        if (m_nDisplayIndex == 0 && (trnf.Find("SlotTopCenter") != null))
        {
            Transform trnfChild = trnf.Find("SlotTopCenter");
            trnfChild.Find("TextValue").gameObject.SetActive(false);
            trnfChild.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            trnfChild.Find("ImageItem").gameObject.SetActive(false);
            trnfChild.Find("ImageArrow").gameObject.SetActive(false);
            trnfChild.Find("ImageDefault").gameObject.SetActive(true);

            trnf.Find("SlotTopLeft/TextEnchantRate").gameObject.SetActive(false);
            trnf.Find("SlotTopRight/TextEnchantRate").gameObject.SetActive(false);
        }

        // Side slots exist only on some displays. Delete buttons and arrows are checked separately
        // because not every slot has them.
        if (trnf.Find("SlotTopLeft") != null)
        {
            Transform trnfChild = trnf.Find("SlotTopLeft");
            trnfChild.Find("TextValue").gameObject.SetActive(false);
            trnfChild.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            trnfChild.Find("ImageItem").gameObject.SetActive(false);
            trnfChild.Find("ImageEffect").gameObject.SetActive(false);
            trnfChild.Find("ImageArrow").gameObject.SetActive(true);
            trnfChild.Find("ImageLock").gameObject.SetActive(false);
            trnfChild.Find("TextTier").gameObject.SetActive(false);

            if (trnfChild.Find("ButtonDelete") != null)
            {
                trnfChild.Find("ButtonDelete").gameObject.SetActive(false);
            } 
        }

        if (trnf.Find("SlotTopRight") != null)
        {
            Transform trnfChild = trnf.Find("SlotTopRight");
            trnfChild.Find("TextValue").gameObject.SetActive(false);
            trnfChild.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            trnfChild.Find("ImageItem").gameObject.SetActive(false);
            trnfChild.Find("ImageEffect").gameObject.SetActive(false);
            trnfChild.Find("ImageLock").gameObject.SetActive(false);
            trnfChild.Find("TextTier").gameObject.SetActive(false);

            if (trnfChild.Find("ImageArrow") != null)
            {
                trnfChild.Find("ImageArrow").gameObject.SetActive(false);
            }

            if (trnfChild.Find("ButtonDelete") != null)
            {
                trnfChild.Find("ButtonDelete").gameObject.SetActive(false);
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

        if(trnf.Find("ImageMidBg") != null)
        {
            trnf.Find("ImageMidBg/TextDescription").gameObject.SetActive(true);

            if (trnf.Find("ImageMidBg/Resource") != null)
            {
                trnf.Find("ImageMidBg/Resource").gameObject.SetActive(false);
            }

            if (trnf.Find("ImageMidBg/Sockets") != null)
            {
                trnf.Find("ImageMidBg/Sockets").gameObject.SetActive(false);
            }

            // Caches the resource toggles for later use. A direct entry leaves their current
            // states untouched.
            if (trnf.Find("ImageMidBg/Resource/Toggles/ToggleLeft") != null)
            {
                m_toggleUseOwned = trnf.Find("ImageMidBg/Resource/Toggles/ToggleLeft").GetComponent<Toggle>();
                if (!m_bIsDirect)
                {
                    m_toggleUseOwned.isOn = true;
                }
            }

            if (trnf.Find("ImageMidBg/Resource/Toggles/ToggleRight") != null)
            {
                m_toggleUseScroll = trnf.Find("ImageMidBg/Resource/Toggles/ToggleRight").GetComponent<Toggle>();
                if (!m_bIsDirect)
                {
                    m_toggleUseScroll.isOn = false;
                }
            }

            // Clears the middle toggle group, then hides the group.
            if (trnf.Find("ImageMidBg/Toggles") != null)
            {
                trnf.Find("ImageMidBg/Toggles").gameObject.GetComponent<ToggleGroup>().SetAllTogglesOff();
                trnf.Find("ImageMidBg/Toggles").gameObject.SetActive(false);
            }
        }

        // Both cost labels restart at the text "0", matching the zeroed wealth fields.
        if (trnf.Find("ImageBotLeftBg") != null)
        {
            trnf.Find("ImageBotLeftBg/TextValue").GetComponent<Text>().text = "0";
        }

        if (trnf.Find("ImageBotRightBg") != null)
        {
            trnf.Find("ImageBotRightBg/TextValue").GetComponent<Text>().text = "0";
        }

        if (m_nDisplayIndex == 1)
        {
            // The elemental display's gauge starts at 0 of 1, with its slider at 0.
            transform.Find("LeftDisplay/Display1/ElimentEchantValueGage/Text_value").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_202"], 0, 1);
            transform.Find("LeftDisplay/Display1/ElimentEchantValueGage").GetComponent<Slider>().value = 0;
        }
    }

    #region 룬옵션.

    /// <summary>
    /// Per-socket rune values, five entries each. The apply button compares entry runeSelecNum of
    /// the two arrays.
    /// </summary>
    float[] runeMaxValue = new float[5];
    float[] runeStatValue = new float[5];

    #endregion
}
