/*
 * Drives a refinery popup that has a compose panel (display 0) and a transcend panel (display 1)
 * on the left and a list of equipped or inventory gear on the right. EntryAction turns on the
 * first top toggle, and its listener reaches OnChangeLeftToggleValue. That method builds the
 * display when first needed, resets it with InitDisplay and re-filters the list through
 * ActivateInventory. Row clicks move m_nFilterPhase from picking the main gear (1) to picking
 * material gear (2), and ActivateTabEvent redraws the slots and costs. Apply builds an alert
 * queue, and ManageEventSending raises the send event. The host reports the outcome through
 * UpdateComposeGear or UpdateTranscendGear.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PopupEnchantControl : MonoBehaviour
{
    /// <summary>
    /// Every event below is raised with Invoke and no null check. The host must subscribe to each
    /// one before any UI path that raises it can run; otherwise that path throws a
    /// NullReferenceException.
    /// </summary>
    public delegate void SendComposeGearDelegate(string sMainGearId, string sSubGearId1, string sSubGearId2, bool bUseOwn, int assistantItemId);
    /// <summary>
    /// Raised by SendComposeGear with five values: the main gear's AccountHeroGearId, the two
    /// material ids, the use-owned flag (forced to true just before) and TempAssistantItemId, which
    /// is 0 when no bless scroll is ticked.
    /// </summary>
    public event SendComposeGearDelegate SendComposeGearEvent;

    public delegate void CreateInfoPopupDelegate();
    public event CreateInfoPopupDelegate CreateInfoPopupEvent;

    public delegate void CreateAlertPopupDelegate();
    public event CreateAlertPopupDelegate CreateAlertPopupEvent;

    /// <summary>
    /// Raised by CallGetWay with the kind of shortage and with m_trnfRefinery as the transform the
    /// opened popup belongs to.
    /// </summary>
    public delegate void OpenGetWayDelegate(ShortageItem shortage, Transform trnfCallPopup);
    public event OpenGetWayDelegate OpenGetWayEvent;

    /// <summary>
    /// type picks the toast style: 0 and 1 are passed for refusal messages here, and 2 and 3 for
    /// the battle-power change after a successful or a failed transcend.
    /// </summary>
    public delegate void ToastingDelegate(string Msg, int type, ToastPosition position);
    public event ToastingDelegate ToastingEvent;

    /// <summary>
    /// Receives a short sound key; this class only passes "BTN" for buttons and "CHK" for the
    /// use-owned check.
    /// </summary>
    public delegate void PlaySoundDelegate(string sSnd);
    public event PlaySoundDelegate PlaySound;

    public delegate void UpdateBattlePowerDelegate();
    public event UpdateBattlePowerDelegate UpdateBattlePowerEvent;

    /// <summary>
    /// Receives the menu number to jump to; the shortcut buttons in InitButton pass 11, 12, 13, 31
    /// and 44.
    /// </summary>
    public delegate void ShortCutRefineryDelegate(int nCombinationIndex);
    public event ShortCutRefineryDelegate ShortCutRefineryEvent;

    /// <summary>
    /// Called with 12 or 42 from the gear popup's attribute and piercing buttons, together with the
    /// AccountHeroGearId of the gear to open in that menu.
    /// </summary>
    public delegate void ShortCutRefineryDetailDelegate(int nCombinationIndex, string sAccountHeroGearId);
    public event ShortCutRefineryDetailDelegate ShortCutRefineryDetailEvent;

    public delegate void SetPopupPageDelegate(int nPg);
    public event SetPopupPageDelegate SetPopupPageEvent;

    /// <summary>
    /// Answers whether a numbered feature is unlocked; InitButton asks about 30 and 50 before
    /// allowing two of the shortcuts.
    /// </summary>
    public delegate bool IsMenuActivate(int nActivationNo);
    public event IsMenuActivate IsMenuActivateEvent;

    /// <summary>
    /// Raised by OnGoUltimateRefinery with 22 or 23, which come from the ultimate and gem option
    /// buttons of the gear popup.
    /// </summary>
    public delegate void GoUltimateRefineryDelegate(int nDv, string sAccountHeroGearId);
    public event GoUltimateRefineryDelegate GoUltimateRefinery;

    /// <summary>
    /// Item id of the bless scroll ticked in the compose panel, or 0 when none is ticked.
    /// InitComposeBotSlot resets it, and SetAlertCode and SendComposeGear read it.
    /// </summary>
    private int TempAssistantItemId;

    /// <summary>
    /// Help popup shown over the compose panel. It is stored when CreateSelectElementPopup builds
    /// it, and Update hides it on the Android back key.
    /// </summary>
    Transform trnfHelp;
    /// <summary>
    /// FirstFilterGear hides compose candidates whose Tier is MAX_TIER or higher, so tier 7 gear is
    /// the highest that can pick the Tier 8 recipe.
    /// </summary>
    const int MAX_TIER = 8;
    /// <summary>
    /// While true, SecondFilterGear fills the material slots by clicking matching rows itself.
    /// InitDisplay sets it back to true, and it turns off once both slots are full or the user
    /// clears a slot.
    /// </summary>
    bool m_bAutoFusion = true;

    Transform m_trnfRefinery;
    /// <summary>
    /// Prefabs of the two left displays, indexed by display number and filled by LoadResource, or
    /// on demand in ChangeDisplay when the preload has not finished.
    /// </summary>
    GameObject[] m_objDisplay = new GameObject[2];
    /// <summary>
    /// Instances of those prefabs under LeftDisplay. Each is created on first use and only shown or
    /// hidden afterwards, so its listeners are wired once.
    /// </summary>
    Transform[] m_trnfDisplay = new Transform[2];
    /// <summary>
    /// Becomes the same transform as trnfHelp once built; while it is set, CreateSelectElementPopup
    /// returns without making a second help popup.
    /// </summary>
    Transform popupHelp = null;
    int BlessedScrollCount;

    /// <summary>
    /// Current left display: 0 compose, 1 transcend, -1 until the first toggle change sets it.
    /// </summary>
    int m_nDisplayIndex = -1;
    /// <summary>
    /// Which right-hand list is active: 0 equipped, 1 inventory, the same values CheckContain
    /// returns.
    /// </summary>
    int m_nInventoryIndex = -1;

    /// <summary>
    /// 1 while the main gear is being picked and 2 while materials are picked; it decides whether a
    /// row's Tab click sets m_selectedGear or a material slot.
    /// </summary>
    int m_nFilterPhase = 1;

    /// <summary>
    /// Identified inventory gear, sorted so that board row i shows entry i.
    /// </summary>
    List<HeroGear> m_invenGearList = new List<HeroGear>();
    List<HeroGear> m_equippedGearList = new List<HeroGear>();
    /// <summary>
    /// Refers to either m_equippedGearList or m_invenGearList; the assignment copies the reference,
    /// not the list. Board child i of m_trnfNowBoard shows m_nowGearList[i], and every filter and
    /// click handler relies on that index match.
    /// </summary>
    List<HeroGear> m_nowGearList = new List<HeroGear>();

    /// <summary>
    /// m_previewGear is the gear last opened from a left slot in preview mode, in which the popup's
    /// action buttons are hidden.
    /// </summary>
    HeroGear m_selectedGear, m_previewGear;
    HeroGear m_subGear1, m_subGear2;
    /// <summary>
    /// Index in m_nowGearList of the highlighted row; ActivateTabEvent parents the select mark to
    /// that row's Tab, so the index must be a valid child index.
    /// </summary>
    int m_nSelectedItemIndex = -1;
    /// <summary>
    /// Require is what the recipe asks for; Own and Unown split the player's stock by the item's
    /// Owned flag. SetAlertCode and CheckEnoughResource compare these values. Resource 1 and 2 are
    /// the transcend materials; Wealth is magic powder for compose and gold for transcend.
    /// </summary>
    int m_nRequireResourceCount1, m_nRequireResourceCount2;
    long m_nRequireWealth;
    int m_nOwnResourceCount1, m_nOwnResourceCount2;
    long m_nOwnWealth;
    /// <summary>
    /// Stock of the ticked bless scroll, split the same way and filled by that toggle's listener in
    /// InitComposeBotSlot.
    /// </summary>
    int m_nOwnAssistantItem;
    int m_nUnownResourceCount1, m_nUnownResourceCount2;
    long m_nUnownWealth;
    int m_nUnownAssistantItem;
    /// <summary>
    /// Item ids of resource 1 and 2, taken from the transcend recipe and cleared to 0 by
    /// ActivateTabEvent.
    /// </summary>
    int m_nResourceId1;
    int m_nResourceId2;
    /// <summary>
    /// Baseline that UpdateTranscendGear subtracts from the gear's BattlePoint when building its
    /// change toast.
    /// </summary>
    int m_nCurBattlePoint = 0;

    const int k_nDisplayCount = 2;

    /// <summary>
    /// The highlight moves between rows by being reparented under the selected row's Tab. It must
    /// be moved back under m_trnfRightDisplay before rows are destroyed or reused.
    /// </summary>
    RectTransform m_trnfSelectMark;
    GameObject m_objRefineryItem;
    /// <summary>
    /// Right panel that holds the Equipped and Inventory scroll lists and the per-display toggle
    /// groups Toggles0 and Toggles1.
    /// </summary>
    Transform m_trnfRightDisplay;
    /// <summary>
    /// Board of the list currently shown, set together with m_nowGearList in
    /// OnChangeInventoryToggleValue.
    /// </summary>
    RectTransform m_trnfNowBoard;

    /// <summary>
    /// Set by the shortcut entry points so that the next display reset keeps m_selectedGear and the
    /// chosen list, and so FirstFilterGear highlights and scrolls to that gear. FirstFilterGear
    /// clears it once used.
    /// </summary>
    bool m_bIsDirect = false;
    int blessChackCount;

    /// <summary>
    /// Use-owned toggle of the current display, found again each time InitDisplay runs on a display
    /// that has one.
    /// </summary>
    Toggle m_toggleUseOwned = null;
    bool m_bUseOwned = false;

    /// <summary>
    /// Shortage flags written by CheckEnoughResource; each is true when owned plus unowned stock is
    /// below the requirement.
    /// </summary>
    bool m_bShortageResource1 = false;
    bool m_bShortageResource2 = false;
    bool m_bShortageWealth = false;

    /// <summary>
    /// Queue of confirmation popups to show before sending. ManageEventSending opens the first one;
    /// OnApplyAlert removes it and calls ManageEventSending again for the next.
    /// </summary>
    List<int> m_nAlertCodeList = new List<int>();
    /// <summary>
    /// SendComposeGear raises its event only while this is 0; ManageEventSending sets it to 0 when
    /// the alert queue is empty.
    /// </summary>
    int m_nAlertCode;

    /// <summary>
    /// TextOpt prefab that CreateInfoOpt clones into the gear popup. It is loaded in InitTransform,
    /// so InitTransform must run before any gear popup is opened.
    /// </summary>
    Transform m_trnfTextOpt;
    /// <summary>
    /// Gear shown in the popup opened last; OnGoUltimateRefinery sends its id.
    /// </summary>
    HeroGear m_SelectGear;

    private void Awake()
    {
        // Starts preloading the display and row prefabs. ChangeDisplay and CreateGearList load
        // them on the spot if this has not finished yet.
        StartCoroutine(LoadResource());
    }

    private void Update()
    {
        // On Android the back key hides the help popup when it exists and is open. GetKey stays
        // true every frame the key is held, which only repeats the same hide.
        if(Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                if (trnfHelp == null)
                    return;
                if (trnfHelp.gameObject.activeSelf)
                    trnfHelp.gameObject.SetActive(false);
            }
        }
    }

    #region Initialize
    void InitTransform()
    {
        // The refinery root two levels up; the info and alert popups are looked up under it.
        m_trnfRefinery = transform.parent.parent;

        m_trnfRightDisplay = transform.Find("RightDisplay");
        m_trnfSelectMark = m_trnfRightDisplay.Find("ImageSelect").GetComponent<RectTransform>();
        // Prefab transform cloned for each extra option row in the gear popup.
        m_trnfTextOpt = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "TextOpt").transform;
    }

    void InitString()
    {
        Transform trnf = transform.Find("Toggles");

        trnf.Find("Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_020"];
        trnf.Find("Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_021"];
    }

    void InitToggle()
    {
        Transform trnf = transform.Find("Toggles");
        // Each top toggle's listener switches displays when the toggle turns on and only restyles
        // the label when it turns off. Toggle1 is hidden below, and OnChangeLeftToggleValue
        // returns early for index 1.
        trnf.Find("Toggle0").GetComponent<Toggle>().onValueChanged.AddListener(
        (bool value) =>
        {
            if (value)
                OnChangeLeftToggleValue(0);
            else
                OffChangeLeftToggleValue(0);
        }
        );
        // InsertSoundEvent replaces any EventTrigger entries on the object with one click sound,
        // so running setup again does not stack sounds.
        InsertSoundEvent(trnf.Find("Toggle0"), 1);
        trnf.Find("Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(
        (bool value) =>
        {
            if (value)
                OnChangeLeftToggleValue(1);
            else
                OffChangeLeftToggleValue(1);
        }
        );
        InsertSoundEvent(trnf.Find("Toggle1"), 1);

        trnf.Find("Toggle1").gameObject.SetActive(false);
    }

    void InitButton()
    {
        Transform trnf = transform.Find("Toggles");

        trnf.Find("Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_005"];

        trnf.Find("Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_006"];

        trnf.Find("Button2/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_072"];

        trnf.Find("Button3/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_026"];
        trnf.Find("Button4/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_068"];

        // Each shortcut button hands a fixed menu number to the host. Button1 and Button2 first
        // ask whether features 30 and 50 are unlocked and show a toast instead when they are not.
        trnf.Find("Button0").GetComponent<Button>().onClick.AddListener(() => { ShortCutRefineryEvent.Invoke(11); });
        trnf.Find("Button1").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (!IsMenuActivateEvent.Invoke(30))
            {
                ToastingEvent.Invoke(Config.instance.Dic["A03_TXT_280"], 1, ToastPosition.Center);
                return;
            }
            ShortCutRefineryEvent.Invoke(12);
        });
        trnf.Find("Button2").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (!IsMenuActivateEvent.Invoke(50))
            {
                ToastingEvent.Invoke(Config.instance.Dic["A03_TXT_280"], 1, ToastPosition.Center);
                return;
            }
            ShortCutRefineryEvent.Invoke(13);
        });
        trnf.Find("Button3").GetComponent<Button>().onClick.AddListener(() => { ShortCutRefineryEvent.Invoke(31); });

        trnf.Find("Button4").GetComponent<Button>().onClick.AddListener(() => { ShortCutRefineryEvent.Invoke(44); });

        // Buttons 0 to 2 share activation 6, while Button3 and Button4 follow 18 and 19. List.Find
        // returns null when no entry has the number, so each of these numbers must exist in
        // MenuActivationList.
        bool bUseRefinery = Config.instance.MenuActivationList.Find(no => no.ActivationNo == 6).IsMenuActivated;

        trnf.Find("Button0").gameObject.SetActive(bUseRefinery);
        trnf.Find("Button1").gameObject.SetActive(bUseRefinery);
        trnf.Find("Button2").gameObject.SetActive(bUseRefinery);

        trnf.Find("Button3").gameObject.SetActive
        (Config.instance.MenuActivationList.Find(m => m.ActivationNo == 18).IsMenuActivated);

        trnf.Find("Button4").gameObject.SetActive
        (Config.instance.MenuActivationList.Find(m => m.ActivationNo == 19).IsMenuActivated);
    }
    #endregion

    #region LoadResource
    /// <summary>
    /// Loads the two display prefabs and the row prefab one frame apart, starting one frame after
    /// Awake, so the loading is spread over several frames.
    /// </summary>
    IEnumerator LoadResource()
    {
        // coroutine loading
        yield return null;

        for (int i = 0; i < k_nDisplayCount; ++i)
        {
            m_objDisplay[i] = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "EnchantDisplay" + i);
            yield return null;
        }

        m_objRefineryItem = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "RefineryItem");
    }

    /// <summary>
    /// Fills the help popup's texts. The local trnfHelp hides the field of the same name and is
    /// found by name, so CreateSelectElementPopup must name and parent the popup before calling
    /// this.
    /// </summary>
    void InitComposeHelp()
    {
        Transform trnfHelp = transform.Find("HelpPopup");

        trnfHelp.Find("TopText/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_225"];
        trnfHelp.Find("TopText/TextLeft").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_227"];
        trnfHelp.Find("TopText/TextRight").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_229"];

        trnfHelp.Find("BottomText/TextLeft").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_228"];
        trnfHelp.Find("BottomText/TextRight").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_230"];

        // Configured rates are multiplied by 0.01f before formatting; for example, a configured
        // 2500 is shown as 25.
        trnfHelp.Find("CenterLeftText/Text0").GetComponent<Text>().text = string.Format(
            Config.instance.Dic["A05_TXT_237"], Config.instance.GameConfig.GearComposeBlessRate1 * 0.01f);
        trnfHelp.Find("CenterLeftText/Text1").GetComponent<Text>().text = string.Format(
            Config.instance.Dic["A05_TXT_237"], Config.instance.GameConfig.GearComposeBlessRate2 * 0.01f);
        trnfHelp.Find("CenterLeftText/Text2").GetComponent<Text>().text = string.Format(
            Config.instance.Dic["A05_TXT_237"], Config.instance.GameConfig.GearComposeBlessRate3 * 0.01f);

        // The type 54 items fill the right-hand rate column and are also the scrolls offered in
        // InitComposeBotSlot. Indexes 0 to 2 are read below, so at least three such items must
        // exist.
        var blessItem = Config.instance.ItemList.FindAll(c => c.ItemType == 54);


        trnfHelp.Find("CenterRightText/Text0").GetComponent<Text>().text = string.Format(
            Config.instance.Dic["A05_TXT_237"], blessItem[0].Value1 * 0.01f);
        trnfHelp.Find("CenterRightText/Text1").GetComponent<Text>().text = string.Format(
            Config.instance.Dic["A05_TXT_237"], blessItem[1].Value1 * 0.01f);
        trnfHelp.Find("CenterRightText/Text2").GetComponent<Text>().text = string.Format(
            Config.instance.Dic["A05_TXT_237"], blessItem[2].Value1 * 0.01f);

        trnfHelp.Find("Item/Image0").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_50001");
        trnfHelp.Find("Item/Image1").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_50002");
        trnfHelp.Find("Item/Image2").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_50003");

        // The close listener is cleared first, so building the help popup again leaves only one
        // handler.
        trnfHelp.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfHelp.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(()=> { trnfHelp.gameObject.SetActive(false); }); 
    }

    /// <summary>
    /// Builds the help popup once, under this object and named HelpPopup; later help clicks only
    /// reactivate it.
    /// </summary>
    void CreateSelectElementPopup()
    {
       if (popupHelp)
        {
            return;
        }
        popupHelp = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "HelpPopup")).transform;
        popupHelp.name = "HelpPopup";
        popupHelp.SetParent(this.transform);

        popupHelp.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        popupHelp.GetComponent<Transform>().localScale = Vector3.one;

        // Fixed local offset, applied after SetParent so that it is measured in this object's
        // space.
        popupHelp.transform.localPosition = new Vector3(-256, 291f,0);

        // Kept in the field so that Update can close it with the back key.
        trnfHelp = popupHelp;
        InitComposeHelp();
    }


    /// <summary>
    /// Rebuilds the bless scroll row from the type 54 items: toggle i shows item i's icon, name,
    /// stock and grade frame. It runs when the compose display is first built and again after each
    /// compose result, so counts and ticked state are current.
    /// </summary>
    void InitComposeBotSlot()
    {
        Transform trnfConfirm = transform.Find("LeftDisplay/Display0/SlotBlessed");

        var blessItem = Config.instance.ItemList.FindAll(c => c.ItemType == 54);
        for (int i = 0; i < blessItem.Count; i++)
        {
            // idx is a per-iteration copy, so each toggle's listener reads its own item; the
            // for-loop variable i is shared across iterations and would hold the final count by
            // the time a listener ran.
            int idx = i;
            trnfConfirm.Find("Toggle" + i + "/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + blessItem[i].ItemId);
            trnfConfirm.Find("Toggle" + i + "/TextName").GetComponent<Text>().text = blessItem[idx].Name;
            trnfConfirm.Find("Toggle" + i + "/Label").GetComponent<Text>().text = string.Format(
                Config.instance.Dic["A05_TXT_235"], Config.instance.SelectedPlayCharacter.GetItemCount(blessItem[i].ItemId));
            trnfConfirm.Find("Toggle" + i + "/Background/ImageFrame").GetComponent<Image>().sprite =
            Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + blessItem[i].Grade.ToString("D2"));
            // Reset inside the loop, so afterwards the assistant id is 0 and the bonus text shows
            // 0, whatever was ticked before.
            TempAssistantItemId = 0;
            trnfConfirm.parent.Find("ImageBotRightBg/TextAddValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_027"], 0);

            // A toggle disabled on an earlier run for lack of stock is re-enabled first, so it can
            // be judged again against the current count.
            Toggle toggle = trnfConfirm.Find("Toggle" + i).GetComponent<Toggle>();
            if (toggle.enabled == false)
            {
                toggle.enabled = true;
                toggle.transform.Find("Background/Checkmark").GetComponent<Image>().enabled = true;
            }
            // Unticking can fire the existing listener with false, which also clears
            // TempAssistantItemId and the bonus text.
            toggle.isOn = false;

            // With no stock, the count turns red and the toggle stays disabled with its checkmark
            // hidden; its listener is not replaced.
            if (Config.instance.SelectedPlayCharacter.GetItemCount(blessItem[i].ItemId) <= 0)
            {
                trnfConfirm.Find("Toggle" + i + "/Label").GetComponent<Text>().color = new Color32(255, 0, 0, 255);
                toggle.enabled = false;
                toggle.transform.Find("Background/Checkmark").GetComponent<Image>().enabled = false;
            }
            else
            {
                toggle.onValueChanged.RemoveAllListeners();
                // Ticking shows the scroll's bonus (Value1 times 0.01f), records its stock split
                // by Owned flag for SetAlertCode, and stores its id for the compose request.
                // Unticking clears the id and the bonus text.
                toggle.onValueChanged.AddListener(ison =>
                {
                    if (ison == true)
                    {
                        trnfConfirm.parent.Find("ImageBotRightBg/TextAddValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_027"], blessItem[idx].Value1 * 0.01f);
                        m_nOwnAssistantItem = CatchOwnedResourceCount(blessItem[idx].ItemId);
                        m_nUnownAssistantItem = CatchUnownedResourceCount(blessItem[idx].ItemId);
                        TempAssistantItemId = blessItem[idx].ItemId;
                    }
                    else
                    {
                        trnfConfirm.parent.Find("ImageBotRightBg/TextAddValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_027"], 0);
                        TempAssistantItemId = 0;
                    }
                });
            }
        }
    }

    /// <summary>
    /// Wires the compose display once, right after ChangeDisplay instantiates it. The bless scroll
    /// row, help button and bonus text appear only when BlessScrollEnabled is set; otherwise a
    /// notice text is shown.
    /// </summary>
    void InitCompose()
    {
        Transform trnfDisplay = transform.Find("LeftDisplay/Display0");

        trnfDisplay.Find("SlotBlessed").gameObject.SetActive(Config.instance.GameConfig.BlessScrollEnabled);
        trnfDisplay.Find("ButtonHelp").gameObject.SetActive(Config.instance.GameConfig.BlessScrollEnabled);
        trnfDisplay.Find("ImageBotRightBg/TextAddValue").gameObject.SetActive(Config.instance.GameConfig.BlessScrollEnabled);
        trnfDisplay.Find("TextBackground/TextNotUseBlessScroll").gameObject.SetActive(!Config.instance.GameConfig.BlessScrollEnabled);

        trnfDisplay.Find("SlotTopCenter/TextMain").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_066"];
        trnfDisplay.Find("SlotBotLeft/TextSub").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_048"];
        trnfDisplay.Find("SlotBotRight/TextSub").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_067"];
        trnfDisplay.Find("SlotMidCenter/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_068"];
        trnfDisplay.Find("ImageBotLeftBg/TextMagicPowder").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_069"];
        trnfDisplay.Find("ImageBotRightBg/TextSuccess").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_225"];
        trnfDisplay.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_022"];
        trnfDisplay.Find("ImageBotRightBg/TextAddValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_027"], 0);

        trnfDisplay.Find("TextBackground/TextNotUseBlessScroll").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_239"];

        InitComposeBotSlot();

        trnfDisplay.Find("ButtonHelp").GetComponent<Button>().onClick.RemoveAllListeners();
        // Opens the help popup, building it on the first click.
        trnfDisplay.Find("ButtonHelp").GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    if (popupHelp != null)
                    {
                        popupHelp.gameObject.SetActive(true);
                    }
                    else
                    {
                        CreateSelectElementPopup();
                    }
                });

        // Only Toggle1 (inventory) of Toggles0 gets a label and listener here; FirstFilterGear
        // also moves this display from list 0 to list 1.
        Transform trnfInvToggle = m_trnfRightDisplay;
        trnfInvToggle.Find("Toggles0/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_050"];

        trnfDisplay.Find("SlotTopCenter").GetComponent<Button>().onClick.RemoveAllListeners();
        // Clicking a filled slot opens the gear popup in preview mode, which hides its action
        // buttons; clicking an empty slot does nothing.
        trnfDisplay.Find("SlotTopCenter").GetComponent<Button>().onClick.AddListener(() =>
            {
                if (m_selectedGear != null)
                {
                    m_previewGear = m_selectedGear;
                    OpenGearPopup(m_previewGear, true);
                }
            });
        InsertSoundEvent(trnfDisplay.Find("SlotTopCenter"), 1);
        trnfDisplay.Find("SlotBotLeft").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfDisplay.Find("SlotBotLeft").GetComponent<Button>().onClick.AddListener(() =>
            {
                if (m_subGear1 != null)
                {
                    m_previewGear = m_subGear1;
                    OpenGearPopup(m_previewGear, true);
                }
            });
        InsertSoundEvent(trnfDisplay.Find("SlotBotLeft"), 1);
        trnfDisplay.Find("SlotBotRight").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfDisplay.Find("SlotBotRight").GetComponent<Button>().onClick.AddListener(() =>
            {
                if (m_subGear2 != null)
                {
                    m_previewGear = m_subGear2;
                    OpenGearPopup(m_previewGear, true);
                }
            });
        InsertSoundEvent(trnfDisplay.Find("SlotBotRight"), 1);
        trnfDisplay.Find("SlotMidCenter").GetComponent<Button>().onClick.RemoveAllListeners();
        InsertSoundEvent(trnfDisplay.Find("SlotMidCenter"), 1);

        // The delete buttons clear one slot through OnCancelSlot: 0 for the main gear, 1 and 2 for
        // the materials.
        trnfDisplay.Find("SlotTopCenter/ButtonDelete").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfDisplay.Find("SlotTopCenter/ButtonDelete").GetComponent<Button>().onClick.AddListener(() =>
            {
                if (m_selectedGear != null)
                {
                    OnCancelSlot(0);
                }
            });
        InsertSoundEvent(trnfDisplay.Find("SlotTopCenter/ButtonDelete"), 1);
        trnfDisplay.Find("SlotBotLeft/ButtonDelete").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfDisplay.Find("SlotBotLeft/ButtonDelete").GetComponent<Button>().onClick.AddListener(() =>
            {
                if (m_subGear1 != null)
                {
                    OnCancelSlot(1);
                }
            });
        InsertSoundEvent(trnfDisplay.Find("SlotBotLeft/ButtonDelete"), 1);
        trnfDisplay.Find("SlotBotRight/ButtonDelete").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfDisplay.Find("SlotBotRight/ButtonDelete").GetComponent<Button>().onClick.AddListener(() =>
            {
                if (m_subGear2 != null)
                {
                    OnCancelSlot(2);
                }
            });
        InsertSoundEvent(trnfDisplay.Find("SlotBotRight/ButtonDelete"), 1);

        trnfDisplay.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        // Apply needs all three slots to be filled. It rebuilds the alert queue, refreshes the
        // magic-powder shortage flag and hands off to ManageEventSending, which may stop at a
        // get-way popup or an alert before anything is sent.
        trnfDisplay.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(() =>
            {
                if ((m_selectedGear == null) || (m_subGear1 == null) || (m_subGear2 == null))
                    ToastingEvent.Invoke(Config.instance.Dic["A05_TXT_176"], 0, ToastPosition.Center);
                else
                {
                    m_nAlertCodeList.Clear();
                    SetAlertCode();
                    CheckEnoughResource(3);
                    ManageEventSending();
                }
            });
        InsertSoundEvent(trnfDisplay.Find("ButtonApply"), 1);

        trnfInvToggle.Find("Toggles0/Toggle1").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfInvToggle.Find("Toggles0/Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(
        (bool value) =>
        {
            if (value)
                OnChangeInventoryToggleValue(1);
            else
                OffChangeInventoryToggleValue(1);
        });
        InsertSoundEvent(trnfInvToggle.Find("Toggles0/Toggle1"), 1);
    }

    /// <summary>
    /// Wires the transcend display once after it is instantiated: slot previews, the material info
    /// slot, the use-owned toggle, apply and the two list toggles.
    /// </summary>
    void InitTranscend()
    {
        Transform trnfDisplay = transform.Find("LeftDisplay/Display1");

        trnfDisplay.Find("SlotTopLeft/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_072"];
        trnfDisplay.Find("SlotTopRight/ImageTextFrame/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_073"];
        trnfDisplay.Find("ImageMidBg/TextDescription").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_074"];
        trnfDisplay.Find("ImageBotLeftBg/TextGold").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_075"];
        trnfDisplay.Find("ImageBotRightBg/TextSuccess").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_076"];
        trnfDisplay.Find("ImageMidBg/Resource/SlotLeft/TextName").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_080"];
        trnfDisplay.Find("ImageMidBg/Resource/ToggleCenter/Label").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_180"];
        trnfDisplay.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_023"];

        Transform trnfInvToggle = m_trnfRightDisplay;
        trnfInvToggle.Find("Toggles1/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_024"];
        trnfInvToggle.Find("Toggles1/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_025"];

        trnfDisplay.Find("SlotTopLeft").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfDisplay.Find("SlotTopLeft").GetComponent<Button>().onClick.AddListener(() =>
            {
                if (m_selectedGear != null)
                {
                    m_previewGear = m_selectedGear;
                    OpenGearPopup(m_previewGear, true);
                }
            });
        InsertSoundEvent(trnfDisplay.Find("SlotTopLeft"), 1);

        trnfDisplay.Find("SlotTopRight").GetComponent<Button>().onClick.RemoveAllListeners();
        // Previews the next grade. m_previewGear is the same object as m_selectedGear, so Grade is
        // raised on the selected gear itself while the popup is filled and then written back. The
        // popup keeps showing the raised grade, because its texts were built while it was raised.
        trnfDisplay.Find("SlotTopRight").GetComponent<Button>().onClick.AddListener(() =>
            {
                if (m_selectedGear != null)
                {
                    int nOriginGrade = m_selectedGear.Grade;
                    m_previewGear = m_selectedGear;
                    m_previewGear.Grade = m_selectedGear.Grade + 1;
                    OpenGearPopup(m_previewGear, true);
                    m_selectedGear.Grade = nOriginGrade;
                }
            });
        InsertSoundEvent(trnfDisplay.Find("SlotTopRight"), 1);

        trnfDisplay.Find("ImageMidBg/Resource/SlotLeft").GetComponent<Button>().onClick.RemoveAllListeners();
        // Opens the info popup for item 12001 once a gear is selected; CallGetWay maps the same id
        // to ShortageItem.ShiningOrichalcum.
        trnfDisplay.Find("ImageMidBg/Resource/SlotLeft").GetComponent<Button>().onClick.AddListener(
        () =>
        {
            if (m_selectedGear != null)
                OpenItemPopup(Config.instance.ItemList.Find(item => item.ItemId == 12001));
        }
        );
        InsertSoundEvent(trnfDisplay.Find("ImageMidBg/Resource/SlotLeft"), 1);

        trnfDisplay.Find("ImageMidBg/Resource/ToggleCenter").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        // Turning the toggle on sets m_bUseOwned, which SetAlertCode reads, and plays the check
        // sound only when a gear is selected.
        trnfDisplay.Find("ImageMidBg/Resource/ToggleCenter").GetComponent<Toggle>().onValueChanged.AddListener(
        (bool value) =>
        {
            if (value == true)
            {
                UseOwnedItem();
                if (m_selectedGear != null)
                {
                    PlaySound.Invoke("CHK");
                }
            }
            else
            {
                NotUseOwnedItem();
            }
        }
        );

        trnfDisplay.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        // Transcend checks all three costs, both materials and the gold, through
        // CheckEnoughResource before ManageEventSending.
        trnfDisplay.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(
        () =>
        {
             if (m_selectedGear == null)
                 ToastingEvent.Invoke(Config.instance.Dic["A05_TXT_176"], 0, ToastPosition.Center);
             else
             {
                m_nAlertCodeList.Clear();
                SetAlertCode();
                CheckEnoughResource(1);
                CheckEnoughResource(2);
                CheckEnoughResource(3);
                 ManageEventSending();
             }
         }
        );
        InsertSoundEvent(trnfDisplay.Find("ButtonApply"), 1);

        trnfInvToggle.Find("Toggles1/Toggle0").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        // Toggles1 has both lists wired, unlike the compose group, so transcend can pick from
        // equipped gear as well as inventory gear.
        trnfInvToggle.Find("Toggles1/Toggle0").GetComponent<Toggle>().onValueChanged.AddListener(
        (bool value) =>
        {
            if (value == true)
                OnChangeInventoryToggleValue(0);
            else
                OffChangeInventoryToggleValue(0);
        }
        );
        InsertSoundEvent(trnfInvToggle.Find("Toggles1/Toggle0"), 1);
        trnfInvToggle.Find("Toggles1/Toggle1").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfInvToggle.Find("Toggles1/Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(
        (bool value) =>
        {
            if (value == true)
                OnChangeInventoryToggleValue(1);
            else
                OffChangeInventoryToggleValue(1);
        }
        );
        InsertSoundEvent(trnfInvToggle.Find("Toggles1/Toggle1"), 1);
    }
    #endregion

    /// <summary>
    /// Public entry point. Setup must run in this order: InitTransform finds the panels the other
    /// steps use, and FindGear builds the row lists. Turning Toggle0 on then runs
    /// OnChangeLeftToggleValue(0), which builds and resets the compose display; if Toggle0 is
    /// already on, Unity raises no change event and that step does not run. bEnchantable only shows
    /// a notice mark on Button0.
    /// </summary>
    public void EntryAction(bool bEnchantable = false)
    {
        InitTransform();
        InitString();
        InitToggle();
        InitButton();
        FindGear();

        // Preset to the equipped list; OnChangeLeftToggleValue(0) switches it to 1 unless a
        // shortcut is pending.
        m_nInventoryIndex = 0;
        m_nFilterPhase = 1;
        transform.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
        transform.Find("Toggles/Button0/ContentsNoticeMark").gameObject.SetActive(bEnchantable);
    }

    #region Toggle
    /// <summary>
    /// Switches the left display; index 1 is refused with a log message. m_nDisplayIndex is set
    /// before ChangeDisplay because ChangeDisplay indexes its arrays by the field, not its
    /// parameter. InitDisplay runs after it because the display must exist, and ActivateInventory
    /// runs last so the list is filtered for the reset state.
    /// </summary>
    void OnChangeLeftToggleValue(int nDisplayIndex)
    {
        if (nDisplayIndex == 1)
        {
            Debug.Log("초월에 진입할 수 없습니다.");
            return;
        }
        
        Toggle toggle = transform.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
        ChangeToggleLabel(toggle);

        m_nDisplayIndex = nDisplayIndex;
        ChangeDisplay(nDisplayIndex);
        InitDisplay(m_trnfDisplay[nDisplayIndex]);

        // Without a pending shortcut, compose starts on the inventory list (1) and transcend on
        // the equipped list (0). A shortcut keeps the list that CheckContain found.
        switch (nDisplayIndex)
        {
            case 0:
                if (!m_bIsDirect) m_nInventoryIndex = 1;
                break;
            case 1:
                if (!m_bIsDirect) m_nInventoryIndex = 0;
                break;
        }
        ActivateInventory();
    }

    void OffChangeLeftToggleValue(int nDisplayIndex)
    {
        Toggle toggle = transform.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
        ChangeToggleLabel(toggle);
    }

    /// <summary>
    /// The active top tab gets a larger dark label with an outline; inactive tabs get a smaller
    /// light label without one.
    /// </summary>
    void ChangeToggleLabel(Toggle toggle)
    {
        Text textLabel = toggle.transform.Find("Label").GetComponent<Text>();
        if (toggle.isOn)
        {
            textLabel.fontSize = 33;
            textLabel.resizeTextMaxSize = 33;
            textLabel.color = new Color32(109, 60, 30, 255);
            textLabel.GetComponent<Outline>().enabled = true;
        }
        else
        {
            textLabel.fontSize = 30;
            textLabel.resizeTextMaxSize = 30;
            textLabel.color = new Color32(219, 167, 113, 255);
            textLabel.GetComponent<Outline>().enabled = false;
        }
    }
    #endregion

    /// <summary>
    /// Hides both displays, then shows the current one, building it on first use. The prefab is
    /// loaded if the preload has not finished, instantiated under LeftDisplay as "Display" plus the
    /// index at a fixed position, and wired once by InitCompose or InitTranscend. Later calls only
    /// reactivate it, so listeners are never added twice.
    /// </summary>
    void ChangeDisplay(int nDisplayIndex)
    {
        for (int i = 0; i < m_trnfDisplay.Length; ++i)
        {
            if (m_trnfDisplay[i] != null)
                m_trnfDisplay[i].gameObject.SetActive(false);
        }

        if (m_trnfDisplay[m_nDisplayIndex] == null)
        {
            if (m_objDisplay[m_nDisplayIndex] == null)
                m_objDisplay[m_nDisplayIndex] = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "EnchantDisplay" + m_nDisplayIndex);

            m_trnfDisplay[m_nDisplayIndex] = Instantiate(m_objDisplay[m_nDisplayIndex]).transform;
            m_trnfDisplay[m_nDisplayIndex].name = "Display" + m_nDisplayIndex;
            m_trnfDisplay[m_nDisplayIndex].SetParent(transform.Find("LeftDisplay"));
            m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-450f, -21f, 0f);
            m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().localScale = Vector3.one;

            switch (m_nDisplayIndex)
            {
                case 0:
                    InitCompose();
                    break;
                case 1:
                    InitTranscend();
                    break;
            }
        }
        else
        {
            m_trnfDisplay[m_nDisplayIndex].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Returns a display to its empty state: costs zeroed, material slots and preview cleared,
    /// auto-fill re-armed and phase set back to 1. The main selection survives only while
    /// m_bIsDirect is set. Each slot block is guarded by Find because the compose and transcend
    /// displays have different slot sets.
    /// </summary>
    void InitDisplay(Transform trnf)
    {
        m_nRequireResourceCount1 = 0;
        m_nRequireResourceCount2 = 0;
        m_nRequireWealth = 0;
        m_nOwnResourceCount1 = 0;
        m_nOwnResourceCount2 = 0;
        m_nOwnWealth = 0;
        m_nUnownResourceCount1 = 0;
        m_nUnownResourceCount2 = 0;
        m_nUnownWealth = 0;

        if (!m_bIsDirect)
        {
            m_selectedGear = null;
            m_nSelectedItemIndex = -1;
        }

        m_subGear1 = null;
        m_subGear2 = null;
        m_bAutoFusion = true;

        m_previewGear = null;
        m_trnfSelectMark.gameObject.SetActive(false);

        m_nFilterPhase = 1;

        if (trnf.Find("SlotTopLeft") != null)
        {
            Transform trnfSlot = trnf.Find("SlotTopLeft");
            trnfSlot.Find("TextValue").gameObject.SetActive(false);
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            trnfSlot.Find("ImageItem").gameObject.SetActive(false);
            trnfSlot.Find("ImageEffect").gameObject.SetActive(false);
            trnfSlot.Find("sloteffect02").gameObject.SetActive(true);
            trnfSlot.Find("ImageLock").gameObject.SetActive(false);
            if(trnfSlot.Find("ButtonDelete") != null)
            trnfSlot.Find("ButtonDelete").gameObject.SetActive(false);
        }
        if (trnf.Find("SlotTopRight") != null)
        {
            Transform trnfSlot = trnf.Find("SlotTopRight");
            trnfSlot.Find("TextValue").gameObject.SetActive(false);
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            trnfSlot.Find("ImageItem").gameObject.SetActive(false);
            trnfSlot.Find("ImageEffect").gameObject.SetActive(false);
            trnfSlot.Find("ImageLock").gameObject.SetActive(false);
            if (trnfSlot.Find("sloteffect02") != null)
                trnfSlot.Find("sloteffect02").gameObject.SetActive(false);
            if (trnfSlot.Find("ButtonDelete")!=null)
            trnfSlot.Find("ButtonDelete").gameObject.SetActive(false);
        }
        if (trnf.Find("SlotTopCenter") != null)
        {
            Transform trnfSlot = trnf.Find("SlotTopCenter");
            trnfSlot.Find("TextValue").gameObject.SetActive(false);
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            trnfSlot.Find("ImageItem").gameObject.SetActive(false);
            trnfSlot.Find("ImageEffect").gameObject.SetActive(false);
            trnfSlot.Find("sloteffect02").gameObject.SetActive(true);
            trnfSlot.Find("ImageLock").gameObject.SetActive(false);
            trnfSlot.Find("TextTier").gameObject.SetActive(false);
            if (trnfSlot.Find("TextMain")!=null)
            trnfSlot.Find("TextMain").gameObject.SetActive(true);
            if (trnfSlot.Find("ButtonDelete") != null)
                trnfSlot.Find("ButtonDelete").gameObject.SetActive(false);
        }
        if (trnf.Find("SlotBotLeft") != null)
        {
            Transform trnfSlot = trnf.Find("SlotBotLeft");
            trnfSlot.Find("TextValue").gameObject.SetActive(false);
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            trnfSlot.Find("ImageItem").gameObject.SetActive(false);
            trnfSlot.Find("ImageEffect").gameObject.SetActive(false);
            trnfSlot.Find("sloteffect02").gameObject.SetActive(false);
            trnfSlot.Find("ImageLock").gameObject.SetActive(false);
            trnfSlot.Find("TextSub").gameObject.SetActive(true);
            trnfSlot.Find("ButtonDelete").gameObject.SetActive(false);
            trnfSlot.Find("ImageNoItem").gameObject.SetActive(false);
            trnfSlot.Find("TextTier").gameObject.SetActive(false);
        }
        if (trnf.Find("SlotBotRight") != null)
        {
            Transform trnfSlot = trnf.Find("SlotBotRight");
            trnfSlot.Find("TextValue").gameObject.SetActive(false);
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            trnfSlot.Find("ImageItem").gameObject.SetActive(false);
            trnfSlot.Find("ImageEffect").gameObject.SetActive(false);
            trnfSlot.Find("sloteffect02").gameObject.SetActive(false);
            trnfSlot.Find("ImageLock").gameObject.SetActive(false);
            trnfSlot.Find("TextSub").gameObject.SetActive(true);
            trnfSlot.Find("ButtonDelete").gameObject.SetActive(false);
            trnfSlot.Find("ImageNoItem").gameObject.SetActive(false);
            trnfSlot.Find("TextTier").gameObject.SetActive(false);
        }
        if (trnf.Find("SlotMidCenter") != null)
        {
            Transform trnfSlot = trnf.Find("SlotMidCenter");
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            trnfSlot.Find("TextValue").gameObject.SetActive(false);
            trnfSlot.Find("ImageItem").gameObject.SetActive(false);
            trnfSlot.Find("ImageEffect").gameObject.SetActive(false);
            trnfSlot.Find("ImageLock").gameObject.SetActive(false);
            trnfSlot.Find("TextTier").gameObject.SetActive(false);
            trnfSlot.Find("sloteffect01").gameObject.SetActive(false);
        }
        if (trnf.Find("TextUpBP") != null)
            trnf.Find("TextUpBP").gameObject.SetActive(false);

        // The previous use-owned toggle is turned off before the current display's toggle is
        // looked up. The new toggle is then turned on and its listener invoked explicitly, because
        // setting isOn to a value it already has raises no event; this makes UseOwnedItem run
        // either way.
        if (trnf.Find("ImageMidBg") != null)
        {
            trnf.Find("ImageMidBg/TextDescription").gameObject.SetActive(true);
            if (trnf.Find("ImageMidBg/Resource") != null)
                trnf.Find("ImageMidBg/Resource").gameObject.SetActive(false);
            if (!m_bIsDirect && (m_toggleUseOwned != null))
                m_toggleUseOwned.isOn = false;
            if (trnf.Find("ImageMidBg/Resource/ToggleCenter") != null)
            {
                m_toggleUseOwned = trnf.Find("ImageMidBg/Resource/ToggleCenter").GetComponent<Toggle>();
                if (!m_bIsDirect)
                {
                    m_toggleUseOwned.isOn = true;
                    m_toggleUseOwned.onValueChanged.Invoke(true);
                }
            }
        }
        // Both value texts start at "0"; on the compose display BlessedCheck later writes the
        // bless rate into the right one.
        if (trnf.Find("ImageBotLeftBg") != null)
            trnf.Find("ImageBotLeftBg/TextValue").GetComponent<Text>().text = "0";
        if (trnf.Find("ImageBotRightBg") != null)
            trnf.Find("ImageBotRightBg/TextValue").GetComponent<Text>().text = "0";
    }

    /// <summary>
    /// Makes every toggle in the group end off with its listener seeing false: a toggle that is on
    /// is switched off, which raises the event, and one already off has its event invoked directly.
    /// Afterwards, turning one toggle on is a real change, so its listener runs; ActivateInventory
    /// relies on this to re-run the filter every time.
    /// </summary>
    void SetAllToggleOff(Transform trnfToggleGroup)
    {
        for (int i = 0; i < trnfToggleGroup.childCount; ++i)
        {
            int nToggleIndex = i;
            if (trnfToggleGroup.GetChild(nToggleIndex).GetComponent<Toggle>().isOn)
            {
                trnfToggleGroup.GetChild(nToggleIndex).GetComponent<Toggle>().isOn = false;
            }
            else
            {
                trnfToggleGroup.GetChild(nToggleIndex).GetComponent<Toggle>().onValueChanged.Invoke(false);
            }
        }
    }

    /// <summary>
    /// Builds the two lists from the selected character: equipped gear, then inventory slots of
    /// item type 1 whose gear is identified. Both are sorted, and one row is created per gear, so
    /// board child i matches list entry i from the start.
    /// </summary>
    void FindGear()
    {
        m_equippedGearList.Clear();
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; ++i)
        {
            m_equippedGearList.Add(Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear);
        }

        m_invenGearList.Clear();
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.InventoryList.Count; ++i)
        {
            if (Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItemType == 1 && ((HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem).Identified)
            {
                m_invenGearList.Add((HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem);
            }
        }

        SortGearList(m_equippedGearList);
        SortGearList(m_invenGearList);

        CreateGearList(m_equippedGearList, m_trnfRightDisplay.Find("Equipped/Mask/Board"));
        CreateGearList(m_invenGearList, m_trnfRightDisplay.Find("Inventory/Mask/Board"));
    }

    /// <summary>
    /// Orders gear by GearType ascending. Within a type, gear is ordered by a packed score
    /// descending, and equal scores by GearId descending. The score is Tier*100000 + Grade*10000 +
    /// EnchantAwakeningLevel*100 + ElementalLevel; for example, tier 3, grade 2, awakening 5 and
    /// elemental 1 give 300000+20000+500+1 = 320501. Each field must stay below its next weight to
    /// keep the order, e.g. awakening below 100.
    /// </summary>
    void SortGearList(List<HeroGear> gearList)
    {
        gearList.Sort((gear1, gear2) =>
        {
            if (gear1.GearType < gear2.GearType)
                return -1;
            else if (gear1.GearType == gear2.GearType)
            {
                // 정렬 기준 : Tier > Grade > EnchantAwakeningLevel > ElementalLevel 순으로
                uint nGear1Point = 0;
                uint nGear2Point = 0;
                // 무기, 방어구 트리플정렬
                nGear1Point += (uint)gear1.Tier * 100000;
                nGear1Point += (uint)gear1.Grade * 10000;
                nGear1Point += (uint)gear1.EnchantAwakeningLevel * 100;
                nGear1Point += (uint)gear1.ElementalLevel;

                nGear2Point += (uint)gear2.Tier * 100000;
                nGear2Point += (uint)gear2.Grade * 10000;
                nGear2Point += (uint)gear2.EnchantAwakeningLevel * 100;
                nGear2Point += (uint)gear2.ElementalLevel;

                if (nGear1Point < nGear2Point)
                    return 1;
                else if (nGear1Point == nGear2Point)
                {
                    if (gear1.GearId < gear2.GearId)
                        return 1;
                    else if (gear1.GearId == gear2.GearId)
                        return 0;
                    else
                        return -1;
                }
                else
                    return -1;
            }

            // Reached only when gear1 has the larger GearType, which places it after gear2.
            return 1;
        });
    }

    /// <summary>
    /// Instantiates one row per gear under the board and fills its slot icon and tab text. Rows get
    /// no click handlers until a filter passes them to DraftActiveRefineryGear.
    /// </summary>
    void CreateGearList(List<HeroGear> gearList, Transform trnfParent)
    {
        if (m_objRefineryItem == null)
            m_objRefineryItem = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "RefineryItem");

        for (int i = 0; i < gearList.Count; ++i)
        {
            GameObject objGear = Instantiate(m_objRefineryItem);
            RectTransform trnfGear = objGear.GetComponent<RectTransform>();
            trnfGear.SetParent(trnfParent);
            trnfGear.anchoredPosition3D = Vector3.zero;
            trnfGear.offsetMin = Vector2.zero;
            trnfGear.offsetMax = Vector2.zero;
            trnfGear.localScale = Vector3.one;
            trnfGear.localRotation = Quaternion.Euler(Vector3.zero);
            AssembleGearSlot(objGear.transform.Find("Slot"), gearList[i]);
            AssembleGearTab(objGear.transform.Find("Tab"), gearList[i]);
        }
    }

    /// <summary>
    /// Adds one empty row; RefreshGear fills it right after through GetChild at the new index.
    /// </summary>
    void CreateGear(Transform trnfParent)
    {
        if (m_objRefineryItem == null)
            m_objRefineryItem = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "RefineryItem");

        GameObject objGear = Instantiate(m_objRefineryItem);
        RectTransform trnfGear = objGear.GetComponent<RectTransform>();
        trnfGear.SetParent(trnfParent);
        trnfGear.anchoredPosition3D = Vector3.zero;
        trnfGear.offsetMin = Vector2.zero;
        trnfGear.offsetMax = Vector2.zero;
        trnfGear.localScale = Vector3.one;
        trnfGear.localRotation = Quaternion.Euler(Vector3.zero);
    }

    /// <summary>
    /// Moves the select mark out first, because it may be a child of a row's Tab and would be
    /// destroyed with it. Destroy is deferred to the end of the frame, so childCount does not
    /// shrink while this loop runs.
    /// </summary>
    void DestroyGear(Transform trnfBoard)
    {
        m_trnfSelectMark.gameObject.SetActive(false);
        m_trnfSelectMark.SetParent(m_trnfRightDisplay);
        for (int i = 0; i < trnfBoard.childCount; ++i)
        {
            Destroy(trnfBoard.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Re-reads both lists after a server result and reuses the existing rows: child i is refilled
    /// with entry i, surplus rows are hidden, and missing rows are created and filled. Unlike
    /// FindGear it includes unidentified inventory gear, which the filters then hide. Rows keep
    /// their old click handlers until the next filter replaces them.
    /// </summary>
    void RefreshGear()
    {
        m_equippedGearList.Clear();
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; ++i)
        {
            m_equippedGearList.Add(Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear);
        }

        m_invenGearList.Clear();
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.InventoryList.Count; ++i)
        {
            if (Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItemType == 1)
            {
                m_invenGearList.Add((HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem);
            }
        }

        SortGearList(m_equippedGearList);
        SortGearList(m_invenGearList);

        Transform trnfBoard = m_trnfRightDisplay.Find("Equipped/Mask/Board");
        for (int i = 0; i < trnfBoard.childCount; ++i)
        {
            if (i < m_equippedGearList.Count)
            {
                AssembleGearSlot(trnfBoard.GetChild(i).Find("Slot"), m_equippedGearList[i]);
                AssembleGearTab(trnfBoard.GetChild(i).Find("Tab"), m_equippedGearList[i]);
            }
            else
            {
                trnfBoard.GetChild(i).gameObject.SetActive(false);
            }
        }

        if (trnfBoard.childCount < m_equippedGearList.Count)
        {
            for (int i = trnfBoard.childCount; i < m_equippedGearList.Count; ++i)
            {
                CreateGear(trnfBoard);
                AssembleGearSlot(trnfBoard.GetChild(i).Find("Slot"), m_equippedGearList[i]);
                AssembleGearTab(trnfBoard.GetChild(i).Find("Tab"), m_equippedGearList[i]);
            }
        }

        trnfBoard = m_trnfRightDisplay.Find("Inventory/Mask/Board");
        for (int i = 0; i < trnfBoard.childCount; ++i)
        {
            if (i < m_invenGearList.Count)
            {
                AssembleGearSlot(trnfBoard.GetChild(i).Find("Slot"), m_invenGearList[i]);
                AssembleGearTab(trnfBoard.GetChild(i).Find("Tab"), m_invenGearList[i]);
            }
            else
            {
                trnfBoard.GetChild(i).gameObject.SetActive(false);
            }
        }

        if (trnfBoard.childCount < m_invenGearList.Count)
        {
            for (int i = trnfBoard.childCount; i < m_invenGearList.Count; ++i)
            {
                CreateGear(trnfBoard);
                AssembleGearSlot(trnfBoard.GetChild(i).Find("Slot"), m_invenGearList[i]);
                AssembleGearTab(trnfBoard.GetChild(i).Find("Tab"), m_invenGearList[i]);
            }
        }
    }

    /// <summary>
    /// Shows the list for picking the main gear. Compose hides gear with GearType over 500, Tier at
    /// MAX_TIER or above, or ultimate gear; transcend hides GearType over 400 and Grade 5 and
    /// above. Every other row is reactivated with fresh handlers, and unidentified gear is hidden
    /// last. With a pending shortcut, this method also highlights and scrolls to the chosen gear.
    /// </summary>
    void FirstFilterGear()
    {
        // Both branches use the board set by OnChangeInventoryToggleValue; they differ only in
        // which scroll view is shown and reset to the top.
        RectTransform m_trnfBoard = null;
        if (m_nInventoryIndex == 0)
        {
            m_trnfRightDisplay.Find("Inventory").gameObject.SetActive(false);
            m_trnfRightDisplay.Find("Equipped").gameObject.SetActive(true);
            m_trnfBoard = m_trnfNowBoard;
            m_trnfRightDisplay.Find("Equipped").GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
        }
        else if (m_nInventoryIndex == 1)
        {
            m_trnfRightDisplay.Find("Equipped").gameObject.SetActive(false);
            m_trnfRightDisplay.Find("Inventory").gameObject.SetActive(true);
            m_trnfBoard = m_trnfNowBoard;
            m_trnfRightDisplay.Find("Inventory").GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
        }

        switch (m_nDisplayIndex)
        {
            case 0:
                // Compose does not filter the equipped list here: the index is changed to 1 and
                // the method runs again. The rest of this outer call still runs after the nested
                // call returns.
                if (m_nInventoryIndex == 0)
                {
                    m_nInventoryIndex = 1;
                    FirstFilterGear();
                }
                else
                {
                    for (int i = 0; i < m_nowGearList.Count; ++i)
                    {
                        if (m_nowGearList[i].GearType > 500 || m_nowGearList[i].Tier >= MAX_TIER || m_nowGearList[i].Gear.IsUltimateGear)
                        {
                            m_trnfBoard.GetChild(i).gameObject.SetActive(false);
                        }
                        else
                        {
                            int nListIndex = i;
                            DraftActiveRefineryGear(m_trnfBoard.GetChild(nListIndex), nListIndex);
                        }
                    }
                }
                break;
            case 1:
                for (int i = 0; i < m_nowGearList.Count; ++i)
                {
                    if (m_nowGearList[i].GearType > 400 || m_nowGearList[i].Grade >= 5)
                    {
                        m_trnfBoard.GetChild(i).gameObject.SetActive(false);
                    }
                    else
                    {
                        int nListIndex = i;
                        DraftActiveRefineryGear(m_trnfBoard.GetChild(nListIndex), nListIndex);
                    }
                }
                break;
        }

        for (int i = 0; i < m_nowGearList.Count; ++i)
        {
            if (m_nowGearList[i].Identified == false)
                m_trnfBoard.GetChild(i).gameObject.SetActive(false);
        }

        // A shortcut gear that the current display would hide cancels the shortcut. That is an
        // unidentified gear, a gear at MAX_TIER for compose, or for transcend a gear at grade 5 or
        // with GearType / 100 above 3. For example, GearType 410 gives 4 and cancels it.
        if (m_bIsDirect)
        {
            if (m_nDisplayIndex == 0)
            {
                if (!m_selectedGear.Identified || m_selectedGear.Tier >= MAX_TIER)
                    m_bIsDirect = false;
            }
            else if (m_nDisplayIndex == 1)
            {
                if (!m_selectedGear.Identified || m_selectedGear.Grade >= 5 || m_selectedGear.GearType / 100 > 3)
                    m_bIsDirect = false;
            }
        }

        // Finds the shortcut gear by AccountHeroGearId and counts the hidden rows up to it. If no
        // row matches, m_nSelectedItemIndex keeps its previous value.
        if (m_bIsDirect)
        {
            int checkActiveEnableGear = 0;
            for (int i = 0; i < m_nowGearList.Count; ++i)
            {
                if (m_trnfBoard.GetChild(i).gameObject.activeSelf == false)
                {
                    checkActiveEnableGear++;
                }

                // 선택한 장비를 정확히 찾아서 선택되도록 함
                if (m_nowGearList[i].AccountHeroGearId == m_selectedGear.AccountHeroGearId)
                {
                    m_nSelectedItemIndex = i;
                    break;
                }
            }

            ActivateTabEvent();

            // Scroll position = 1 - |y of child (index minus hidden count)| / (board height - row
            // height). For example, index 5 with 2 hidden rows before it, child 3 at y -300, a
            // board 1000 tall and rows 100 tall give 1 - 300/900 ≈ 0.67.
            m_trnfBoard.parent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition =
                   1.0f - Mathf.Abs(m_trnfBoard.GetChild(m_nSelectedItemIndex - checkActiveEnableGear).GetComponent<RectTransform>().anchoredPosition.y)
                   / (m_trnfBoard.GetComponent<RectTransform>().rect.height - m_trnfBoard.GetChild(m_nSelectedItemIndex).GetComponent<RectTransform>().rect.height);

            // The shortcut is used up here, so later resets clear the selection again.
            m_bIsDirect = false;
        }
    }

    /// <summary>
    /// Shows the inventory list for picking materials that match m_selectedGear. Gear with
    /// CharacterId above 0 must share Tier, Grade, GearType and CharacterId; other gear must share
    /// GearId and Grade. Gear already placed in any slot is hidden, and the rest get fresh click
    /// handlers.
    /// </summary>
    void SecondFilterGear()
    {
        RectTransform m_trnfBoard = null;
        m_trnfRightDisplay.Find("Equipped").gameObject.SetActive(false);
        m_trnfRightDisplay.Find("Inventory").gameObject.SetActive(true);
        m_trnfBoard = m_trnfNowBoard;
        m_trnfRightDisplay.Find("Inventory").GetComponent<ScrollRect>().verticalNormalizedPosition = 1;

        for (int i = 0; i < m_nowGearList.Count; ++i)
        {
            if (m_nowGearList[i].CharacterId > 0)
            {
                if (m_nowGearList[i].Tier != m_selectedGear.Tier ||
                    m_nowGearList[i].Grade != m_selectedGear.Grade ||
                    m_nowGearList[i].GearType != m_selectedGear.GearType ||
                    m_nowGearList[i].CharacterId != m_selectedGear.CharacterId ||
                    m_nowGearList[i].Identified == false)
                {
                    m_trnfBoard.GetChild(i).gameObject.SetActive(false);
                }
                else if (m_nowGearList[i] == m_selectedGear ||
                    m_nowGearList[i] == m_subGear1 ||
                    m_nowGearList[i] == m_subGear2)
                {
                    m_trnfBoard.GetChild(i).gameObject.SetActive(false);
                }
                else
                {
                    int nListIndex = i;
                    DraftActiveRefineryGear(m_trnfBoard.GetChild(nListIndex), nListIndex);
                }
            }
            else
            {
                if (m_nowGearList[i].GearId != m_selectedGear.GearId ||
                    m_nowGearList[i].Grade != m_selectedGear.Grade ||
                    m_nowGearList[i].Identified == false)
                {
                    m_trnfBoard.GetChild(i).gameObject.SetActive(false);
                }
                else if (m_nowGearList[i] == m_selectedGear ||
                    m_nowGearList[i] == m_subGear1 ||
                    m_nowGearList[i] == m_subGear2)
                {
                    m_trnfBoard.GetChild(i).gameObject.SetActive(false);
                }
                else
                {
                    int nListIndex = i;
                    DraftActiveRefineryGear(m_trnfBoard.GetChild(nListIndex), nListIndex);
                }
            }
        }

        // Auto-fill scans from the end and clicks the Tab of the first match, the last matching
        // entry in sort order. That click places a material, and through ActivateTabEvent and
        // ExtraWorkCompose it calls ActivateInventory, which re-enters this method. The nested
        // call fills the second slot the same way, after which ExtraWorkCompose turns
        // m_bAutoFusion off and the chain stops.
        if (m_bAutoFusion)
        {
            for (int i = m_nowGearList.Count - 1; i >= 0; --i)
            {
                if (m_nowGearList[i].CharacterId > 0)
                {
                    if (m_nowGearList[i].Tier == m_selectedGear.Tier &&
                        m_nowGearList[i].Grade == m_selectedGear.Grade &&
                        m_nowGearList[i].GearType == m_selectedGear.GearType &&
                        m_nowGearList[i].CharacterId == m_selectedGear.CharacterId &&
                        m_nowGearList[i].Identified == true &&
                        m_nowGearList[i] != m_selectedGear &&
                        m_nowGearList[i] != m_subGear1 &&
                        m_nowGearList[i] != m_subGear2)
                    {
                        int nSelectedItemIndex = i;
                        // Invoking the Tab's onClick runs the same handler a user tap would, so
                        // the slot, phase and highlight logic is not duplicated here.
                        m_trnfBoard.GetChild(nSelectedItemIndex).Find("Tab").GetComponent<Button>().onClick.Invoke();
                        break;
                    }
                }
                else
                {
                    if (m_nowGearList[i].GearId == m_selectedGear.GearId &&
                            m_nowGearList[i].Grade == m_selectedGear.Grade &&
                            m_nowGearList[i].Identified == true &&
                            m_nowGearList[i] != m_selectedGear &&
                            m_nowGearList[i] != m_subGear1 &&
                            m_nowGearList[i] != m_subGear2)
                    {
                        int nSelectedItemIndex = i;
                        m_trnfBoard.GetChild(nSelectedItemIndex).Find("Tab").GetComponent<Button>().onClick.Invoke();
                        break;
                    }
                }
            }
        }

        // Final pass that hides unidentified gear, as FirstFilterGear also does.
        for (int i = 0; i < m_nowGearList.Count; ++i)
        {
            if (m_nowGearList[i].Identified == false)
                m_trnfBoard.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows a row and replaces its handlers. The Slot button opens the full info popup, not the
    /// preview, so its Apply button can place the gear. The Tab button places the gear directly: as
    /// the main gear in phase 1, otherwise into material slot 1, or into slot 2 once slot 1 is
    /// taken. nListIndex is captured by both closures.
    /// </summary>
    void DraftActiveRefineryGear(Transform trnfGear, int nListIndex)
    {
        // Hiding the mark for every row leaves no stale highlight after a filter pass;
        // ActivateTabEvent shows it again.
        m_trnfSelectMark.gameObject.SetActive(false);
        trnfGear.gameObject.SetActive(true);
        trnfGear.Find("Slot").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfGear.Find("Slot").GetComponent<Button>().onClick.AddListener(() =>
            {
                m_nSelectedItemIndex = nListIndex;
                OpenGearPopup(m_nowGearList[nListIndex], false);
                PlaySound.Invoke("BTN");
            });
        trnfGear.Find("Tab").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfGear.Find("Tab").GetComponent<Button>().onClick.AddListener(() =>
            {
                if (m_nFilterPhase == 1)
                    m_selectedGear = m_nowGearList[nListIndex];
                else if (m_nFilterPhase == 2)
                {
                    if (m_subGear1 == null)
                        m_subGear1 = m_nowGearList[nListIndex];
                    else
                        m_subGear2 = m_nowGearList[nListIndex];
                }
                m_nSelectedItemIndex = nListIndex;
                ActivateTabEvent();
                PlaySound.Invoke("BTN");
            });
    }
    #region Toggle
    /// <summary>
    /// Called by the list toggles with 0 (equipped) or 1 (inventory). It restyles the label, points
    /// m_nowGearList and m_trnfNowBoard at that list and re-runs the filter for the current phase.
    /// </summary>
    public void OnChangeInventoryToggleValue(int nInventory)
    {
        Toggle toggle = m_trnfRightDisplay.Find("Toggles" + m_nDisplayIndex + "/Toggle" + nInventory).GetComponent<Toggle>();
        ChangeInventoryToggleLabel(toggle);

        m_nInventoryIndex = nInventory;
        switch (nInventory)
        {
            case 0:
                m_nowGearList = m_equippedGearList;
                m_trnfNowBoard = m_trnfRightDisplay.Find("Equipped/Mask/Board").GetComponent<RectTransform>();
                break;
            case 1:
                m_nowGearList = m_invenGearList;
                m_trnfNowBoard = m_trnfRightDisplay.Find("Inventory/Mask/Board").GetComponent<RectTransform>();
                break;
        }
        switch (m_nFilterPhase)
        {
            case 1:
                FirstFilterGear();
                break;
            case 2:
                SecondFilterGear();
                break;
        }
    }

    public void OffChangeInventoryToggleValue(int nInventory)
    {
        Toggle toggle = m_trnfRightDisplay.Find("Toggles" + m_nDisplayIndex + "/Toggle" + nInventory).GetComponent<Toggle>();
        ChangeInventoryToggleLabel(toggle);
    }

    /// <summary>
    /// List tab labels change only colour and outline, unlike the top tabs, which also resize.
    /// </summary>
    public void ChangeInventoryToggleLabel(Toggle toggle)
    {
        Text textLabel = toggle.transform.Find("Label").GetComponent<Text>();
        if (toggle.isOn)
        {
            textLabel.color = new Color32(109, 60, 30, 255);
            textLabel.GetComponent<Outline>().enabled = true;
        }
        else
        {
            textLabel.color = new Color32(247, 215, 146, 255);
            textLabel.GetComponent<Outline>().enabled = false;
        }
    }
    #endregion

    /// <summary>
    /// Shows only the current display's toggle group, turns all its toggles off, then turns on the
    /// one for m_nInventoryIndex. Because of SetAllToggleOff, that last step always fires
    /// OnChangeInventoryToggleValue, so callers use this method to re-filter the list.
    /// </summary>
    void ActivateInventory()
    {
        for (int i = 0; i < m_trnfDisplay.Length; ++i)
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
    /// Reacts to a selection. It parents the select mark to row m_nSelectedItemIndex of the shown
    /// board and zeroes stock, shortage flags and resource ids. It then dispatches: compose phase 1
    /// places the main gear, compose phase 2 places materials, and transcend recomputes its costs.
    /// m_nRequireWealth is not zeroed here; ActivateCompose and ActivateTranscend set it.
    /// </summary>
    void ActivateTabEvent()
    {
        m_trnfSelectMark.SetParent(m_trnfNowBoard.GetChild(m_nSelectedItemIndex).Find("Tab"));
        m_trnfSelectMark.anchoredPosition3D = Vector3.right * 6f;
        m_trnfSelectMark.localScale = Vector3.one;
        if (m_trnfSelectMark.gameObject.activeSelf == false)
        {
            m_trnfSelectMark.gameObject.SetActive(true);
        }

        m_nRequireResourceCount1 = 0;
        m_nRequireResourceCount2 = 0;
        m_nOwnResourceCount1 = 0;
        m_nOwnResourceCount2 = 0;
        m_nOwnWealth = 0;
        m_nUnownResourceCount1 = 0;
        m_nUnownResourceCount2 = 0;
        m_nUnownWealth = 0;

        m_bShortageResource1 = false;
        m_bShortageResource2 = false;
        m_bShortageWealth = false;

        m_nResourceId1 = 0;
        m_nResourceId2 = 0;

        switch (m_nDisplayIndex)
        {
            case 0:
                if (m_nFilterPhase == 1)
                {
                    ActivateCompose();
                }
                else if (m_nFilterPhase == 2)
                {
                    ExtraWorkCompose();
                }
                break;
            case 1:
                ActivateTranscend();
                break;
        }
    }

    /// <summary>
    /// Places the main compose gear. The recipe is the one for the next tier, e.g. a tier 3 gear
    /// uses the Tier 4 recipe, and its MagicPowder is the cost. The player's magic powder counts as
    /// owned stock, with no unowned part. Both material slots are shown empty, and the phase moves
    /// to 2 before ActivateInventory, so the list is re-filtered for matching materials.
    /// </summary>
    void ActivateCompose()
    {
        Transform trnfSlot;

        GearComposeRecipe recipe = Config.instance.GearComposeRecipeList.Find(item => item.Tier == (m_selectedGear.Tier + 1));
        m_nRequireWealth = recipe.MagicPowder;

        m_nOwnWealth = Config.instance.SelectedPlayCharacter.MagicPowder;
        m_nUnownWealth = 0;

        trnfSlot = m_trnfDisplay[0].Find("SlotTopCenter");
        AssembleGearSlot(trnfSlot, m_selectedGear);
        BlessedCheck();
        Debug.Log("ActivateCompose : " + m_selectedGear.AccountHeroGearId + ":" + m_selectedGear.GearId);
        trnfSlot.Find("sloteffect02").gameObject.SetActive(false);
        trnfSlot.Find("ButtonDelete").gameObject.SetActive(true);
        trnfSlot.Find("TextMain").gameObject.SetActive(false);

        trnfSlot =m_trnfDisplay[0].Find("SlotBotLeft");
        trnfSlot.Find("ImageNoItem").gameObject.SetActive(true);
        trnfSlot.Find("TextSub").gameObject.SetActive(false);
        trnfSlot.Find("ButtonDelete").gameObject.SetActive(false);

        trnfSlot.Find("sloteffect02").gameObject.SetActive(true);

        trnfSlot = m_trnfDisplay[0].Find("SlotBotRight");
        trnfSlot.Find("ImageNoItem").gameObject.SetActive(true);
        trnfSlot.Find("TextSub").gameObject.SetActive(false);
        trnfSlot.Find("ButtonDelete").gameObject.SetActive(false);

        trnfSlot = m_trnfDisplay[0].Find("ImageBotLeftBg");
        // The format "###,###,##0" groups digits, e.g. 12500 shows as 12,500 and 0 as 0. The text
        // turns red when the stock is below the cost.
        trnfSlot.Find("TextValue").GetComponent<Text>().text = m_nRequireWealth.ToString("###,###,##0");
        ChangeTextColorTroughCompare(m_nOwnWealth + m_nUnownWealth, m_nRequireWealth, trnfSlot.Find("TextValue").GetComponent<Text>());

        m_nFilterPhase = 2;
        ActivateInventory();
    }

    /// <summary>
    /// Updates the compose slots after a material pick. With neither slot filled it drops back to
    /// phase 1. With only slot 1 filled it shows that gear and lights slot 2's hint. With both
    /// filled it shows both and previews the result in the middle slot. With only m_subGear2 set,
    /// none of the branches runs.
    /// </summary>
    void ExtraWorkCompose()
    {
        Transform trnfSlot;
        GearComposeRecipe recipe = Config.instance.GearComposeRecipeList.Find(item => item.Tier == (m_selectedGear.Tier + 1));

        if (m_subGear1 == null && m_subGear2 == null)
        {
            m_nFilterPhase = 1;
            ActivateInventory();
        }
        else if (m_subGear1 != null && m_subGear2 == null)
        {
            trnfSlot = m_trnfDisplay[0].Find("SlotBotLeft");
            AssembleGearSlot(trnfSlot, m_subGear1);
            BlessedCheck();
            trnfSlot.Find("sloteffect02").gameObject.SetActive(false);
            trnfSlot.Find("ButtonDelete").gameObject.SetActive(true);
            trnfSlot.Find("TextSub").gameObject.SetActive(false);
            trnfSlot.Find("ImageNoItem").gameObject.SetActive(false);

            transform.Find("LeftDisplay/Display0/SlotBotRight/sloteffect02").gameObject.SetActive(true);

            ActivateInventory();
            Debug.Log(m_subGear1 + "m_subGear1");
        }
        else if (m_subGear1 != null && m_subGear2 != null)
        {
            // Both slots are full, so auto-fill stops here.
            m_bAutoFusion = false;
            trnfSlot = m_trnfDisplay[0].Find("SlotBotLeft");
            AssembleGearSlot(trnfSlot, m_subGear1);
            trnfSlot.Find("sloteffect02").gameObject.SetActive(false);
            trnfSlot.Find("ButtonDelete").gameObject.SetActive(true);
            trnfSlot.Find("TextSub").gameObject.SetActive(false);
            trnfSlot.Find("ImageNoItem").gameObject.SetActive(false);

            trnfSlot = m_trnfDisplay[0].Find("SlotBotRight");
            AssembleGearSlot(trnfSlot, m_subGear2);
            trnfSlot.Find("sloteffect02").gameObject.SetActive(false);
            trnfSlot.Find("ButtonDelete").gameObject.SetActive(true);
            trnfSlot.Find("TextSub").gameObject.SetActive(false);
            trnfSlot.Find("ImageNoItem").gameObject.SetActive(false);

            ActivateInventory();

            // tempGear is the same object as m_selectedGear, so NextTierGearId is written into the
            // selected gear only while the result icon and bless check are drawn. It is then
            // restored from originTier, which holds the GearId.
            int originTier = m_selectedGear.GearId;
            HeroGear tempGear = m_selectedGear;

            trnfSlot = m_trnfDisplay[0].Find("SlotMidCenter");
            trnfSlot.Find("sloteffect01").gameObject.SetActive(true);
            tempGear.GearId = m_selectedGear.NextTierGearId;
            AssembleGearSlot(trnfSlot, tempGear);
            BlessedCheck();
            m_selectedGear.GearId = originTier;
            // The result slot shows the lock icon when either material has the Owned flag.
            if (m_subGear1.Owned == true || m_subGear2.Owned == true)
            {
                trnfSlot.Find("ImageLock").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Counts blessed gear among the main and material slots and shows the matching rate. A count
    /// of 0 shows "0%"; counts 1 to 3 use GearComposeBlessRate1 to 3 divided by 100, e.g. 2500
    /// shows as 25. The middle slot's effect is hidden unless all three gears are blessed.
    /// </summary>
    void BlessedCheck()
    {
        var midSlot = m_trnfDisplay[0].Find("SlotMidCenter");
        var topRightBG = m_trnfDisplay[0].Find("ImageBotRightBg");
         blessChackCount = 0;

        if (m_selectedGear != null && GetIsBlessed(m_selectedGear)) { blessChackCount++; }
        if (m_subGear1 != null && GetIsBlessed(m_subGear1)) { blessChackCount++; }
        if (m_subGear2 != null && GetIsBlessed(m_subGear2)) { blessChackCount++; }

        if (blessChackCount != 3) { midSlot.Find("ImageEffect").gameObject.SetActive(false); }

        switch (blessChackCount)
        {
            case 0:
                topRightBG.Find("TextValue").GetComponent<Text>().text = "0%";
                break;
            case 1:
                topRightBG.Find("TextValue").GetComponent<Text>().text = string.Format
                    (Config.instance.Dic["A05_TXT_071"], (Config.instance.GameConfig.GearComposeBlessRate1 / 100).ToString());
                break;
            case 2:
                topRightBG.Find("TextValue").GetComponent<Text>().text = string.Format
                    (Config.instance.Dic["A05_TXT_071"], (Config.instance.GameConfig.GearComposeBlessRate2 / 100).ToString());
                break;
            case 3:
                topRightBG.Find("TextValue").GetComponent<Text>().text = string.Format
                    (Config.instance.Dic["A05_TXT_071"], (Config.instance.GameConfig.GearComposeBlessRate3 / 100).ToString());
                break;
        }
    }

    /// <summary>
    /// Fills the transcend panel from the recipe for the next grade. Material counts are split by
    /// Owned flag, and for gold OwnGold is the owned part and Gold the rest. nOwnRatio and
    /// sOwnRatio are the totals shown against each requirement. The success text is SuccessRate /
    /// 100, with the VIP bonus appended in green when the VIP level is above 0.
    /// </summary>
    void ActivateTranscend()
    {
        GearTranscendRecipe recipe = Config.instance.GearTranscendRecipeList.Find(item => item.Grade == (m_selectedGear.Grade + 1));
        int nOwnRatio, sOwnRatio;
        int nSuccessRatio;

        Transform trnfSlot;
        m_nRequireWealth = recipe.Gold;
        m_nRequireResourceCount1 = recipe.ShineOrichalcumCount;

        m_nRequireResourceCount2 = recipe.JewelCount;
        m_nOwnResourceCount1 = CatchOwnedResourceCount(recipe.ShineOrichalcumId);
       
        m_nOwnResourceCount2 = CatchOwnedResourceCount(recipe.JewelId);
            m_nOwnWealth = Config.instance.SelectedPlayCharacter.OwnGold;
        m_nUnownResourceCount1 = CatchUnownedResourceCount(recipe.ShineOrichalcumId);
        m_nUnownResourceCount2 = CatchUnownedResourceCount(recipe.JewelId);
        m_nUnownWealth = Config.instance.SelectedPlayCharacter.Gold;
        m_nResourceId1 = recipe.ShineOrichalcumId;
        m_nResourceId2 = recipe.JewelId;
        nOwnRatio = m_nOwnResourceCount1 + m_nUnownResourceCount1;
        sOwnRatio = m_nOwnResourceCount2 + m_nUnownResourceCount2;

        trnfSlot = m_trnfDisplay[1].Find("SlotTopLeft");
        AssembleGearSlot(trnfSlot, m_selectedGear);
        if (m_selectedGear.EnchantAwakeningLevel > 0)
        {
            trnfSlot.Find("TextValue").gameObject.SetActive(true);
        }
        else
        {
            trnfSlot.Find("TextValue").gameObject.SetActive(false);
        }
        trnfSlot.Find("ImageArrow").gameObject.SetActive(false);

        trnfSlot = m_trnfDisplay[1].Find("SlotTopRight");
        AssembleGearSlot(trnfSlot, m_selectedGear);
        if (m_selectedGear.EnchantAwakeningLevel > 0)
        {
            trnfSlot.Find("TextValue").gameObject.SetActive(true);
        }
        else
        {
            trnfSlot.Find("TextValue").gameObject.SetActive(false);
        }
        // The right slot shows the same gear with the next grade's frame and effect sprites.
        trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + recipe.Grade.ToString("D2"));
        trnfSlot.Find("ImageEffect").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + recipe.Grade.ToString("D2"));

        trnfSlot = m_trnfDisplay[1].Find("TextUpBP");
        trnfSlot.GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_079"], m_selectedGear.BattlePoint.ToString("#,###,##0"));
        trnfSlot.gameObject.SetActive(true);

        trnfSlot = m_trnfDisplay[1].Find("ImageMidBg");
        trnfSlot.Find("TextDescription").gameObject.SetActive(false);
        trnfSlot.Find("Resource").gameObject.SetActive(true);

        trnfSlot = m_trnfDisplay[1].Find("ImageMidBg/Resource");
        // The material 1 text is wrapped in a red rich-text tag when the total is short, e.g. 3
        // held for 5 required.
        if (nOwnRatio < m_nRequireResourceCount1)
            trnfSlot.Find("SlotLeft/TextCount").GetComponent<Text>().text = CoverColorToString(8, string.Format(Config.instance.Dic["A05_TXT_082"], nOwnRatio, m_nRequireResourceCount1));
        else
            trnfSlot.Find("SlotLeft/TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_082"], nOwnRatio, m_nRequireResourceCount1);

        AssembleResourceSlot(trnfSlot.Find("SlotRight"), sOwnRatio, recipe.JewelCount, Config.instance.ItemList.Find(item => item.ItemId == recipe.JewelId).Name, recipe.JewelId);

        trnfSlot = m_trnfDisplay[1].Find("ImageBotLeftBg");
        trnfSlot.Find("TextValue").GetComponent<Text>().text = m_nRequireWealth.ToString("###,###,##0");
        ChangeTextColorTroughCompare(m_nOwnWealth + m_nUnownWealth, m_nRequireWealth, trnfSlot.Find("TextValue").GetComponent<Text>());

        trnfSlot = m_trnfDisplay[1].Find("ImageBotRightBg");
        // nSuccessRatio is assigned inside the format call and holds the recipe rate divided by
        // 100.
        trnfSlot.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_077"], nSuccessRatio = recipe.SuccessRate / 100);
        if (Config.instance.SelectedPlayCharacter.VIPLevel > 0)
        {
            // The VIP bonus is also divided by 100 before being formatted and appended.
            int nVIPRatio = Config.instance.SelectedPlayCharacter.GetMyVIPLevel().AdditionalEnchantSuccessRate / 100;
            trnfSlot.Find("TextValue").GetComponent<Text>().text += CoverColorToString(6, string.Format(Config.instance.Dic["A05_TXT_078"], nVIPRatio));
        }
    }

    /// <summary>
    /// The two setters only record the use-owned choice; SetAlertCode reads it, and SendComposeGear
    /// forces it to true before sending.
    /// </summary>
    void UseOwnedItem()
    {
        m_bUseOwned = true;
    }

    void NotUseOwnedItem()
    {
        m_bUseOwned = false;
    }

    /// <summary>
    /// Queues at most two alerts. Code 1 applies only with use-owned on: some cost can be met by
    /// owned plus unowned stock, but not by owned stock alone. For example, 3 owned, 5 unowned and
    /// 4 required give 8 &gt; 4 and 4 &gt; 3. The comparisons are strict, so 3 owned, 1 unowned and
    /// 4 required queue nothing.
    /// </summary>
    void SetAlertCode()
    {

        m_nAlertCodeList.Clear();
        long nRequireAmount = 0;
        int nAddCode = 0;
        if(m_bUseOwned)
        {
            nRequireAmount = m_nOwnResourceCount1 + m_nUnownResourceCount1;
            if ((nRequireAmount > m_nRequireResourceCount1)&&(m_nRequireResourceCount1 > m_nOwnResourceCount1))
            {
                nAddCode = 1;
                Debug.Log("Shortage Own Resource1");
            }
            nRequireAmount = 0;
            nRequireAmount = m_nOwnResourceCount2 + m_nUnownResourceCount2;
            if ((nRequireAmount > m_nRequireResourceCount2)&&(m_nRequireResourceCount2 > m_nOwnResourceCount2))
            {
                nAddCode = 1;
                Debug.Log("Shortage Own Resource2");
            }
            nRequireAmount = 0;
            nRequireAmount = m_nOwnWealth + m_nUnownWealth;
            if ((nRequireAmount > m_nRequireWealth)&&(m_nRequireWealth > m_nOwnWealth))
            {
                nAddCode = 1;
                Debug.Log("Shortage Own Wealth");
            }
            if (nAddCode != 0)
            {
                m_nAlertCodeList.Add(nAddCode);
            }
        }
        // Applies to a selected gear without the Owned flag. With use-owned on, any owned material
        // stock sets code 2; with it off, code 2 is set when a cost is above the unowned stock but
        // below the total. A ticked scroll with owned stock also sets it. The code is only queued
        // inside the scroll branch, so with TempAssistantItemId at 0 nothing from this block is
        // added.
        if (m_selectedGear.Owned == false)
        {
            nAddCode = 0;
            if (m_bUseOwned)
            {
                if ((m_nOwnResourceCount1 + m_nOwnResourceCount2) > 0)
                {
                    nAddCode = 2;
                }
            }
            else
            {
                nRequireAmount = m_nOwnResourceCount1 + m_nUnownResourceCount1;
                if ((nRequireAmount > m_nRequireResourceCount1) && (m_nRequireResourceCount1 > m_nUnownResourceCount1))
                {
                    nAddCode = 2;
                }
                nRequireAmount = 0;
                nRequireAmount = m_nOwnResourceCount2 + m_nUnownResourceCount2;
                if ((nRequireAmount > m_nRequireResourceCount2) && (m_nRequireResourceCount2 > m_nUnownResourceCount2))
                {
                    nAddCode = 2;
                }
                nRequireAmount = 0;
                nRequireAmount = m_nOwnWealth + m_nUnownWealth;
                if ((nRequireAmount > m_nRequireWealth) && (m_nRequireWealth > m_nUnownWealth))
                {
                    nAddCode = 2;
                }
            }
            if (TempAssistantItemId != 0)
            {
                if ((m_nOwnAssistantItem + m_nUnownAssistantItem) > 0)
                {
                    if (m_nOwnAssistantItem > 0)
                    {
                        nAddCode = 2;
                    }
                }
                if(nAddCode !=0)
                {
                    m_nAlertCodeList.Add(nAddCode);
                }
            }
        }
    }

    /// <summary>
    /// Sets the shortage flag for one cost: 1 and 2 are the materials and 3 is the wealth. A flag
    /// is true when owned plus unowned stock is below the requirement and false otherwise, so 5
    /// held for 5 required is not a shortage. Any other type number changes nothing.
    /// </summary>
    void CheckEnoughResource(int nResourceType)
    {
        long nCountOfOwned = 0;
        long nCountOfRequire = 0;

        switch (nResourceType)
        {
            case 1:
                nCountOfOwned = m_nOwnResourceCount1 + m_nUnownResourceCount1;
                nCountOfRequire = m_nRequireResourceCount1;
                break;
            case 2:
                nCountOfOwned = m_nOwnResourceCount2 + m_nUnownResourceCount2;
                nCountOfRequire = m_nRequireResourceCount2;
                break;
            case 3:
                nCountOfOwned = m_nOwnWealth + m_nUnownWealth;
                nCountOfRequire = m_nRequireWealth;
                break;
        }

        if (nCountOfOwned < nCountOfRequire)
        {
            switch (nResourceType)
            {
                case 1:
                    m_bShortageResource1 = true;
                    break;
                case 2:
                    m_bShortageResource2 = true;
                    break;
                case 3:
                    m_bShortageWealth = true;
                    break;
            }
        }
        else
        {
            switch (nResourceType)
            {
                case 1:
                    m_bShortageResource1 = false;
                    break;
                case 2:
                    m_bShortageResource2 = false;
                    break;
                case 3:
                    m_bShortageWealth = false;
                    break;
            }
        }
    }

    #region ShortCut
    /// <summary>
    /// Opens compose on a gear given by id. CheckContain selects the gear, but the method goes on
    /// only when the gear is in the inventory list (1); an equipped gear or an unknown id returns 0
    /// and stops here. With compose already shown, the list is re-filtered directly. Otherwise
    /// Toggle0 is turned on, and its listener resets the display while keeping the selection.
    /// </summary>
    public void ShortCutCompose(string sAccountHeroGearId)
    {
        int nIndex = CheckContain(sAccountHeroGearId, true);

        Debug.Log("m_selectedGear.gearName : " + m_selectedGear.ItemName);

        if (nIndex != 1) return;

        m_bIsDirect = true;
        m_nInventoryIndex = nIndex;

        if (m_nDisplayIndex == 0)
        {
            OnChangeInventoryToggleValue(m_nInventoryIndex);
        }
        else
        {
            Debug.Log("m_selectedGear.gearName : " + m_selectedGear.ItemName);
            transform.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
        }
    }

    /// <summary>
    /// Selects a gear by id and asks for the transcend display with m_bIsDirect set. If that
    /// display is current, the same list is re-filtered, or the other list's toggle is turned on so
    /// its listener does the re-filter. Otherwise Toggle1 is turned on, and OnChangeLeftToggleValue
    /// returns early for index 1.
    /// </summary>
    public void ShortCutTranscend(string sAccountHeroGearId)
    {
        int nIndex = CheckContain(sAccountHeroGearId, true);
        m_bIsDirect = true;
        if (m_nDisplayIndex == 1)
        {
            if (m_nInventoryIndex == nIndex)
            {
                OnChangeInventoryToggleValue(m_nInventoryIndex);
            }
            else
            {
                m_nInventoryIndex = nIndex;
                m_trnfRightDisplay.Find("Toggles1/Toggle" + nIndex).GetComponent<Toggle>().isOn = true;
            }
        }
        else
        {
            m_nInventoryIndex = nIndex;
            transform.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
        }
    }

    /// <summary>
    /// Turns Toggle1 on with the given shortcut flag. The gear popup calls this after swapping in
    /// m_selectedGear and then checks m_nDisplayIndex to see whether the display changed.
    /// </summary>
    public void ShortCutTranscend(bool isDirect)
    {
        m_bIsDirect = isDirect;
        transform.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
    }
    #endregion

    #region Update RefineryGear Attribute Override
    /// <summary>
    /// Writes one attribute from a server result into m_selectedGear. nType 1 sets base stats, 2
    /// option stats and 3 bless stats, and nId picks the field; ids not listed for a type are
    /// ignored. Integer fields truncate the float, e.g. 12.9 becomes 12, and only the two speed
    /// fields keep fractions.
    /// </summary>
    void UpdateSelectedGearAttribute(int nId, int nType, float nValue)
    {
        switch (nType)
        {
            case 1: //NORMAL_OPT
                switch (nId)
                {
                    case 1: m_selectedGear.Strength = (int)nValue; break;
                    case 2: m_selectedGear.Agility = (int)nValue; break;
                    case 3: m_selectedGear.Intelligence = (int)nValue; break;
                    case 4: m_selectedGear.Stamina = (int)nValue; break;
                    case 5: m_selectedGear.MaxHp = (int)nValue; break;
                    case 6: m_selectedGear.MaxMp = (int)nValue; break;
                    case 7: m_selectedGear.PhysicalOffense = (int)nValue; break;
                    case 8: m_selectedGear.MagicalOffense = (int)nValue; break;
                    case 9: m_selectedGear.PhysicalDefense = (int)nValue; break;
                    case 10: m_selectedGear.MagicalDefense = (int)nValue; break;
                    case 11: m_selectedGear.Accuracy = (int)nValue; break;
                    case 12: m_selectedGear.Dodge = (int)nValue; break;
                    case 13: m_selectedGear.Critical = (int)nValue; break;
                    case 14: m_selectedGear.Block = (int)nValue; break;
                    case 15: m_selectedGear.AttackSpeed = nValue; break;
                    case 16: m_selectedGear.MoveSpeed = nValue; break;
                    case 17: m_selectedGear.PhysicalOffenseAmp = (int)nValue; break;
                    case 18: m_selectedGear.MagicalOffenseAmp = (int)nValue; break;
                    case 19: m_selectedGear.HpAmp = (int)nValue; break;
                    case 29: m_selectedGear.PhysicalDefenseAmp = (int)nValue; break;
                    case 30: m_selectedGear.MagicalDefenseAmp = (int)nValue; break;
                }
                break;
            case 2: //OPT
                switch (nId)
                {
                    case 1: m_selectedGear.OptStrength = (int)nValue; break;
                    case 2: m_selectedGear.OptAgility = (int)nValue; break;
                    case 3: m_selectedGear.OptIntelligence = (int)nValue; break;
                    case 4: m_selectedGear.OptStamina = (int)nValue; break;
                    case 5: m_selectedGear.OptMaxHp = (int)nValue; break;
                    case 6: m_selectedGear.OptMaxMp = (int)nValue; break;
                    case 7: m_selectedGear.OptPhysicalOffense = (int)nValue; break;
                    case 8: m_selectedGear.OptMagicalOffense = (int)nValue; break;
                    case 9: m_selectedGear.OptPhysicalDefense = (int)nValue; break;
                    case 10: m_selectedGear.OptMagicalDefense = (int)nValue; break;
                    case 11: m_selectedGear.OptAccuracy = (int)nValue; break;
                    case 12: m_selectedGear.OptDodge = (int)nValue; break;
                    case 13: m_selectedGear.OptCritical = (int)nValue; break;
                    case 14: m_selectedGear.OptBlock = (int)nValue; break;
                    case 15: m_selectedGear.OptAttackSpeed = nValue; break;
                    case 16: m_selectedGear.OptMoveSpeed = nValue; break;
                    case 17: m_selectedGear.OptPhysicalOffenseAmp = (int)nValue; break;
                    case 18: m_selectedGear.OptMagicalOffenseAmp = (int)nValue; break;
                    case 19: m_selectedGear.OptHpAmp = (int)nValue; break;
                    case 20: m_selectedGear.OptMpAmp = (int)nValue; break;
                    case 21: m_selectedGear.OptHpPerSecond = (int)nValue; break;
                    case 22: m_selectedGear.OptMpPerSecond = (int)nValue; break;
                    case 23: m_selectedGear.OptHpPerHit = (int)nValue; break;
                    case 24: m_selectedGear.OptMpPerHit = (int)nValue; break;
                    case 25: m_selectedGear.OptAddDamage = (int)nValue; break;
                    case 26: m_selectedGear.OptDamageReduction = (int)nValue; break;
                    case 27: m_selectedGear.OptDamageReflex = (int)nValue; break;
                    case 28: m_selectedGear.OptAllStat = (int)nValue; break;
                    case 29: m_selectedGear.OptPhysicalDefenseAmp = (int)nValue; break;
                    case 30: m_selectedGear.OptMagicalDefenseAmp = (int)nValue; break;
                }
                break;
            case 3: //BLESS_OPT
                switch (nId)
                {
                    case 1: m_selectedGear.BlessStrength = (int)nValue; break;
                    case 2: m_selectedGear.BlessAgility = (int)nValue; break;
                    case 3: m_selectedGear.BlessIntelligence = (int)nValue; break;
                    case 4: m_selectedGear.BlessStamina = (int)nValue; break;
                    case 13: m_selectedGear.BlessCritical = (int)nValue; break;
                }
                break;
        }
    }

    /// <summary>
    /// Zeroes the base, option and bless stats before a server result is applied, so any attribute
    /// missing from the packet ends at 0. The base amp fields and the two option defense amp fields
    /// are not included here, so they keep their values unless the packet sets them.
    /// </summary>
    void ReSetUpdateGearAttr()
    {
        // Derivative value
        float nValue = 0;
        m_selectedGear.Strength = (int)nValue;
        m_selectedGear.Agility = (int)nValue;
        m_selectedGear.Intelligence = (int)nValue;
        m_selectedGear.Stamina = (int)nValue;
        m_selectedGear.MaxHp = (int)nValue;
        m_selectedGear.MaxMp = (int)nValue;
        m_selectedGear.PhysicalOffense = (int)nValue;
        m_selectedGear.MagicalOffense = (int)nValue;
        m_selectedGear.PhysicalDefense = (int)nValue;
        m_selectedGear.MagicalDefense = (int)nValue;
        m_selectedGear.Accuracy = (int)nValue;
        m_selectedGear.Dodge = (int)nValue;
        m_selectedGear.Critical = (int)nValue;
        m_selectedGear.Block = (int)nValue;
        m_selectedGear.AttackSpeed = nValue;
        m_selectedGear.MoveSpeed = nValue;

        // Attribute
        m_selectedGear.OptStrength = (int)nValue;
        m_selectedGear.OptAgility = (int)nValue;
        m_selectedGear.OptIntelligence = (int)nValue;
        m_selectedGear.OptStamina = (int)nValue;
        m_selectedGear.OptMaxHp = (int)nValue;
        m_selectedGear.OptMaxMp = (int)nValue;
        m_selectedGear.OptPhysicalOffense = (int)nValue;
        m_selectedGear.OptMagicalOffense = (int)nValue;
        m_selectedGear.OptPhysicalDefense = (int)nValue;
        m_selectedGear.OptMagicalDefense = (int)nValue;
        m_selectedGear.OptAccuracy = (int)nValue;
        m_selectedGear.OptDodge = (int)nValue;
        m_selectedGear.OptCritical = (int)nValue;
        m_selectedGear.OptBlock = (int)nValue;
        m_selectedGear.OptAttackSpeed = nValue;
        m_selectedGear.OptMoveSpeed = nValue;
        m_selectedGear.OptPhysicalOffenseAmp = (int)nValue;
        m_selectedGear.OptMagicalOffenseAmp = (int)nValue;
        m_selectedGear.OptHpAmp = (int)nValue;
        m_selectedGear.OptMpAmp = (int)nValue;
        m_selectedGear.OptHpPerSecond = (int)nValue;
        m_selectedGear.OptMpPerSecond = (int)nValue;
        m_selectedGear.OptHpPerHit = (int)nValue;
        m_selectedGear.OptMpPerHit = (int)nValue;
        m_selectedGear.OptAddDamage = (int)nValue;
        m_selectedGear.OptDamageReduction = (int)nValue;
        m_selectedGear.OptDamageReflex = (int)nValue;
        m_selectedGear.OptAllStat = (int)nValue;

        // Bless
        m_selectedGear.BlessStrength = (int)nValue;
        m_selectedGear.BlessAgility = (int)nValue;
        m_selectedGear.BlessIntelligence = (int)nValue;
        m_selectedGear.BlessStamina = (int)nValue;
        m_selectedGear.BlessCritical = (int)nValue;
    }
    #endregion

    /// <summary>
    /// Looks up a gear by AccountHeroGearId and returns 0 when it is equipped and 1 when it is in
    /// the inventory; with bSelection it also selects the gear. An id found nowhere also returns 0
    /// and leaves m_selectedGear unchanged.
    /// </summary>
    int CheckContain(string sAccountHeroGearId, bool bSelection)
    {
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; ++i)
        {
            HeroGear equippedGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear;
            if (equippedGear.AccountHeroGearId == sAccountHeroGearId)
            {
                if (bSelection) m_selectedGear = equippedGear;
                return 0;
            }
        }

        for (int i = 0; i < Config.instance.SelectedPlayCharacter.InventoryList.Count; ++i)
        {
            if (Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItemType == 1)
            {
                HeroGear gear = (HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[i].SlotItem;
                if (gear.AccountHeroGearId == sAccountHeroGearId)
                {
                    if (bSelection) m_selectedGear = gear;
                    return 1;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Adds up the counts of item-type-2 inventory slots that hold nItemID and have the Owned flag,
    /// e.g. slots of 10 and 5 give 15. CatchUnownedResourceCount does the same for items without
    /// the flag, so the two never count one slot twice.
    /// </summary>
    int CatchOwnedResourceCount(int nItemID)
    {
        List<InventorySlot> listSlot = Config.instance.SelectedPlayCharacter.InventoryList;
        int nCount = 0;
        for (int i = 0; i < listSlot.Count; ++i)
        {
            if (listSlot[i].SlotItemType == 2)
            {
                HeroItem item = (HeroItem)listSlot[i].SlotItem;
                if (item.Item.ItemId == nItemID && item.Owned)
                {
                    nCount += listSlot[i].Count;
                }
            }
        }
        return nCount;
    }

    int CatchUnownedResourceCount(int nItemID)
    {
        List<InventorySlot> listSlot = Config.instance.SelectedPlayCharacter.InventoryList;
        int nCount = 0;
        for (int i = 0; i < listSlot.Count; ++i)
        {
            if (listSlot[i].SlotItemType == 2)
            {
                HeroItem item = (HeroItem)listSlot[i].SlotItem;
                if (item.Item.ItemId == nItemID && !item.Owned)
                {
                    nCount += listSlot[i].Count;
                }
            }
        }
        return nCount;
    }

    /// <summary>
    /// Clears one compose slot. Slot 0 resets the whole display through OnChangeLeftToggleValue(0),
    /// dropping the main gear unless a shortcut is pending. Slots 1 and 2 turn off auto-fill first,
    /// so the re-filter in ActivateInventory shows the freed gear without refilling the slot at
    /// once. They also empty the slot and clear the result preview.
    /// </summary>
    void OnCancelSlot(int nCancelIndex)
    {
        switch (nCancelIndex)
        {
            case 0:
                OnChangeLeftToggleValue(0);
                break;
            case 1:
                m_bAutoFusion = false;
                DisassembleItemSlot(m_trnfDisplay[0].Find("SlotBotLeft"));
                m_trnfDisplay[0].Find("SlotBotLeft/ImageNoItem").gameObject.SetActive(true);
                m_trnfDisplay[0].Find("SlotBotLeft/sloteffect02").gameObject.SetActive(true);
                m_subGear1 = null;
                // m_subGear1 is already null here, so slot 2's hint effect is turned off when slot
                // 2 is empty as well.
                if (m_subGear2 ==null)
                    m_trnfDisplay[0].Find("SlotBotRight/sloteffect02").gameObject.SetActive(false);
                m_trnfDisplay[0].Find("SlotMidCenter/sloteffect01").gameObject.SetActive(false);
                ActivateInventory();
                break;
            case 2:
                m_bAutoFusion = false;
                DisassembleItemSlot(m_trnfDisplay[0].Find("SlotBotRight"));
                m_trnfDisplay[0].Find("SlotBotRight/ImageNoItem").gameObject.SetActive(true);
                // Slot 2's hint effect stays on only while slot 1 still holds a gear.
                if (m_subGear1 == null)
                    m_trnfDisplay[0].Find("SlotBotRight/sloteffect02").gameObject.SetActive(false);
                else
                    m_trnfDisplay[0].Find("SlotBotRight/sloteffect02").gameObject.SetActive(true);
                m_trnfDisplay[0].Find("SlotMidCenter/sloteffect01").gameObject.SetActive(false);
                m_subGear2 = null;
                ActivateInventory();
                break;
        }
        // After any cancel, the highlight is hidden and the middle result slot is emptied.
        m_trnfSelectMark.gameObject.SetActive(false);
        DisassembleItemSlot(m_trnfDisplay[0].Find("SlotMidCenter"));
    }

    /// <summary>
    /// A gear counts as blessed when its five bless stats add up to more than 0.
    /// </summary>
    bool GetIsBlessed(HeroGear heroGear)
    {
        if (heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStrength + 
            heroGear.BlessStamina + heroGear.BlessCritical > 0)
        {
            return true;
        }

        return false;
    }

    #region ForAssemble, Disassemble
    /// <summary>
    /// Red (colour 8) when the stock is below the target, white (colour 1) otherwise.
    /// </summary>
    void ChangeTextColorTroughCompare(long origin, long target, Text text)
    {
        if (origin < target) text.color = GetColor32(8);
        else text.color = GetColor32(1);
    }

    /// <summary>
    /// Fills a slot from a gear: icon by GearId, frame by two-digit grade (grade 3 loads "grd_03"),
    /// awakening text only above level 0, option effect only for blessed gear, lock for Owned gear,
    /// and the tier label through SetTierTextColor.
    /// </summary>
    void AssembleGearSlot(Transform trnf, HeroGear gear)
    {
        trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + gear.GearId);
        trnf.Find("ImageItem").gameObject.SetActive(true);
        trnf.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + gear.Grade.ToString("D2"));
        trnf.Find("TextValue").GetComponent<Text>().text = string.Format(
            Config.instance.Dic["A02_TXT_131"], gear.EnchantAwakeningLevel);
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

        SetTierTextColor(trnf.Find("TextTier"), gear);
    }

    /// <summary>
    /// Fills a row's tab with the gear name. For GearType below 400 with an attribute enchant level
    /// above 0 it also shows an element icon and text; all other gear shows the no-element text.
    /// </summary>
    void AssembleGearTab(Transform trnf, HeroGear gear)
    {
        trnf.Find("TextName").GetComponent<Text>().text = gear.ItemName;

        // v3.0.0.0 강화시스템 (무기 속성 강화)
        if (gear.GearType < 400)
        {
            if (gear.AttrEnchantLevel > 0)
            {
                // The element id is the last two digits of the material item id, e.g. 1503 % 100 =
                // 3 loads "elem_3", and it is written back into the gear.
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
    /// Sets an item icon and shows the lock when the item has the Owned flag.
    /// </summary>
    void AssembleItemSlot(Transform trnf, HeroItem item)
    {
        trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
        trnf.Find("ImageItem").gameObject.SetActive(true);
        if (item.Owned)
        {
            trnf.Find("ImageLock").gameObject.SetActive(true);
        }
        else
        {
            trnf.Find("ImageLock").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills a material slot: icon, name and a count of stock over requirement, white when enough
    /// and red when short. The click handler is replaced so it opens that item's info popup, and
    /// the slot is shown.
    /// </summary>
    void AssembleResourceSlot(Transform trnf, int nResourceCount, int nRequireCount, string sName, int nItemId)
    {
        trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + nItemId);
        trnf.Find("TextName").GetComponent<Text>().text = sName;
        if (nResourceCount < nRequireCount)
        {
            trnf.Find("TextCount").GetComponent<Text>().color = GetColor32(8);
        }
        else
        {
            trnf.Find("TextCount").GetComponent<Text>().color = GetColor32(1);
        }
        trnf.Find("TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A05_TXT_101"], nResourceCount, nRequireCount);
        trnf.GetComponent<Button>().onClick.RemoveAllListeners();
        trnf.GetComponent<Button>().onClick.AddListener(() => { OpenItemPopup(Config.instance.ItemList.Find(item => item.ItemId == nItemId)); });

        trnf.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns a slot to its empty look with the base grade frame; TextTier is optional because not
    /// every slot has one.
    /// </summary>
    void DisassembleItemSlot(Transform trnf)
    {

        trnf.Find("ImageItem").gameObject.SetActive(false);
        trnf.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
        trnf.Find("TextValue").gameObject.SetActive(false);
        trnf.Find("ImageEffect").gameObject.SetActive(false);
        trnf.Find("ImageLock").gameObject.SetActive(false);
        if (trnf.Find("TextTier") != null)
            trnf.Find("TextTier").gameObject.SetActive(false);
    }

    /// <summary>
    /// Wraps the text in a Unity rich-text colour tag for colour types 1, 4, 6 and 8. Any other
    /// type returns an empty string, so the text is dropped.
    /// </summary>
    string CoverColorToString(int nColorType, string sContents)
    {
        string sColor = string.Empty;
        switch (nColorType)
        {
            case 1:
                sColor = "<color=#FFFFFFFF>" + sContents + "</color>";
                break;
            case 4:
                sColor = "<color=#DBA771FF>" + sContents + "</color>";
                break;
            case 6:
                sColor = "<color=#74E521FF>" + sContents + "</color>";
                break;
            case 8:
                sColor = "<color=#FF0000FF>" + sContents + "</color>";
                break;
        }
        return sColor;
    }

    /// <summary>
    /// Hex colour without the leading #, for format strings that add their own tag. Only types 4, 6
    /// and 8 are known; any other type gives an empty string.
    /// </summary>
    string GetHaxColor(int nColorType)
    {
        string sHaxColor = string.Empty;
        switch (nColorType)
        {
            case 4:
                sHaxColor = "DBA771FF";
                break;
            case 6:
                sHaxColor = "74E521FF";
                break;
            case 8:
                sHaxColor = "FF0000FF";
                break;
        }
        return sHaxColor;
    }

    /// <summary>
    /// Colour per type number, white for 1 and for any number not listed. Type 8 is the red used
    /// for shortages and unmet requirements.
    /// </summary>
    Color32 GetColor32(int nColorType)
    {
        Color32 tempColor = new Color32(255, 255, 255, 255);
        switch (nColorType)
        {
            case 1:
                tempColor = new Color32(255, 255, 255, 255);
                break;
            case 4:
                tempColor = new Color32(219, 167, 113, 255);
                break;
            case 5:
                tempColor = new Color32(255, 213, 44, 255);
                break;
            case 6:
                tempColor = new Color32(116, 229, 33, 255);
                break;
            case 7:
                tempColor = new Color32(252, 41, 255, 255);
                break;
            case 8:
                tempColor = new Color32(255, 0, 0, 255);
                break;
            case 9:
                tempColor = new Color32(16, 213, 255, 255);
                break;
            case 10:
                tempColor = new Color32(255, 114, 0, 255);
                break;
            case 17:
                tempColor = new Color32(255, 100, 184, 255);
                break;
        }
        return tempColor;
    }

    /// <summary>
    /// Replaces every EventTrigger entry on the object with one click entry: type 1 plays the
    /// button sound, type 2 the check sound, and any other type gives an entry with no callback.
    /// The object must have an EventTrigger component. Because the list is cleared, repeated setup
    /// leaves one sound per click.
    /// </summary>
    void InsertSoundEvent(Transform trnf, int nType)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.callback.RemoveAllListeners();
        entry.eventID = EventTriggerType.PointerClick;
        switch (nType)
        {
            case 1:
                entry.callback.AddListener(new UnityEngine.Events.UnityAction<BaseEventData>(PlayButtonSound));
                break;
            case 2:
                entry.callback.AddListener(new UnityEngine.Events.UnityAction<BaseEventData>(PlayToggleSound));
                break;
        }
        trnf.GetComponent<EventTrigger>().triggers.Clear();
        trnf.GetComponent<EventTrigger>().triggers.Add(entry);
    }

    void PlayButtonSound(BaseEventData data)
    {
        PlaySound.Invoke("BTN");
    }

    void PlayToggleSound(BaseEventData data)
    {
        PlaySound.Invoke("CHK");
    }
    #endregion

    #region ForAlert
    /// <summary>
    /// Asks the host to create the alert popup first, because its text and buttons are then looked
    /// up under m_trnfRefinery. Codes 1 to 3 pick the message, and the handlers are replaced each
    /// time. Apply continues the queue; Close and Cancel only hide the popup, and the next press of
    /// the panel's Apply rebuilds the queue.
    /// </summary>
    void OpenAlert(int nAlertCode)
    {
        CreateAlertPopupEvent.Invoke();
        Transform trnfAlert = m_trnfRefinery.Find("PopupAlert/PopupBackground");
        switch (nAlertCode)
        {
            case 1:
                trnfAlert.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_058"];
                break;
            case 2:
                trnfAlert.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_059"];
                break;
            case 3:
                trnfAlert.Find("ImageBoard/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_060"];
                break;
        }

        trnfAlert.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfAlert.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(() => { OnApplyAlert(); });
        trnfAlert.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfAlert.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() => { OnCloseAlert(); });
        trnfAlert.Find("ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfAlert.Find("ButtonCancel").GetComponent<Button>().onClick.AddListener(() => { OnCancelAlert(); });

        InsertSoundEvent(trnfAlert.Find("ButtonApply"), 1);
        InsertSoundEvent(trnfAlert.Find("ButtonClose"), 1);
        InsertSoundEvent(trnfAlert.Find("ButtonCancel"), 1);

        trnfAlert.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Removes the alert just confirmed and runs ManageEventSending again, which opens the next
    /// alert, or sends the request when none remain.
    /// </summary>
    void OnApplyAlert()
    {
        Transform trnfAlert = m_trnfRefinery.Find("PopupAlert/PopupBackground");
        trnfAlert.parent.gameObject.SetActive(false);
        m_nAlertCodeList.RemoveAt(0);
        ManageEventSending();
    }

    void OnCancelAlert()
    {
        Transform trnfAlert = m_trnfRefinery.Find("PopupAlert/PopupBackground");
        trnfAlert.parent.gameObject.SetActive(false);
    }

    void OnCloseAlert()
    {
        Transform trnfAlert = m_trnfRefinery.Find("PopupAlert/PopupBackground");
        trnfAlert.parent.gameObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Maps a shortage to a get-way popup: 0, 1 and 2 are gold, dia and magic powder, 9001 to 9004
    /// share the jewel entry, and 12001 is shining orichalcum. Any other id opens nothing.
    /// </summary>
    void CallGetWay(int nItemId)
    {
        switch (nItemId)
        {
            case 0:
                OpenGetWayEvent.Invoke(ShortageItem.TotalGold, m_trnfRefinery);
                break;
            case 1:
                OpenGetWayEvent.Invoke(ShortageItem.Dia, m_trnfRefinery);
                break;
            case 2:
                OpenGetWayEvent.Invoke(ShortageItem.MagicPowder, m_trnfRefinery);
                break;
            case 9001:
            case 9002:
            case 9003:
            case 9004:
                OpenGetWayEvent.Invoke(ShortageItem.Jewel, m_trnfRefinery);
                break;
            case 12001:
                OpenGetWayEvent.Invoke(ShortageItem.ShiningOrichalcum, m_trnfRefinery);
                break;
        }
    }

    #region Popup
    /// <summary>
    /// Fills and shows the shared info popup for one gear. The sections are header, requirements,
    /// base options, comparison with the gear equipped in the same slot, rare, attribute, piercing,
    /// bless, ultimate and gem. In preview mode the action buttons are hidden; otherwise Apply
    /// places the gear and the option buttons jump to other menus. Rows added to the comparison and
    /// rare sections stay until CloseGearPopup destroys them.
    /// </summary>
    void OpenGearPopup(HeroGear heroGear, bool bPreview)
    {
        // The host builds the popup first; every Find below needs it to exist under
        // m_trnfRefinery.
        CreateInfoPopupEvent.Invoke();
        m_SelectGear = heroGear;
        Transform trnfLeftDisplay = m_trnfRefinery.Find("PopupInfo/ImageEquipmentOptions/Scroll View/Viewport/Content");
        Transform trnfRightDisplay = m_trnfRefinery.Find("PopupInfo/ImageEquipmentInfo");

        int nIndex = 1;
        Dictionary<Attribute, float> dictTemp = new Dictionary<Attribute, float>();

        // right display
        trnfRightDisplay.Find("ItemName").GetComponent<Text>().text = heroGear.ItemName;
        trnfRightDisplay.Find("ItemName").GetComponent<Text>().text = heroGear.ItemName;

        Transform trnf = trnfRightDisplay.Find("Sections/ItemSection");
        trnf.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("D2"));
        trnf.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);

        SetTierTextColor(trnf.Find("Item/TextCount"), heroGear);

        if (GetIsBlessed(heroGear))
        {
            trnf.Find("Item/ImageOption").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + heroGear.Grade.ToString("D2"));
            trnf.Find("Item/ImageOption").gameObject.SetActive(true);
        }
        else
        {
            trnf.Find("Item/ImageOption").gameObject.SetActive(false);
        }
        trnf.Find("Item/ImageEquipment").gameObject.SetActive(true);
        trnf.Find("Item/ImageBelong").gameObject.SetActive(heroGear.Owned);
        trnf.Find("TextBattlePower/Text").GetComponent<Text>().text = heroGear.BattlePoint.ToString();
        if (heroGear.EnchantAwakeningLevel > 0)
        {
            trnf.Find("Item/TextValue").gameObject.SetActive(true);
            trnf.Find("Item/TextValue").GetComponent<Text>().text = string.Format(
            Config.instance.Dic["A02_TXT_131"], heroGear.EnchantAwakeningLevel);
        }
        else
        {
            trnf.Find("Item/TextValue").gameObject.SetActive(false);
        }

        // Ultimate gear shows only the grade; other gear shows tier and grade. No tier text is set
        // when the GearId is not in GearList.
        Gear gear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);
        if (gear != null)
        {
            if (gear.IsUltimateGear)
            {
                trnf.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_448"], heroGear.ItemColor, heroGear.GradeName);
            }
            else
            {
                trnf.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_051"], heroGear.ItemColor, heroGear.Tier, heroGear.GradeName);
            }
        }

        // GearType / 100 == 1, e.g. 104 / 100 = 1, selects the gear that shows the hand and weapon
        // type lines.
        if ((heroGear.GearType / 100 == 1))
        {
            trnf.Find("TextHand").GetComponent<Text>().text = heroGear.TwoHand ? Config.instance.Dic["A03_TXT_206"] : Config.instance.Dic["A03_TXT_205"];
            trnf.Find("TextWeapon").GetComponent<Text>().text = heroGear.GearTypeName;
            trnf.Find("TextHand").gameObject.SetActive(true);
            trnf.Find("TextWeapon").gameObject.SetActive(true);
            trnf.Find("Image").gameObject.SetActive(true);
        }
        else
        {
            trnf.Find("TextHand").gameObject.SetActive(false);
            trnf.Find("TextWeapon").gameObject.SetActive(false);
            trnf.Find("Image").gameObject.SetActive(false);
        }

        // qualification
        trnf = trnfRightDisplay.Find("Sections/QualificationSection");
        // The job and level rows are white when the character meets them and red otherwise.
        if (heroGear.CheckCharacterType)
        {
            trnf.Find("TextJob").GetComponent<Text>().color = GetColor32(1);
            trnf.Find("TextJob/Text").GetComponent<Text>().color = GetColor32(1);
        }
        else
        {
            trnf.Find("TextJob").GetComponent<Text>().color = GetColor32(8);
            trnf.Find("TextJob/Text").GetComponent<Text>().color = GetColor32(8);
        }
        trnf.Find("TextJob/Text").GetComponent<Text>().text = heroGear.CharacterName;

        if (heroGear.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
        {
            trnf.Find("TextLvl").GetComponent<Text>().color = GetColor32(8);
            trnf.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(8);
        }
        else
        {
            trnf.Find("TextLvl").GetComponent<Text>().color = GetColor32(1);
            trnf.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(1);
        }
        trnf.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_187"], heroGear.RequiredHeroLevel.ToString());

        // Up to two stat requirements are shown: the first positive one goes to TextStat1 and
        // later ones to TextStat2, so with three or more the last one overwrites TextStat2. Each
        // name and value is red when the character's stat is lower.
        nIndex = 0;
        trnf.Find("TextStat1").gameObject.SetActive(false);
        trnf.Find("TextStat2").gameObject.SetActive(false);
        if (heroGear.RequiredStrength > 0)
        {
            string strNameColor = "FFFFFF";
            if (heroGear.RequiredStrength > Config.instance.SelectedPlayCharacter.CharacterStrength) strNameColor = "FF0000";
            if (nIndex == 0)
            {
                trnf.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"],
                    strNameColor, Config.instance.GetAttrName((int)Attribute.Strength));
                trnf.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"],
                    strNameColor, heroGear.RequiredStrength);
                trnf.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnf.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"],
                    strNameColor, Config.instance.GetAttrName((int)Attribute.Strength));
                trnf.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"],
                    strNameColor, heroGear.RequiredStrength);
                trnf.Find("TextStat2").gameObject.SetActive(true);
            }
            ++nIndex;
        }

        if (heroGear.RequiredAgility > 0)
        {
            string strNameColor = "FFFFFF";
            if (heroGear.RequiredAgility > Config.instance.SelectedPlayCharacter.CharacterAgility) strNameColor = "FF0000";
            if (nIndex == 0)
            {
                trnf.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"],
                    strNameColor, Config.instance.GetAttrName((int)Attribute.Agility));
                trnf.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"],
                    strNameColor, heroGear.RequiredAgility);
                trnf.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnf.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"],
                    strNameColor, Config.instance.GetAttrName((int)Attribute.Agility));
                trnf.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"],
                    strNameColor, heroGear.RequiredAgility);
                trnf.Find("TextStat2").gameObject.SetActive(true);
            }
            ++nIndex;
        }

        if (heroGear.RequiredIntelligence > 0)
        {
            string strNameColor = "FFFFFF";
            if (heroGear.RequiredIntelligence > Config.instance.SelectedPlayCharacter.CharacterIntelligence) strNameColor = "FF0000";
            if (nIndex == 0)
            {
                trnf.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"],
                    strNameColor, Config.instance.GetAttrName((int)Attribute.Intelligence));
                trnf.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"],
                    strNameColor, heroGear.RequiredIntelligence);
                trnf.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnf.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"],
                    strNameColor, Config.instance.GetAttrName((int)Attribute.Intelligence));
                trnf.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"],
                    strNameColor, heroGear.RequiredIntelligence);
                trnf.Find("TextStat2").gameObject.SetActive(true);
            }
            ++nIndex;
        }
        if (heroGear.RequiredStamina > 0)
        {
            string strNameColor = "FFFFFF";
            if (heroGear.RequiredStamina > Config.instance.SelectedPlayCharacter.CharacterStamina) strNameColor = "FF0000";
            if (nIndex == 0)
            {
                trnf.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"],
                    strNameColor, Config.instance.GetAttrName((int)Attribute.Stamina));
                trnf.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"],
                    strNameColor, heroGear.RequiredStamina);
                trnf.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnf.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"],
                    strNameColor, Config.instance.GetAttrName((int)Attribute.Stamina));
                trnf.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"],
                    strNameColor, heroGear.RequiredStamina);
                trnf.Find("TextStat2").gameObject.SetActive(true);
            }
        }

        trnf = trnfRightDisplay.Find("Sections/OptionSection");
        // Base options: the first three positive values in the dictionary's enumeration order fill
        // TextOpt1 to TextOpt3, and the rest are dropped.
        nIndex = 1;

        // normal option
        dictTemp.Clear();
        dictTemp.Add(Attribute.Strength, heroGear.Strength);
        dictTemp.Add(Attribute.Agility, heroGear.Agility);
        dictTemp.Add(Attribute.Intelligence, heroGear.Intelligence);
        dictTemp.Add(Attribute.Stamina, heroGear.Stamina);
        dictTemp.Add(Attribute.MaxHp, heroGear.MaxHp);
        dictTemp.Add(Attribute.MaxMp, heroGear.MaxMp);
        dictTemp.Add(Attribute.PhysicalOffense, heroGear.PhysicalOffense);
        dictTemp.Add(Attribute.MagicalOffense, heroGear.MagicalOffense);
        dictTemp.Add(Attribute.PhysicalDefense, heroGear.PhysicalDefense);
        dictTemp.Add(Attribute.MagicalDefense, heroGear.MagicalDefense);
        dictTemp.Add(Attribute.Accuracy, heroGear.Accuracy);
        dictTemp.Add(Attribute.Dodge, heroGear.Dodge);
        dictTemp.Add(Attribute.Critical, heroGear.Critical);
        dictTemp.Add(Attribute.Block, heroGear.Block);
        dictTemp.Add(Attribute.AttackSpeed, heroGear.AttackSpeed);
        dictTemp.Add(Attribute.MoveSpeed, heroGear.MoveSpeed);
        dictTemp.Add(Attribute.PhysicalOffenseAmp, heroGear.PhysicalOffenseAmp);
        dictTemp.Add(Attribute.MagicalOffenseAmp, heroGear.MagicalOffenseAmp);
        dictTemp.Add(Attribute.PhysicalDefenseAmp, heroGear.PhysicalDefenseAmp);
        dictTemp.Add(Attribute.MagicalDefenseAmp, heroGear.MagicalDefenseAmp);
        dictTemp.Add(Attribute.HpAmp, heroGear.HpAmp);

        for (int i = 1; i < 4; ++i)
        {
            trnf.Find("TextOpt" + i).gameObject.SetActive(false);
        }

        foreach (KeyValuePair<Attribute, float> pair in dictTemp)
        {
            if (pair.Value > 0)
            {
                AssembleInfoOpt(trnf.Find("TextOpt" + nIndex), (int)pair.Key, pair.Value);
                trnf.Find("TextOpt" + nIndex).gameObject.SetActive(true);
                ++nIndex;
                if (nIndex >= 4) break;
            }
        }

        // ultimate gear info
        if (heroGear.Gear.IsUltimateGear)
        {
            // Ultimate gear adds its normal enchant rate to the section title.
            trnf.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"] + " " +string.Format(Config.instance.Dic["A03_TXT_496"], heroGear.GetUltimateNormalEnchantRate());
        } 
        else
        {
            trnf.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
        }

        // disassemble
        trnf = trnfRightDisplay.Find("Sections/DisassembleSection");
        trnf.Find("TextDisassemble/Text").GetComponent<Text>().text = heroGear.MagicPowderCount.ToString("#,###,##0");

        // option change section
        HeroGear selectedGear = null;
        // The comparison uses the gear equipped in heroGear's EquippedSlotId. Amp differences are
        // scaled by 10000 before display. Positive differences are added in green (6), negative
        // ones in red (8), and zero ones are skipped.
        if (Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(equipped =>
            equipped.SlotId == heroGear.EquippedSlotId) != null)
        {
            selectedGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(equipped =>
                equipped.SlotId == heroGear.EquippedSlotId).HeroGear;
        }

        if (selectedGear != null)
        {
            dictTemp.Clear();
            dictTemp.Add(Attribute.Strength, heroGear.TotalStrength - selectedGear.TotalStrength);
            dictTemp.Add(Attribute.Agility, heroGear.TotalAgility - selectedGear.TotalAgility);
            dictTemp.Add(Attribute.Intelligence, heroGear.TotalIntelligence - selectedGear.TotalIntelligence);
            dictTemp.Add(Attribute.Stamina, heroGear.TotalStamina - selectedGear.TotalStamina);
            dictTemp.Add(Attribute.MaxHp, heroGear.TotalMaxHp - selectedGear.TotalMaxHp);
            dictTemp.Add(Attribute.MaxMp, heroGear.TotalMaxMp - selectedGear.TotalMaxMp);
            dictTemp.Add(Attribute.PhysicalOffense, heroGear.TotalPhysicalOffense - selectedGear.TotalPhysicalOffense);
            dictTemp.Add(Attribute.MagicalOffense, heroGear.TotalMagicalOffense - selectedGear.TotalMagicalOffense);
            dictTemp.Add(Attribute.PhysicalDefense, heroGear.TotalPhysicalDefense - selectedGear.TotalPhysicalDefense);
            dictTemp.Add(Attribute.MagicalDefense, heroGear.TotalMagicalDefense - selectedGear.TotalMagicalDefense);
            dictTemp.Add(Attribute.Accuracy, heroGear.TotalAccuracy - selectedGear.TotalAccuracy);
            dictTemp.Add(Attribute.Dodge, heroGear.TotalDodge - selectedGear.TotalDodge);
            dictTemp.Add(Attribute.Critical, heroGear.TotalCritical - selectedGear.TotalCritical);
            dictTemp.Add(Attribute.Block, heroGear.TotalBlock - selectedGear.TotalBlock);
            dictTemp.Add(Attribute.AttackSpeed, heroGear.TotalAttackSpeed - selectedGear.TotalAttackSpeed);
            dictTemp.Add(Attribute.MoveSpeed, heroGear.TotalMoveSpeed - selectedGear.TotalMoveSpeed);
            dictTemp.Add(Attribute.PhysicalOffenseAmp, (heroGear.TotalPhysicalOffenseAmp - selectedGear.TotalPhysicalOffenseAmp) * 10000f);
            dictTemp.Add(Attribute.MagicalOffenseAmp, (heroGear.TotalMagicalOffenseAmp - selectedGear.TotalMagicalOffenseAmp) * 10000f);
            dictTemp.Add(Attribute.HpAmp, (heroGear.TotalHpAmp - selectedGear.TotalHpAmp) * 10000f);
            dictTemp.Add(Attribute.MpAmp, (heroGear.TotalMpAmp - selectedGear.TotalMpAmp) * 10000f);
            dictTemp.Add(Attribute.HpPerSecond, heroGear.TotalHpPerSecond - selectedGear.TotalHpPerSecond);
            dictTemp.Add(Attribute.MpPerSecond, heroGear.TotalMpPerSecond - selectedGear.TotalMpPerSecond);
            dictTemp.Add(Attribute.HpPerHit, heroGear.TotalHpPerHit - selectedGear.TotalHpPerHit);
            dictTemp.Add(Attribute.MpPerHit, heroGear.TotalMpPerHit - selectedGear.TotalMpPerHit);
            dictTemp.Add(Attribute.AddDamage, heroGear.TotalAddDamage - selectedGear.TotalAddDamage);
            dictTemp.Add(Attribute.DamageReduction, heroGear.TotalDamageReduction - selectedGear.TotalDamageReduction);
            dictTemp.Add(Attribute.DamageReflex, heroGear.TotalOptDamageReflex - selectedGear.TotalOptDamageReflex);
            dictTemp.Add(Attribute.AllStat, heroGear.TotalAllStat - selectedGear.TotalAllStat);

            foreach (KeyValuePair<Attribute, float> pair in dictTemp)
            {
                if (pair.Value > 0)
                    CreateInfoOpt(trnfLeftDisplay.Find("TextOptionChange"), (int)pair.Key, pair.Value, 6);
                else if (pair.Value < 0)
                    CreateInfoOpt(trnfLeftDisplay.Find("TextOptionChange"), (int)pair.Key, pair.Value, 8);
            }
            trnfLeftDisplay.Find("TextOptionChange").gameObject.SetActive(true);
            trnfLeftDisplay.Find("ImageSplit1").gameObject.SetActive(true);
        }
        else
        {
            trnfLeftDisplay.Find("TextOptionChange").gameObject.SetActive(false);
            trnfLeftDisplay.Find("ImageSplit1").gameObject.SetActive(false);
        }

        // rare option
        if (heroGear.Grade > 1)
        {
            // Rare options apply only above grade 1. Each positive option adds a row, and TextNo
            // shows when there are none.
            int optCount = 0;
            dictTemp.Clear();
            dictTemp.Add(Attribute.Strength, heroGear.OptStrength);
            dictTemp.Add(Attribute.Agility, heroGear.OptAgility);
            dictTemp.Add(Attribute.Intelligence, heroGear.OptIntelligence);
            dictTemp.Add(Attribute.Stamina, heroGear.OptStamina);
            dictTemp.Add(Attribute.MaxHp, heroGear.OptMaxHp);
            dictTemp.Add(Attribute.MaxMp, heroGear.OptMaxMp);
            dictTemp.Add(Attribute.PhysicalOffense, heroGear.OptPhysicalOffense);
            dictTemp.Add(Attribute.MagicalOffense, heroGear.OptMagicalOffense);
            dictTemp.Add(Attribute.PhysicalDefense, heroGear.OptPhysicalDefense);
            dictTemp.Add(Attribute.MagicalDefense, heroGear.OptMagicalDefense);
            dictTemp.Add(Attribute.Accuracy, heroGear.OptAccuracy);
            dictTemp.Add(Attribute.Dodge, heroGear.OptDodge);
            dictTemp.Add(Attribute.Critical, heroGear.OptCritical);
            dictTemp.Add(Attribute.Block, heroGear.OptBlock);
            dictTemp.Add(Attribute.AttackSpeed, heroGear.OptAttackSpeed);
            dictTemp.Add(Attribute.MoveSpeed, heroGear.OptMoveSpeed);
            dictTemp.Add(Attribute.PhysicalOffenseAmp, heroGear.OptPhysicalOffenseAmp);
            dictTemp.Add(Attribute.MagicalOffenseAmp, heroGear.OptMagicalOffenseAmp);
            dictTemp.Add(Attribute.HpAmp, heroGear.OptHpAmp);
            dictTemp.Add(Attribute.MpAmp, heroGear.OptMpAmp);
            dictTemp.Add(Attribute.HpPerSecond, heroGear.OptHpPerSecond);
            dictTemp.Add(Attribute.MpPerSecond, heroGear.OptMpPerSecond);
            dictTemp.Add(Attribute.HpPerHit, heroGear.OptHpPerHit);
            dictTemp.Add(Attribute.MpPerHit, heroGear.OptMpPerHit);
            dictTemp.Add(Attribute.AddDamage, heroGear.OptAddDamage);
            dictTemp.Add(Attribute.DamageReduction, heroGear.OptDamageReduction);
            dictTemp.Add(Attribute.DamageReflex, heroGear.OptDamageReflex);
            dictTemp.Add(Attribute.AllStat, heroGear.OptAllStat);

            foreach (KeyValuePair<Attribute, float> pair in dictTemp)
            {
                if (pair.Value > 0)
                {
                    CreateInfoOpt(trnfLeftDisplay.Find("TextOptionRare"), (int)pair.Key, pair.Value);
                    ++optCount;
                }
            }
            if (optCount > 0)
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

        // attr enchant option
        Transform trnfAttr = trnfLeftDisplay.Find("TextOptionAttr");
        // Attribute-enchant section: the level over the grade's MaxGearAttrEnchantLevel, then at
        // most two attribute rows from the gear's list. The element icon uses the last two digits
        // of the gear type's material id.
        if (heroGear.attrEnchantEnabled)
        {
            int nMaxCount = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade).MaxGearAttrEnchantLevel;
            trnfAttr.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_138"], heroGear.AttrEnchantLevel, nMaxCount);
            trnfAttr.Find("TextNo/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_179"];
            trnfAttr.gameObject.SetActive(true);
            trnfLeftDisplay.Find("ImageSplit2").gameObject.SetActive(true);

            if (heroGear.AttrEnchantLevel == 0)
            {
                trnfAttr.Find("TextNo").gameObject.SetActive(true);
                for (int i = 0; i < 2; ++i)
                {
                    trnfAttr.Find("TextAttr" + i).gameObject.SetActive(false);
                }
            }
            else
            {
                trnfAttr.Find("TextNo").gameObject.SetActive(false);
                List<GearAttrEnchantLevelAttr> listAttr = heroGear.GetGearAttrEnchantLevelAttrList();
                for (int i = 0; i < 2; ++i)
                {
                    if (i < listAttr.Count)
                    {
                        Transform trnfDetail = trnfAttr.Find("TextAttr" + i);
                        trnfDetail.gameObject.SetActive(true);
                        trnfDetail.GetComponent<Text>().text = Config.instance.GetAttrName(listAttr[i].AttrId);
                        trnfDetail.Find("Image").GetComponent<Image>().sprite =
                            Config.instance.LoadBundleAsset<Sprite>("gui_equipments",
                            "elem_" + Config.instance.GearTypeList.Find(a => a.GearTypeId ==
                            heroGear.GearType).AttrEnchantMaterialItemId % 100);
                        trnfDetail.Find("Text").GetComponent<Text>().text = string.Format(
                            Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(listAttr[i].AttrId, listAttr[i].Value));
                    }
                    else
                    {
                        trnfAttr.Find("TextAttr" + i).gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            trnfAttr.gameObject.SetActive(false);
            trnfLeftDisplay.Find("ImageSplit2").gameObject.SetActive(false);
        }

        // piercing option
        Transform trnfRune = trnfLeftDisplay.Find("TextOptionPiercing");
        // Piercing needs both the gear and its grade to allow runes. Each rune of the gear type
        // gets a row with the gear's value, or 0 when that rune is not set. The max line falls
        // back to a fixed text when no setting exists or its MaxValue is 0 or less.
        Grade gradeInfo = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade);
        if (heroGear.RuneEnchantEnabled && gradeInfo.RuneEnchantEnabled)
        {
            trnfRune.gameObject.SetActive(true);
            trnfLeftDisplay.Find("ImageSplit3").gameObject.SetActive(true);
            trnfRune.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_401"];
            List<GearTypeRune> listRune = Config.instance.GearTypeRuneList.FindAll(a => a.GearType == heroGear.GearType);

            trnfLeftDisplay.Find("ImageSplit3").gameObject.SetActive(true);
            trnfRune.gameObject.SetActive(true);

            // Hides TextP rows from listRune.Count upward until a row name is not found, so
            // leftover rows from a gear with more runes disappear.
            for (int i = listRune.Count; trnfRune.Find("TextP" + i) != null; i++)
            {
                trnfRune.Find("TextP" + i).gameObject.SetActive(false);
            }
            for (int i = 0; i < listRune.Count; ++i)
            {
                Transform trnfDetail = trnfRune.Find("TextP" + i);
                trnfDetail.gameObject.SetActive(true);
                HeroGearRune heroGearRune = heroGear.HeroGearRuneList.Find(a => a.RuneId == listRune[i].RuneId);
                if (heroGearRune != null)
                {
                    trnfDetail.GetComponent<Text>().text = Config.instance.GetAttrName(
                        heroGearRune.AttrId);
                    GearRune gearRune = Config.instance.GearRuneList.Find(a => a.RuneId == heroGearRune.RuneId);
                    trnfDetail.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>(
                        "gui_equipments", "socket_" + (gearRune.MaterialItemId % 100));
                    trnfDetail.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(heroGearRune.AttrId,
                        heroGearRune.Value);
                    GearRuneEnchantSetting gearRuneEnchantSetting = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId ==
                    heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == heroGearRune.RuneId);
                    if (gearRuneEnchantSetting != null)
                    {
                        trnfDetail.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"],
                        Config.instance.FormatAttributeValue(heroGearRune.AttrId,
                        gearRuneEnchantSetting.MaxValue));
                        if(gearRuneEnchantSetting.MaxValue <= 0)
                            trnfDetail.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                    }
                    else
                    {
                        trnfDetail.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                    }
                }
                else
                {
                    GearRune gearRune = Config.instance.GearRuneList.Find(a => a.RuneId == listRune[i].RuneId);
                    trnfDetail.GetComponent<Text>().text = Config.instance.GetAttrName(gearRune.AttrId);
                    trnfDetail.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments",
                        "socket_" + (gearRune.MaterialItemId % 100));
                    trnfDetail.Find("Text").GetComponent<Text>().text = "0";

                    GearRuneEnchantSetting gearRuneEnchantSetting = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId ==
                        heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == listRune[i].RuneId);
                    if (gearRuneEnchantSetting != null)
                    {
                        trnfDetail.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(gearRune.AttrId,
                        gearRuneEnchantSetting.MaxValue));
                        if (gearRuneEnchantSetting.MaxValue <= 0)
                            trnfDetail.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                    }
                    else
                    {
                        trnfDetail.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                    }
                }
            }
        }
        else
        {
            trnfRune.gameObject.SetActive(false);
            trnfLeftDisplay.Find("ImageSplit3").gameObject.SetActive(false);
        }

        // bless option
        dictTemp.Clear();
        // Bless options all write to the same TextBless node, so the last positive value in
        // enumeration order is what stays visible.
        dictTemp.Add(Attribute.Strength, heroGear.BlessStrength);
        dictTemp.Add(Attribute.Agility, heroGear.BlessAgility);
        dictTemp.Add(Attribute.Intelligence, heroGear.BlessIntelligence);
        dictTemp.Add(Attribute.Stamina, heroGear.BlessStamina);
        dictTemp.Add(Attribute.Critical, heroGear.BlessCritical);

        if (GetIsBlessed(heroGear))
        {
            foreach (KeyValuePair<Attribute, float> pair in dictTemp)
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

        // Ultimate Awake Option
        Transform trnfOpt = trnfLeftDisplay.Find("TextOptionUltimate");
        // Ultimate awake options are the type 4 attributes for this gear and awake level, sorted
        // by AttrId. All children are hidden, the button is shown again, and child i is filled
        // with attribute i. Non-ultimate gear or an empty list hides the section.
        trnfOpt.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfOpt.Find("Button").GetComponent<Button>().onClick.AddListener(() => { OnGoUltimateRefinery(22); });

        List<UltimateAwakeLevelAttr> AttrList = Config.instance.UltimateAwakeLevelAttrList.
            FindAll(level => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 4);

        if (!heroGear.Gear.IsUltimateGear || AttrList == null || AttrList.Count == 0)
        {

            trnfOpt.gameObject.SetActive(false);
            trnfLeftDisplay.Find("ImageSplit5").gameObject.SetActive(false);
        } 
        else
        {
            trnfOpt.gameObject.SetActive(true);
            trnfLeftDisplay.Find("ImageSplit5").gameObject.SetActive(true);

            trnfOpt.Find("Button").gameObject.SetActive(false);
            if (heroGear.AwakeningLevel > 0)
            {
                trnfOpt.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_450"];
            }
            else
            {
                trnfOpt.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_450"];
            }

            AttrList.Sort((a, b) =>
            {
                if (a.AttrId > b.AttrId)
                    return 1;
                else if (a.AttrId < b.AttrId)
                    return -1;
                return 0;
            });

            for (int i = 0; i < trnfOpt.childCount; i++)
            {
                trnfOpt.GetChild(i).gameObject.SetActive(false);
            }
            trnfOpt.Find("Button").gameObject.SetActive(true);

            for (int i = 0; i < AttrList.Count; i++)
            {
                Transform opt = trnfOpt.GetChild(i);
                if (opt == null)
                    continue;

                opt.gameObject.SetActive(true);
                opt.GetComponent<Text>().text = Config.instance.GetAttrName(AttrList[i].AttrId);
                opt.Find("Text").GetComponent<Text>().text = Config.instance.GetAttrName(AttrList[i].AttrId);
                opt.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(AttrList[i].AttrId,
                    heroGear.GetUltimateOption(AttrList[i].AttrId));
                opt.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(AttrList[i].AttrId, AttrList[i].AttrMaxValue));
            }
        }

        // Gem Option
        Transform trnfGem = trnfLeftDisplay.Find("TextOptionGem");
        // Gem options are the type 5 attributes, sorted the same way, but rows are found by name
        // from TextP0 upward.
        trnfGem.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfGem.Find("Button").GetComponent<Button>().onClick.AddListener(() => { OnGoUltimateRefinery(23); });

        AttrList = Config.instance.UltimateAwakeLevelAttrList.
            FindAll(level => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 5);
        if (!heroGear.Gear.IsUltimateGear || AttrList == null || AttrList.Count == 0)
        {

            trnfGem.gameObject.SetActive(false);
            trnfLeftDisplay.Find("ImageSplit6").gameObject.SetActive(false);
        }
        else
        {
            trnfGem.gameObject.SetActive(true);
            trnfLeftDisplay.Find("ImageSplit6").gameObject.SetActive(true);
            if (heroGear.AwakeningLevel > 0)
            {
                trnfGem.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_451"];
            }
            else
            {
                trnfGem.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_451"];
            }
            AttrList.Sort((a, b) =>
            {
                if (a.AttrId > b.AttrId)
                    return 1;
                else if (a.AttrId < b.AttrId)
                    return -1;
                return 0;
            });

            for (int i = 0; i < AttrList.Count; i++)
            {
                Transform opt = trnfGem.Find("TextP" + i);
                opt.GetComponent<Text>().text = Config.instance.GetAttrName(AttrList[i].AttrId);
                opt.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(AttrList[i].AttrId,
                    heroGear.GetGemOption(AttrList[i].AttrId));
                opt.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(AttrList[i].AttrId, AttrList[i].AttrMaxValue));

            }
        }

        // handle event
        if (bPreview == false)
        {
            // Apply: with a main gear already chosen it sets phase 2 and fills the next free
            // material slot, slot 2 once slot 1 is taken; otherwise it sets phase 1 and the main
            // gear. ActivateTabEvent then uses m_nSelectedItemIndex, which the row's Slot click
            // set before opening this popup.
            trnfRightDisplay.Find("Buttons/ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
            trnfRightDisplay.Find("Buttons/ButtonApply").GetComponent<Button>().onClick.AddListener(() =>
                {
                    if (m_selectedGear != null)
                    {
                        m_nFilterPhase = 2;
                        if (m_subGear1 == null)
                            m_subGear1 = heroGear;
                        else
                            m_subGear2 = heroGear;
                    }
                    else
                    {
                        m_nFilterPhase = 1;
                        m_selectedGear = heroGear;
                    }
                    ActivateTabEvent();
                    CloseGearPopup(m_trnfRefinery.Find("PopupInfo"));
                });
            InsertSoundEvent(trnfRightDisplay.Find("Buttons/ButtonApply"), 1);
            trnfRightDisplay.Find("Buttons/ButtonApply").gameObject.SetActive(true);
            // Below grade 5 the rare button tries the transcend shortcut with this gear: the gear
            // is swapped into m_selectedGear first, and the previous one is put back when the
            // display did not change.
            if (heroGear.Grade < 5)
            {
                trnfLeftDisplay.Find("TextOptionRare/Button").GetComponent<Button>().onClick.RemoveAllListeners();
                trnfLeftDisplay.Find("TextOptionRare/Button").GetComponent<Button>().onClick.AddListener(() =>
                    {
                        HeroGear prevSelectedGear = m_selectedGear;
                        m_selectedGear = heroGear;
                        ShortCutTranscend(true);
                        if (m_nDisplayIndex != 1)
                        {
                            // The grade-raise display did not open, so the compose selection is kept.
                            m_selectedGear = prevSelectedGear;
                            m_bIsDirect = false;
                        }
                        else
                        {
                            ActivateTabEvent();
                        }
                        CloseGearPopup(m_trnfRefinery.Find("PopupInfo"));
                    });
                InsertSoundEvent(trnfLeftDisplay.Find("TextOptionRare/Button"), 1);
                trnfLeftDisplay.Find("TextOptionRare/Button").gameObject.SetActive(true);
            }
            else
            {
                trnfLeftDisplay.Find("TextOptionRare/Button").gameObject.SetActive(false);
            }
            // The attribute button shows only while the attribute level is below its maximum; it
            // closes this popup before the host switches menus.
            if (heroGear.AttrEnchantLevel < heroGear.MaxGearAttrEnchantLevel)
            {
                trnfLeftDisplay.Find("TextOptionAttr/Button").GetComponent<Button>().onClick.RemoveAllListeners();
                trnfLeftDisplay.Find("TextOptionAttr/Button").GetComponent<Button>().onClick.AddListener(() =>
                    {
                        CloseGearPopup(m_trnfRefinery.Find("PopupInfo"));
                        ShortCutRefineryDetailEvent.Invoke(12, heroGear.AccountHeroGearId);
                    });
                InsertSoundEvent(trnfLeftDisplay.Find("TextOptionAttr/Button"), 1);
                trnfLeftDisplay.Find("TextOptionAttr/Button").gameObject.SetActive(true);
            }
            else
            {
                trnfLeftDisplay.Find("TextOptionAttr/Button").gameObject.SetActive(false);
            }
            
            // The same condition as the piercing section decides whether its button shows.
            if(heroGear.RuneEnchantEnabled && gradeInfo.RuneEnchantEnabled)
            {
                trnfLeftDisplay.Find("TextOptionPiercing/Button").GetComponent<Button>().onClick.RemoveAllListeners();
                trnfLeftDisplay.Find("TextOptionPiercing/Button").GetComponent<Button>().onClick.AddListener(() =>
                    {
                        CloseGearPopup(m_trnfRefinery.Find("PopupInfo"));
                        ShortCutRefineryDetailEvent.Invoke(42, heroGear.AccountHeroGearId);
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
            // Preview hides every action button, so the popup only displays the gear.
            trnfRightDisplay.Find("Buttons/ButtonApply").gameObject.SetActive(false);
            trnfLeftDisplay.Find("TextOptionRare/Button").gameObject.SetActive(false);
            trnfLeftDisplay.Find("TextOptionAttr/Button").gameObject.SetActive(false);
            trnfLeftDisplay.Find("TextOptionPiercing/Button").gameObject.SetActive(false);
        }

        m_trnfRefinery.Find("PopupInfo").gameObject.SetActive(true);
        m_trnfRefinery.Find("PopupInfo/ImageEquipmentOptions").gameObject.SetActive(true);
        m_trnfRefinery.Find("PopupInfo/ImageEquipmentInfo").gameObject.SetActive(true);

        // Close passes PopupInfo, the parent of the info panel, to CloseGearPopup.
        trnfRightDisplay.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfRightDisplay.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
            {
                CloseGearPopup(trnfRightDisplay.parent);
            });
        InsertSoundEvent(trnfRightDisplay.Find("ButtonClose"), 1);
    }

    /// <summary>
    /// Destroys the rows added to the comparison and rare sections, keeping the rare Button and
    /// TextNo, then scrolls back to the top and hides the popup. Destroy takes effect at frame end,
    /// so the index loops see a stable childCount.
    /// </summary>
    void CloseGearPopup(Transform trnf)
    {
        Transform trnfLeftDisplay = trnf.Find("ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionChange");
        for (int i = 0; i < trnfLeftDisplay.childCount; ++i)
        {
            Destroy(trnfLeftDisplay.GetChild(i).gameObject);
        }

        trnfLeftDisplay = trnf.Find("ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionRare");
        for (int i = 0; i < trnfLeftDisplay.childCount; ++i)
        {
            if (trnfLeftDisplay.GetChild(i).name == "Button" || trnfLeftDisplay.GetChild(i).name == "TextNo") continue;
            Destroy(trnfLeftDisplay.GetChild(i).gameObject);
        }
        trnf.Find("ImageEquipmentOptions/Scroll View").GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
        trnf.gameObject.SetActive(false);
        trnf.Find("ImageEquipmentOptions").gameObject.SetActive(false);
        trnf.Find("ImageEquipmentInfo").gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets an existing row to an attribute name and the absolute value.
    /// </summary>
    void AssembleInfoOpt(Transform trnfOpt, int nAttributeId, float nOptValue)
    {
        trnfOpt.GetComponent<Text>().text = Config.instance.GetAttrName(nAttributeId);
        trnfOpt.Find("Text").GetComponent<Text>().text =
            string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
    }

    /// <summary>
    /// Coloured variant: the name is wrapped in the colour tag, and the value uses one format for
    /// gains and another for losses. A value of 0 leaves the value text as it was.
    /// </summary>
    void AssembleInfoOpt(Transform trnfOpt, int nAttributeId, float nOptValue, int nColor)
    {
        trnfOpt.GetComponent<Text>().text = CoverColorToString(nColor, Config.instance.GetAttrName(nAttributeId));

        if (nOptValue > 0)
        {
            trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(
                Config.instance.Dic["A03_TXT_209"],
                GetHaxColor(nColor),
                Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
        else if (nOptValue < 0)
        {
            trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(
                Config.instance.Dic["A03_TXT_210"],
                GetHaxColor(nColor),
                Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
    }

    /// <summary>
    /// Instantiates a TextOpt row under the parent, resets its layout and names it "TextOpt" plus
    /// the attribute id, then writes the name and absolute value. CloseGearPopup removes these
    /// rows.
    /// </summary>
    void CreateInfoOpt(Transform trnfParent, int nAttributeId, float nOptValue)
    {
        Transform objOption = Instantiate(m_trnfTextOpt, trnfParent.position, Quaternion.identity) as Transform;
        RectTransform rectOption = objOption.GetComponent<RectTransform>();
        rectOption.SetParent(trnfParent);
        rectOption.name = "TextOpt" + nAttributeId;
        rectOption.anchoredPosition3D = new Vector3(0, 0, 0);
        rectOption.offsetMax = new Vector2(0, 1);
        rectOption.offsetMin = new Vector2(0, 1);
        rectOption.localScale = new Vector3(1, 1, 1);
        rectOption.localEulerAngles = new Vector3(0, 0, 0);

        objOption.GetComponent<Text>().text = Config.instance.GetAttrName(nAttributeId);
        objOption.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"],
            Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
    }

    /// <summary>
    /// Coloured variant, used by the comparison section with 6 for gains and 8 for losses.
    /// </summary>
    void CreateInfoOpt(Transform trnfParent, int nAttributeId, float nOptValue, int nColor)
    {
        Transform objOption = Instantiate(m_trnfTextOpt, trnfParent.position, Quaternion.identity) as Transform;
        RectTransform rectOption = objOption.GetComponent<RectTransform>();
        rectOption.SetParent(trnfParent);
        rectOption.name = "TextOpt" + nAttributeId;
        rectOption.anchoredPosition3D = new Vector3(0, 0, 0);
        rectOption.offsetMax = new Vector2(0, 1);
        rectOption.offsetMin = new Vector2(0, 1);
        rectOption.localScale = new Vector3(1, 1, 1);
        rectOption.localEulerAngles = new Vector3(0, 0, 0);

        objOption.GetComponent<Text>().text = CoverColorToString(nColor, Config.instance.GetAttrName(nAttributeId));
        if (nOptValue > 0)
        {
            objOption.Find("Text").GetComponent<Text>().text = string.Format(
                Config.instance.Dic["A03_TXT_209"],
                GetHaxColor(nColor),
                Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
        else if (nOptValue < 0)
        {
            objOption.Find("Text").GetComponent<Text>().text = string.Format(
                Config.instance.Dic["A03_TXT_210"],
                GetHaxColor(nColor),
                Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
    }

    /// <summary>
    /// Shows the item panel of the same popup: name, icon, type, required level (red when above the
    /// character's), description and sell price, e.g. 1500 shows as 1,500.
    /// </summary>
    void OpenItemPopup(Item item)
    {
        CreateInfoPopupEvent.Invoke();
        Transform trnfItemInfo = m_trnfRefinery.Find("PopupInfo/ImageItemInfo");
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

        m_trnfRefinery.Find("PopupInfo").gameObject.SetActive(true);
        trnfItemInfo.gameObject.SetActive(true);

        trnfItemInfo.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfItemInfo.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() => { CloseItemPopup(trnfItemInfo.parent); });
        InsertSoundEvent(trnfItemInfo.Find("ButtonClose"), 1);
    }

    /// <summary>
    /// Hides the popup and its item panel.
    /// </summary>
    void CloseItemPopup(Transform trnfItem)
    {
        trnfItem.gameObject.SetActive(false);
        trnfItem.Find("ImageItemInfo").gameObject.SetActive(false);
    }
    #endregion

    #region ForEventSending
    /// <summary>
    /// Final gate before sending. If the cost exceeds the character's MagicPowder, the magic-powder
    /// get-way popup opens and nothing is sent. Otherwise the first queued alert opens and stops
    /// the flow until it is applied. With no alerts left, the list toggle moves to the list that
    /// holds the selected gear, and the request for the current display is sent.
    /// </summary>
    void ManageEventSending()
    {
        if (m_nRequireWealth > Config.instance.SelectedPlayCharacter.MagicPowder)
        {
            CallGetWay(2);
            return;
        }
        else
        {
            if (m_nAlertCodeList.Count > 0)
            {
                if (m_nAlertCodeList[0] == 1)
                {
                    OpenAlert(1);
                    return;
                }
                else if (m_nAlertCodeList[0] == 2)
                {
                    OpenAlert(2);
                    return;
                }
                else if (m_nAlertCodeList[0] == 3)
                {
                    OpenAlert(3);
                    return;
                }
            }
            else
            {
                m_nAlertCode = 0;
            }

            // CheckContain with false only reports the list; turning that toggle on re-runs the
            // filter before the request goes out.
            if (m_nInventoryIndex != CheckContain(m_selectedGear.AccountHeroGearId, false))
            {
                m_trnfRightDisplay.Find("Toggles" + m_nDisplayIndex + "/Toggle" + CheckContain(m_selectedGear.AccountHeroGearId, false)).GetComponent<Toggle>().isOn = true;
            }

            switch (m_nDisplayIndex)
            {
                case 0:
                    SendComposeGear();
                    break;
                case 1:
                    SendTranscendGear();
                    break;
            }
        }
    }

    /// <summary>
    /// Sends the compose request with use-owned forced to true; the host answers through
    /// UpdateComposeGear.
    /// </summary>
    void SendComposeGear()
    {
        this.m_bUseOwned = true;

        if (m_nAlertCode == 0)
        {
            SendComposeGearEvent.Invoke(m_selectedGear.AccountHeroGearId, m_subGear1.AccountHeroGearId, m_subGear2.AccountHeroGearId, m_bUseOwned,TempAssistantItemId);
        }
        else
        {
            Debug.Log("Compose Gear Error");
        }
    }

    void SendTranscendGear()
    {
    }

    /// <summary>
    /// Applies a compose result to the selected gear: stats are zeroed, then the new GearId, the
    /// Owned flag and each returned attribute are written. The scroll row is refreshed for the new
    /// stock and battle power is recalculated. The select mark is pulled out of the rows before
    /// RefreshGear reuses them, and re-entering the display resets the slots and, unless a shortcut
    /// is pending, the selection.
    /// </summary>
    public void UpdateComposeGear(int nGearId, bool bOwned, ClientCommon.PacketData.PDAccountHeroGearAttribute[] pdAccountHeroGearAttribute)
    {
        Transform trnfDisplay = transform.Find("LeftDisplay/Display0");

        Debug.Log("Compose Success");
        ReSetUpdateGearAttr();

        m_selectedGear.GearId = nGearId;
        m_selectedGear.Owned = bOwned;
        if (pdAccountHeroGearAttribute != null)
        {
            for (int i = 0; i < pdAccountHeroGearAttribute.Length; i++)
            {
                UpdateSelectedGearAttribute(
                    pdAccountHeroGearAttribute[i].id,
                    pdAccountHeroGearAttribute[i].type,
                    pdAccountHeroGearAttribute[i].value);
            }
        }
        
        InitComposeBotSlot();
        UpdateBattlePowerEvent.Invoke();


        m_trnfSelectMark.SetParent(m_trnfRightDisplay);
        RefreshGear();
        OnChangeLeftToggleValue(m_nDisplayIndex);


    }

    /// <summary>
    /// Applies a transcend result: grade and Owned flag always, attributes only on success. For an
    /// equipped gear whose BattlePoint differs from m_nCurBattlePoint, the difference is toasted
    /// with style 2 on success and 3 on failure. Below grade 5 the gear stays selected through
    /// m_bIsDirect; at grade 5 it is dropped, since FirstFilterGear hides grade 5 gear for this
    /// display.
    /// </summary>
    public void UpdateTranscendGear(int nGrade, bool bOwned, bool bIsSuccess, ClientCommon.PacketData.PDAccountHeroGearAttribute[] pdAccountHeroGearAttribute)
    {
        Debug.Log("Transcend Success");
        m_selectedGear.Grade = nGrade;
        m_selectedGear.Owned = bOwned;
        if (bIsSuccess)
        {
            if (pdAccountHeroGearAttribute != null)
            {
                for (int i = 0; i < pdAccountHeroGearAttribute.Length; i++)
                {
                    UpdateSelectedGearAttribute(
                        pdAccountHeroGearAttribute[i].id,
                        pdAccountHeroGearAttribute[i].type,
                        pdAccountHeroGearAttribute[i].value);
                }
            }
            if (Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(gear => gear.HeroGear.AccountHeroGearId ==
                m_selectedGear.AccountHeroGearId) != null)
            {
                if ((m_selectedGear.BattlePoint - m_nCurBattlePoint) != 0)
                {
                    ToastingEvent.Invoke(string.Format(Config.instance.Dic["A05_TXT_007"], (m_selectedGear.BattlePoint - m_nCurBattlePoint).ToString("#,##0")), 2, ToastPosition.Bottom);
                }
            }
        }
        else
        {
            if (Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(gear => gear.HeroGear.AccountHeroGearId ==
                m_selectedGear.AccountHeroGearId) != null)
            {
                if ((m_selectedGear.BattlePoint - m_nCurBattlePoint) != 0)
                {
                    ToastingEvent.Invoke(string.Format(Config.instance.Dic["A05_TXT_007"], (m_selectedGear.BattlePoint - m_nCurBattlePoint).ToString("#,##0")), 3, ToastPosition.Bottom);
                }
            }
        }

        UpdateBattlePowerEvent.Invoke();

        RefreshGear();
        if (m_selectedGear.Grade < 5)
        {
            m_bIsDirect = true;
        }
        else
        {
            m_bIsDirect = false;

            m_selectedGear = null;
            m_nSelectedItemIndex = -1;
        }
        OnChangeLeftToggleValue(m_nDisplayIndex);
    }
    #endregion

    // Level Tier 글자 색상 설정
    void SetTierTextColor(Transform trText, HeroGear heroGear)
    {
        // Slots without a TextTier node are skipped. Unknown or ultimate gear gets an empty label;
        // other gear shows its tier in white with a dark outline, which is added when missing and
        // restyled on every call so an existing outline matches.
        if (trText == null)
            return;

        Gear gear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);
        if (gear == null || gear.IsUltimateGear)
        {
            trText.GetComponent<Text>().text = string.Empty;
            return;
        }
        
        Text txt = trText.GetComponent<Text>();
        txt.text = string.Format(Config.instance.Dic["A03_TXT_437"], heroGear.Tier);
        txt.color = new Color32(255, 255, 255, 255);

        Outline op = trText.GetComponent<Outline>();
        if (op == null)
        {
            op = trText.gameObject.AddComponent<Outline>();
            op.effectColor = new Color32(44, 40, 37, 255);
            op.effectDistance = new Vector2(1, -1);
            op.useGraphicAlpha = true;
        }
        
        op.effectColor = new Color32(44, 40, 37, 255);
        op.effectDistance = new Vector2(1, -1);
        op.useGraphicAlpha = true;
        trText.gameObject.SetActive(true);
    }

    // Go UltimateGear Enchant or Awake
    public void OnGoUltimateRefinery(int nDv)
    {
        // Uses the gear from the last OpenGearPopup call; nDv is 22 or 23, from the ultimate and
        // gem option buttons.
        GoUltimateRefinery.Invoke(nDv, m_SelectGear.AccountHeroGearId);
    }
}
