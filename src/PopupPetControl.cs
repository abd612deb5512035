/*
 * Runs a popup with two tabbed displays, pets (index 0) and beads (index 1), each switched by its
 * own toggle. Awake starts a coroutine that loads both display prefabs from the "gui_pet" bundle,
 * one per frame, then localizes the labels and wires the toggles. EntryAction turns Toggle0 on,
 * and its listener stores the tab in m_nDisplayIndex and calls ChangeDisplay. ChangeDisplay hides
 * every display, then builds the chosen one on first use (InitPet or InitBead) or reactivates and
 * refreshes it. It also refreshes the free pet-pick notice marks, while the public events hand pet
 * and bead actions to subscribers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using System.Collections;
using System.Collections.Generic;

public partial class PopupPetControl : MonoBehaviour
{
    /// <summary>
    /// Number of tabs; the indexes match the DisplayType values and size both display arrays below.
    /// </summary>
    private const int k_nDisplayCount = 2;
    // 탭 번호: Toggle0/Display0 펫, Toggle1/Display1 구슬
    private enum DisplayType { Pet, Bead }
    /// <summary>
    /// Root for every Find lookup in this class; InitTransform sets it, so InitString and
    /// InitToggle must run after it.
    /// </summary>
    private Transform m_trnfBg;
    /// <summary>
    /// Prefabs loaded by LoadResource, or loaded lazily in ChangeDisplay if the coroutine has not
    /// reached that index yet.
    /// </summary>
    private GameObject[] m_objDisplay = new GameObject[k_nDisplayCount];
    /// <summary>
    /// Instantiated displays; an entry stays null until its tab is first shown, and ChangeDisplay
    /// uses that null to pick first-time setup.
    /// </summary>
    private Transform[] m_trnfDisplay = new Transform[k_nDisplayCount];
    /// <summary>
    /// -1 means no tab has been shown yet, so the first OnChangeDisplayToggleValue call for either
    /// index passes its equality guard.
    /// </summary>
    private int m_nDisplayIndex = -1;
    private Transform Canvas2;
    private Transform m_trnfCanvas2
    {
        // Calls GameObject.Find only until a transform has been cached; later reads return the
        // stored value.
        get
        {
            if (Canvas2 == null)
            {
                Canvas2 = GameObject.Find("Canvas2").transform;
            }

            return Canvas2;
        }
    }

    //  펫 소환 전용 데이터
    private Transform m_trnfExtSlot;
    private const int k_nInvenPageSlotCount = 20;
    private const int k_nDisassemblePageSlotCount = 20;
    private List<int> m_nDisassemblePetList = new List<int>();
    private Transform m_trnfEquip;
    private Transform m_trnfDisassemble;
    private Transform m_trnfInventory;
    private Transform m_trnfBuff;
    private Transform m_trnfInvenContent;
    private Transform m_trnfDisassembleInven;
    private RectTransform m_trnfPetSelectImage;
    private RectTransform m_trnfMenuSelectImage;
    private PetInventorySlot m_selectedInventoryPet;
    private EquippedPet m_selectedEquippedPet;
    private List<PetInventorySlot> m_pastPetInventoryList;
    private List<PetInventorySlot> m_petInventoryList;
    private List<EquippedPet> m_equippedPetList;
    private bool m_bDisassembleMode;
    private bool m_bFinishCreatingPetSlot;
    private int m_nUnEquipPetSlotId;
    //Disassemble
    private int m_nDisassemblePoint;


#region events
    //  펫 소환 관련 이벤트
    public event EquipPetDelegate EquipPetEvent;
    public delegate void EquipPetDelegate(string sAccountHeroPetId);
    public event UnEquipPetDelegate UnEquipPetEvent;
    public delegate void UnEquipPetDelegate(int nEquippedPetSlotId);
    public event ParticipatePetDelegate ParticipatePetEvent;
    public delegate void ParticipatePetDelegate(int nEquippedPetSlotId);
    public event UnParticipatePet UnParticipatePetEvent;
    public delegate void UnParticipatePet();
    public event ArrangePetInventoryDelegate ArrangePetInventoryEvent;
    public delegate void ArrangePetInventoryDelegate();
    public event DisassemblePetDelegate DisassemblePetEvent;
    public delegate void DisassemblePetDelegate(List<int> disassemblePetList);
    public event DiaDisassemblePetDelegate DiaDisassemblePetEvent;
    public event LevelUpPetDelegate LevelUpPetEvent;

    public delegate void DiaDisassemblePetDelegate(List<int> disassemblePetList);
    public delegate void LevelUpPetDelegate(string accountHeroPetId);
#endregion
    private int DisassembleUnOwnDia;
    private int DisassembleUnOwnHeart;

    private bool diSassembleMode = false;

#region Events
    public event BeadMakeOneDelegate BeadMakeOneEvent;
    public event BeadMakeDozenDelegate BeadMakeDozenEvent;
    public event BeadEquipDelegate BeadEquipEvent;
    public event BeadUnEquipDelegate BeadUnEquipEvent;
    public event BeadArrangeInventoryDelegate BeadArrangeInventoryEvent;
    public event BeadEnchantDelegate BeadEnchantEvent;
    public event BeadMakeStepChangeDelegate BeadMakeStepChangeEvent;
    public event OpenGetWayPopupDelegate OpenGetWayPopupEvent;
    public event OpenGachaPopupDelegate OpenGachaPopupEvent;
    public event PlaySoundDelegate PlaySound;
    public event ToastingDelegate ToastingEvent;
    public event PetSlotExtendDelegate PetSlotExtendEvent;
    public event BeadSocketExtendDelegate BeadSocketExtendEvent;
    public event OpenPetCollectionDelegate OpenPetCollectionEvent;
    
    public delegate void BeadMakeOneDelegate();
    public delegate void BeadMakeDozenDelegate();
    public delegate void BeadEquipDelegate(int nSlotNo);
    public delegate void BeadUnEquipDelegate(int nSocketId);
    public delegate void BeadArrangeInventoryDelegate();
    public delegate void BeadEnchantDelegate(string accountHeroBeadId, List<int> materialList);
    public delegate void BeadMakeStepChangeDelegate();
    public delegate void OpenGetWayPopupDelegate(ShortageItem shortage, Transform trnfCallPopup);
    public delegate void OpenGachaPopupDelegate();
    public delegate void PlaySoundDelegate(string sSnd);
    public delegate void ToastingDelegate(string sMsg, int nType, ToastPosition position);
    public delegate void PetSlotExtendDelegate(int nSlotId);
    public delegate void BeadSocketExtendDelegate(int nSocketId, int nTraditionId);
    public delegate void OpenPetCollectionDelegate();
#endregion
    private GameUI m_gameUI;

    //  구슬 전용 데이터
    private const int k_nBeadMaxLevel = 100;
    private const int k_nBeadInvenPageSlotCount = 20;
    private Transform m_trnfBeadEquip;
    private Transform m_trnfBeadLevel;
    private Transform m_trnfBeadFabricating;
    private Transform m_trnfBeadInventory;
    private Transform m_trnfBeadLeftDisplay;
    private Transform m_trnfBeadInventoryContent;
    private BeadInventorySlot m_selectedInvenBead;
    private BeadSocket m_selectedSocketBead;
    private HeroBead m_selectedLevelUpBead;
    private int m_nTotalMaterialExp;
    private bool m_bBeadLevelUpMode;
    private bool m_bIsFabricating;
    private bool m_bIsInvenBead;
    private bool m_bFinishCreatingBeadSlot;
    private GameObject objSuccessEffect;
    private Transform m_trnfModelBox;
    private Camera m_modelCamera;
    private Transform m_trnfLastSelectedModel;
    private int m_nNowPage;
    private ScrollSnap m_scrollSnap;
    private int m_nBeadNowPage;
    private ScrollSnap m_BeadScrollSnap;
    private bool m_bCreatePetInfo;
    private bool m_bCreateBeadInfo;
    private bool m_bCreateBeadStepHelp;
    private bool m_bCreateAlert;
    private Transform m_trnfPetBuffPopup;
    private List<BeadInventorySlot> m_pastBeadInventory = new List<BeadInventorySlot>();
    private List<BeadInventorySlot> m_beadInventory = new List<BeadInventorySlot>();
    private List<int> m_nMaterialList = new List<int>();
    private Dictionary<int, Transform> m_trnfBeadDisplayDic = new Dictionary<int, Transform>();
    private Dictionary<string, GameObject> m_objectDic = new Dictionary<string, GameObject>();

    private EquippedPet m_participatedPet
    {
        // Recomputed on every read: List.Find returns the equipped pet whose id equals the
        // selected character's ActivatedAccountHeroPetId, or null when none matches.
        get
        {
            return m_equippedPetList.Find((EquippedPet pet) =>
            {
                return pet.HeroPet.AccountHeroPetId == Config.instance.SelectedPlayCharacter.ActivatedAccountHeroPetId;
            });
        }
    }

    private void Awake()
    {
        // The coroutine's first statement yields, so bundle loading starts on a later frame, while
        // the three Init calls below finish inside this Awake.
        StartCoroutine(LoadResource());

        InitTransform();
        InitString();
        InitToggle();
    }

    private void InitTransform()
    {
        m_trnfBg = transform.Find("PopupBackground");
    }

    private void InitString()
    {
        m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A31_NAME_001"];

        Transform trnfTemp = m_trnfBg.Find("Toggles");
        trnfTemp.Find("Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_001"];
        trnfTemp.Find("Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A31_BTN_002"];
    }

    private void InitToggle()
    {
        Transform trnfTemp = null;

        trnfTemp = m_trnfBg.Find("Toggles");
        // Runtime listeners are cleared before one is added, so running InitToggle again does not
        // stack duplicate handlers.
        trnfTemp.Find("Toggle0").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfTemp.Find("Toggle0").GetComponent<Toggle>().onValueChanged.AddListener((value) =>
        {
            // A toggle turning on switches the display, while turning off only restyles its label.
            if (value == true)
            {
                OnChangeDisplayToggleValue((int)DisplayType.Pet);
            }
            else
            {
                OffChangeDisplayToggleValue((int)DisplayType.Pet);
            }
        });

        trnfTemp.Find("Toggle1").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfTemp.Find("Toggle1").GetComponent<Toggle>().onValueChanged.AddListener((value) =>
        {
            if (value == true)
            {
                OnChangeDisplayToggleValue((int)DisplayType.Bead);
            }
            else
            {
                OffChangeDisplayToggleValue((int)DisplayType.Bead);
            }
        });
        InsertSoundEvent(trnfTemp.Find("Toggle0"), 1);
        InsertSoundEvent(trnfTemp.Find("Toggle1"), 1);

        //  Init Toggle
        OffChangeDisplayToggleValue((int)DisplayType.Pet);
        // Both labels are styled once at startup so they match each toggle's current isOn before
        // any change event fires.
        OffChangeDisplayToggleValue((int)DisplayType.Bead);

        // Shows the bead tab only when the menu-activation entry with ActivationNo 43 reports
        // IsMenuActivated; an entry with that number is expected to exist.
        trnfTemp.Find("Toggle1").gameObject.SetActive(Config.instance.MenuActivationList.Find((MenuActivation a) => { return a.ActivationNo == 43; }).IsMenuActivated);
    }

    private IEnumerator LoadResource()
    {
        // Loading waits one frame and then yields after each prefab, which spreads the two loads
        // over separate frames ("Display0", then "Display1").
        yield return null;

        for (int i = 0; i < k_nDisplayCount; i++)
        {
            m_objDisplay[i] = Config.instance.LoadBundleAsset<GameObject>("gui_pet", "Display" + i);
            yield return null;
        }
    }

    public void EntryAction()
    {
        // The Toggle listener fires only when isOn actually changes, so if Toggle0 is already on
        // this call leaves the current display as it is.
        m_trnfBg.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
    }

    //  - Method
    //    OnChangeToggleValue
    //  - Descript
    //    Value = True 일 때 호출
    private void OnChangeDisplayToggleValue(int nDisplayIndex)
    {
        // Reselecting the tab that is already shown does nothing, so its display is not rebuilt or
        // refreshed.
        if (m_nDisplayIndex == nDisplayIndex)
            return;
        Toggle toggleDisplay = m_trnfBg.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
        ChangeToggleLabel(toggleDisplay);

        // The index must be stored before ChangeDisplay, because ChangeDisplay reads
        // m_nDisplayIndex and not a parameter.
        m_nDisplayIndex = nDisplayIndex;
        ChangeDisplay();
    }

    private void OffChangeDisplayToggleValue(int nDisplayIndex)
    {
        Toggle toggleDisplay = m_trnfBg.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
        ChangeToggleLabel(toggleDisplay);
    }

    private void ChangeToggleLabel(Toggle toggle)
    {
        Text textLabel = toggle.transform.Find("Label").GetComponent<Text>();

        // The selected label is larger (33), darker and outlined, and an unselected one is 30,
        // lighter and without outline.
        if (toggle.isOn == true)
        {
            textLabel.fontSize = 33;
            textLabel.color = new Color32(109, 60, 30, 255);
            textLabel.transform.GetComponent<Outline>().enabled = true;
        }
        else
        {
            textLabel.fontSize = 30;
            textLabel.color = new Color32(219, 167, 113, 255);
            textLabel.transform.GetComponent<Outline>().enabled = false;
        }
    }

    //  - Method
    //    ChangeDisplay
    //  - Descript
    //    Display를 바꾸는 함수
    private void ChangeDisplay()
    {
        Character selectedCharacter = Config.instance.SelectedPlayCharacter;

        //펫 이벤트
        InventorySlot selectedPetFreePickEvent = selectedCharacter.InventoryList.
                                          Find((InventorySlot match) =>
                                              {
                                                  // Looks for an inventory slot whose item is a
                                                  // HeroItem with ItemId 33001; the result only feeds
                                                  // the flag below.
                                                  return match.SlotItem is HeroItem && ((HeroItem)match.SlotItem).ItemId == 33001;
                                              });
        // Only past the quest gate can the mark show: it is on if that item exists, otherwise if
        // the free-pick timer has reached the interval. Example: MainQuestId 50, required 40, no
        // item, duration 3600, interval 3600 gives true, and duration 3599 gives false.
        // MainQuestId equal to the required id gives false because the test is strict.
        bool bNoticeMarkForPetFreePickEvent = selectedCharacter.MainQuestId > Config.instance.MenuActivationList.Find((match) => { return match.Title == Config.instance.Dic["TITLEOPEN_NAME_0035"]; }).RequiredMainQuestId
                                              ? selectedPetFreePickEvent != null ? true
                                                : selectedCharacter.CurrentFreePetPickDuration >= Config.instance.GameConfig.PickPetFreeInterval
                                              : false;

        // Every built display is hidden first, so exactly the chosen one ends up active.
        for (int i = 0; i < m_trnfDisplay.Length; i++)
        {
            if (m_trnfDisplay[i] != null)
                m_trnfDisplay[i].gameObject.SetActive(false);
        }

        // A null instance means this tab is being shown for the first time.
        if (m_trnfDisplay[m_nDisplayIndex] == null)
        {
            // Covers a tab chosen before LoadResource has loaded its prefab, by loading it
            // synchronously here.
            if (m_objDisplay[m_nDisplayIndex] == null)
            {
                m_objDisplay[m_nDisplayIndex] = Config.instance.LoadBundleAsset<GameObject>("gui_pet", "Display" + m_nDisplayIndex);

            }
            m_trnfDisplay[m_nDisplayIndex] = Instantiate(m_objDisplay[m_nDisplayIndex]).transform;
            m_trnfDisplay[m_nDisplayIndex].name = "Display" + m_nDisplayIndex;
            // SetParent keeps the world position by default, so the anchored position and scale
            // are set after parenting to place the display inside the background.
            m_trnfDisplay[m_nDisplayIndex].SetParent(m_trnfBg);

            m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(135f, -17f, 0f);
            m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().localScale = Vector3.one;

            // InitPet or InitBead runs once per display instance, only on the path that creates
            // it.
            switch (m_nDisplayIndex)
            {
                case (int)DisplayType.Pet:
                    InitPet();
                    break;
                case (int)DisplayType.Bead:
                    InitBead();
                    break;
            }
        }
        else
        {
            // On a revisit the display is reactivated as it was left; only the bead tab refreshes,
            // through UpdateDia.
            m_trnfDisplay[m_nDisplayIndex].gameObject.SetActive(true);

            switch (m_nDisplayIndex)
            {
                case (int)DisplayType.Pet:
                    break;
                case (int)DisplayType.Bead:
                    UpdateDia();
                    break;
            }
        }
        //펫 이벤트
        m_trnfBg.Find("Toggles/Toggle0/ContentsNoticeMark").gameObject.SetActive(bNoticeMarkForPetFreePickEvent);
        // The same flag drives the tab mark and the gacha-button mark so both agree; m_trnfEquip
        // has to be assigned by this point.
        m_trnfEquip.Find("Menu/ButtonGacha/ContentsNoticeMark").gameObject.SetActive(bNoticeMarkForPetFreePickEvent);
    }
}
