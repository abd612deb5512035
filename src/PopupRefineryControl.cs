/*
 * Hosts a refinery popup with a front menu of four buttons and swaps in one of four child panels,
 * numbered 0 to 3. The panels are built from prefabs in the "gui_refinery" bundle and parented
 * under the popup background. Each Create method instantiates a child, takes its control component
 * and forwards the child's events to this control's own public events, so one outside owner wires
 * requests, sounds, toasts and menu-activation checks once. Server results come back through the
 * public Update methods, which play a success or fail effect and then pass the data to the child
 * that is open. m_nRefineryIndex records which child that is and selects the case in every switch
 * here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ClientCommon;
using ClientCommon.PacketData;

public class PopupRefineryControl : MonoBehaviour
{
    /// <summary>
    /// Index of the open child panel: -1 when none, 0 for the ReinforcementRefinery prefab, 1 for
    /// EnchantRefinery, 2 for InheritRefinery and 3 for MakingRefinery, matching the cases in
    /// OpenRefinerys, DestroyRefinery and ActivateNoticeEnchantable.
    /// </summary>
    private int m_nRefineryIndex = -1;
    /// <summary>
    /// Backing value for Enchantable; each child receives it through EntryAction when it is opened.
    /// </summary>
    private bool m_bEnchantable = false;

    /// <summary>
    /// The "PopupBackground" child found in Awake; the title, the front menu and every child panel
    /// live under it, so nearly every method dereferences it.
    /// </summary>
    private Transform m_trnfBg = null;
    /// <summary>
    /// Root of the single child panel currently instantiated; each Create method replaces it and
    /// each Destroy method sets it to null.
    /// </summary>
    private Transform m_trnfRefinery = null;
    /// <summary>
    /// Sub-popups are parented directly under this control rather than the background; as later
    /// siblings they draw above it.
    /// </summary>
    private Transform m_trnfSelectElementPopup = null;
    private Transform m_trnfSelectArmorRunePopup = null;
    private Transform m_trnfSelectWeaponRunePopup = null;
    private Transform m_trnfInfoPopup = null;
    private Transform m_trnfAlertPopup = null;

    /// <summary>
    /// Prefabs are cached after their first load, either by LoadResources or lazily by the matching
    /// Create method, so later opens skip the bundle lookup.
    /// </summary>
    private GameObject m_objReinforcementRefinery = null;
    private GameObject m_objEnchantRefinery = null;
    private GameObject m_objInheritRefinery = null;
    private GameObject m_objMakingRefinery = null;

    /// <summary>
    /// Control components of the child panels, each assigned by its Create method; the Update
    /// methods and ActivateNoticeEnchantable call whichever one matches the open panel.
    /// </summary>
    private PopupReinforceControl m_popReinforceCtrl = null;
    private PopupEnchantControl m_popEnchantCtrl = null;
    private PopupInheritControl m_popInheritCtrl = null;
    private PopupMakingControl m_popMakingCtrl = null;

    /// <summary>
    /// Guards that stop each sub-popup from being instantiated twice; each is set once its popup is
    /// built, and nothing in this class clears it.
    /// </summary>
    private bool m_bCheckInSelectElement = false;
    private bool m_bCheckInSelectWeaponRune = false;
    private bool m_bCheckInSelectArmorRune = false;
    private bool m_bCheckInInfo = false;
    private bool m_bCheckInAlert = false;

    /// <summary>
    /// Assign through the property rather than the field, because the setter also refreshes the
    /// notice mark on the open child panel.
    /// </summary>
    public bool Enchantable
    {
        get
        {
            return m_bEnchantable;
        }
        set
        {
            m_bEnchantable = value;
            ActivateNoticeEnchantable();
        }
    }

    /// <summary>
    /// InitString reads m_trnfBg, so InitTransform must run first. The buttons are not wired here;
    /// InitButton has to be called separately once the IsMenuActivateEvent and PlaySound handlers
    /// are attached.
    /// </summary>
    void Awake()
    {
        InitTransform();
        InitString();
    }

    void InitTransform()
    {
        // Only the background is cached; every other part is found by path from it when needed.
        m_trnfBg = transform.Find("PopupBackground");
    }

    /// <summary>
    /// Fills the popup title and the name and title labels of the four front-menu buttons from the
    /// localized table Config.instance.Dic.
    /// </summary>
    void InitString()
    {
        m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A05_NAME_001"];

        Transform trnfButtons = m_trnfBg.Find("ImageFrontMenu");
        trnfButtons.Find("ButtonNpc0/Name").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_063"];
        trnfButtons.Find("ButtonNpc1/Name").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_064"];
        trnfButtons.Find("ButtonNpc2/Name").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_065"];
        trnfButtons.Find("ButtonNpc3/Name").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_066"];

        trnfButtons.Find("ButtonNpc0/Title").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_001"];
        trnfButtons.Find("ButtonNpc1/Title").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_002"];
        trnfButtons.Find("ButtonNpc2/Title").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_003"];
        trnfButtons.Find("ButtonNpc3/Title").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_004"];
    }

    /// <summary>
    /// Wires the four front-menu buttons and then opens a default panel. onClick listeners are
    /// cleared before each AddListener, so a repeated call does not open a panel twice per click.
    /// Each lambda passes its own fixed index to OpenRefinerys.
    /// </summary>
    public void InitButton()
    {
        Transform trnfButtons = m_trnfBg.Find("ImageFrontMenu");

        // One shared PointerDown entry is added to every button's EventTrigger. The button sound
        // therefore plays on press, before the click fires on release.
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback.AddListener(PlayButtonSound);

        trnfButtons.Find("ButtonNpc0").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfButtons.Find("ButtonNpc0").GetComponent<Button>().onClick.AddListener(() => { OpenRefinerys(0); });
        trnfButtons.Find("ButtonNpc0").GetComponent<EventTrigger>().triggers.Add(entry);

        trnfButtons.Find("ButtonNpc1").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfButtons.Find("ButtonNpc1").GetComponent<Button>().onClick.AddListener(() => { OpenRefinerys(1); });
        trnfButtons.Find("ButtonNpc1").GetComponent<EventTrigger>().triggers.Add(entry);

        trnfButtons.Find("ButtonNpc2").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfButtons.Find("ButtonNpc2").GetComponent<Button>().onClick.AddListener(() => { OpenRefinerys(2); });
        trnfButtons.Find("ButtonNpc2").GetComponent<EventTrigger>().triggers.Add(entry);
        // Buttons 2 and 3 are dimmed and locked while activations 18 and 19 report false. The lock
        // text formats A10_TXT_115 with the RequiredMainQuestId of the MenuActivation whose
        // ActivationNo matches. List.Find returns null when no entry matches, so that entry must
        // exist for the property access to succeed.
        trnfButtons.Find("ButtonNpc2/Dim").gameObject.SetActive(!IsMenuActivateEvent(18));
        trnfButtons.Find("ButtonNpc2/ImageLock").gameObject.SetActive(!IsMenuActivateEvent(18));
        trnfButtons.Find("ButtonNpc2/ImageLock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_115"], Config.instance.MenuActivationList.Find((MenuActivation match) => { return match.ActivationNo == 18; }).RequiredMainQuestId);

        trnfButtons.Find("ButtonNpc3").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfButtons.Find("ButtonNpc3").GetComponent<Button>().onClick.AddListener(() => { OpenRefinerys(3); });
        trnfButtons.Find("ButtonNpc3").GetComponent<EventTrigger>().triggers.Add(entry);
        trnfButtons.Find("ButtonNpc3/Dim").gameObject.SetActive(!IsMenuActivateEvent(19));
        trnfButtons.Find("ButtonNpc3/ImageLock").gameObject.SetActive(!IsMenuActivateEvent(19));
        trnfButtons.Find("ButtonNpc3/ImageLock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_115"], Config.instance.MenuActivationList.Find((MenuActivation match) => { return match.ActivationNo == 19; }).RequiredMainQuestId);

        // The initial panel is 0 when activation 6 passes. Otherwise it is panel 1, which has no
        // activation gate in OpenRefinerys and so always opens.
        if (IsMenuActivateEvent(6))
        {
            OpenRefinerys(0);
        }
        else
        {
            OpenRefinerys(1);
        }
    }

    /// <summary>
    /// Preloads the four child prefabs, waiting one fixed-update step before each load so the loads
    /// fall on separate steps. It must be started with StartCoroutine. The Create methods load any
    /// prefab still null, so they do not depend on this having finished.
    /// </summary>
    private IEnumerator LoadResources()
    {
        yield return new WaitForFixedUpdate();
        m_objReinforcementRefinery = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "ReinforcementRefinery");
        yield return new WaitForFixedUpdate();
        m_objEnchantRefinery = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "EnchantRefinery");
        yield return new WaitForFixedUpdate();
        m_objInheritRefinery = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "InheritRefinery");
        yield return new WaitForFixedUpdate();
        m_objMakingRefinery = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "MakingRefinery");

    }

    /// <summary>
    /// Opens the panel for the given index without removing any child already present.
    /// m_nRefineryIndex is assigned before any check. A refused open (activation 6, 18 or 19 false)
    /// therefore still records the index, shows the A03_TXT_280 toast and returns, leaving the
    /// front menu visible. An index outside 0 to 3 matches no case but still reaches the layout
    /// changes below.
    /// </summary>
    public void OpenRefinerys(int nRefineryIndex)
    {
        m_nRefineryIndex = nRefineryIndex;
        switch (m_nRefineryIndex)
        {
            case 0:
                if (IsMenuActivateEvent(6))
                {
                    m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A05_NAME_002"];

                    // The Create call forwards the child's events before EntryAction runs, so
                    // anything EntryAction raises already reaches this control's events.
                    CreateReinforcementRefinery();
                    m_popReinforceCtrl.EntryAction(Enchantable);
                }
                else
                {
                    ToastingEvent(Config.instance.Dic["A03_TXT_280"], 1, ToastPosition.Center);
                    return;
                }
				break;
            case 1:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A05_NAME_004"];

                // Case 1 has no activation check, unlike cases 0, 2 and 3.
                CreateEnchantRefinery();
                m_popEnchantCtrl.EntryAction(Enchantable);
                break;
            case 2:
                if (IsMenuActivateEvent(18))
                {
                    m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A05_NAME_005"];

                    CreateInheritRefinery();
                    m_popInheritCtrl.EntryAction(Enchantable);
                }
                else
                {
                    ToastingEvent(Config.instance.Dic["A03_TXT_280"], 1, ToastPosition.Center);
                    return;
                }
                break;
            case 3:
                if (IsMenuActivateEvent(19))
                {
                    m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A05_NAME_006"];

                    CreateMakingRefinery();
                    m_popMakingCtrl.EntryAction(Enchantable);
                }
                else
                {
                    ToastingEvent(Config.instance.Dic["A03_TXT_280"], 1, ToastPosition.Center);
                    return;
                }
                break;
        }

        // Reached only after a successful open. The parent's Image turns opaque black, the title
        // moves to y 30, the background image shows and the front menu hides, switching from menu
        // layout to panel layout.
        m_trnfBg.parent.GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
        m_trnfBg.Find("ImageTitle").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0.0f, 30.0f, 0.0f);
        m_trnfBg.GetComponent<Image>().enabled = true;
        m_trnfBg.Find("ImageFrontMenu").gameObject.SetActive(false);
    }

    /// <summary>
    /// Jumps straight to a panel and one of its operations for a given gear, with no activation
    /// checks. The two-digit nCombinationIndex packs both choices: tens digit minus one is the
    /// panel index and units digit minus one is the operation. For example, 12 gives panel 0 and
    /// operation 1, ShortCutEnchantElement, and 22 gives panel 1 and operation 1,
    /// ShortCutTranscend.
    /// </summary>
    public void ShortCutRefinery(int nCombinationIndex, string sAccountHeroGearId)
    {
        m_trnfBg.parent.GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
        m_trnfBg.Find("ImageTitle").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0.0f, 30.0f, 0.0f);
        m_trnfBg.GetComponent<Image>().enabled = true;

        // Any panel already open is destroyed first. Unity's Destroy takes effect at the end of
        // the frame, and the Create call below reassigns m_trnfRefinery.
        if (m_nRefineryIndex != -1)
        {
            Destroy(m_trnfRefinery.gameObject);
        }

        // Integer division and modulo split the code, so 31 gives index 2 and menu 0. A units
        // digit of 0 gives -1, which matches no inner case.
        m_nRefineryIndex = nCombinationIndex / 10 - 1;
        int nRefineryMenuNum = nCombinationIndex % 10 - 1;

        m_trnfBg.Find("ImageFrontMenu").gameObject.SetActive(false);

        switch (m_nRefineryIndex)
        {
            case 0:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A05_NAME_002"];

                CreateReinforcementRefinery();
                m_popReinforceCtrl.EntryAction(Enchantable);

                // An operation digit with no case, such as the 4 in 14 (menu 3), leaves the panel
                // as EntryAction showed it.
                switch (nRefineryMenuNum)
                {
                    case 0:
                        m_popReinforceCtrl.ShortCutEnchant(sAccountHeroGearId);
                        break;
                    case 1:
                        m_popReinforceCtrl.ShortCutEnchantElement(sAccountHeroGearId);
                        break;
                    case 2:
                        m_popReinforceCtrl.ShortCutRuneEnchant(sAccountHeroGearId);
                        break;
                }
                break;
            case 1:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A05_NAME_004"];

                CreateEnchantRefinery();
                m_popEnchantCtrl.EntryAction(Enchantable);

                switch (nRefineryMenuNum)
                {
                    case 0:
                        m_popEnchantCtrl.ShortCutCompose(sAccountHeroGearId);
                        break;
                    case 1:
                        m_popEnchantCtrl.ShortCutTranscend(sAccountHeroGearId);
                        break;
                }
                break;
            case 2:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A05_NAME_005"];

                CreateInheritRefinery();
                m_popInheritCtrl.EntryAction(Enchantable);

                break;
            // Panel code 3 builds the reinforcement child, titled A05_NAME_002, and goes straight
            // to ShortCutRuneEnchant whatever the units digit is. m_nRefineryIndex stays 3
            // meanwhile.
            case 3:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A05_NAME_002"];

                CreateReinforcementRefinery();
                m_popReinforceCtrl.EntryAction(Enchantable);
                m_popReinforceCtrl.ShortCutRuneEnchant(sAccountHeroGearId);

                break;
        }

        // Each Create method has already reported its own page number, and this later call
        // overrides it. For example, 12 reports 1911 during CreateReinforcementRefinery and then
        // 1912 here.
        SetPopupPageEvent(1900 + nCombinationIndex);
    }

    /// <summary>
    /// Uses the same digit split as the overload above. Instead of running an operation, it selects
    /// one of the panel's tabs through ChangeDisplayMenuPage; for example, 13 turns on Toggle2 of
    /// the reinforcement child.
    /// </summary>
    public void ShortCutRefinery(int nCombinationIndex)
    {
        m_trnfBg.parent.GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
        m_trnfBg.Find("ImageTitle").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0.0f, 30.0f, 0.0f);
        m_trnfBg.GetComponent<Image>().enabled = true;

        if (m_nRefineryIndex != -1)
        {
            Destroy(m_trnfRefinery.gameObject);
        }

        m_nRefineryIndex = nCombinationIndex / 10 - 1;
        int nRefineryMenuNum = nCombinationIndex % 10 - 1;

        m_trnfBg.Find("ImageFrontMenu").gameObject.SetActive(false);

        switch (m_nRefineryIndex)
        {
            case 0:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A05_NAME_002"];

                CreateReinforcementRefinery();
                m_popReinforceCtrl.EntryAction(Enchantable);
                ChangeDisplayMenuPage(m_popReinforceCtrl.transform, nRefineryMenuNum);
                break;
            case 1:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A05_NAME_004"];

                CreateEnchantRefinery();
                m_popEnchantCtrl.EntryAction(Enchantable);
                ChangeDisplayMenuPage(m_popEnchantCtrl.transform, nRefineryMenuNum);
                break;
            case 2:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A05_NAME_005"];

                CreateInheritRefinery();
                m_popInheritCtrl.EntryAction(Enchantable);
                // The inherit panel always selects Toggle0 and passes the menu digit to
                // ChangeDisplayByButton instead. For example, 32 turns on Toggle0 and then calls
                // ChangeDisplayByButton(1).
                ChangeDisplayMenuPage(m_popInheritCtrl.transform, 0);
                m_popInheritCtrl.ChangeDisplayByButton(nRefineryMenuNum);
                break;
            case 3:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A05_NAME_006"];

                CreateMakingRefinery();
                m_popMakingCtrl.EntryAction(Enchantable);
                ChangeDisplayMenuPage(m_popMakingCtrl.transform, nRefineryMenuNum);
                break;
        }

        SetPopupPageEvent(1900 + nCombinationIndex);
    }

    /// <summary>
    /// Opens panel 3 directly and calls its ShortCutMarble, with the same layout switch and removal
    /// of any existing child as the shortcut methods. The only page reported is
    /// CreateMakingRefinery's 1944, and activation 19 is not checked.
    /// </summary>
    public void ShortCutMarble()
    {
        m_trnfBg.parent.GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
        m_trnfBg.Find("ImageTitle").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0.0f, 30.0f, 0.0f);
        m_trnfBg.GetComponent<Image>().enabled = true;

        m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A05_NAME_006"];
        m_trnfBg.Find("ImageFrontMenu").gameObject.SetActive(false);

        if (m_nRefineryIndex != -1)
        {
            Destroy(m_trnfRefinery.gameObject);
        }
        m_nRefineryIndex = 3;

        CreateMakingRefinery();
        m_popMakingCtrl.EntryAction(Enchantable);
        m_popMakingCtrl.ShortCutMarble();
    }

    /// <summary>
    /// Tears down the open panel by unhooking the child's events and destroying it. Cases 0, 2 and
    /// 3 do so only when the same activation check as OpenRefinerys passes, since a refused open
    /// records the index without building a child. The index returns to -1 only when no child
    /// transform remains; Unity's overloaded null comparison also counts a destroyed object as
    /// null.
    /// </summary>
    public void DestroyRefinery()
    {
        switch (m_nRefineryIndex)
        {
            case 0:
                if (IsMenuActivateEvent(6)) DestroyReinforcementRefinery();
                break;
            case 1:
                DestroyEnchantRefinery();
                break;
            case 2:
                if (IsMenuActivateEvent(18)) DestroyInheritRefinery();
                break;
            case 3:
                if (IsMenuActivateEvent(19)) DestroyMakingRefinery();
                break;
        }

        if (m_trnfRefinery == null)
        {
            m_nRefineryIndex = -1;
        }
    }

    /// <summary>
    /// Loads the prefab if needed, reports page 1911 and instantiates the child under the
    /// background. Zero anchored position, zero offsets and unit scale make the child's
    /// RectTransform fill its anchors inside m_trnfBg.
    /// </summary>
    private void CreateReinforcementRefinery()
    {
        if (m_objReinforcementRefinery == null)
        {
            m_objReinforcementRefinery = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "ReinforcementRefinery");
        }

        SetPopupPageEvent(1911);
        m_trnfRefinery = Instantiate(m_objReinforcementRefinery).transform;
        m_trnfRefinery.SetParent(m_trnfBg);
        m_trnfRefinery.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        m_trnfRefinery.GetComponent<RectTransform>().localScale = Vector3.one;
        m_trnfRefinery.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        m_trnfRefinery.GetComponent<RectTransform>().offsetMax = Vector2.zero;

        // Each X.Invoke captures this control's event delegate as it is at this moment. Outer
        // handlers must therefore be attached before the child is created: a null event here
        // throws, and handlers added later are not forwarded to this child.
        m_popReinforceCtrl = m_trnfRefinery.GetComponent<PopupReinforceControl>();
        m_popReinforceCtrl.SendEnchantGearEvent += SendEnchantGearEvent.Invoke;
        m_popReinforceCtrl.SendUltimateGearNormalEnchantEvent += SendUltimateGearNormalEnchantEvent.Invoke;
        m_popReinforceCtrl.SendEnchantGearElementalEvent += SendEnchantGearElementalEvent.Invoke;
        m_popReinforceCtrl.CreateAlertPopupEvent += CreateAlertPopup;
        m_popReinforceCtrl.CreateInfoPopupEvent += CreateInfoPopup;
        m_popReinforceCtrl.CreateSelectElementPopupEvent += CreateSelectElementPopup;
        m_popReinforceCtrl.IsMenuActivateEvent += IsMenuActivateEvent.Invoke;
        m_popReinforceCtrl.OpenGetWayEvent += OpenGetWayEvent.Invoke;
        m_popReinforceCtrl.ToastingEvent += ToastingEvent.Invoke;
        m_popReinforceCtrl.PlaySound += PlaySound.Invoke;
        m_popReinforceCtrl.UpdateBattlePowerEvent += UpdateBattlePowerEvent.Invoke;
        // Both shortcut events bind to ShortCutRefinery; the compiler picks whichever overload
        // matches each event's delegate type.
        m_popReinforceCtrl.ShortCutRefineryEvent += ShortCutRefinery;
        m_popReinforceCtrl.ShortCutRefineryDetailEvent += ShortCutRefinery;
        m_popReinforceCtrl.SendEnchantRuneEvent += SendEnchantRuneEvent.Invoke;
        m_popReinforceCtrl.SetPopupPageEvent += SetPopupPageEvent.Invoke;
        m_popReinforceCtrl.GoUltimateRefinery += GoUltimateRefinery.Invoke;
    }

    /// <summary>
    /// Unhooks the forwarded handlers, then destroys the child and clears both references. A -=
    /// with X.Invoke removes the earlier binding only if this control's event still holds the same
    /// delegate it held when the child was created.
    /// </summary>
    private void DestroyReinforcementRefinery()
    {
        m_popReinforceCtrl.SendEnchantGearEvent -= SendEnchantGearEvent.Invoke;
        m_popReinforceCtrl.SendEnchantGearElementalEvent -= SendEnchantGearElementalEvent.Invoke;
        m_popReinforceCtrl.CreateAlertPopupEvent -= CreateAlertPopup;
        m_popReinforceCtrl.CreateInfoPopupEvent -= CreateInfoPopup;
        m_popReinforceCtrl.CreateSelectElementPopupEvent -= CreateSelectElementPopup;
        m_popReinforceCtrl.OpenGetWayEvent -= OpenGetWayEvent.Invoke;
        m_popReinforceCtrl.ToastingEvent -= ToastingEvent.Invoke;
        m_popReinforceCtrl.PlaySound -= PlaySound.Invoke;
        m_popReinforceCtrl.UpdateBattlePowerEvent -= UpdateBattlePowerEvent.Invoke;
        m_popReinforceCtrl.ShortCutRefineryEvent -= ShortCutRefinery;
        m_popReinforceCtrl.ShortCutRefineryDetailEvent -= ShortCutRefinery;
        m_popReinforceCtrl.SendEnchantRuneEvent -= SendEnchantRuneEvent.Invoke;
        m_popReinforceCtrl.SetPopupPageEvent -= SetPopupPageEvent.Invoke;
        m_popReinforceCtrl.GoUltimateRefinery -= GoUltimateRefinery.Invoke;
        m_popReinforceCtrl = null;
        // Destroy is deferred to the end of the frame, so nulling the field right away is what
        // lets DestroyRefinery's null test see the panel as gone.
        Destroy(m_trnfRefinery.gameObject);
        m_trnfRefinery = null;
    }

    /// <summary>
    /// Follows the same build steps as CreateReinforcementRefinery, with the EnchantRefinery prefab
    /// and page 1921. This child forwards compose requests and has no element-popup hook.
    /// </summary>
    private void CreateEnchantRefinery()
    {
        if(m_objEnchantRefinery == null)
        {
            m_objEnchantRefinery = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "EnchantRefinery");
        }

        SetPopupPageEvent(1921);
        m_trnfRefinery = Instantiate(m_objEnchantRefinery).transform;
        m_trnfRefinery.SetParent(m_trnfBg);
        m_trnfRefinery.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        m_trnfRefinery.GetComponent<RectTransform>().localScale = Vector3.one;
        m_trnfRefinery.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        m_trnfRefinery.GetComponent<RectTransform>().offsetMax = Vector2.zero;

        m_popEnchantCtrl = m_trnfRefinery.GetComponent<PopupEnchantControl>();
        m_popEnchantCtrl.SendComposeGearEvent += SendComposeGearEvent.Invoke;
        m_popEnchantCtrl.IsMenuActivateEvent += IsMenuActivateEvent.Invoke;
        m_popEnchantCtrl.CreateAlertPopupEvent += CreateAlertPopup;
        m_popEnchantCtrl.CreateInfoPopupEvent += CreateInfoPopup;
        m_popEnchantCtrl.OpenGetWayEvent += OpenGetWayEvent.Invoke;
        m_popEnchantCtrl.ToastingEvent += ToastingEvent.Invoke;
        m_popEnchantCtrl.PlaySound += PlaySound.Invoke;
        m_popEnchantCtrl.UpdateBattlePowerEvent += UpdateBattlePowerEvent.Invoke;
        m_popEnchantCtrl.ShortCutRefineryEvent += ShortCutRefinery;
        m_popEnchantCtrl.ShortCutRefineryDetailEvent += ShortCutRefinery;
        m_popEnchantCtrl.SetPopupPageEvent += SetPopupPageEvent.Invoke;
        m_popEnchantCtrl.GoUltimateRefinery += GoUltimateRefinery.Invoke;
    }

    /// <summary>
    /// Reverses CreateEnchantRefinery's subscriptions, then destroys the child and clears both
    /// references.
    /// </summary>
    private void DestroyEnchantRefinery()
    {
        m_popEnchantCtrl.SendComposeGearEvent -= SendComposeGearEvent.Invoke;
        m_popEnchantCtrl.CreateAlertPopupEvent -= CreateAlertPopup;
        m_popEnchantCtrl.CreateInfoPopupEvent -= CreateInfoPopup;
        m_popEnchantCtrl.IsMenuActivateEvent -= IsMenuActivateEvent.Invoke;
        m_popEnchantCtrl.OpenGetWayEvent -= OpenGetWayEvent.Invoke;
        m_popEnchantCtrl.ToastingEvent -= ToastingEvent.Invoke;
        m_popEnchantCtrl.PlaySound -= PlaySound.Invoke;
        m_popEnchantCtrl.UpdateBattlePowerEvent -= UpdateBattlePowerEvent.Invoke;
        m_popEnchantCtrl.ShortCutRefineryEvent -= ShortCutRefinery;
        m_popEnchantCtrl.ShortCutRefineryDetailEvent -= ShortCutRefinery;
        m_popEnchantCtrl.SetPopupPageEvent -= SetPopupPageEvent.Invoke;
        m_popEnchantCtrl.GoUltimateRefinery -= GoUltimateRefinery.Invoke;
        m_popEnchantCtrl = null;
        Destroy(m_trnfRefinery.gameObject);
        m_trnfRefinery = null;
    }

    /// <summary>
    /// Inherit child, page 1931; it forwards its three inherit requests to the matching public
    /// events.
    /// </summary>
    private void CreateInheritRefinery()
    {
        if (m_objInheritRefinery == null)
        {
            m_objInheritRefinery = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "InheritRefinery");
        }
        SetPopupPageEvent(1931);
        m_trnfRefinery = Instantiate(m_objInheritRefinery).transform;
        m_trnfRefinery.SetParent(m_trnfBg);
        m_trnfRefinery.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        m_trnfRefinery.GetComponent<RectTransform>().localScale = Vector3.one;
        m_trnfRefinery.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        m_trnfRefinery.GetComponent<RectTransform>().offsetMax = Vector2.zero;

        m_popInheritCtrl = m_trnfRefinery.GetComponent<PopupInheritControl>();
        m_popInheritCtrl.SendInheritGearEnchantLevelEvent += SendInheritGearEnchantLevelEvent.Invoke;
        m_popInheritCtrl.SendInheritGearAttrEnchantLevelEvent += SendInheritGearAttrEnchantLevelEvent.Invoke;
        m_popInheritCtrl.SendInheritGearRuneEvent += SendInheritGearRuneEvent.Invoke;
        m_popInheritCtrl.CreateAlertPopupEvent += CreateAlertPopup;
        m_popInheritCtrl.CreateInfoPopupEvent += CreateInfoPopup;
        m_popInheritCtrl.OpenGetWayEvent += OpenGetWayEvent.Invoke;
        m_popInheritCtrl.ToastingEvent += ToastingEvent.Invoke;
        m_popInheritCtrl.PlaySound += PlaySound.Invoke;
        m_popInheritCtrl.UpdateBattlePowerEvent += UpdateBattlePowerEvent.Invoke;
        m_popInheritCtrl.ShortCutRefineryEvent += ShortCutRefinery;
        m_popInheritCtrl.ShortCutRefineryDetailEvent += ShortCutRefinery;
        m_popInheritCtrl.SetPopupPageEvent += SetPopupPageEvent.Invoke;
        m_popInheritCtrl.GoUltimateRefinery += GoUltimateRefinery.Invoke;
    }

    /// <summary>
    /// Reverses CreateInheritRefinery's subscriptions before destroying the child.
    /// </summary>
    private void DestroyInheritRefinery()
    {
        m_popInheritCtrl.SendInheritGearEnchantLevelEvent -= SendInheritGearEnchantLevelEvent.Invoke;
        m_popInheritCtrl.SendInheritGearAttrEnchantLevelEvent -= SendInheritGearAttrEnchantLevelEvent.Invoke;
        m_popInheritCtrl.SendInheritGearRuneEvent -= SendInheritGearRuneEvent.Invoke;
        m_popInheritCtrl.CreateAlertPopupEvent -= CreateAlertPopup;
        m_popInheritCtrl.CreateInfoPopupEvent -= CreateInfoPopup;
        m_popInheritCtrl.OpenGetWayEvent -= OpenGetWayEvent.Invoke;
        m_popInheritCtrl.ToastingEvent -= ToastingEvent.Invoke;
        m_popInheritCtrl.PlaySound -= PlaySound.Invoke;
        m_popInheritCtrl.UpdateBattlePowerEvent -= UpdateBattlePowerEvent.Invoke;
        m_popInheritCtrl.ShortCutRefineryEvent -= ShortCutRefinery;
        m_popInheritCtrl.ShortCutRefineryDetailEvent -= ShortCutRefinery;
        m_popInheritCtrl.SetPopupPageEvent -= SetPopupPageEvent.Invoke;
        m_popInheritCtrl.GoUltimateRefinery -= GoUltimateRefinery.Invoke;
        m_popInheritCtrl = null;
        Destroy(m_trnfRefinery.gameObject);
        m_trnfRefinery = null;
    }

    /// <summary>
    /// Making child, page 1944. Besides its three create requests, it can open the weapon-rune and
    /// armor-rune select popups.
    /// </summary>
    private void CreateMakingRefinery()
    {
        if (m_objMakingRefinery == null)
        {
            m_objMakingRefinery = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "MakingRefinery");
        }

        SetPopupPageEvent(1944);
        m_trnfRefinery = Instantiate(m_objMakingRefinery).transform;
        m_trnfRefinery.SetParent(m_trnfBg);
        m_trnfRefinery.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        m_trnfRefinery.GetComponent<RectTransform>().localScale = Vector3.one;
        m_trnfRefinery.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        m_trnfRefinery.GetComponent<RectTransform>().offsetMax = Vector2.zero;

        m_popMakingCtrl = m_trnfRefinery.GetComponent<PopupMakingControl>();
        m_popMakingCtrl.SendCreateJewelEvent += SendCreateJewelEvent.Invoke;
        m_popMakingCtrl.SendCreateShiningOrichalcumEvent += SendCreateShiningOrichalcumEvent.Invoke;
        m_popMakingCtrl.SendCreateMarbleEvent += SendCreateMarbleEvent.Invoke;
        m_popMakingCtrl.CreateAlertPopupEvent += CreateAlertPopup;
        m_popMakingCtrl.CreateInfoPopupEvent += CreateInfoPopup;
        m_popMakingCtrl.CreateSelectWeaponRuneEvent += CreateSelectWeaponRunePopup;
        m_popMakingCtrl.CreateSelectArmorRuneEvent += CreateSelectArmorRunePopup;
        m_popMakingCtrl.OpenGetWayEvent += OpenGetWayEvent.Invoke;
        m_popMakingCtrl.ToastingEvent += ToastingEvent.Invoke;
        m_popMakingCtrl.PlaySound += PlaySound.Invoke;
        m_popMakingCtrl.UpdateBattlePowerEvent += UpdateBattlePowerEvent.Invoke;
        m_popMakingCtrl.ShortCutRefineryEvent += ShortCutRefinery;
        m_popMakingCtrl.ShortCutRefineryDetailEvent += ShortCutRefinery;
        m_popMakingCtrl.SetPopupPageEvent += SetPopupPageEvent.Invoke;
        m_popMakingCtrl.GoUltimateRefinery += GoUltimateRefinery.Invoke;
    }

    /// <summary>
    /// Reverses CreateMakingRefinery's subscriptions, including the two rune-popup hooks, before
    /// destroying the child.
    /// </summary>
    private void DestroyMakingRefinery()
    {
        m_popMakingCtrl.SendCreateJewelEvent -= SendCreateJewelEvent.Invoke;
        m_popMakingCtrl.SendCreateShiningOrichalcumEvent -= SendCreateShiningOrichalcumEvent.Invoke;
        m_popMakingCtrl.SendCreateMarbleEvent -= SendCreateMarbleEvent.Invoke;
        m_popMakingCtrl.CreateAlertPopupEvent -= CreateAlertPopup;
        m_popMakingCtrl.CreateInfoPopupEvent -= CreateInfoPopup;
        m_popMakingCtrl.CreateSelectWeaponRuneEvent -= CreateSelectWeaponRunePopup;
        m_popMakingCtrl.CreateSelectArmorRuneEvent -= CreateSelectArmorRunePopup;
        m_popMakingCtrl.OpenGetWayEvent -= OpenGetWayEvent.Invoke;
        m_popMakingCtrl.ToastingEvent -= ToastingEvent.Invoke;
        m_popMakingCtrl.PlaySound -= PlaySound.Invoke;
        m_popMakingCtrl.UpdateBattlePowerEvent -= UpdateBattlePowerEvent.Invoke;
        m_popMakingCtrl.ShortCutRefineryEvent -= ShortCutRefinery;
        m_popMakingCtrl.ShortCutRefineryDetailEvent -= ShortCutRefinery;
        m_popMakingCtrl.SetPopupPageEvent -= SetPopupPageEvent.Invoke;
        m_popMakingCtrl.GoUltimateRefinery -= GoUltimateRefinery.Invoke;
        m_popMakingCtrl = null;
        Destroy(m_trnfRefinery.gameObject);
        m_trnfRefinery = null;
    }

    /// <summary>
    /// Builds the element select popup under this control at z -50, stretched to fill. Its labels
    /// are filled by m_popReinforceCtrl, which must be set; only the reinforcement child subscribes
    /// to this method.
    /// </summary>
    private void CreateSelectElementPopup()
    {
        if (m_bCheckInSelectElement == true) return;

        m_trnfSelectElementPopup = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "PopupSelectElement")).transform;
        // Gives the clone a fixed name in place of the "(Clone)" suffix that Instantiate adds.
        m_trnfSelectElementPopup.name = "PopupSelectElement";
        m_trnfSelectElementPopup.SetParent(transform);
        m_trnfSelectElementPopup.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0.0f, 0.0f, -50.0f);
        m_trnfSelectElementPopup.GetComponent<RectTransform>().localScale = Vector3.one;
        m_trnfSelectElementPopup.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        m_trnfSelectElementPopup.GetComponent<RectTransform>().offsetMax = Vector2.zero;

        m_popReinforceCtrl.InitElementPopupString();
        m_bCheckInSelectElement = true;
    }

    /// <summary>
    /// Builds the weapon-rune popup at z 0; its labels are filled by m_popMakingCtrl, since only
    /// the making child subscribes to this method.
    /// </summary>
    private void CreateSelectWeaponRunePopup()
    {
        if (m_bCheckInSelectWeaponRune == true) return;
        m_trnfSelectWeaponRunePopup = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "PopupSelectWeaponRune")).transform;
        m_trnfSelectWeaponRunePopup.name = "PopupSelectWeaponRune";
        m_trnfSelectWeaponRunePopup.SetParent(transform);
        m_trnfSelectWeaponRunePopup.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        m_trnfSelectWeaponRunePopup.GetComponent<RectTransform>().localScale = Vector3.one;
        m_trnfSelectWeaponRunePopup.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        m_trnfSelectWeaponRunePopup.GetComponent<RectTransform>().offsetMax = Vector2.zero;

        m_popMakingCtrl.InitWeaponRunePopupString();
        m_bCheckInSelectWeaponRune = true;
    }

    /// <summary>
    /// Builds the armor-rune popup the same way as the weapon-rune one, and it likewise relies on
    /// m_popMakingCtrl being set.
    /// </summary>
    private void CreateSelectArmorRunePopup()
    {
        if (m_bCheckInSelectArmorRune == true) return;

        m_trnfSelectArmorRunePopup = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "PopupSelectArmorRune")).transform;
        m_trnfSelectArmorRunePopup.name = "PopupSelectArmorRune";
        m_trnfSelectArmorRunePopup.SetParent(transform);
        m_trnfSelectArmorRunePopup.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        m_trnfSelectArmorRunePopup.GetComponent<RectTransform>().localScale = Vector3.one;
        m_trnfSelectArmorRunePopup.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        m_trnfSelectArmorRunePopup.GetComponent<RectTransform>().offsetMax = Vector2.zero;

        m_popMakingCtrl.InitArmorRunePopupString();
        m_bCheckInSelectArmorRune = true;
    }

    /// <summary>
    /// Builds the info popup at z -50. InitGearPopupString and InitItemPopupString find its parts
    /// through paths starting "PopupInfo/", so the rename must happen before they run.
    /// </summary>
    private void CreateInfoPopup()
    {
        if (m_bCheckInInfo == true) return;

        m_trnfInfoPopup = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "PopupInfo")).transform;
        m_trnfInfoPopup.name = "PopupInfo";
        m_trnfInfoPopup.SetParent(transform);
        m_trnfInfoPopup.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0.0f, 0.0f, -50.0f);
        m_trnfInfoPopup.GetComponent<RectTransform>().localScale = Vector3.one;
        m_trnfInfoPopup.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        m_trnfInfoPopup.GetComponent<RectTransform>().offsetMax = Vector2.zero;

        InitGearPopupString();
        InitItemPopupString();
        m_bCheckInInfo = true;
    }

    /// <summary>
    /// Builds the alert popup at z 0. It is renamed so that InitAlertPopupString and
    /// ChangeDisplayMenuPage can find it as "PopupAlert".
    /// </summary>
    private void CreateAlertPopup()
    {
        if (m_bCheckInAlert == true) return;

        m_trnfAlertPopup = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "PopupAlert")).transform;
        m_trnfAlertPopup.name = "PopupAlert";
        m_trnfAlertPopup.SetParent(transform);
        m_trnfAlertPopup.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        m_trnfAlertPopup.GetComponent<RectTransform>().localScale = Vector3.one;
        m_trnfAlertPopup.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        m_trnfAlertPopup.GetComponent<RectTransform>().offsetMax = Vector2.zero;

        InitAlertPopupString();
        m_bCheckInAlert = true;
    }

    /// <summary>
    /// Fills the alert's title and its apply and cancel labels. It must run after the popup has
    /// been parented and renamed, because the lookup starts from this control's transform.
    /// </summary>
    private void InitAlertPopupString()
    {
        Transform trnfBg = transform.Find("PopupAlert/PopupBackground");
        trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A03_NAME_005"];

        Transform trnfButtons = trnfBg.Find("ButtonApply");
        trnfButtons.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_018"];

        trnfButtons = trnfBg.Find("ButtonCancel");
        trnfButtons.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_019"];
    }

    /// <summary>
    /// Sets fixed labels in the gear info view: the section headings, the apply button and the
    /// option headings in the scroll view. The Piercing, Ultimate and Gem option buttons share the
    /// A03_BTN_042 text.
    /// </summary>
    private void InitGearPopupString()
    {
        Transform trnfInfoPopup = transform.Find("PopupInfo/ImageEquipmentInfo");
        Transform trnfSections = trnfInfoPopup.Find("Sections");

        trnfSections.Find("ItemSection/TextBattlePower").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_050"];
        trnfSections.Find("QualificationSection/TextQualification").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_279"];
        trnfSections.Find("QualificationSection/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_057"];
        trnfSections.Find("QualificationSection/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_058"];
        trnfSections.Find("OptionSection/TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
        trnfSections.Find("DisassembleSection/TextDisassemble").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_053"];

        trnfInfoPopup.Find("Buttons/ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_185"];

        Transform trnfEquipmentOptions = transform.Find("PopupInfo/ImageEquipmentOptions/Scroll View/Viewport/Content");
        trnfEquipmentOptions.Find("TextOptionChange").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_076"];
        trnfEquipmentOptions.Find("TextOptionRare").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_109"];
        trnfEquipmentOptions.Find("TextOptionRare/TextNo").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_178"];
        trnfEquipmentOptions.Find("TextOptionBless").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_173"];
        trnfEquipmentOptions.Find("TextOptionRare/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_040"];
        trnfEquipmentOptions.Find("TextOptionAttr/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_041"];
        trnfEquipmentOptions.Find("TextOptionPiercing/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_042"];
        trnfEquipmentOptions.Find("TextOptionUltimate/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_042"];
        trnfEquipmentOptions.Find("TextOptionGem/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_042"];
        trnfEquipmentOptions.Find("TextOptionRare/TextNo").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_178"];
    }

    /// <summary>
    /// Sets the fixed labels in the item info view of the same popup.
    /// </summary>
    private void InitItemPopupString()
    {
        Transform trnfItemInfoPopup = transform.Find("PopupInfo/ImageItemInfo");
        trnfItemInfoPopup.Find("Item/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_185"];
        trnfItemInfoPopup.Find("Item/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];

        trnfItemInfoPopup.Find("Item/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_186"];
        trnfItemInfoPopup.Find("SellDiv/TextSellPrice").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_188"];
    }

    /// <summary>
    /// Parents a result effect under the background, places it at (-187, 0, 0) at unit scale and
    /// destroys it after 2 seconds. IResultSuccessEffect below does the same with a 3.5-second
    /// wait.
    /// </summary>
    private IEnumerator IResultEffect(Transform trnfEffect)
    {
        trnfEffect.transform.SetParent(m_trnfBg);
        trnfEffect.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-187.0f, 0.0f, 0.0f);
        trnfEffect.GetComponent<RectTransform>().localScale = Vector3.one;

        yield return new WaitForSeconds(2.0f);
        Destroy(trnfEffect.gameObject);
    }

    private IEnumerator IResultSuccessEffect(Transform trnfEffect)
    {
        trnfEffect.transform.SetParent(m_trnfBg);
        trnfEffect.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-187.0f, 0.0f, 0.0f);
        trnfEffect.GetComponent<RectTransform>().localScale = Vector3.one;

        yield return new WaitForSeconds(3.5f);
        Destroy(trnfEffect.gameObject);
    }


    /// <summary>
    /// PointerDown callback attached in InitButton; it raises PlaySound with "BTN", so a handler
    /// must be attached.
    /// </summary>
    private void PlayButtonSound(BaseEventData data)
    {
        PlaySound("BTN");
    }

    /// <summary>
    /// Hides the alert popup if it is active; GameObject.Find skips inactive objects and needs the
    /// host to be named PanelPopupRefinery. It then turns on the child's "Toggles/Toggle" plus the
    /// index, so 2 selects Toggles/Toggle2. A missing toggle makes Find return null, and the
    /// GetComponent call then throws.
    /// </summary>
    private void ChangeDisplayMenuPage(Transform trnfRefinery, int nDisplayIndex)
    {
        GameObject objAlertPopup = GameObject.Find("PanelPopupRefinery/PopupAlert");

        if (objAlertPopup != null)
        {
            objAlertPopup.SetActive(false);
        }

        Debug.Log(nDisplayIndex + "nDisplayIndex");
        trnfRefinery.transform.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>().isOn = true;
    }

    /// <summary>
    /// Shows or hides the notice mark on the open child's first tab: Toggles/Toggle0 for panel 0
    /// and Toggles/Button0 for the others. At index -1 nothing changes; for 0 to 3 the matching
    /// control field must be set.
    /// </summary>
    private void ActivateNoticeEnchantable()
    {
        switch (m_nRefineryIndex)
        {
            case 0:
                m_popReinforceCtrl.transform.Find("Toggles/Toggle0/ContentsNoticeMark").gameObject.SetActive(Enchantable);
                break;
            case 1:
                m_popEnchantCtrl.transform.Find("Toggles/Button0/ContentsNoticeMark").gameObject.SetActive(Enchantable);
                break;
            case 2:
                m_popInheritCtrl.transform.Find("Toggles/Button0/ContentsNoticeMark").gameObject.SetActive(Enchantable);
                break;
            case 3:
                m_popMakingCtrl.transform.Find("Toggles/Button0/ContentsNoticeMark").gameObject.SetActive(Enchantable);
                break;
        }
    }

    /// <summary>
    /// Wraps text in a rich-text color tag for types 1, 4, 6 and 8. Any other type returns an empty
    /// string, dropping the text; for example, (6, "A") gives
    /// "&lt;color=#74E521FF&gt;A&lt;/color&gt;".
    /// </summary>
    private string CoverColorToString(int nColorType, string sContents)
    {
        string sResult = string.Empty;
        switch (nColorType)
        {
            case 1:
                sResult = "<color=#FFFFFFFF>" + sContents + "</color>";
                break;
            case 4:
                sResult = "<color=#DBA771FF>" + sContents + "</color>";
                break;
            case 6:
                sResult = "<color=#74E521FF>" + sContents + "</color>";
                break;
            case 8:
                sResult = "<color=#FF0000FF>" + sContents + "</color>";
                break;
        }

        return sResult;
    }

    /// <summary>
    /// Returns the RRGGBBAA hex without "#" for types 4, 6 and 8. Every other type, including 1,
    /// gives an empty string.
    /// </summary>
    private string GetHaxColor(int nColorType)
    {
        string sResult = string.Empty;
        switch (nColorType)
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

    /// <summary>
    /// Maps a type to a Color32 and defaults to opaque white for types not listed; the trailing
    /// comments give each value in hex.
    /// </summary>
    private Color32 GetColor32(int nColorType)
    {
        Color32 result = new Color32(255, 255, 255, 255);
        switch (nColorType)
        {
            case 1:
                result = new Color32(255, 255, 255, 255); //FFFFFFFF
                break;
            case 4:
                result = new Color32(219, 167, 113, 255); //DBA771FF
                break;
            case 5:
                result = new Color32(255, 213, 44, 255);  //ffd52c
                break;
            case 6:
                result = new Color32(116, 229, 33, 255); //74E521FF
                break;
            case 7:
                result = new Color32(252, 41, 255, 255); //fc29ff
                break;
            case 8:
                result = new Color32(255, 0, 0, 255); //FF0000FF
                break;
            case 9:
                result = new Color32(16, 213, 255, 255); //10d5ff
                break;
            case 10:
                result = new Color32(255, 114, 0, 255); //ff7200
                break;
            case 17:
                result = new Color32(255, 100, 184, 255); //ff64b8
                break;
        }

        return result;
    }

    /// <summary>
    /// Handles an enchant result. Success shows the shared success effect. Failure instantiates
    /// "FailEffect", runs it through IResultEffect so it is removed after 2 seconds, and plays
    /// "FAIL". The result is then passed to the reinforcement child, which must be open.
    /// </summary>
    public void UpdateEnchantGear(int nEnchantLevel, bool bOwned, bool bIsSuccess)
    {
        if (bIsSuccess == true)
        {
            ShowSuccessEffect();
        }
        else
        {
            RectTransform failEffect = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "FailEffect")).GetComponent<RectTransform>();
            StartCoroutine(IResultEffect(failEffect.transform));
            PlaySound("FAIL");
        }

        m_popReinforceCtrl.UpdateEnchantGear(nEnchantLevel, bOwned, bIsSuccess);
    }

    /// <summary>
    /// Instantiates "SuccessEffect" and plays "SUCCESS". StartCoroutine runs IResultSuccessEffect
    /// up to its first yield before returning, so the reparenting, the move to (-187, 0, 0) and the
    /// unit scale replace the zero position and half scale set here. The effect is removed after
    /// 3.5 seconds.
    /// </summary>
    private void ShowSuccessEffect()
    {
        RectTransform successEffect = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "SuccessEffect")).GetComponent<RectTransform>();
        successEffect.anchoredPosition3D = Vector3.zero;
        successEffect.rotation = Quaternion.Euler(Vector3.zero);
        successEffect.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        StartCoroutine(IResultSuccessEffect(successEffect.transform));
        PlaySound("SUCCESS");
    }

    /// <summary>
    /// These reinforcement results have no failure branch; the success effect always plays before
    /// the child is updated.
    /// </summary>
    public void UpdateUltimateGearNormalEnchant(PDAccountHeroGearEx accountHeroGear)
    {
        ShowSuccessEffect();
        m_popReinforceCtrl.UpdateUltimateGearNormalEnchant(accountHeroGear);
    }

    public void UpdateGearAttributeEnchant()
    {
        ShowSuccessEffect();
        m_popReinforceCtrl.UpdateGearAttributeEnchant();
    }

    /// <summary>
    /// A failed rune enchant uses the "FailEffect" prefab, as UpdateEnchantGear does. The success
    /// flag is not forwarded to the child.
    /// </summary>
    public void UpdateGearRuneEnchant(bool bSuccess)
    {
        if (bSuccess == true)
        {
            ShowSuccessEffect();
        }
        else
        {
            RectTransform successEffect = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "FailEffect")).GetComponent<RectTransform>();
            StartCoroutine(IResultEffect(successEffect.transform));
            PlaySound("FAIL");
        }

        m_popReinforceCtrl.UpdateGearRuneEnchant();
    }

    public void UpdateChangeGearElemental(int nElementalId)
    {
        ShowSuccessEffect();
        m_popReinforceCtrl.UpdateChangeGearElemental(nElementalId);
    }

    /// <summary>
    /// A compose result always shows the success effect, then goes to the enchant child, which must
    /// be open.
    /// </summary>
    public void UpdateComposeGear(int nGearId, bool bOwned, PDAccountHeroGearAttribute[] pdAccountHeroGearAttribute)
    {
        ShowSuccessEffect();
        m_popEnchantCtrl.UpdateComposeGear(nGearId, bOwned, pdAccountHeroGearAttribute);
    }

    /// <summary>
    /// A failed transcend uses the "FailedEffect" prefab rather than "FailEffect". The success flag
    /// is forwarded along with the grade and attributes.
    /// </summary>
    public void UpdateTranscendGear(int nGrade, bool bOwned, bool bIsSuccess, PDAccountHeroGearAttribute[] pdAccountHeroGearAttribute)
    {
        if (bIsSuccess == true)
        {
            ShowSuccessEffect();
        }
        else
        {
            RectTransform failedEffect = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "FailedEffect")).GetComponent<RectTransform>();
            StartCoroutine(IResultEffect(failedEffect.transform));
            PlaySound("FAIL");
        }

        m_popEnchantCtrl.UpdateTranscendGear(nGrade, bOwned, bIsSuccess, pdAccountHeroGearAttribute);
    }

    /// <summary>
    /// Inherit results show the success effect or "FailedEffect", then pass the extraction and
    /// inherit values unchanged to the inherit child.
    /// </summary>
    public void UpdateInheritGearEnchantLevel(int nExtractionEnchantLevel, int nExtractionAwakeningLevel, int nInheritEnchantLevel, int nInheritAwakeningLevel, bool bOwned, bool bSuccess)
    {
        if (bSuccess == true)
        {
            ShowSuccessEffect();
        }
        else
        {
            RectTransform failedEffect = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "FailedEffect")).GetComponent<RectTransform>();
            StartCoroutine(IResultEffect(failedEffect.transform));
            PlaySound("FAIL");
        }

        m_popInheritCtrl.UpdateInheritGearEnchantLevel(nExtractionEnchantLevel, nExtractionAwakeningLevel, nInheritEnchantLevel, nInheritAwakeningLevel, bOwned, bSuccess);
    }

    public void UpdateInheritGearAttrEnchantLevel(int nExtractionGearAttrEnchantLevel, int nInheritGearAttrEnchantLevel, bool bOwned, bool bSuccess)
    {
        if (bSuccess == true)
        {
            ShowSuccessEffect();
        }
        else
        {
            RectTransform failedEffect = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "FailedEffect")).GetComponent<RectTransform>();
            StartCoroutine(IResultEffect(failedEffect.transform));
            PlaySound("FAIL");
        }

        m_popInheritCtrl.UpdateInheritGearAttrEnchantLevel(nExtractionGearAttrEnchantLevel, nInheritGearAttrEnchantLevel, bOwned, bSuccess);
    }

    public void UpdateInheritGearRune(PDAccountHeroGearRune[] extractionGearRunes, PDAccountHeroGearRune[] inheritGearRunes, bool inheritGearOwned, bool bSuccess)
    {
        if (bSuccess == true)
        {
            ShowSuccessEffect();
        }
        else
        {
            RectTransform failedEffect = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "FailedEffect")).GetComponent<RectTransform>();
            StartCoroutine(IResultEffect(failedEffect.transform));
            PlaySound("FAIL");
        }

        m_popInheritCtrl.UpdateInheritGearRune(extractionGearRunes, inheritGearRunes, inheritGearOwned, bSuccess);
    }

    /// <summary>
    /// The jewel, orichalcum and rune mount/remove results always show the success effect; the
    /// making child must be open.
    /// </summary>
    public void UpdateCreateJewel()
    {
        ShowSuccessEffect();
        m_popMakingCtrl.UpdateCreateJewel();
    }

    public void UpdateCreateShiningOrichalcum()
    {
        ShowSuccessEffect();
        m_popMakingCtrl.UpdateCreateShiningOrichalcum();
    }

    public void UpdateMountRune(int nSocketNo, bool bOwned)
    {
        ShowSuccessEffect();
        m_popMakingCtrl.UpdateMountRune(nSocketNo, bOwned);
    }

    public void UpdateRemoveRune(bool bOwned)
    {
        ShowSuccessEffect();
        m_popMakingCtrl.UpdateRemoveRune(bOwned);
    }

    /// <summary>
    /// A failed marble creation uses "FailedEffect". bIsSuccess is not passed on to
    /// UpdateCreateMarble.
    /// </summary>
    public void UpdateCreateMarble(bool bIsSuccess)
    {
        if (bIsSuccess == true)
        {
            ShowSuccessEffect();
        }
        else
        {
            RectTransform failedEffect = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "FailedEffect")).GetComponent<RectTransform>();
            StartCoroutine(IResultEffect(failedEffect.transform));
            PlaySound("FAIL");
        }

        m_popMakingCtrl.UpdateCreateMarble();
    }

    /// <summary>
    /// Delegate types for this control's events. The children's events are bound to these through
    /// the Invoke method groups in the Create methods, which compile only when the signatures are
    /// compatible.
    /// </summary>
    public delegate void ToastingDelegate(string Msg, int type, ToastPosition position);
    public delegate void PlaySoundDelegate(string sSnd);
    public delegate void OpenGetWayDelegate(ShortageItem shortage, Transform trnfCallPopup);
    public delegate void ToggleMainCameraDelegate(bool isVisible);

    /// <summary>
    /// Reports whether a menu activation number is unlocked. This control gates panels 0, 2 and 3
    /// and the button locks with numbers 6, 18 and 19.
    /// </summary>
    public delegate bool IsMenuActivate(int nActivationNo);
    public delegate void SendEnchantGearDelegate(string sAccountHeroGearID, bool bUseOwn, bool bUseProtection, int nAssistantItemId);
    public delegate void SendUltimateGearNormalEnchantDelegate(string sTargetGearId, string sMaterialGearId, int nSubMaterialItemId, bool bUseOwn);
    public delegate void SendEnchantGearElementalDelegate(string sAccountHeroGearID, bool bUseOwn);
    public delegate void SendComposeGearDelegate(string sMainGearId, string sSubGearId1, string sSubGearId2, bool bUseOwn, int assistantItemId);
    public delegate void SendInheritGearEnchantLevelDelegate(string sExtractionGearID, string sInheritGearID, bool bUseOwn, bool bUseDia);
    public delegate void SendInheritGearAttrEnchantLevelDelegate(string sExtractionGearID, string sInheritGearID, bool bUseOwn, bool bUseDia);
    public delegate void SendInheritGearRuneDelegate(string sExtractionGearID, string sInheritGearID, bool bUseOwn, bool bUseDia);
    public delegate void SendCreateJewelDelegate(int nItemId, bool bUseOwn);
    public delegate void SendCreateShiningOrichalcumDelegate(bool bUseOwn);
    public delegate void SendCreateMarbleDelegate(bool bUseOwn);
    public delegate void SendEnchantRuneDelegate(string sAccountHeroGearID, int nRuneID, bool bUseProtection);
    public delegate void UpdateBattlePowerDelegate();
    public delegate void SetPopupPageDelegate(int nPg);
    public delegate void GoUltimateRefineryDelegate(int nDv, string sAccountHeroGearId);
    /// <summary>
    /// Events raised toward the outside, mostly forwarded from children. PlaySound, ToastingEvent,
    /// IsMenuActivateEvent and SetPopupPageEvent are also invoked directly here, and those calls
    /// throw NullReferenceException if no handler is attached.
    /// </summary>
    public event SendEnchantGearDelegate SendEnchantGearEvent;
    public event SendUltimateGearNormalEnchantDelegate SendUltimateGearNormalEnchantEvent;
    public event SendEnchantGearElementalDelegate SendEnchantGearElementalEvent;
    public event SendComposeGearDelegate SendComposeGearEvent;
    public event SendInheritGearEnchantLevelDelegate SendInheritGearEnchantLevelEvent;
    public event SendInheritGearAttrEnchantLevelDelegate SendInheritGearAttrEnchantLevelEvent;
    public event SendInheritGearRuneDelegate SendInheritGearRuneEvent;
    public event SendCreateJewelDelegate SendCreateJewelEvent;
    public event SendCreateShiningOrichalcumDelegate SendCreateShiningOrichalcumEvent;
    public event SendCreateMarbleDelegate SendCreateMarbleEvent;
    public event PlaySoundDelegate PlaySound;
    public event ToastingDelegate ToastingEvent;
    public event OpenGetWayDelegate OpenGetWayEvent;
    public event UpdateBattlePowerDelegate UpdateBattlePowerEvent;
    public event IsMenuActivate IsMenuActivateEvent;
    public event ToggleMainCameraDelegate ToggleMainCameraEvent;
    public event SetPopupPageDelegate SetPopupPageEvent;
    public event SendEnchantRuneDelegate SendEnchantRuneEvent;
    public event GoUltimateRefineryDelegate GoUltimateRefinery;
}
