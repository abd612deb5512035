/*
 * Drives a refinery popup that shows a front menu of four workshop buttons and instantiates the
 * chosen workshop prefab under its background. Each workshop prefab carries its own child
 * controller. The Create methods subscribe that controller's requests (server sends, toasts,
 * sounds, page changes) straight to this control's events, and the matching Destroy methods remove
 * those subscriptions before destroying the instance. Server results come back through the public
 * Update methods, which play a success or failure effect and then forward the data to the child
 * controller that is open. m_nRefineryIndex records which workshop is open, and DestroyRefinery
 * and the Enchantable notice mark branch on it. The expected order is: Awake sets the static
 * texts, the owner subscribes the outward events, then InitButton or a shortcut method opens a
 * workshop.
 */
using ClientCommon;
using ClientCommon.PacketData;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Holds the open workshop's instance in m_trnfRefinery and a reference to its controller. A
/// controller field is set by its Create method and cleared to null by its Destroy method, and
/// several Update methods test that null.
/// </summary>
public class PopupUltimateRefineryControl : MonoBehaviour
{
    #region Delegate

    /// <summary>
    /// Receives a menu activation number and returns whether that menu is unlocked. InitButton
    /// shows the dim and lock overlays when it returns false. The composition and reinforcement
    /// controllers are also bound to it.
    /// </summary>
    public delegate bool IsMenuActivate(int nActivationNo);

    public delegate void ToggleMainCameraDelegate(bool isVisible);

    public delegate void UpdateBattlePowerDelegate();

    public delegate void ToastingDelegate(string Msg, int type, ToastPosition position);

    /// <summary>
    /// Carries the missing item and the transform of the calling popup, so the handler can place
    /// its acquisition guide relative to that popup.
    /// </summary>
    public delegate void OpenGetWayDelegate(ShortageItem shortage, Transform trnfCallPopup);

    public delegate void SetPopupPageDelegate(int nPg);

    public delegate void PlaySoundDelegate(string sSnd);

    /// <summary>
    /// Takes a division number and a gear id. Child controllers raise it through
    /// ShortCutRefineryDetailEvent, and this class relays it outward without changing either value.
    /// </summary>
    public delegate void GoRefineryDelegate(int nDv, string sAccountHeroGearId);

    /// <summary>
    /// Has the same parameters as GoRefineryDelegate. The composition, reinforcement and
    /// inheritance controllers relay it outward unchanged.
    /// </summary>
    public delegate void GoUltimateRefineryDelegate(int nDv, string sAccountHeroGearId);

    /// <summary>
    /// Carries the gear id and two flags that choose whether owned items and gold are spent on the
    /// enchant request.
    /// </summary>
    public delegate void SendUltimateGearEnchantDelegate(string sAccountHeroGearID, bool bUseOwn, bool bUseGold);

    /// <summary>
    /// Sends the attribute set chosen after an enchant roll, so the server can store it for the
    /// given gear.
    /// </summary>
    public delegate void SendUltimateGearEnchantResultSaveDelegate(string sAccountHeroGearID, PDAccountHeroGearAttribute[] changedAttributes);

    public delegate void SendUltimateAwakeGearDelegate(string sAccountHeroGearID, bool bUseOwn, int nAssistantItemId);

    public delegate void SendUltimateGearGemEnchantDelegate(string sAccountHeroGearID, int nUltimateGemId, bool bOwnFirstUse);

    /// <summary>
    /// A composition request names one main gear and two sub gears, plus the owned-item,
    /// assistant-item and protection choices.
    /// </summary>
    public delegate void SendUltimateComposeGearDelegate(string sMainGearId, string sSubGearId1, string sSubGearId2, bool bUseOwn, int assistantItemId, bool isProtectionUse);

    public delegate void SendInheritGearEnchantLevelDelegate(string sExtractionGearID, string sInheritGearID, bool bUseOwn, bool bUseDia);

    public delegate void SendInheritGearAttrEnchantLevelDelegate(string sExtractionGearID, string sInheritGearID, bool bUseOwn, bool bUseDia);

    public delegate void SendInheritGearRuneDelegate(string sExtractionGearID, string sInheritGearID, bool bUseOwn, bool bUseDia);

    /// <summary>
    /// Passes the inventory slots chosen for gem extraction as a single list.
    /// </summary>
    public delegate void SendGemExtractDelegate(System.Collections.Generic.List<InventorySlot> list);

    public delegate void SendCreateShiningOrichalcumDelegate(bool bUseOwn);

    public delegate void SendCreateMarbleDelegate(bool bUseOwn);

    public delegate void SendCreateGemDelegate(int nItemId, bool bUseOwn);

    /// <summary>
    /// Outward events that the owner must subscribe before any workshop opens. The Create methods
    /// bind child events to each of these through Invoke, and invoking a null delegate throws a
    /// NullReferenceException.
    /// </summary>
    public event SendUltimateAwakeGearDelegate SendUltimateAwakeGearEvent;

    public event SendUltimateGearEnchantDelegate SendUltimateGearEnchantEvent;

    public event SendUltimateGearEnchantResultSaveDelegate SendUltimateGearEnchantResultSaveEvent;

    public event SendUltimateComposeGearDelegate SendUltimateComposeGearEvent;

    public event SendInheritGearEnchantLevelDelegate SendInheritGearEnchantLevelEvent;

    public event SendInheritGearAttrEnchantLevelDelegate SendInheritGearAttrEnchantLevelEvent;

    public event SendInheritGearRuneDelegate SendInheritGearRuneEvent;

    public event SendGemExtractDelegate SendGemExtractEvent;

    public event SendCreateShiningOrichalcumDelegate SendCreateShiningOrichalcumEvent;

    public event SendCreateMarbleDelegate SendCreateMarbleEvent;

    public event PlaySoundDelegate PlaySound;

    public event ToastingDelegate ToastingEvent;

    public event OpenGetWayDelegate OpenGetWayEvent;

    public event UpdateBattlePowerDelegate UpdateBattlePowerEvent;

    public event IsMenuActivate IsMenuActivateEvent;

    public event ToggleMainCameraDelegate ToggleMainCameraEvent;

    public event SetPopupPageDelegate SetPopupPageEvent;

    public event SendUltimateGearGemEnchantDelegate SendUltimateGearGemEnchantEvent;
    
    public event SendCreateGemDelegate SendCreateGemEvent;

    public event GoUltimateRefineryDelegate GoUltimateRefinery;

    public event GoRefineryDelegate GoRefinery;
    #endregion
    #region Define

    #endregion
    #region Variable
    /// <summary>
    /// Identifies the open workshop, or -1 before the first one opens. Front-menu buttons set 0 to
    /// 3 directly. Shortcuts derive it from the tens digit of a combination index, so a combination
    /// index below 10 gives -1.
    /// </summary>
    private int                 m_nRefineryIndex    = -1;

    /// <summary>
    /// The "PopupBackground" child. Workshops and result effects are parented here, and the front
    /// menu and title are looked up beneath it.
    /// </summary>
    private Transform           m_trnfBg;
    /// <summary>
    /// The instantiated workshop's transform. Destroy methods set it back to null once the
    /// GameObject has been destroyed.
    /// </summary>
    private Transform           m_trnfRefinery;
    private Transform           m_trnfSelectElementPopup;
    private Transform           m_trnfSelectArmorRunePopup;
    private Transform           m_trnfSelectWeaponRunePopup;
    private Transform           m_trnfInfoPopup;
    private Transform           m_trnfAlertPopup;

    /// <summary>
    /// Cached workshop prefabs. Each Create method loads its prefab from the "gui_refinery" bundle
    /// only while the matching field is null, so a prefab loaded once is reused for every later
    /// instance.
    /// </summary>
    private GameObject          m_objReinforcementRefinery;
    private GameObject          m_objEnchantRefinery;
    private GameObject          m_objInheritRefinery;
    private GameObject          m_objMakingRefinery;

    /// <summary>
    /// Controller components fetched from the instantiated workshop. Only the one belonging to the
    /// workshop opened last is expected to be non-null.
    /// </summary>
    private PopupUltimateReinforceControl  m_popUltimateReinforceCtrl;
    private PopupUltimateEnchantControl    m_popUltimateEnchantCtrl;
    private PopupUltimateMakingControl     m_popUltimateMakingCtrl;
    private PopupInheritControl            m_popUltimateInheritCtrl;

    /// <summary>
    /// Passed to every workshop's EntryAction when it opens, and shown as a notice mark through
    /// ActivateNoticeEnchantable.
    /// </summary>
    private bool                m_bEnchantable          = false;

    private bool                m_bCheckInSelectElement = false;
    private bool                m_bCheckInSelectWeaponRune = false;
    private bool                m_bCheckInSelectArmorRune = false;
    /// <summary>
    /// Guard flags for the shared info and alert popups. Each is set after its popup is created,
    /// and nothing in this class sets it back to false.
    /// </summary>
    private bool                m_bCheckInInfo          = false;
    private bool                m_bCheckInAlert         = false;

    /// <summary>
    /// Setting the value refreshes the notice mark on whichever workshop is open. Setting it while
    /// m_nRefineryIndex is -1 matches no case, so only the stored flag changes.
    /// </summary>
    public bool                 Enchantable
    {
        get { return  m_bEnchantable; }
        set
        {
            m_bEnchantable = value;
            ActivateNoticeEnchantable();
        }
    }

    #region Menu index defines

    
    #endregion
    #endregion

    #region Init

    //============================================================
    // Awake
    //============================================================
    void Awake()
    {
        // InitString depends on the background reference that InitTransform looks up, so
        // InitTransform has to run first.
        InitTransform();
        InitString();
    }

    //============================================================
    // InitTransform
    //============================================================
    void InitTransform()
    {
        // transform.Find returns null when no direct child has this name, and InitString would
        // then throw on its first lookup.
        m_trnfBg = transform.Find("PopupBackground");
    }

    //============================================================
    // InitString
    //============================================================
    void InitString()
    {
        // 제목
        m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_452"];

        // The four front-menu buttons each get a name label (A05_BTN_063 to 066) and a title label
        // (A05_BTN_001 to 004). The button number matches the index later passed to OpenRefinerys.
        Transform trnfFrontMenu = m_trnfBg.Find("ImageFrontMenu");
        trnfFrontMenu.Find("ButtonNpc0/Name").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_063"];
        trnfFrontMenu.Find("ButtonNpc1/Name").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_064"];
        trnfFrontMenu.Find("ButtonNpc2/Name").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_065"];
        trnfFrontMenu.Find("ButtonNpc3/Name").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_066"];

        trnfFrontMenu.Find("ButtonNpc0/Title").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_001"];
        trnfFrontMenu.Find("ButtonNpc1/Title").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_002"];
        trnfFrontMenu.Find("ButtonNpc2/Title").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_003"];
        trnfFrontMenu.Find("ButtonNpc3/Title").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_004"];
    }

	//============================================================
    // InitButton
    //============================================================
    public void InitButton()
    {
        // Must run after the owner has subscribed IsMenuActivateEvent and PlaySound. It calls the
        // first directly and the click sound calls the second, and a null handler throws.
        Transform trnfFrontMenu = m_trnfBg.Find("ImageFrontMenu");

        // A single PointerClick entry plays the button sound and is added to the EventTrigger of
        // all four buttons.
        EventTrigger.Entry entry  = new EventTrigger.Entry();
        entry.eventID   = EventTriggerType.PointerClick;
        entry.callback.AddListener(PlayButtonSound);

        // RemoveAllListeners drops the runtime click listeners before a new one is added, so
        // calling this method again still leaves each button with one OpenRefinerys listener.
        trnfFrontMenu.Find("ButtonNpc0").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfFrontMenu.Find("ButtonNpc0").GetComponent<Button>().onClick.AddListener(()=> OpenRefinerys(0));
        trnfFrontMenu.Find("ButtonNpc0").GetComponent<EventTrigger>().triggers.Add(entry);

        trnfFrontMenu.Find("ButtonNpc1").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfFrontMenu.Find("ButtonNpc1").GetComponent<Button>().onClick.AddListener(()=> OpenRefinerys(1));
        trnfFrontMenu.Find("ButtonNpc1").GetComponent<EventTrigger>().triggers.Add(entry);

        trnfFrontMenu.Find("ButtonNpc2").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfFrontMenu.Find("ButtonNpc2").GetComponent<Button>().onClick.AddListener(()=> OpenRefinerys(2));
        trnfFrontMenu.Find("ButtonNpc2").GetComponent<EventTrigger>().triggers.Add(entry);

        // The dim and lock overlays are shown only when the inheritance activation is locked. The
        // lock text formats A10_TXT_115 with the main quest id that unlocks it.
        trnfFrontMenu.Find("ButtonNpc2/Dim").gameObject.SetActive(!IsMenuActivateEvent((int)Define.E_MENU_ACTIVATION.ULTIMATE_INHERIT_CONTENTS));
        trnfFrontMenu.Find("ButtonNpc2/ImageLock").gameObject.SetActive(!IsMenuActivateEvent((int)Define.E_MENU_ACTIVATION.ULTIMATE_INHERIT_CONTENTS));
        // List.Find returns null when no entry has this activation number, and reading
        // RequiredMainQuestId would then throw. MenuActivationList must therefore contain the
        // inheritance entry, and the marble entry below as well.
        trnfFrontMenu.Find("ButtonNpc2/ImageLock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_115"], 
        Config.instance.MenuActivationList.Find(match => match.ActivationNo == (int)Define.E_MENU_ACTIVATION.ULTIMATE_INHERIT_CONTENTS).RequiredMainQuestId);

        trnfFrontMenu.Find("ButtonNpc3").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfFrontMenu.Find("ButtonNpc3").GetComponent<Button>().onClick.AddListener(()=> OpenRefinerys(3));
        trnfFrontMenu.Find("ButtonNpc3").GetComponent<EventTrigger>().triggers.Add(entry);

        trnfFrontMenu.Find("ButtonNpc3/Dim").gameObject.SetActive(!IsMenuActivateEvent((int)Define.E_MENU_ACTIVATION.ULTIMATE_MARBLE));
        trnfFrontMenu.Find("ButtonNpc3/ImageLock").gameObject.SetActive(!IsMenuActivateEvent((int)Define.E_MENU_ACTIVATION.ULTIMATE_MARBLE));
        trnfFrontMenu.Find("ButtonNpc3/ImageLock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_115"], 
        Config.instance.MenuActivationList.Find(match => match.ActivationNo == (int)Define.E_MENU_ACTIVATION.ULTIMATE_MARBLE).RequiredMainQuestId);

        // Opens the composition workshop immediately. OpenRefinerys also hides the front menu, so
        // after this call the popup starts on workshop 0.
        OpenRefinerys(0);
    }

	//============================================================
    // LoadResources
    //============================================================
	System.Collections.IEnumerator LoadResources()
	{
        // A coroutine that loads the four workshop prefabs one per physics step, yielding
        // WaitForFixedUpdate before each, so that no single frame carries all four bundle loads.
        yield return new WaitForFixedUpdate();

        // 강화 제련
        m_objReinforcementRefinery = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "ReinforcementRefinery");

        yield return new WaitForFixedUpdate();

        // 합성 제련
        m_objEnchantRefinery = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "UltimateEnchantRefinery");

        yield return new WaitForFixedUpdate();

        // 전승 제련
        m_objInheritRefinery = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "UltimateInheritRefinery");

        yield return new WaitForFixedUpdate();

        // 보석 제련
        m_objMakingRefinery = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "UltimateMakingRefinery");
    }
    #endregion

    #region Ultimate Refinery UI
    //============================================================
    // OpenRefinerys
    //============================================================
	public void OpenRefinerys(int nRefineryIndex)
	{
        // Stores the index first, because later code such as ActivateNoticeEnchantable and
        // DestroyRefinery reads it to find the open workshop. The existing instance is not torn
        // down here.
        m_nRefineryIndex = nRefineryIndex;

        // Maps buttons to workshops: 0 is composition, 1 is reinforcement, 2 is inheritance and 3
        // is making. Any other value creates nothing, but the layout changes below still run and
        // hide the menu.
        switch(m_nRefineryIndex)
        {
            case 0: // 합성 제련
                CreateEnchantRefinery();
                // EntryAction runs after the Create method, because the controller reference is
                // only assigned once the prefab has been instantiated.
                m_popUltimateEnchantCtrl.EntryAction(Enchantable);
                break;
            case 1:
                CreateReinforcementRefinery();
                m_popUltimateReinforceCtrl.EntryAction(Enchantable);
                break;

            case 2: // 전승 제련
                CreateInheritRefinery();
                m_popUltimateInheritCtrl.EntryAction(Enchantable);
                break;

            case 3: // 보석 제련
                CreateMakingRefinery();
                m_popUltimateMakingCtrl.EntryAction(Enchantable);
                break;
        }
        
        // Switches to the workshop layout: the parent's Image turns opaque black, the title moves
        // to y = 30, the background Image is enabled and the front menu is hidden.
        m_trnfBg.parent.GetComponent<Image>().color = new Color(0, 0, 0, 1f);
        m_trnfBg.Find("ImageTitle").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 30f, 0);
        m_trnfBg.GetComponent<Image>().enabled = true;
        m_trnfBg.Find("ImageFrontMenu").gameObject.SetActive(false);
    }

  //============================================================
    // ShortCutUltimateRefinery
    //============================================================
	public void ShortCutUltimateRefinery(int nCombinationIndex, string sAccountHeroGearId)
	{
        // Applies the same workshop layout that OpenRefinerys uses, but before any workshop is
        // created.
        m_trnfBg.parent.GetComponent<Image>().color = new Color(0, 0, 0, 1f);
        m_trnfBg.Find("ImageTitle").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 30f, 0);
        m_trnfBg.GetComponent<Image>().enabled = true;

        // Destroys the open workshop instance when an index has been set and an instance exists.
        // Unity's Destroy takes effect at the end of the frame, so the old and new instances
        // coexist until then.
        if(m_nRefineryIndex != -1 && m_trnfRefinery != null)
        {
            Destroy(m_trnfRefinery.gameObject);
        }
        
        // Splits a two-digit combination index into a tens and a units digit. For example, 12
        // gives workshop 0 with display 1, and 23 gives workshop 1 with display 2 (gem enchant).
        // 20 gives display -1, which matches no inner case.
        m_nRefineryIndex        = (int)(nCombinationIndex / 10) - 1;
        int nDisplayIndex       = (int)(nCombinationIndex % 10) - 1;


        m_trnfBg.Find("ImageFrontMenu").gameObject.SetActive(false);

        // Only composition and reinforcement take a gear id here. Composition ignores the display
        // digit and calls ShortCutCompose with the gear.
        switch(m_nRefineryIndex)
        {
            case 0: // 합성 제련
                CreateEnchantRefinery();
                m_popUltimateEnchantCtrl.EntryAction(Enchantable);
                m_popUltimateEnchantCtrl.ShortCutCompose(sAccountHeroGearId);
                break;

            case 1:
                CreateReinforcementRefinery();
                m_popUltimateReinforceCtrl.EntryAction(Enchantable);

                // Within reinforcement, display 1 calls the reinforcement shortcut and display 2
                // the gem-enchant shortcut. Any other display value opens the workshop without
                // preselecting the gear.
                switch(nDisplayIndex)
                {
                    case 1: //강화
                        m_popUltimateReinforceCtrl.ShortCutUltimateReinforcement(sAccountHeroGearId);
                        break;
                    case 2: //보석강화
                        m_popUltimateReinforceCtrl.ShortCutUltimateGemEnchant(sAccountHeroGearId);
                        break;
                }
                break;

            // Indexes 2 and 3 create no workshop on this path, yet the popup page is still
            // reported below.
            case 2:
                break;
        
            case 3:
                break;
        }

        // The page number is the UltimateRefinery page plus the raw combination index. For
        // example, a combination index of 23 reports UltimateRefinery + 23.
        SetPopupPageEvent((int)GameUI.Popup.UltimateRefinery + nCombinationIndex);
    }
    //============================================================
    // ShortCutUltimateRefinery
    //============================================================
	public void ShortCutUltimateRefinery(int nCombinationIndex)
	{
        // Follows the same decoding as the overload above but selects a tab rather than a gear.
        // Here index 2 opens the making workshop, and no inheritance case exists.
        m_trnfBg.parent.GetComponent<Image>().color = new Color(0, 0, 0, 1f);
        m_trnfBg.Find("ImageTitle").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 30f, 0);
        m_trnfBg.GetComponent<Image>().enabled = true;

        if(m_nRefineryIndex != -1 && m_trnfRefinery != null)
        {
            Destroy(m_trnfRefinery.gameObject);
        }
        
        // The display digit becomes a toggle number. For example, 32 gives index 2 with display 1,
        // so "Toggles/Toggle1" is switched on in the making workshop.
        m_nRefineryIndex        = (int)(nCombinationIndex / 10) - 1;
        int nDisplayIndex       = (int)(nCombinationIndex % 10) - 1;


        m_trnfBg.Find("ImageFrontMenu").gameObject.SetActive(false);
        // ChangeDisplayMenuPage throws when the toggle path does not exist. That happens for a
        // combination index ending in 0, which gives Toggle-1, so the last digit must be at least
        // 1 and match a toggle in the prefab.
        switch(m_nRefineryIndex)
        {
            case 0: // 합성 제련
                CreateEnchantRefinery();
                m_popUltimateEnchantCtrl.EntryAction(Enchantable);
                ChangeDisplayMenuPage(m_popUltimateEnchantCtrl.transform, nDisplayIndex);
                break;

            case 1:
                CreateReinforcementRefinery();
                m_popUltimateReinforceCtrl.EntryAction(Enchantable);
                ChangeDisplayMenuPage(m_popUltimateReinforceCtrl.transform, nDisplayIndex);
                break;

            case 2:
                CreateMakingRefinery();
                m_popUltimateMakingCtrl.EntryAction(Enchantable);
                ChangeDisplayMenuPage(m_popUltimateMakingCtrl.transform, nDisplayIndex);
                break;
        }

        // Reported after the workshop is built, so it overrides the page that the Create method
        // reported for the workshop.
        SetPopupPageEvent((int)GameUI.Popup.UltimateRefinery + nCombinationIndex);
    }

    
    //============================================================
    // ShortCutMarble
    //============================================================
	public void ShortCutMarble()
	{
        // Opens the making workshop directly on its marble view, using the same workshop layout as
        // the other shortcuts.
        m_trnfBg.parent.GetComponent<Image>().color = new Color(0, 0, 0, 1f);
        m_trnfBg.Find("ImageTitle").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 30f, 0);
        m_trnfBg.GetComponent<Image>().enabled = true;
        // Only this entry point replaces the popup title, using the A05_NAME_006 text instead of
        // the A03_TXT_452 set in InitString.
        m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A05_NAME_006"];

        m_trnfBg.Find("ImageFrontMenu").gameObject.SetActive(false);
        
        // Any open workshop is torn down first, and the index is set to the making workshop so
        // DestroyRefinery later runs the matching teardown.
        if(m_trnfRefinery != null)
        {
            DestroyRefinery();
        }
        m_nRefineryIndex = 2;
        CreateMakingRefinery();
        m_popUltimateMakingCtrl.EntryAction(Enchantable);
        // ShortCutMarble on the child runs after EntryAction, so the marble view is applied on top
        // of the workshop's entry state.
        m_popUltimateMakingCtrl.ShortCutMarble();
    }

	//============================================================
    // DestroyRefinery
    //============================================================
	public void DestroyRefinery()
	{
        // Only indexes 0 to 2 have a teardown. For -1 or 3 nothing is destroyed. Index 2 is the
        // inheritance workshop from the front menu and the making workshop from a shortcut.
        switch(m_nRefineryIndex)
        {
            case 0:     // 합성 제련
                DestroyEnchantRefinery();
                break;

            case 1:
                DestroyReinforcementRefinery();
                break;

            case 2:
                if (m_popUltimateInheritCtrl != null)
                    DestroyInheritRefinery();
                else
                    DestroyMakingRefinery();
                break;
        }
    }
    #endregion

    #region Reinforcement Refinery UI
    //============================================================
    // CreateReinforcementRefinery
    //============================================================
	void CreateReinforcementRefinery()
	{
        // Each Create method follows the same steps: load the prefab if it is not cached,
        // instantiate it under the background, reset its RectTransform, fetch its controller, bind
        // events and report the popup page.
        if(m_objReinforcementRefinery == null)
        {
            m_objReinforcementRefinery = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "UltimateReinforcementRefinery");
        }

        // SetParent keeps the world transform by default, so the position, scale and offsets are
        // reset afterwards to place the instance inside the background.
        m_trnfRefinery = Instantiate(m_objReinforcementRefinery).transform;
        m_trnfRefinery.SetParent(m_trnfBg);
        m_trnfRefinery.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        m_trnfRefinery.GetComponent<RectTransform>().localScale         = Vector3.one;
        // Zero offsets put each edge of the instance exactly on its anchors, so how it fills the
        // background depends on the anchors set in the prefab.
        m_trnfRefinery.GetComponent<RectTransform>().offsetMin          = Vector2.zero;
        m_trnfRefinery.GetComponent<RectTransform>().offsetMax          = Vector2.zero;

        // The prefab must carry this component on its root; otherwise GetComponent returns null
        // and the first event binding throws.
        m_popUltimateReinforceCtrl            = m_trnfRefinery.GetComponent<PopupUltimateReinforceControl>();

        // Each child event is bound to the current delegate of the matching outer event through
        // Invoke. The outer event therefore needs a subscriber at this moment, and the child
        // raises straight through to the owner.
        m_popUltimateReinforceCtrl.SendUltimateAwakeGearEvent += SendUltimateAwakeGearEvent.Invoke;
        m_popUltimateReinforceCtrl.SendUltimateGearEnchantEvent += SendUltimateGearEnchantEvent.Invoke;
        m_popUltimateReinforceCtrl.SendUltimateGearEnchantResultSaveEvent += SendUltimateGearEnchantResultSaveEvent.Invoke;

        // Alert and info requests stay inside this class, where shared popups are built once under
        // this control's own transform.
        m_popUltimateReinforceCtrl.CreateAlertPopupEvent += CreateAlertPopup;
        m_popUltimateReinforceCtrl.CreateInfoPopupEvent += CreateInfoPopup;
        m_popUltimateReinforceCtrl.IsMenuActivateEvent += IsMenuActivateEvent.Invoke;

        m_popUltimateReinforceCtrl.OpenGetWayEvent += OpenGetWayEvent.Invoke;

        m_popUltimateReinforceCtrl.ToastingEvent        += ToastingEvent.Invoke;
        m_popUltimateReinforceCtrl.PlaySound            += PlaySound.Invoke;
        m_popUltimateReinforceCtrl.UpdateBattlePowerEvent += UpdateBattlePowerEvent.Invoke;

        // Shortcut requests from the workshop come back to this control. The compiler picks the
        // ShortCutUltimateRefinery overload that matches the child event's delegate signature.
        m_popUltimateReinforceCtrl.ShortCutRefineryEvent += ShortCutUltimateRefinery;
        m_popUltimateReinforceCtrl.ShortCutRefineryDetailEvent += GoRefinery.Invoke;

        m_popUltimateReinforceCtrl.SendUltimateGearGemEnchantEvent += SendUltimateGearGemEnchantEvent.Invoke;
        m_popUltimateReinforceCtrl.SetPopupPageEvent += SetPopupPageEvent.Invoke;

        m_popUltimateReinforceCtrl.GoUltimateRefinery += GoUltimateRefinery.Invoke;

        // Reports the UltimateAwake page for the reinforcement workshop.
        SetPopupPageEvent((int)GameUI.Popup.UltimateAwake); //개량
    }

	//============================================================
    // DestroyReinforcementRefinery
    //============================================================
	void DestroyReinforcementRefinery()
	{
        // Removes exactly the bindings that CreateReinforcementRefinery added. If a binding is
        // added there, it must be removed here too, or the destroyed controller keeps a reference
        // to this class's handlers.
        m_popUltimateReinforceCtrl.SendUltimateAwakeGearEvent -= SendUltimateAwakeGearEvent.Invoke;
        m_popUltimateReinforceCtrl.SendUltimateGearEnchantEvent -= SendUltimateGearEnchantEvent.Invoke;
        m_popUltimateReinforceCtrl.SendUltimateGearEnchantResultSaveEvent -= SendUltimateGearEnchantResultSaveEvent.Invoke;

        m_popUltimateReinforceCtrl.CreateAlertPopupEvent -= CreateAlertPopup;
        m_popUltimateReinforceCtrl.CreateInfoPopupEvent -= CreateInfoPopup;
        m_popUltimateReinforceCtrl.IsMenuActivateEvent -= IsMenuActivateEvent.Invoke;

        m_popUltimateReinforceCtrl.OpenGetWayEvent -= OpenGetWayEvent.Invoke;

        m_popUltimateReinforceCtrl.ToastingEvent        -= ToastingEvent.Invoke;
        m_popUltimateReinforceCtrl.PlaySound            -= PlaySound.Invoke;
        m_popUltimateReinforceCtrl.UpdateBattlePowerEvent -= UpdateBattlePowerEvent.Invoke;

        m_popUltimateReinforceCtrl.ShortCutRefineryEvent -= ShortCutUltimateRefinery;
        m_popUltimateReinforceCtrl.ShortCutRefineryDetailEvent -= GoRefinery.Invoke;

        m_popUltimateReinforceCtrl.SendUltimateGearGemEnchantEvent -= SendUltimateGearGemEnchantEvent.Invoke;
        m_popUltimateReinforceCtrl.SetPopupPageEvent -= SetPopupPageEvent.Invoke;

        m_popUltimateReinforceCtrl.GoUltimateRefinery -= GoUltimateRefinery.Invoke;

        // Clearing the controller reference makes null checks elsewhere treat the workshop as
        // closed. The instance itself is then destroyed and its transform reference cleared.
        m_popUltimateReinforceCtrl = null;
        Destroy(m_trnfRefinery.gameObject);
        m_trnfRefinery = null;
    }
    #endregion

    #region Enchant Refinery UI
    //============================================================
    // CreateEnchantRefinery
    //============================================================
	void CreateEnchantRefinery()
    {
        // The composition workshop binds only the compose send plus the shared popup, toast,
        // sound, battle power, shortcut and page events.
        if(m_objEnchantRefinery == null)
        {
            m_objEnchantRefinery = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "UltimateEnchantRefinery");
        }
        
        m_trnfRefinery = Instantiate(m_objEnchantRefinery).transform;
        m_trnfRefinery.SetParent(m_trnfBg);
        m_trnfRefinery.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        m_trnfRefinery.GetComponent<RectTransform>().localScale         = Vector3.one;
        m_trnfRefinery.GetComponent<RectTransform>().offsetMin          = Vector2.zero;
        m_trnfRefinery.GetComponent<RectTransform>().offsetMax          = Vector2.zero;

        m_popUltimateEnchantCtrl        = m_trnfRefinery.GetComponent<PopupUltimateEnchantControl>();
        
        // The compose request carries the main gear, two sub gears and the option flags, and
        // passes to the owner unchanged.
        m_popUltimateEnchantCtrl.SendUltimateComposeGearEvent += SendUltimateComposeGearEvent.Invoke;

        m_popUltimateEnchantCtrl.IsMenuActivateEvent += IsMenuActivateEvent.Invoke;
        
        m_popUltimateEnchantCtrl.CreateAlertPopupEvent += CreateAlertPopup;
        m_popUltimateEnchantCtrl.CreateInfoPopupEvent += CreateInfoPopup;

        m_popUltimateEnchantCtrl.OpenGetWayEvent += OpenGetWayEvent.Invoke;
        
        m_popUltimateEnchantCtrl.ToastingEvent  += ToastingEvent.Invoke;
        m_popUltimateEnchantCtrl.PlaySound      += PlaySound.Invoke;
        m_popUltimateEnchantCtrl.UpdateBattlePowerEvent += UpdateBattlePowerEvent.Invoke;
        
        m_popUltimateEnchantCtrl.ShortCutRefineryEvent += ShortCutUltimateRefinery;
        m_popUltimateEnchantCtrl.ShortCutRefineryDetailEvent += GoRefinery.Invoke;

        m_popUltimateEnchantCtrl.SetPopupPageEvent += SetPopupPageEvent.Invoke;

        m_popUltimateEnchantCtrl.GoUltimateRefinery += GoUltimateRefinery.Invoke;

        // Reports the UltimateEnchant page for the composition workshop.
        SetPopupPageEvent((int)GameUI.Popup.UltimateEnchant); //합성
    }

	//============================================================
    // DestroyEnchantRefinery
    //============================================================
	void DestroyEnchantRefinery()
	{
        // Mirrors the additions in CreateEnchantRefinery one for one, then clears the controller
        // and destroys the instance.
        m_popUltimateEnchantCtrl.SendUltimateComposeGearEvent -= SendUltimateComposeGearEvent.Invoke;
        m_popUltimateEnchantCtrl.CreateAlertPopupEvent -= CreateAlertPopup;
        m_popUltimateEnchantCtrl.CreateInfoPopupEvent -= CreateInfoPopup;
        m_popUltimateEnchantCtrl.IsMenuActivateEvent -= IsMenuActivateEvent.Invoke;

        m_popUltimateEnchantCtrl.OpenGetWayEvent -= OpenGetWayEvent.Invoke;
        
        m_popUltimateEnchantCtrl.ToastingEvent  -= ToastingEvent.Invoke;
        m_popUltimateEnchantCtrl.PlaySound      -= PlaySound.Invoke;
        m_popUltimateEnchantCtrl.UpdateBattlePowerEvent -= UpdateBattlePowerEvent.Invoke;
        
        m_popUltimateEnchantCtrl.ShortCutRefineryEvent -= ShortCutUltimateRefinery;
        m_popUltimateEnchantCtrl.ShortCutRefineryDetailEvent -= GoRefinery.Invoke;

        m_popUltimateEnchantCtrl.SetPopupPageEvent -= SetPopupPageEvent.Invoke;

        m_popUltimateEnchantCtrl.GoUltimateRefinery -= GoUltimateRefinery.Invoke;

        m_popUltimateEnchantCtrl            = null;
        Destroy(m_trnfRefinery.gameObject);
        m_trnfRefinery = null;
    }
    #endregion
    #region Inherit Refinery UI
    //============================================================
    // CreateInheritRefinery
    //============================================================
	void CreateInheritRefinery()
	{
        // Builds the inheritance workshop with three inheritance sends: enchant level, attribute
        // enchant level and runes.
        if(m_objInheritRefinery == null)
        {
            m_objInheritRefinery = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "UltimateInheritRefinery");
        }

        m_trnfRefinery = Instantiate(m_objInheritRefinery).transform;
        m_trnfRefinery.SetParent(m_trnfBg);
        m_trnfRefinery.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        m_trnfRefinery.GetComponent<RectTransform>().localScale         = Vector3.one;
        m_trnfRefinery.GetComponent<RectTransform>().offsetMin          = Vector2.zero;
        m_trnfRefinery.GetComponent<RectTransform>().offsetMax          = Vector2.zero;

        // Unlike the other Create methods, this one reports no popup page, so the page stays at
        // whatever was reported last.
        m_popUltimateInheritCtrl               = m_trnfRefinery.GetComponent<PopupInheritControl>();
        m_popUltimateInheritCtrl.SendInheritGearEnchantLevelEvent += SendInheritGearEnchantLevelEvent.Invoke;
        m_popUltimateInheritCtrl.SendInheritGearAttrEnchantLevelEvent += SendInheritGearAttrEnchantLevelEvent.Invoke;
        m_popUltimateInheritCtrl.SendInheritGearRuneEvent += SendInheritGearRuneEvent.Invoke;
        m_popUltimateInheritCtrl.CreateAlertPopupEvent += CreateAlertPopup;
        m_popUltimateInheritCtrl.CreateInfoPopupEvent += CreateInfoPopup;
        m_popUltimateInheritCtrl.OpenGetWayEvent += OpenGetWayEvent.Invoke;

        m_popUltimateInheritCtrl.ToastingEvent  += ToastingEvent.Invoke;
        m_popUltimateInheritCtrl.PlaySound      += PlaySound.Invoke;
        m_popUltimateInheritCtrl.UpdateBattlePowerEvent += UpdateBattlePowerEvent.Invoke;

        m_popUltimateInheritCtrl.ShortCutRefineryEvent += ShortCutUltimateRefinery;
        m_popUltimateInheritCtrl.ShortCutRefineryDetailEvent += GoRefinery.Invoke;

        m_popUltimateInheritCtrl.SetPopupPageEvent += SetPopupPageEvent.Invoke;
        m_popUltimateInheritCtrl.GoUltimateRefinery += GoUltimateRefinery.Invoke;
    }

	//============================================================
    // DestroyInheritRefinery
    //============================================================
	void DestroyInheritRefinery()
	{
        // Mirrors every binding from CreateInheritRefinery. DestroyRefinery chooses this teardown
        // for index 2 whenever the inheritance controller is still set.
        m_popUltimateInheritCtrl.SendInheritGearEnchantLevelEvent -= SendInheritGearEnchantLevelEvent.Invoke;
        m_popUltimateInheritCtrl.SendInheritGearAttrEnchantLevelEvent -= SendInheritGearAttrEnchantLevelEvent.Invoke;
        m_popUltimateInheritCtrl.SendInheritGearRuneEvent -= SendInheritGearRuneEvent.Invoke;
        m_popUltimateInheritCtrl.CreateAlertPopupEvent -= CreateAlertPopup;
        m_popUltimateInheritCtrl.CreateInfoPopupEvent -= CreateInfoPopup;
        m_popUltimateInheritCtrl.OpenGetWayEvent -= OpenGetWayEvent.Invoke;

        m_popUltimateInheritCtrl.ToastingEvent  -= ToastingEvent.Invoke;
        m_popUltimateInheritCtrl.PlaySound      -= PlaySound.Invoke;
        m_popUltimateInheritCtrl.UpdateBattlePowerEvent -= UpdateBattlePowerEvent.Invoke;

        m_popUltimateInheritCtrl.ShortCutRefineryEvent -= ShortCutUltimateRefinery;
        m_popUltimateInheritCtrl.ShortCutRefineryDetailEvent -= GoRefinery.Invoke;

        m_popUltimateInheritCtrl.SetPopupPageEvent -= SetPopupPageEvent.Invoke;
        m_popUltimateInheritCtrl.GoUltimateRefinery -= GoUltimateRefinery.Invoke;

        m_popUltimateInheritCtrl = null;
        Destroy(m_trnfRefinery.gameObject);
        m_trnfRefinery = null;
    }
	#endregion

    #region Making Refinery UI
    
    //============================================================
    // CreateMakingRefinery
    //============================================================
	void CreateMakingRefinery()
	{
        // Builds the making workshop, which handles gem extraction and the creation of shining
        // orichalcum, marble and gems.
        if(m_objMakingRefinery == null)
        {
            m_objMakingRefinery = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "UltimateMakingRefinery");
        }

        m_trnfRefinery = Instantiate(m_objMakingRefinery).transform;
        m_trnfRefinery.SetParent(m_trnfBg);
        m_trnfRefinery.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        m_trnfRefinery.GetComponent<RectTransform>().localScale         = Vector3.one;
        m_trnfRefinery.GetComponent<RectTransform>().offsetMin          = Vector2.zero;
        m_trnfRefinery.GetComponent<RectTransform>().offsetMax          = Vector2.zero;

        m_popUltimateMakingCtrl                = m_trnfRefinery.GetComponent<PopupUltimateMakingControl>();
        m_popUltimateMakingCtrl.SendGemExtractEvent += SendGemExtractEvent.Invoke;
        m_popUltimateMakingCtrl.SendCreateShiningOrichalcumEvent += SendCreateShiningOrichalcumEvent.Invoke;
        m_popUltimateMakingCtrl.SendCreateMarbleEvent += SendCreateMarbleEvent.Invoke;
        m_popUltimateMakingCtrl.CreateAlertPopupEvent += CreateAlertPopup;
        m_popUltimateMakingCtrl.CreateInfoPopupEvent += CreateInfoPopup;
        m_popUltimateMakingCtrl.OpenGetWayEvent += OpenGetWayEvent.Invoke;
        
        m_popUltimateMakingCtrl.ToastingEvent  += ToastingEvent.Invoke;
        m_popUltimateMakingCtrl.PlaySound      += PlaySound.Invoke;
        m_popUltimateMakingCtrl.UpdateBattlePowerEvent += UpdateBattlePowerEvent.Invoke;
        
        m_popUltimateMakingCtrl.ShortCutRefineryEvent += ShortCutUltimateRefinery;
        // Both shortcut events of the making workshop route back into ShortCutUltimateRefinery, so
        // its detail shortcut stays inside this popup and does not go out through GoRefinery.
        m_popUltimateMakingCtrl.ShortCutRefineryDetailEvent += ShortCutUltimateRefinery;

        m_popUltimateMakingCtrl.SetPopupPageEvent += SetPopupPageEvent.Invoke;
        m_popUltimateMakingCtrl.SendCreateGemEvent += SendCreateGemEvent.Invoke;

        // Reports the UltimateExtractGem page for the making workshop.
        SetPopupPageEvent((int)GameUI.Popup.UltimateExtractGem); //구슬
    }

	//============================================================
    // DestroyMakingRefinery
    //============================================================
	void DestroyMakingRefinery()
	{
        // Mirrors the bindings from CreateMakingRefinery, including the two shortcut events that
        // were both bound to ShortCutUltimateRefinery.
        m_popUltimateMakingCtrl.SendGemExtractEvent -= SendGemExtractEvent.Invoke;
        m_popUltimateMakingCtrl.SendCreateShiningOrichalcumEvent -= SendCreateShiningOrichalcumEvent.Invoke;
        m_popUltimateMakingCtrl.SendCreateMarbleEvent -= SendCreateMarbleEvent.Invoke;
        m_popUltimateMakingCtrl.CreateAlertPopupEvent -= CreateAlertPopup;
        m_popUltimateMakingCtrl.CreateInfoPopupEvent -= CreateInfoPopup;
        m_popUltimateMakingCtrl.OpenGetWayEvent -= OpenGetWayEvent.Invoke;
        
        m_popUltimateMakingCtrl.ToastingEvent  -= ToastingEvent.Invoke;
        m_popUltimateMakingCtrl.PlaySound      -= PlaySound.Invoke;
        m_popUltimateMakingCtrl.UpdateBattlePowerEvent -= UpdateBattlePowerEvent.Invoke;
        
        m_popUltimateMakingCtrl.ShortCutRefineryEvent -= ShortCutUltimateRefinery;
        m_popUltimateMakingCtrl.ShortCutRefineryDetailEvent -= ShortCutUltimateRefinery;

        m_popUltimateMakingCtrl.SetPopupPageEvent -= SetPopupPageEvent.Invoke;
        m_popUltimateMakingCtrl.SendCreateGemEvent -= SendCreateGemEvent.Invoke;
        
        m_popUltimateMakingCtrl = null;
        Destroy(m_trnfRefinery.gameObject);
        m_trnfRefinery = null;
    }

	#endregion

    #region Common UI
    //============================================================
    // CreateInfoPopup
    //============================================================
	void CreateInfoPopup()
	{
        // Returns early when the info popup was created before. The single instance is then reused
        // for every workshop that asks for it.
        if(m_bCheckInInfo)
            return;

        // Parented to this control rather than the background. As the last child added, it draws
        // above the workshop under Unity UI's sibling ordering.
        m_trnfInfoPopup = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "PopupInfo")).transform;
        // Instantiate appends "(Clone)" to the name, and the string setup below finds the popup by
        // the path "PopupInfo/...", so the name has to be reset first.
        m_trnfInfoPopup.name = "PopupInfo";
        m_trnfInfoPopup.SetParent(transform);
        m_trnfInfoPopup.GetComponent<RectTransform>().anchoredPosition3D  = Vector3.zero;
        m_trnfInfoPopup.GetComponent<RectTransform>().localScale          = Vector3.one;
        m_trnfInfoPopup.GetComponent<RectTransform>().offsetMin           =  Vector2.zero;
        m_trnfInfoPopup.GetComponent<RectTransform>().offsetMax           =  Vector2.zero;
        
        
        // Fills the gear and item sections of the new info popup with localized labels once, at
        // creation.
        InitGearPopupString();
        InitItemPopupString();

        // Set only after creation and labelling succeed, so a failure above leaves the guard open
        // for the next request.
        m_bCheckInInfo = true;
    }

	//============================================================
    // CreateAlertPopup
    //============================================================
	void CreateAlertPopup()
	{
        // Follows the same single-instance pattern as CreateInfoPopup, with its own flag and the
        // "PopupAlert" prefab.
        if(m_bCheckInAlert)
            return;

        m_trnfAlertPopup = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "PopupAlert")).transform;
        // InitAlertPopupString looks up "PopupAlert/PopupBackground" by name, which needs the name
        // without the "(Clone)" suffix.
        m_trnfAlertPopup.name = "PopupAlert";
        m_trnfAlertPopup.SetParent(transform);
        m_trnfAlertPopup.GetComponent<RectTransform>().anchoredPosition3D  = Vector3.zero;
        m_trnfAlertPopup.GetComponent<RectTransform>().localScale          = Vector3.one;
        m_trnfAlertPopup.GetComponent<RectTransform>().offsetMin           =  Vector2.zero;
        m_trnfAlertPopup.GetComponent<RectTransform>().offsetMax           =  Vector2.zero;

        InitAlertPopupString();
        
        m_bCheckInAlert = true;
    }

	//============================================================
    // InitAlertPopupString
    //============================================================
	void InitAlertPopupString()
	{
        // Sets the alert title and the apply and cancel labels. It depends on CreateAlertPopup
        // having renamed the instance.
        Transform trnfPopup = transform.Find("PopupAlert/PopupBackground");
        trnfPopup.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A03_NAME_005"];

        trnfPopup.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_018"];
        trnfPopup.Find("ButtonCancel/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_019"];
    }
    
    //============================================================
    // InitGearPopupString
    //============================================================
	void InitGearPopupString()
	{
        // Fills the equipment info panel: section headings, qualification rows, option and
        // disassemble texts, and the apply button label.
        Transform trnfPopup = transform.Find("PopupInfo/ImageEquipmentInfo");

        Transform trnfSections = trnfPopup.Find("Sections");
        
        trnfSections.Find("ItemSection/TextBattlePower").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_050"];        // 전투력 유형
        trnfSections.Find("QualificationSection/TextQualification").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_279"];
        trnfSections.Find("QualificationSection/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_057"];     // 필요 직업
        trnfSections.Find("QualificationSection/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_058"];     // 필요 레벨
        trnfSections.Find("OptionSection/TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];          // 슬롯 옵션
        trnfSections.Find("DisassembleSection/TextDisassemble").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_053"];         // 해체 가능

        trnfPopup.Find("Buttons/ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_185"];         // 장착

        // trnfPopup is reused to point at the options scroll content, where the option-change
        // labels and their buttons live.
        trnfPopup = transform.Find("PopupInfo/ImageEquipmentOptions/Scroll View/Viewport/Content");
        trnfPopup.Find("TextOptionChange").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_076"];      // 슬롯 옵션 변경
        trnfPopup.Find("TextOptionRare").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_109"];      // 옵션 부여 비석 사용
        trnfPopup.Find("TextOptionRare/TextNo").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_178"];      // 사용 안함
        trnfPopup.Find("TextOptionBless").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_173"];

        trnfPopup.Find("TextOptionRare/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_040"]; //희귀
        trnfPopup.Find("TextOptionAttr/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_041"]; //속성
        // The piercing, ultimate and gem option buttons all show the same A03_BTN_042 label.
        trnfPopup.Find("TextOptionPiercing/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_042"];    //상승
        trnfPopup.Find("TextOptionUltimate/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_042"];    //상승

        trnfPopup.Find("TextOptionGem/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_042"];    //상승

        trnfPopup.Find("TextOptionRare/TextNo").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_178"];      // 사용 안함
    }

	//============================================================
    // InitItemPopupString()
    //============================================================
	void InitItemPopupString()
	{
        // Fills the static labels of the item info panel, covering job, level and sell price.
        Transform trnfPopup = transform.Find("PopupInfo/ImageItemInfo");

        trnfPopup.Find("Item/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_185"];

        trnfPopup.Find("Item/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];
        trnfPopup.Find("Item/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_186"];
        trnfPopup.Find("SellDiv/TextSellPrice").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_188"];
    }

	//============================================================
    // IResultEffect
    //============================================================
	System.Collections.IEnumerator IResultEffect(Transform trnfEffect)
	{
        // Places a result effect on the background at x = -187 with unit scale, then destroys it
        // after two seconds. The failure paths use this coroutine.
        trnfEffect.transform.SetParent(m_trnfBg);
        trnfEffect.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-187f, 0, 0f);
        trnfEffect.GetComponent<RectTransform>().localScale = Vector3.one;

        // The wait is in scaled time, so changing Time.timeScale lengthens or shortens how long
        // the effect stays visible.
        yield return new WaitForSeconds(2f);

        Destroy(trnfEffect.gameObject);
    }

	//============================================================
    // IResultSuccessEffect
    //============================================================
	System.Collections.IEnumerator IResultSuccessEffect(Transform trnfEffect)
	{
        // Places and removes effects the same way as IResultEffect but keeps them for 3.5 seconds.
        // ShowSuccessEffect uses it.
        trnfEffect.transform.SetParent(m_trnfBg);
        trnfEffect.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-187f, 0, 0f);
        trnfEffect.GetComponent<RectTransform>().localScale = Vector3.one;

        yield return new WaitForSeconds(3.5f);

        Destroy(trnfEffect.gameObject);
    }
	//============================================================
    // PlayButtonSound
    //============================================================
	void PlayButtonSound(BaseEventData data)
	{
        // Plays the "BTN" sound through the PlaySound event, so a subscriber must exist by the
        // time a button is clicked.
        PlaySound("BTN");
    }
    //============================================================
    // ChangeDisplayMenuPage
    //============================================================
	void ChangeDisplayMenuPage(Transform trnfRefinery, int nDisplayIndex)
	{
        // Hides the alert popup if one is active. GameObject.Find returns only active objects, so
        // an alert that is already hidden is left as it is.
        GameObject trnfAlert = GameObject.Find("PanelPopupUltimateRefinery/PopupAlert");
        if(trnfAlert != null)
        {
            trnfAlert.SetActive(false);
        }
        // Switching the toggle on raises its value-changed callback, which is how the workshop
        // changes tabs. For example, display 2 selects "Toggles/Toggle2".
        trnfRefinery.transform.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>().isOn = true;
    }
	//============================================================
    // ActivateNoticeEnchantable
    //============================================================
	void ActivateNoticeEnchantable()
	{
        // Shows or hides the notice mark on the open workshop's first tab. When no case matches
        // the index, nothing changes.
        switch(m_nRefineryIndex)
        {
            case 0: // 합성 제련
                // The composition workshop's mark sits under Toggle0, while the reinforcement and
                // making workshops keep theirs under Button0.
                m_popUltimateEnchantCtrl.transform.Find("Toggles/Toggle0/ContentsNoticeMark").gameObject.SetActive(Enchantable);
                break;

            case 1:
                m_popUltimateReinforceCtrl.transform.Find("Toggles/Button0/ContentsNoticeMark").gameObject.SetActive(Enchantable);
                break;

            case 2:
                // Index 2 is the inheritance workshop from the front menu, or the making workshop
                // from a shortcut; only the making one carries this mark.
                if (m_popUltimateMakingCtrl != null)
                    m_popUltimateMakingCtrl.transform.Find("Toggles/Button0/ContentsNoticeMark").gameObject.SetActive(Enchantable);
                break;
        
            case 3:
                m_popUltimateMakingCtrl.transform.Find("Toggles/Button0/ContentsNoticeMark").gameObject.SetActive(Enchantable);
                break;
        }
    }

	//============================================================
    // CoverColorToString
    //============================================================
	string CoverColorToString(int nColorType, string sContents)
	{
        // Wraps text in a rich-text color tag for color types 1, 4, 6 and 8. Any other type
        // returns an empty string, which drops the text, rather than the uncolored text.
        string sResult = string.Empty;
        switch(nColorType)
        {
            case 1:
                sResult = "<color=#FFFFFFFF>"+sContents+"</color>";
                break;
            case 4:
                sResult = "<color=#DBA771FF>"+sContents+"</color>";
                break;
            case 6:
                sResult = "<color=#74E521FF>"+sContents+"</color>";
                break;
            case 8:
                sResult = "<color=#FF0000FF>"+sContents+"</color>";
                break;
        }

        return sResult;
    }

	//============================================================
    // GetHaxColor
    //============================================================
	string GetHaxColor(int nColorType)
	{
        // Returns an RRGGBBAA hex string without a leading '#' for types 4, 6 and 8, and an empty
        // string for every other type, including 1.
        string sResult = string.Empty;

        switch(nColorType)
        {
            case 4:
                sResult = "DBA771FF";
                break;
            case 6:
                sResult = "74E521FF";
                break;
            case 8:
                sResult = "FF0000FF";
                break;
        }

        return sResult;
    }

	//============================================================
    // GetColor32
    //============================================================
	Color32 GetColor32(int nColorType)
	{
        // Starts from opaque white, so color types not listed below, including 1, come back white.
        Color32 result = new Color32(255, 255, 255, 255);
        switch(nColorType)
		{
            case 1: 
                result = new Color32(255, 255, 255, 255);
                break;
            case 4: 
                result = new Color32(219, 167, 113, 255);
                break;
            case 5: 
                result = new Color32(255, 213, 44, 255);
                break;
            case 6: 
                result = new Color32(116, 229, 33, 255);
                break;
            case 7: 
                result = new Color32(252, 41, 255, 255);
                break;
            case 8: 
                result = new Color32(255, 0, 0, 255);
                break;
            case 9: 
                result = new Color32(16, 213, 255, 255);
                break;
            case 10: 
                result = new Color32(255, 114, 0, 255);
                break;
            case 17: 
                result = new Color32(255, 100, 184, 255);
                break;
		}

        return result;
	}
    #endregion

    #region Update

    //============================================================
    //  UpdateUltimateAwakeGear
    //============================================================
    public void UpdateUltimateAwakeGear(int nAwakeningLevel, bool bOwned, bool bIsSuccess)
    {
        // Handles an awakening result: a success plays the shared success effect, a failure plays
        // the fail effect and the "FAIL" sound, and in both cases the result goes to the
        // reinforcement workshop.
        if(bIsSuccess)
        {
            ShowSuccessEffect();
        }
        else
        {
            // The fail prefab is loaded and instantiated on each failure, and the two-second
            // coroutine removes the instance.
            RectTransform trnfEffect = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "FailEffect")).GetComponent<RectTransform>();
            StartCoroutine(IResultEffect(trnfEffect.transform));
            PlaySound("FAIL");
        }
        // Calls the reinforcement controller without a null check, so the reinforcement workshop
        // must be open when this result arrives.
        m_popUltimateReinforceCtrl.UpdateUltimateAwakeGear(nAwakeningLevel, bOwned, bIsSuccess);
    }

    /// <summary>
    /// Loads and instantiates the success prefab, hands it to the 3.5-second coroutine and plays
    /// the "SUCCESS" sound. Every success path in this class goes through here.
    /// </summary>
    void ShowSuccessEffect()
    {
        RectTransform trnfEffect = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "SuccessEffect")).GetComponent<RectTransform>();
            trnfEffect.anchoredPosition3D = Vector3.zero;
            trnfEffect.rotation = Quaternion.Euler(Vector3.zero);
            trnfEffect.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        StartCoroutine(IResultSuccessEffect(trnfEffect.transform));
        PlaySound("SUCCESS");
    }

    //============================================================
    // UpdateUltimateComposeGear
    //============================================================
    public void UpdateUltimateComposeGear(int nGearId, int nGrade, int nAwakeLevel, bool bOwned, PDAccountHeroGearAttribute[] pdAccountHeroGearAttribute, bool bIsSuccess)
    {
        // Handles a composition result with the same success and failure effects, then passes the
        // gear id, grade, awaken level, ownership and attributes to the composition controller.
        if(bIsSuccess)
        {
            ShowSuccessEffect();
        }
        else
        {
            RectTransform trnfEffect = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "FailEffect")).GetComponent<RectTransform>();
            StartCoroutine(IResultEffect(trnfEffect.transform));
            PlaySound("FAIL");
        }
        // This call has no null check, so the composition workshop must be the open one when this
        // result arrives.
        m_popUltimateEnchantCtrl.UpdateUltimateComposeGear(nGearId, nGrade, nAwakeLevel, bOwned, pdAccountHeroGearAttribute, bIsSuccess);
    }

    //============================================================
    // UpdateCreateJewel
    //============================================================
    public void UpdateCreateJewel()
    {
        // Always plays the success effect, with no failure branch, then calls the making
        // controller without a null check.
        ShowSuccessEffect();
        m_popUltimateMakingCtrl.UpdateCreateJewel();
    }

    //============================================================
    // UpdateCreateShiningOrichalcum
    //============================================================
    public void UpdateCreateShiningOrichalcum()
    {
        // Follows the same pattern as UpdateCreateJewel: the success effect plays unconditionally
        // and the making controller refreshes after it.
        ShowSuccessEffect();
        m_popUltimateMakingCtrl.UpdateCreateShiningOrichalcum();
    }
    
    //============================================================
    // UpdateCreateMarble
    //============================================================
    public void UpdateCreateMarble(bool bIsSuccess)
    {
        // A marble result shows the success or failure effect, and the making controller refreshes
        // in both cases.
        if(bIsSuccess)
        {
            ShowSuccessEffect();
        }
        else
        {
            RectTransform trnfEffect = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "FailedEffect")).GetComponent<RectTransform>();
            StartCoroutine(IResultEffect(trnfEffect.transform));
            PlaySound("FAIL");
        }
        
        // Unlike UpdateCreateGem, this call has no null check, so the making workshop must be
        // open.
        m_popUltimateMakingCtrl.UpdateCreateMarble();
    }

    //============================================================
    // UpdateInheritGear* : 전승 제련 결과
    //============================================================
    public void UpdateInheritGearEnchantLevel(int nExtractionEnchantLevel, int nExtractionAwakeningLevel, int nInheritEnchantLevel, int nInheritAwakeningLevel, bool bOwned, bool bSuccess)
    {
        // Each inheritance result plays its effect through ShowInheritResultEffect and then passes
        // the raw levels or runes to the inheritance controller.
        ShowInheritResultEffect(bSuccess);
        m_popUltimateInheritCtrl.UpdateInheritGearEnchantLevel(nExtractionEnchantLevel, nExtractionAwakeningLevel, nInheritEnchantLevel, nInheritAwakeningLevel, bOwned, bSuccess);
    }

    public void UpdateInheritGearAttrEnchantLevel(int nExtractionGearAttrEnchantLevel, int nInheritGearAttrEnchantLevel, bool bOwned, bool bSuccess)
    {
        ShowInheritResultEffect(bSuccess);
        m_popUltimateInheritCtrl.UpdateInheritGearAttrEnchantLevel(nExtractionGearAttrEnchantLevel, nInheritGearAttrEnchantLevel, bOwned, bSuccess);
    }

    public void UpdateInheritGearRune(PDAccountHeroGearRune[] extractionGearRunes, PDAccountHeroGearRune[] inheritGearRunes, bool inheritGearOwned, bool bSuccess)
    {
        ShowInheritResultEffect(bSuccess);
        m_popUltimateInheritCtrl.UpdateInheritGearRune(extractionGearRunes, inheritGearRunes, inheritGearOwned, bSuccess);
    }

    /// <summary>
    /// Shared by the three inheritance results. A success uses ShowSuccessEffect, and a failure
    /// loads "FailedEffect", runs it for two seconds and plays "FAIL".
    /// </summary>
    void ShowInheritResultEffect(bool bSuccess)
    {
        if (bSuccess)
        {
            ShowSuccessEffect();
        }
        else
        {
            RectTransform trnfEffect = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "FailedEffect")).GetComponent<RectTransform>();
            StartCoroutine(IResultEffect(trnfEffect.transform));
            PlaySound("FAIL");
        }
    }

    /// <summary>
    /// Enchant rolls always show the success effect. The changed attributes go to the reinforcement
    /// controller, which must be open.
    /// </summary>
    public void UpdateUltimateGearEnchant(PDAccountHeroGearAttribute[] changedAttributes)
    {
        ShowSuccessEffect();
        m_popUltimateReinforceCtrl.UpdateUltimateGearEnchant(changedAttributes);
    }

    /// <summary>
    /// Shows success once the chosen attributes are stored, then hands the updated gear to the
    /// reinforcement controller.
    /// </summary>
    public void UpdateUltimateGearEnchantResultSave(PDAccountHeroGearEx accountHeroGear)
    {
        ShowSuccessEffect();
        m_popUltimateReinforceCtrl.UpdateUltimateGearEnchantResultSave(accountHeroGear);
    }
    
    /// <summary>
    /// A gem enchant result shows success and refreshes the reinforcement workshop with the updated
    /// gear.
    /// </summary>
    public void UpdateUltimateGearGemEnchant(PDAccountHeroGearEx heroGear)
    {
        ShowSuccessEffect();
        m_popUltimateReinforceCtrl.UpdateUltimateGearGemEnchant(heroGear);
    }

    public void UpdateGemExtract()
    {
        // The success effect plays even when the making workshop is closed. Only the refresh is
        // skipped when its controller is null.
        ShowSuccessEffect();
        if (m_popUltimateMakingCtrl != null)
        {
            m_popUltimateMakingCtrl.UpdateGemExtract();
        }
    }

    /// <summary>
    /// A gem creation result shows the success or failure effect first. The making controller
    /// refreshes only if that workshop is still open.
    /// </summary>
    public void UpdateCreateGem(bool bSuccess)
    {
        if (bSuccess)
        {
            ShowSuccessEffect();
        }
        else
        {
            RectTransform trnfEffect = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "FailedEffect")).GetComponent<RectTransform>();
            StartCoroutine(IResultEffect(trnfEffect.transform));
            PlaySound("FAIL");
        }

        if (m_popUltimateMakingCtrl != null)
        {
            m_popUltimateMakingCtrl.UpdateCreateGem();
        }
    }
    #endregion
}
