/*
 * Runs a four-tab guild management panel. A tab index picks one of four display prefabs, which is
 * instantiated under this object the first time it is shown, set up once, and afterwards only
 * shown or hidden. Each tab asks the parent PopupGuildControl for data through its Send methods,
 * and the public Update methods, called from outside with results, refill cards or fields. Card
 * lists are rebuilt one card per frame by coroutines whose handles also act as busy flags that
 * block card clicks. Member, guild card and application selections are kept in fields that several
 * later Update methods read.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using ClientCommon.PacketData;
using RTLService;

/// <summary>
/// Reads and writes the shared character state through Config.instance.SelectedPlayCharacter.Guild.
/// Several methods change that shared guild object directly: its master id and name, its auto-join
/// flag and its member list.
/// </summary>
public class PopupGuildManagementControl : MonoBehaviour
{
    /// <summary>
    /// Found in EntryAction with GetComponentInParent. Every Send, popup and parent toast goes
    /// through it. The button lambdas set in InitString read this field only when clicked, so they
    /// work once EntryAction has run.
    /// </summary>
    private PopupGuildControl m_guildControl;

    private UnityEngine.UI.Text m_textNotice;

    /// <summary>
    /// Display prefabs by tab index, fetched by LoadResource or on demand by ChangeDisplay.
    /// m_trnfDisplay holds the instances made from them, and each slot stays null until that tab is
    /// first opened.
    /// </summary>
    private GameObject[] m_objDisplay = new GameObject[k_nDisplayCount];
    private Transform[] m_trnfDisplay = new Transform[k_nDisplayCount];
    /// <summary>
    /// Index of the visible tab. It stays -1 until the first OnChangeLeftToggleValue, and
    /// ChangeDisplay indexes the arrays with it, so ChangeDisplay must run only after an index is
    /// set.
    /// </summary>
    private int m_nDisplayIndex = -1;
    private const int k_nDisplayCount = 4;
    /// <summary>
    /// Cached countdown labels, one for the own-guild tab and one for the other-guild info display.
    /// Each is looked up on the first SetTime call that reaches it.
    /// </summary>
    private Text m_textRemainingTime;
    private Text m_textRemainingTimeOtherGuild;

    private InputField m_noticeInputField;
    /// <summary>
    /// Notice text saved when editing starts, so GuildMessageCancel can put it back.
    /// </summary>
    private string m_guildMessage;

    /// <summary>
    /// After UpdateGuildRequestGuildMemberList this refers to the guild's own GuildMemberList
    /// object, so a removal through either reference changes both.
    /// </summary>
    private List<GuildMember> m_guildMemberList = new List<GuildMember>();
    private List<GuildMember> m_guildMemberFilteredList = new List<GuildMember>();
    private GameObject m_objGuildMemberCard;
    private Transform m_trnfGuildMemberContent;
    private Transform m_trnfGuildMemberMenu;
    private Transform m_trnfGuildMemberSelectImage;
    private Transform m_trnfGuildMemberFilter;
    private Transform m_trnfGuildMemberFilterButton;
    private int m_nSelectedGuildMemberId;
    /// <summary>
    /// Member filter used by UpdateGuildMemberCardList. 0 shows everyone, 1 shows members whose
    /// LogoutTime is DateTime.MinValue, and 2 shows the rest. m_sFilterString is indexed the same
    /// way.
    /// </summary>
    private int m_nGuildMemberFilterIndex;
    private string[] m_sFilterString;
    /// <summary>
    /// Member the menu acts on, or null when nothing is selected. The menu buttons,
    /// UpdateGuildBanish, UpdateGuildChangeMemberGrade and UpdateGuildMandate all read it, so a
    /// member must be selected before any of them runs.
    /// </summary>
    private GuildMember m_selectedMember;
    /// <summary>
    /// Non-null while UpdateGuildMemberCardList is running. Card clicks check it and show a toast
    /// instead of selecting.
    /// </summary>
    private Coroutine m_updatingGuildMember;

    private Transform m_trnfGuildListMenuBg;
    private Transform m_trnfGuildListSelectImage;
    private Transform m_trnfGuildListContent;
    private RectTransform m_trnfGuildInfoDisplay;
    private List<GuildCard> m_guildCardList = new List<GuildCard>();
    private GameObject m_objGuildCard;
    private GameObject m_objGuildInfoDisplay;
    private Toggle m_toggleAuto;
    /// <summary>
    /// GuildCard is a value type, so this holds a copy of the chosen list entry. Null means no
    /// guild is selected.
    /// </summary>
    private Nullable<GuildCard> m_selectedGuildCard;
    private Coroutine m_updatingGuildList;
    /// <summary>
    /// Handle of the other-guild countdown coroutine. That coroutine clears it when it ends.
    /// </summary>
    private Coroutine m_updateTime;

    private Transform m_trnfGuildHistoryContent;
    private GameObject m_objGuildHistory;
    /// <summary>
    /// Created by InitGuildHistory. UpdateGuildActiveJournal needs it to exist.
    /// </summary>
    private List<GuildActiveLog> m_GuildActiveLogList;
    private Coroutine m_updatingHistory;

    private Transform m_trnfGuildApplicationDisplay;
    private Transform m_trnfGuildApplicationContent;
    private Transform m_trnfGuildApplicationSelectImage;
    private GameObject m_objGuildApplicationDisplay;
    private GameObject m_objGuildApplicationCard;
    /// <summary>
    /// Created by InitApplicationListDisplay, so it is null until the application display is first
    /// opened.
    /// </summary>
    private List<GuildApplication> m_guildApplicationList;
    /// <summary>
    /// Set when a card's accept or refuse button is pressed, or when a card is selected.
    /// UpdateGuildApplyAccept and UpdateGuildApplyRefuse remove this entry.
    /// </summary>
    private Nullable<GuildApplication> m_selectedApplication;
    private Coroutine m_updatingApplication;

    /// <summary>
    /// Auto-join value the panel last chose. UpdateGuildChangeAutoJoin writes it back into the
    /// guild and the toggle.
    /// </summary>
    private bool m_bGuildAutoJoin;

    /// <summary>
    /// Toast requests raised by DisplayToasting, with type 0 and a centered position.
    /// </summary>
    public delegate void ToastingDelegate(string Msg, int type, ToastPosition position);
    public event ToastingDelegate ToastingEvent;

    /// <summary>
    /// LoadResource runs as a coroutine, so at least one fixed update passes before any prefab is
    /// fetched, while the labels and toggle listeners are set at once. The own-guild countdown
    /// starts here only if the guild was already disbanding when the panel woke.
    /// </summary>
    private void Awake()
    {
        StartCoroutine(LoadResource());
        InitTransform();
        InitString();
        InitToggle();
        if (Config.instance.SelectedPlayCharacter.Guild.IsDisbanding)
        {
            StartCoroutine(UpdateTime());
        }
    }

    private void InitTransform()
    {
    }

    /// <summary>
    /// Labels the four tabs and the four extra buttons. Each button's listeners are cleared before
    /// one is added, so repeated calls never stack handlers. The OpenGuild arguments are passed
    /// exactly as they stand.
    /// </summary>
    private void InitString()
    {
        Transform trnfToggles = transform.Find("Toggles");
        trnfToggles.Find("Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_010"];
        trnfToggles.Find("Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_012"];
        trnfToggles.Find("Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_011"];
        trnfToggles.Find("Toggle3/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_013"];

        trnfToggles.Find("Button0/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_050"];
        trnfToggles.Find("Button0").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfToggles.Find("Button0").GetComponent<Button>().onClick.AddListener(
            () => m_guildControl.OpenGuild(20, 0)
        );

        trnfToggles.Find("Button1/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_051"];
        trnfToggles.Find("Button1").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfToggles.Find("Button1").GetComponent<Button>().onClick.AddListener(
            () => m_guildControl.OpenGuild(20, 1)
        );

        trnfToggles.Find("Button2/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_057"];
        trnfToggles.Find("Button2").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfToggles.Find("Button2").GetComponent<Button>().onClick.AddListener(
            () => m_guildControl.OpenGuild(30, 0)
        );

        trnfToggles.Find("Button3/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_055"];
        trnfToggles.Find("Button3").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfToggles.Find("Button3").GetComponent<Button>().onClick.AddListener(
            () => m_guildControl.OpenGuild(40, 0)
        );
    }

    /// <summary>
    /// Wires each of the four tab toggles. Turning one on selects its display and requests data.
    /// Turning one off only restyles its label.
    /// </summary>
    private void InitToggle()
    {
        Transform trnfToggles = transform.Find("Toggles");
        for (int i = 0; i < k_nDisplayCount; i++)
        {
            // Copy of the loop variable. A for loop shares one variable across iterations, so a
            // lambda capturing i would see its final value of 4 in every handler. This
            // per-iteration local keeps each tab's own index.
            int nIndex = i;
            trnfToggles.Find("Toggle" + nIndex).GetComponent<Toggle>().onValueChanged.AddListener(
                value =>
                {
                    if (value)
                        OnChangeLeftToggleValue(nIndex);
                    else
                        OffChangeLeftToggleValue(nIndex);
                }
            );
        }
    }

    /// <summary>
    /// Fetches the four tab prefabs one per fixed update, then the application display prefab,
    /// spreading the work over several physics steps. A tab opened before its turn is fetched by
    /// ChangeDisplay instead.
    /// </summary>
    private IEnumerator LoadResource()
    {
        for (int i = 0; i < k_nDisplayCount; i++)
        {
            yield return new WaitForFixedUpdate();
            m_objDisplay[i] = GetDisplayObject(i);
        }
        yield return new WaitForFixedUpdate();
        m_objGuildApplicationDisplay = Config.instance.LoadBundleAsset<GameObject>("gui_guild", "DisplayGuildApplication");
    }

    /// <summary>
    /// Entry point from outside: finds the parent control, turns the requested tab on, then styles
    /// every tab. Setting isOn raises onValueChanged only when the value actually changes, so the
    /// loop makes sure all four labels and the chosen display are applied even if that toggle was
    /// already on.
    /// </summary>
    public void EntryAction(int nToggleIndex)
    {
        m_guildControl = transform.GetComponentInParent<PopupGuildControl>();
        transform.Find("Toggles/Toggle" + nToggleIndex).GetComponent<Toggle>().isOn = true;
        for (int i = 0; i < k_nDisplayCount; i++)
        {
            if (i == nToggleIndex)
                OnChangeLeftToggleValue(i);
            else
                OffChangeLeftToggleValue(i);
        }
    }

    /// <summary>
    /// Selects a tab: restyles its label, shows its display (creating and initializing it on first
    /// use), hides the two overlay displays that sit beside the tabs, then requests fresh data for
    /// the tab.
    /// </summary>
    private void OnChangeLeftToggleValue(int nDisplayIndex)
    {
        Toggle toggle = transform.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
        ChangeToggleLabel(toggle);

        m_nDisplayIndex = nDisplayIndex;
        // ChangeDisplay must run before the switch below. On a first visit it calls
        // InitGuildMemberList or InitGuildList, which set m_trnfGuildMemberSelectImage and
        // m_toggleAuto, and those cases use both.
        ChangeDisplay();
        if (m_trnfGuildInfoDisplay != null)
            m_trnfGuildInfoDisplay.gameObject.SetActive(false);
        if (m_trnfGuildApplicationDisplay != null)
            m_trnfGuildApplicationDisplay.gameObject.SetActive(false);

        // Each case clears the tab's previous selection, so a stale highlight or menu does not
        // survive the list refresh. Tab 3 asks for the journal when the player has a guild and for
        // the invite list otherwise, matching the prefab GetDisplayObject chose.
        switch (nDisplayIndex)
        {
            case 0:
                m_guildControl.SendGuildInfo();
                break;
            case 1:
                m_guildControl.SendGuildRequestGuildMemberList();
                CloseGuildMemberMenu();
                m_trnfGuildMemberSelectImage.gameObject.SetActive(false);
                if (m_trnfGuildApplicationDisplay != null)
                    CloseApplicationListDisplay();
                m_selectedMember = null;
                break;
            case 2:
                // The guild-list request passes the auto toggle's current state, the same value
                // the toggle sends when flipped.
                m_guildControl.SendGuildRequestGuildList(m_toggleAuto.isOn);
                CloseGuildMenu();
                m_trnfGuildListSelectImage.gameObject.SetActive(false);
                m_selectedGuildCard = null;
                break;
            case 3:
                if(m_guildControl.HasGuild == true)
                    m_guildControl.SendGuildActiveJournal();
                else
                    m_guildControl.SendGuildRequestGuildInviteList();
                break;
        }
    }

    private void OffChangeLeftToggleValue(int nDisplayIndex)
    {
        Toggle toggle = transform.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
        ChangeToggleLabel(toggle);
    }

    /// <summary>
    /// Active tabs get a 33-point brown label with its outline on, inactive ones a 30-point light
    /// label without it. resizeTextMaxSize is set to match so best-fit text never grows past the
    /// chosen size.
    /// </summary>
    private void ChangeToggleLabel(Toggle toggle)
    {
        Text text = toggle.transform.Find("Label").GetComponent<Text>();
        if (toggle.isOn)
        {
            text.fontSize = 33;
            text.resizeTextMaxSize = 33;
            text.color = new Color32(109, 60, 30, 255);
            text.GetComponent<Outline>().enabled = true;
        }
        else
        {
            text.fontSize = 30;
            text.resizeTextMaxSize = 30;
            text.color = new Color32(219, 167, 113, 255);
            text.GetComponent<Outline>().enabled = false;
        }
    }

    /// <summary>
    /// Hides every instantiated display, then shows the current one. The first time a tab is shown,
    /// its prefab is instantiated under this object and its Init method runs. Later visits only
    /// reactivate it, so each Init runs once per instance.
    /// </summary>
    private void ChangeDisplay()
    {
        for (int i = 0; i < m_trnfDisplay.Length; i++)
        {
            if (m_trnfDisplay[i] != null)
                m_trnfDisplay[i].gameObject.SetActive(false);
        }

        if (m_trnfDisplay[m_nDisplayIndex] == null)
        {
            if (m_objDisplay[m_nDisplayIndex] == null)
            {
                m_objDisplay[m_nDisplayIndex] = GetDisplayObject(m_nDisplayIndex);
            }

            // Instantiate without a parent followed by SetParent keeps the world position and
            // scale, which is why the anchored position and scale are reset right after.
            m_trnfDisplay[m_nDisplayIndex] = Instantiate(m_objDisplay[m_nDisplayIndex]).transform;
            m_trnfDisplay[m_nDisplayIndex].SetParent(transform);
            m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().localScale = Vector3.one;

            switch (m_nDisplayIndex)
            {
                case 0:
                    InitMyGuild();
                    break;
                case 1:
                    InitGuildMemberList();
                    break;
                case 2:
                    InitGuildList();
                    break;
                case 3:
                    InitGuildHistory();
                    break;
            }
        }
        else
            m_trnfDisplay[m_nDisplayIndex].gameObject.SetActive(true);
    }

    /// <summary>
    /// True when the selected character's name equals the guild's MasterName. UpdateGuildMandate
    /// changes MasterName, so this result flips after a mandate.
    /// </summary>
    private bool bIsGuildMaster
    {
        get { return Config.instance.SelectedPlayCharacter.Name == Config.instance.SelectedPlayCharacter.Guild.MasterName; }
    }

    /// <summary>
    /// Sets the fixed labels of the own-guild tab and hides the three notice-edit buttons, then
    /// requests guild info. The values themselves are filled by UpdateMyGuild, which
    /// UpdateGuildInfo invokes.
    /// </summary>
    private void InitMyGuild()
    {
        Transform trnfDisplay = m_trnfDisplay[0];
        m_noticeInputField = m_trnfDisplay[0].Find("Section1/TextNotice").GetComponent<InputField>();
        ArabicSwitcher.SetDummyText(m_textNotice, m_noticeInputField);

        trnfDisplay.Find("Section0/ImageInfoBg/TextMaster").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_017"];
        trnfDisplay.Find("Section0/ImageInfoBg/TextMemberCount").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_018"];
        trnfDisplay.Find("Section0/ImageInfoBg/TextFund").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_020"];
        trnfDisplay.Find("Section0/ImageInfoBg/TextCost").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_021"];

        trnfDisplay.Find("Section1/ImageBanner/TextNotice").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_015"];
        trnfDisplay.Find("Section1/ButtonInput/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_067"];
        trnfDisplay.Find("Section1/ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_069"];
        trnfDisplay.Find("Section1/ButtonCancel/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_068"];
        trnfDisplay.Find("Section1/ButtonInput").gameObject.SetActive(false);
        trnfDisplay.Find("Section1/ButtonApply").gameObject.SetActive(false);
        trnfDisplay.Find("Section1/ButtonCancel").gameObject.SetActive(false);

        m_guildControl.SendGuildInfo();
    }

    /// <summary>
    /// Fills the own-guild tab from the shared guild object. For Arabic, the guild and master names
    /// pass through RTL.Convert with digits kept. Other languages show them as stored. Gold and
    /// water are each written twice, in the info block and in the resource bars.
    /// </summary>
    private void UpdateMyGuild()
    {
        if (Config.instance.Language == "ar")
        {
            m_trnfDisplay[0].Find("Section0/ImageGuildNameBg/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A27_TXT_016"], RTL.Convert(Config.instance.SelectedPlayCharacter.Guild.Name, RTL.NumberFormat.Keep, false), Config.instance.SelectedPlayCharacter.Guild.Level);
            m_trnfDisplay[0].Find("Section0/ImageInfoBg/TextMaster/TextValue").GetComponent<Text>().text = RTL.Convert(Config.instance.SelectedPlayCharacter.Guild.MasterName, RTL.NumberFormat.Keep, false);
        }
        else
        {
            m_trnfDisplay[0].Find("Section0/ImageGuildNameBg/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A27_TXT_016"], Config.instance.SelectedPlayCharacter.Guild.Name, Config.instance.SelectedPlayCharacter.Guild.Level);
            m_trnfDisplay[0].Find("Section0/ImageInfoBg/TextMaster/TextValue").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Guild.MasterName;
        }
        m_trnfDisplay[0].Find("Section0/ImageInfoBg/TextMemberCount/TextValue").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Guild.MemberCount.ToString();
        m_trnfDisplay[0].Find("Section0/ImageInfoBg/TextFund/TextValue").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Guild.Gold.ToString();
        m_trnfDisplay[0].Find("Section0/ImageInfoBg/TextCost/TextValue").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Guild.Water.ToString();
        m_trnfDisplay[0].Find("Section1/TextNotice").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Guild.Message;
        m_trnfDisplay[0].Find("ImageGoldBg/TextValue").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Guild.Gold.ToString();
        m_trnfDisplay[0].Find("ImageWaterBg/TextValue").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Guild.Water.ToString();

        // Only the master gets the notice-edit controls. Listeners are replaced rather than added
        // because UpdateMyGuild runs on every refresh. The Apply button only sends the text; the
        // buttons return to idle when UpdateGuildMessageRegister calls GuildMessageApply.
        if (bIsGuildMaster)
        {
            m_trnfDisplay[0].Find("Section1/ButtonInput").GetComponent<Button>().onClick.RemoveAllListeners();
            m_trnfDisplay[0].Find("Section1/ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
            m_trnfDisplay[0].Find("Section1/ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
            m_trnfDisplay[0].Find("Section1/ButtonInput").GetComponent<Button>().onClick.AddListener(GuildMessageInput);
            m_trnfDisplay[0].Find("Section1/ButtonApply").GetComponent<Button>().onClick.AddListener(() => m_guildControl.SendGuildMessageRegister(m_noticeInputField.text));
            m_trnfDisplay[0].Find("Section1/ButtonCancel").GetComponent<Button>().onClick.AddListener(GuildMessageCancel);
            m_trnfDisplay[0].Find("Section1/ButtonInput").gameObject.SetActive(true);
            // The field stays read-only until GuildMessageInput enables it.
            m_noticeInputField.enabled = false;
        }

        // While the guild is disbanding, the countdown block is shown and written once here.
        // UpdateTime keeps it current.
        if (Config.instance.SelectedPlayCharacter.Guild.IsDisbanding == true)
        {
            m_trnfDisplay[0].Find("Section1/RemainingTime").gameObject.SetActive(true);
            m_trnfDisplay[0].Find("Section1/RemainingTime/Text").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_236"];

            SetTime();
        }
        else
        {
            m_trnfDisplay[0].Find("Section1/RemainingTime").gameObject.SetActive(false);
        }

        // The break button's label has three cases: master of a disbanding guild, master of a
        // normal guild, and any other member.
        if (bIsGuildMaster)
        {
            if (Config.instance.SelectedPlayCharacter.Guild.IsDisbanding == true)
            {
                m_trnfDisplay[0].Find("ButtonBreak/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_072"];
            }
            else
            {
                m_trnfDisplay[0].Find("ButtonBreak/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_016"];
            }
        }
        else
        {
            m_trnfDisplay[0].Find("ButtonBreak/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_015"];
        }

        m_trnfDisplay[0].Find("ButtonBreak").GetComponent<Button>().onClick.RemoveAllListeners();
        // The branch is re-evaluated at click time, so the action follows the guild state at that
        // moment rather than when the label was set.
        m_trnfDisplay[0].Find("ButtonBreak").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (bIsGuildMaster)
            {
                if (Config.instance.SelectedPlayCharacter.Guild.IsDisbanding == true)
                {
                    CancelDisbanding();
                }
                else
                {
                    BreakGuild();
                }
            }
            else
            {
                LeaveGuild();
            }
        });
    }

    /// <summary>
    /// This and the two methods below each open a confirmation popup and pass the matching Send
    /// method as its callback, so nothing is sent unless the player confirms.
    /// </summary>
    private void CancelDisbanding()
    {
        m_guildControl.OpenAlertPopup(Config.instance.Dic["A27_TXT_242"], m_guildControl.SendGuildDisbandCancellation);
    }

    private void BreakGuild()
    {
        m_guildControl.OpenAlertPopup(Config.instance.Dic["A27_TXT_235"], m_guildControl.SendGuildDisband);
    }

    private void LeaveGuild()
    {
        m_guildControl.OpenAlertPopup(Config.instance.Dic["A27_TXT_024"], m_guildControl.SendGuildExit);
    }

    /// <summary>
    /// Enters edit mode: keeps the current notice text for Cancel, clears the field, swaps the
    /// Input button for Apply and Cancel, then enables and focuses the field.
    /// </summary>
    private void GuildMessageInput()
    {
        m_guildMessage = m_noticeInputField.GetComponent<Text>().text;
        m_noticeInputField.GetComponent<Text>().text = string.Empty;

        m_trnfDisplay[0].Find("Section1/ButtonInput").gameObject.SetActive(false);
        m_trnfDisplay[0].Find("Section1/ButtonApply").gameObject.SetActive(true);
        m_trnfDisplay[0].Find("Section1/ButtonCancel").gameObject.SetActive(true);
        m_noticeInputField.enabled = true;
        m_noticeInputField.Select();
    }

    /// <summary>
    /// Leaves edit mode and puts back the text saved by GuildMessageInput.
    /// </summary>
    private void GuildMessageCancel()
    {
        m_noticeInputField.text = m_guildMessage;

        m_trnfDisplay[0].Find("Section1/ButtonInput").gameObject.SetActive(true);
        m_trnfDisplay[0].Find("Section1/ButtonApply").gameObject.SetActive(false);
        m_trnfDisplay[0].Find("Section1/ButtonCancel").gameObject.SetActive(false);
        m_noticeInputField.enabled = false;
    }

    /// <summary>
    /// Leaves edit mode keeping whatever text was entered.
    /// </summary>
    private void GuildMessageApply()
    {
        m_trnfDisplay[0].Find("Section1/ButtonInput").gameObject.SetActive(true);
        m_trnfDisplay[0].Find("Section1/ButtonApply").gameObject.SetActive(false);
        m_trnfDisplay[0].Find("Section1/ButtonCancel").gameObject.SetActive(false);
        m_noticeInputField.enabled = false;
    }

    /// <summary>
    /// Runs once, when the member tab is first instantiated. It caches the card prefab and the
    /// content, menu, filter and highlight transforms, sets the labels, and wires the buttons. The
    /// menu listeners read m_selectedMember only at click time.
    /// </summary>
    private void InitGuildMemberList()
    {
        Transform trnfDisplay = m_trnfDisplay[1];
        m_objGuildMemberCard = Config.instance.LoadBundleAsset<GameObject>("gui_guild", "GuildMember");
        m_trnfGuildMemberContent = trnfDisplay.Find("Display/Viewport/Content");
        m_trnfGuildMemberMenu = trnfDisplay.Find("Display/ImageMenuBg");
        m_trnfGuildMemberFilter = trnfDisplay.Find("Filter");
        m_trnfGuildMemberFilterButton = trnfDisplay.Find("ButtonFilter");
        m_trnfGuildMemberSelectImage = trnfDisplay.Find("Display/ImageSelect");
        // Filter labels in filter-index order: index 0 for all, 1 for members with no logout time,
        // 2 for the rest.
        m_sFilterString = new string[] { Config.instance.Dic["A27_TXT_074"], Config.instance.Dic["A27_TXT_072"], Config.instance.Dic["A27_TXT_073"] };

        trnfDisplay.Find("Display/ImageTagBg/TextName").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_066"];
        trnfDisplay.Find("Display/ImageTagBg/TextJob").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_067"];
        trnfDisplay.Find("Display/ImageTagBg/TextLevel").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_068"];
        trnfDisplay.Find("Display/ImageTagBg/TextBP").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_069"];
        trnfDisplay.Find("Display/ImageTagBg/TextClass").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_070"];
        trnfDisplay.Find("Display/ImageTagBg/TextConnect").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_071"];
        trnfDisplay.Find("Display/ImageMenuBg/ButtonInquiry/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_029"];
        trnfDisplay.Find("Display/ImageMenuBg/ButtonWhisper/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_030"];
        trnfDisplay.Find("Display/ImageMenuBg/ButtonBanish/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_031"];
        trnfDisplay.Find("Display/ImageMenuBg/ButtonAssign/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_032"];
        trnfDisplay.Find("ButtonFilter/Text").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_074"];
        trnfDisplay.Find("Filter/ButtonAll/Text").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_074"];
        trnfDisplay.Find("Filter/ButtonConnect/Text").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_072"];
        trnfDisplay.Find("Filter/ButtonDisconnect/Text").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_073"];
        trnfDisplay.Find("ButtonApplicationList/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_028"];
        trnfDisplay.Find("ButtonAddMember/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_027"];
        trnfDisplay.Find("ToggleAuto/Label").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_076"];

        trnfDisplay.Find("Display/ImageMenuBg/ButtonInquiry").GetComponent<Button>().onClick.AddListener(() => m_guildControl.InquiryCharacter(m_selectedMember.AccountHeroId));
        trnfDisplay.Find("Display/ImageMenuBg/ButtonWhisper").GetComponent<Button>().onClick.AddListener(() => m_guildControl.WhisperCharacter(m_selectedMember.Name));
        // Banish asks for confirmation first. The permission checks in BanishGuildMember run only
        // after the player confirms.
        trnfDisplay.Find("Display/ImageMenuBg/ButtonBanish").GetComponent<Button>().onClick.AddListener(() => m_guildControl.OpenAlertPopup(string.Format(Config.instance.Dic["A27_TXT_105"], m_selectedMember.Name), BanishGuildMember));
        trnfDisplay.Find("Display/ImageMenuBg/ButtonAssign").GetComponent<Button>().onClick.AddListener(AssignGuildMember);
        trnfDisplay.Find("ButtonApplicationList").GetComponent<Button>().onClick.AddListener(OpenApplicationListDisplay);
        trnfDisplay.Find("ButtonAddMember").GetComponent<Button>().onClick.AddListener(InviteByName);
        m_trnfGuildMemberFilterButton.GetComponent<Button>().onClick.AddListener(SelectFilterButton);
        trnfDisplay.Find("ToggleAuto").GetComponent<Toggle>().onValueChanged.AddListener(value => SetAutoJoin());

        // The member tab's auto-join toggle is hidden. Auto-join is set on the application display
        // instead.
        trnfDisplay.Find("ToggleAuto").gameObject.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the member cards one per frame, reusing existing children by index and creating
    /// more only when the list is longer. Each card is renamed to the member's AccountHeroId so
    /// SelectGuildMemberCard can parse it back. Cards past the end of the list are hidden, and the
    /// handle is cleared at the end so clicks work again.
    /// </summary>
    private IEnumerator UpdateGuildMemberCardList()
    {
        for (int i = 0; i < m_guildMemberList.Count; i++)
        {
            // A member counts as connected when LogoutTime is DateTime.MinValue. Filter 0 forces
            // every card visible and filter 2 inverts the test. With filter 2, a member with a
            // real logout time is shown and one with MinValue is hidden.
            bool bConnect = m_guildMemberList[i].LogoutTime == System.DateTime.MinValue ? true : false;
            if (m_nGuildMemberFilterIndex == 0)
            {
                bConnect = true;
            }
            else if (m_nGuildMemberFilterIndex == 2)
            {
                bConnect = !bConnect;
            }

            RectTransform trnfCard;
            // Example: 5 members and 3 existing children reuse children 0 to 2 and create cards 3
            // and 4. With 2 members instead, children 2 onward are hidden after the loop.
            if (i >= m_trnfGuildMemberContent.childCount)
            {
                trnfCard = CreateGuildMemberCard(m_guildMemberList[i].AccountHeroId);
                AssembleGuildMemberCard(trnfCard, m_guildMemberList[i]);
            }
            else
            {
                trnfCard = m_trnfGuildMemberContent.GetChild(i).GetComponent<RectTransform>();
                trnfCard.name = m_guildMemberList[i].AccountHeroId.ToString();
                AssembleGuildMemberCard(trnfCard, m_guildMemberList[i]);
            }
            trnfCard.gameObject.SetActive(bConnect);
            yield return new WaitForEndOfFrame();
        }

        if (m_guildMemberList.Count < m_trnfGuildMemberContent.childCount)
        {
            for (int i = m_guildMemberList.Count; i < m_trnfGuildMemberContent.childCount; i++)
            {
                m_trnfGuildMemberContent.GetChild(i).gameObject.SetActive(false);
            }
        }

        m_updatingGuildMember = null;
    }

    /// <summary>
    /// Loads the card prefab if Init has not cached it, instantiates it under the content, names it
    /// after the id, and resets position, rotation and scale that SetParent would otherwise carry
    /// over from world space.
    /// </summary>
    private RectTransform CreateGuildMemberCard(int nAccountHeroId)
    {
        if (m_objGuildMemberCard == null)
        {
            m_objGuildMemberCard = Config.instance.LoadBundleAsset<GameObject>("gui_guild", "GuildMember");
        }

        RectTransform trnfCard = Instantiate(m_objGuildMemberCard).GetComponent<RectTransform>();
        trnfCard.transform.SetParent(m_trnfGuildMemberContent);
        trnfCard.name = nAccountHeroId.ToString();
        trnfCard.anchoredPosition3D = Vector3.zero;
        trnfCard.rotation = Quaternion.Euler(Vector3.zero);
        trnfCard.localScale = Vector3.one;

        return trnfCard;
    }

    /// <summary>
    /// Fills one member card. The job name comes from the default character entry with the same
    /// CharacterId. The class icon's sprite name ends in the grade padded to two digits, so grade 3
    /// loads ico_guildspot_03.
    /// </summary>
    private void AssembleGuildMemberCard(Transform trnfCard, GuildMember member)
    {
        if (Config.instance.Language == "ar")
        {
            trnfCard.Find("TextName").GetComponent<Text>().text = RTL.Convert(member.Name, RTL.NumberFormat.Keep, false);
        }
        else
        {
            trnfCard.Find("TextName").GetComponent<Text>().text = member.Name;
        }
        trnfCard.Find("TextJob").GetComponent<Text>().text = Config.instance.DefaultCharacterList.Find(character => character.CharacterId == member.CharacterId).Name;
        trnfCard.Find("TextLevel").GetComponent<Text>().text = member.TotalLevel.ToString();
        trnfCard.Find("TextBP").GetComponent<Text>().text = member.BattlePower.ToString();
        trnfCard.Find("Class/ImageClass").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_guild", "ico_guildspot_" + member.Grade.ToString("D2"));
        trnfCard.Find("TextConnect").GetComponent<Text>().text = member.LogoutTimeName;
        // A Button is added when the prefab has none, so every card can be clicked. Its listener
        // is replaced each time the card is reused.
        Button button = trnfCard.GetComponent<Button>();
        if (button == null)
        {
            button = trnfCard.gameObject.AddComponent<Button>();
        }
        trnfCard.GetComponent<Button>().onClick.RemoveAllListeners();
        trnfCard.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (m_updatingGuildMember == null)
            {
                SelectGuildMemberCard();
            }
            else
            {
                m_guildControl.DisplayToasting(Config.instance.Dic["A27_TXT_225"]);
            }
        });
    }

    /// <summary>
    /// Hides the card named after the member id. The card stays a child of the content and can be
    /// reused by the next rebuild.
    /// </summary>
    private void RemoveGuildMemberCard(int nAccountHeroId)
    {
        Transform trnfCard = m_trnfGuildMemberContent.Find(nAccountHeroId.ToString());
        trnfCard.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reads the clicked card from the EventSystem's current selection and parses its name, which
    /// the rebuild set to the AccountHeroId. Clicking the already-selected member toggles the menu.
    /// Clicking another member moves the highlight under that card, places the menu beside it, and
    /// opens the menu for the player's own grade.
    /// </summary>
    private void SelectGuildMemberCard()
    {
        Transform trnfSelected = EventSystem.current.currentSelectedGameObject.transform;
        int nSelectedGuildMemberId = int.Parse(trnfSelected.name);
        if (m_selectedMember != null && m_selectedMember.AccountHeroId == nSelectedGuildMemberId)
        {
            if (m_trnfGuildMemberMenu.gameObject.activeSelf)
            {
                CloseGuildMemberMenu();
            }
            else
            {
                OpenGuildMemberMenu(Config.instance.SelectedPlayCharacter.Guild.GuildMemberGrade);
            }
            return;
        }

        m_trnfGuildMemberSelectImage.SetParent(trnfSelected);
        m_trnfGuildMemberSelectImage.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        m_trnfGuildMemberSelectImage.gameObject.SetActive(true);

        // The menu is parented to the card only so its position is computed relative to it. It is
        // then moved back under the display, out of the content's cards; SetParent keeps the world
        // position by default, so the menu stays where it was placed.
        m_trnfGuildMemberMenu.SetParent(trnfSelected);
        m_guildControl.SetMenuPosition(m_trnfGuildMemberMenu, m_guildControl.CheckOverMenu(m_trnfGuildMemberContent, m_trnfGuildMemberMenu, trnfSelected));
        m_trnfGuildMemberMenu.SetParent(m_trnfDisplay[1].Find("Display"));

        m_selectedMember = m_guildMemberList.Find(gm => gm.AccountHeroId == nSelectedGuildMemberId);
        OpenGuildMemberMenu(Config.instance.SelectedPlayCharacter.Guild.GuildMemberGrade);

    }

    /// <summary>
    /// Shows the menu buttons allowed for the given grade: grade 1 gets banish and assign, grade 2
    /// banish only, and grades 3 and 4 neither. Any other value leaves the two buttons as they
    /// were. Inquiry and whisper are never toggled here.
    /// </summary>
    private void OpenGuildMemberMenu(int nPosition)
    {
        switch (nPosition)
        {
            case 1:
                m_trnfGuildMemberMenu.Find("ButtonBanish").gameObject.SetActive(true);
                m_trnfGuildMemberMenu.Find("ButtonAssign").gameObject.SetActive(true);
                break;
            case 2:
                m_trnfGuildMemberMenu.Find("ButtonBanish").gameObject.SetActive(true);
                m_trnfGuildMemberMenu.Find("ButtonAssign").gameObject.SetActive(false);
                break;
            case 3:
                m_trnfGuildMemberMenu.Find("ButtonBanish").gameObject.SetActive(false);
                m_trnfGuildMemberMenu.Find("ButtonAssign").gameObject.SetActive(false);
                break;
            case 4:
                m_trnfGuildMemberMenu.Find("ButtonBanish").gameObject.SetActive(false);
                m_trnfGuildMemberMenu.Find("ButtonAssign").gameObject.SetActive(false);
                break;
        }
        m_trnfGuildMemberMenu.gameObject.SetActive(true);
        Debug.Log("m_selectedMember : " + m_selectedMember.Grade + " SelectedPlayCharacter" + Config.instance.SelectedPlayCharacter.Guild.GuildMemberGrade);
    }

    private void CloseGuildMemberMenu()
    {
        m_trnfGuildMemberMenu.gameObject.SetActive(false);
    }

    /// <summary>
    /// Orders the filter buttons around the current filter, then shows the filter panel in place of
    /// its button.
    /// </summary>
    private void SelectFilterButton()
    {
        SetFilterButton(m_nGuildMemberFilterIndex);
        OpenFilter();
    }

    private void OpenFilter()
    {
        m_trnfGuildMemberFilter.gameObject.SetActive(true);
        m_trnfGuildMemberFilterButton.gameObject.SetActive(false);
    }

    private void CloseFilter()
    {
        m_trnfGuildMemberFilter.gameObject.SetActive(false);
        m_trnfGuildMemberFilterButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fills the three filter buttons from the last child to the first, starting at the current
    /// filter and wrapping past 2. Example with filter 1: child 2 gets index 1, child 1 gets 2, and
    /// child 0 gets 0, so the current choice sits on the last child. A click stores its index,
    /// copies its label onto the filter button, closes the panel and rebuilds the member list.
    /// </summary>
    private void SetFilterButton(int nFilterIndex)
    {
        for (int i = 0; i < 3; i++)
        {
            int nButtonIndex = i + nFilterIndex;
            if (nButtonIndex > 2)
            {
                nButtonIndex -= 3;
            }
            int nIndex = 2 - i;

            m_trnfGuildMemberFilter.GetChild(nIndex).Find("Text").GetComponent<Text>().text = m_sFilterString[nButtonIndex];
            m_trnfGuildMemberFilter.GetChild(nIndex).GetComponent<Button>().onClick.RemoveAllListeners();
            m_trnfGuildMemberFilter.GetChild(nIndex).GetComponent<Button>().onClick.AddListener(() =>
            {
                m_nGuildMemberFilterIndex = nButtonIndex;
                m_trnfGuildMemberFilterButton.Find("Text").GetComponent<Text>().text = m_trnfGuildMemberFilter.GetChild(nIndex).Find("Text").GetComponent<Text>().text;
                CloseFilter();
                UpdateGuildRequestGuildMemberList();
            });
        }
    }

    private void SetAutoJoin()
    {
        
    }

    /// <summary>
    /// Refuses to banish the player's own entry. It also refuses any member whose grade number is
    /// not greater than the player's own: with own grade 2, a grade-3 member can be banished but a
    /// grade-2 one cannot. Otherwise it closes the confirmation popup and sends the request, and
    /// UpdateGuildBanish finishes the job.
    /// </summary>
    private void BanishGuildMember()
    {
        if (m_selectedMember.AccountHeroId == Config.instance.SelectedPlayCharacter.CharacterAccountId)
        {
            m_guildControl.DisplayToasting(Config.instance.Dic["A27_TXT_204"]);
            return;
        }

        // 강퇴 권한이 없는 경우.
        if (m_selectedMember.Grade <= Config.instance.SelectedPlayCharacter.Guild.GuildMemberGrade)
        {
            Debug.Log("m_selectedMember : " + m_selectedMember.Grade + " SelectedPlayCharacter" + Config.instance.SelectedPlayCharacter.Guild.GuildMemberGrade);
            m_guildControl.DisplayToasting(Config.instance.Dic["A27_TXT_082"]);
            return;
        }

        m_guildControl.CloseAlertPopup();
        m_guildControl.SendGuildBanish(m_selectedMember.AccountHeroId);
    }

    /// <summary>
    /// Refuses the player's own entry. Otherwise it opens the grade popup with the member's id and
    /// current grade.
    /// </summary>
    private void AssignGuildMember()
    {
        if (m_selectedMember.AccountHeroId == Config.instance.SelectedPlayCharacter.CharacterAccountId)
        {
            m_guildControl.DisplayToasting(Config.instance.Dic["A27_TXT_204"]);
            return;
        }

        m_guildControl.OpenMemberManagementPopup(m_selectedMember.AccountHeroId, m_selectedMember.Grade);
    }

    /// <summary>
    /// Hides the whole member tab so the application display can take its place.
    /// </summary>
    private void SleepGuildMemberDisplay()
    {
        m_trnfDisplay[1].gameObject.SetActive(false);
    }

    /// <summary>
    /// The search popup gets SendGuildInviteByName as its callback, so the invite is sent with
    /// whatever name the player enters.
    /// </summary>
    private void InviteByName()
    {
        // 해체예정인 길드인 경우 가입, 초대를 할 수 없다 라는 입력.
        if (Config.instance.SelectedPlayCharacter.Guild.IsDisbanding == true)
        {
            // Uses this class's own toast event rather than the parent control's toast.
            DisplayToasting(Config.instance.Dic["A27_TXT_238"]);
            return;
        }

        m_guildControl.OpenSearchPopup(Config.instance.Dic["A27_NAME_009"], Config.instance.Dic["A27_TXT_096"], Config.instance.Dic["A27_BTN_043"], m_guildControl.SendGuildInviteByName);
    }

    /// <summary>
    /// Clears the member selection: hides the menu and highlight and forgets the member.
    /// </summary>
    private void RelieveSelectMember()
    {
        CloseGuildMemberMenu();
        m_trnfGuildMemberSelectImage.gameObject.SetActive(false);
        m_selectedMember = null;
    }

    /// <summary>
    /// Runs once for the guild-list tab. It caches the card and info-display prefabs and the list
    /// transforms, sets labels and wires buttons. The menu buttons read m_selectedGuildCard.Value
    /// at click time, and the auto toggle re-requests the list with its new value.
    /// </summary>
    private void InitGuildList()
    {
        Transform trnfDisplay = m_trnfDisplay[2];
        m_objGuildCard = Config.instance.LoadBundleAsset<GameObject>("gui_guild", "GuildUnit");
        m_objGuildInfoDisplay = Config.instance.LoadBundleAsset<GameObject>("gui_guild", "DisplayMyGuild");
        m_trnfGuildListMenuBg = trnfDisplay.Find("Display/ImageMenuBg");
        m_trnfGuildListSelectImage = trnfDisplay.Find("Display/ImageSelect");
        m_trnfGuildListContent = trnfDisplay.Find("Display/Viewport/Content");

        trnfDisplay.Find("Display/ImageTagBg/TextName").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_043"];
        trnfDisplay.Find("Display/ImageTagBg/TextMaster").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_044"];
        trnfDisplay.Find("Display/ImageTagBg/TextMemberCount").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_045"];
        trnfDisplay.Find("Display/ImageTagBg/TextBP").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_046"];
        trnfDisplay.Find("Display/ImageTagBg/TextLevel").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_047"];
        trnfDisplay.Find("Display/ImageMenuBg/ButtonInquiry/Text").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_056"];
        trnfDisplay.Find("Display/ImageMenuBg/ButtonWhisper/Text").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_057"];
        trnfDisplay.Find("Display/ImageMenuBg/ButtonExplore/Text").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_058"];
        trnfDisplay.Find("ButtonSearch/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_025"];
        trnfDisplay.Find("ButtonApplication/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_026"];
        trnfDisplay.Find("ToggleAuto/Label").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_049"];

        trnfDisplay.Find("ButtonSearch").GetComponent<Button>().onClick.AddListener(SearchGuild);
        trnfDisplay.Find("ButtonApplication").GetComponent<Button>().onClick.AddListener(ApplyGuild);
        trnfDisplay.Find("Display/ImageMenuBg/ButtonInquiry").GetComponent<Button>().onClick.AddListener(() => m_guildControl.InquiryCharacter(m_selectedGuildCard.Value.MasterId));
        trnfDisplay.Find("Display/ImageMenuBg/ButtonWhisper").GetComponent<Button>().onClick.AddListener(() => m_guildControl.WhisperCharacter(m_selectedGuildCard.Value.MasterName));
        trnfDisplay.Find("Display/ImageMenuBg/ButtonExplore").GetComponent<Button>().onClick.AddListener(ExploreGuild);
        m_toggleAuto = trnfDisplay.Find("ToggleAuto").GetComponent<Toggle>();
        m_toggleAuto.onValueChanged.AddListener(value => m_guildControl.SendGuildRequestGuildList(value));
    }

    /// <summary>
    /// Same reuse-by-index rebuild as the member list, but without filtering. Each card is renamed
    /// to its GuildId for SelectGuildCard and shown again. Extra children are hidden, and the
    /// handle is cleared at the end.
    /// </summary>
    private IEnumerator UpdateGuildCardList()
    {
        for (int i = 0; i < m_guildCardList.Count; i++)
        {
            RectTransform trnfCard;
            if (i >= m_trnfGuildListContent.childCount)
            {
                trnfCard = CreateGuildCard(m_guildCardList[i].GuildId);
                AssembleGuildCard(trnfCard, m_guildCardList[i]);
            }
            else
            {
                trnfCard = m_trnfGuildListContent.GetChild(i).GetComponent<RectTransform>();
                trnfCard.name = m_guildCardList[i].GuildId;
                AssembleGuildCard(trnfCard, m_guildCardList[i]);
                trnfCard.gameObject.SetActive(true);
            }
            yield return new WaitForEndOfFrame();
        }

        if (m_guildCardList.Count < m_trnfGuildListContent.childCount)
        {
            for (int i = m_guildCardList.Count; i < m_trnfGuildListContent.childCount; i++)
            {
                m_trnfGuildListContent.GetChild(i).gameObject.SetActive(false);
            }
        }

        m_updatingGuildList = null;
    }

    private RectTransform CreateGuildCard(string sGuildId)
    {
        if (m_objGuildCard == null)
        {
            m_objGuildCard = Config.instance.LoadBundleAsset<GameObject>("gui_guild", "GuildUnit");
        }

        RectTransform trnfCard = Instantiate(m_objGuildCard).GetComponent<RectTransform>();
        trnfCard.transform.SetParent(m_trnfGuildListContent);
        trnfCard.name = sGuildId;
        trnfCard.anchoredPosition3D = Vector3.zero;
        trnfCard.rotation = Quaternion.Euler(Vector3.zero);
        trnfCard.localScale = Vector3.one;

        return trnfCard;
    }

    /// <summary>
    /// Fills one guild card. The member count is shown against GameConfig.GuildMemberMaxCount
    /// through a localized format string, and the level also goes through a format string.
    /// </summary>
    private void AssembleGuildCard(Transform trnfCard, GuildCard guildCard)
    {
        if (Config.instance.Language == "ar")
        {
            trnfCard.Find("TextGuildName").GetComponent<Text>().text = RTL.Convert(guildCard.Name, RTL.NumberFormat.Keep, false);
        }
        else
        {
            trnfCard.Find("TextGuildName").GetComponent<Text>().text = guildCard.Name;
        }
        trnfCard.Find("TextLeaderName").GetComponent<Text>().text = RTL.Convert(guildCard.MasterName, RTL.NumberFormat.Keep, false);
        trnfCard.Find("TextMemberCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A27_TXT_048"], guildCard.MemberCount, Config.instance.GameConfig.GuildMemberMaxCount);
        trnfCard.Find("TextBP").GetComponent<Text>().text = guildCard.BattlePower.ToString();
        trnfCard.Find("TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A27_TXT_051"], guildCard.Level);
        
        // Clicks made while the rebuild is running show a toast instead of selecting.
        trnfCard.GetComponent<Button>().onClick.RemoveAllListeners();
        trnfCard.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (m_updatingGuildList == null)
            {
                SelectGuildCard();
            }
            else
            {
                m_guildControl.DisplayToasting(Config.instance.Dic["A27_TXT_224"]);
            }
        });
    }

    /// <summary>
    /// Same selection pattern as SelectGuildMemberCard, keyed by the card name that holds the
    /// GuildId. Clicking the selected guild toggles the menu. Clicking another guild moves the
    /// highlight and the menu to it.
    /// </summary>
    private void SelectGuildCard()
    {
        Transform trnfSelected = EventSystem.current.currentSelectedGameObject.transform;
        string SelectedGuildId = trnfSelected.name;
        if (m_selectedGuildCard.HasValue)
        {
            if (SelectedGuildId == m_selectedGuildCard.Value.GuildId)
            {
                if (m_trnfGuildListMenuBg.gameObject.activeSelf)
                {
                    CloseGuildMenu();
                }
                else
                {
                    OpenGuildMenu();
                }
                return;
            }
        }

        m_trnfGuildListSelectImage.SetParent(trnfSelected);
        m_trnfGuildListSelectImage.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        m_trnfGuildListSelectImage.gameObject.SetActive(true);

        m_trnfGuildListMenuBg.SetParent(trnfSelected);
        m_guildControl.SetMenuPosition(m_trnfGuildListMenuBg, m_guildControl.CheckOverMenu(m_trnfGuildListContent, m_trnfGuildListMenuBg, trnfSelected));
        m_trnfGuildListMenuBg.SetParent(m_trnfDisplay[2].Find("Display"));

        // GuildCard is a value type, so Find returns default(GuildCard), not null, when no GuildId
        // matches.
        m_selectedGuildCard = m_guildCardList.Find(gc => gc.GuildId == SelectedGuildId);
        OpenGuildMenu();
    }

    private void OpenGuildMenu()
    {
        m_trnfGuildListMenuBg.gameObject.SetActive(true);
    }

    private void CloseGuildMenu()
    {
        m_trnfGuildListMenuBg.gameObject.SetActive(false);
    }

    /// <summary>
    /// Applying needs a selected guild. Without one, a toast is shown and nothing is sent.
    /// </summary>
    private void ApplyGuild()
    {
        if (!m_selectedGuildCard.HasValue)
        {
            m_guildControl.DisplayToasting(Config.instance.Dic["A27_TXT_205"]);
            return;
        }

        m_guildControl.SendGuildApply(m_selectedGuildCard.Value.GuildId);
    }

    private void SearchGuild()
    {
        m_guildControl.OpenSearchPopup(Config.instance.Dic["A27_NAME_011"], Config.instance.Dic["A27_TXT_102"], Config.instance.Dic["A27_BTN_047"], m_guildControl.SendGuildSearchByName);
    }

    /// <summary>
    /// Requests the selected guild's details. UpdateGuildInfoOther shows them in the separate info
    /// display.
    /// </summary>
    private void ExploreGuild()
    {
        if (!m_selectedGuildCard.HasValue)
        {
            m_guildControl.DisplayToasting(Config.instance.Dic["A27_TXT_205"]);
            return;
        }

        m_guildControl.SendGuildInfoOther(m_selectedGuildCard.Value.GuildId);
    }

    /// <summary>
    /// Creates the other-guild info display once, from the DisplayMyGuild bundle asset loaded in
    /// InitGuildList, and sets its fixed labels. It uses the same child paths as the own-guild tab.
    /// Later calls return early and reuse the instance.
    /// </summary>
    private void CreateGuildInfoDisplay()
    {
        if (m_trnfGuildInfoDisplay != null)
            return;

        m_trnfGuildInfoDisplay = Instantiate(m_objGuildInfoDisplay).GetComponent<RectTransform>();
        m_trnfGuildInfoDisplay.SetParent(transform);
        m_trnfGuildInfoDisplay.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        m_trnfGuildInfoDisplay.GetComponent<RectTransform>().localScale = Vector3.one;

        m_trnfGuildInfoDisplay.Find("Section0/ImageInfoBg/TextMaster").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_017"];
        m_trnfGuildInfoDisplay.Find("Section0/ImageInfoBg/TextMemberCount").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_018"];
        m_trnfGuildInfoDisplay.Find("Section0/ImageInfoBg/TextFund").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_020"];
        m_trnfGuildInfoDisplay.Find("Section0/ImageInfoBg/TextCost").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_021"];

        m_trnfGuildInfoDisplay.Find("Section1/ImageBanner/TextNotice").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_015"];
    }

    /// <summary>
    /// Fills the info display as read-only: the notice-edit buttons and the break button are
    /// hidden. Unlike the own-guild tab, the notice text is RTL-converted for Arabic too. A
    /// disbanding guild gets its countdown shown and a per-frame update started.
    /// </summary>
    private void AssembleGuildInfoDisplay(Guild guild)
    {
        if (Config.instance.Language == "ar")
        {
            m_trnfGuildInfoDisplay.Find("Section0/ImageGuildNameBg/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A27_TXT_016"], RTL.Convert(guild.Name, RTL.NumberFormat.Keep, false), guild.Level);
            m_trnfGuildInfoDisplay.Find("Section0/ImageInfoBg/TextMaster/TextValue").GetComponent<Text>().text = RTL.Convert(guild.MasterName, RTL.NumberFormat.Keep, false);
            m_trnfGuildInfoDisplay.Find("Section1/TextNotice").GetComponent<Text>().text = RTL.Convert(guild.Message, RTL.NumberFormat.Keep, false);
        }
        else
        {
            m_trnfGuildInfoDisplay.Find("Section0/ImageGuildNameBg/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A27_TXT_016"], guild.Name, guild.Level);
            m_trnfGuildInfoDisplay.Find("Section0/ImageInfoBg/TextMaster/TextValue").GetComponent<Text>().text = guild.MasterName;
            m_trnfGuildInfoDisplay.Find("Section1/TextNotice").GetComponent<Text>().text = guild.Message;
        }

        m_trnfGuildInfoDisplay.Find("Section0/ImageInfoBg/TextMemberCount/TextValue").GetComponent<Text>().text = guild.MemberCount.ToString();
        m_trnfGuildInfoDisplay.Find("Section0/ImageInfoBg/TextFund/TextValue").GetComponent<Text>().text = guild.Gold.ToString();
        m_trnfGuildInfoDisplay.Find("Section0/ImageInfoBg/TextCost/TextValue").GetComponent<Text>().text = guild.Water.ToString();

        m_trnfGuildInfoDisplay.Find("Section1/ButtonInput").gameObject.SetActive(false);
        m_trnfGuildInfoDisplay.Find("Section1/ButtonApply").gameObject.SetActive(false);
        m_trnfGuildInfoDisplay.Find("Section1/ButtonCancel").gameObject.SetActive(false);

        m_trnfGuildInfoDisplay.Find("ImageGoldBg/TextValue").GetComponent<Text>().text = guild.Gold.ToString();
        m_trnfGuildInfoDisplay.Find("ImageWaterBg/TextValue").GetComponent<Text>().text = guild.Water.ToString();

        m_trnfGuildInfoDisplay.Find("ButtonBreak").gameObject.SetActive(false);

        if (guild.IsDisbanding == true)
        {
            m_trnfGuildInfoDisplay.Find("Section1/RemainingTime/Text").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_236"];
            m_trnfGuildInfoDisplay.Find("Section1/RemainingTime").gameObject.SetActive(true);
            SetTime(guild);
            m_updateTime = StartCoroutine(UpdateTime(guild));
        }
        else
            m_trnfGuildInfoDisplay.Find("Section1/RemainingTime").gameObject.SetActive(false);
    }

    private void RelieveSelectGuild()
    {
        CloseGuildMenu();
        m_trnfGuildListSelectImage.gameObject.SetActive(false);
        m_selectedGuildCard = null;
    }

    /// <summary>
    /// True when the menu's absolute anchored y plus its height exceeds the content's height.
    /// Example: content 500 high, menu at y -420 and 120 high gives 540 &gt; 500, so true.
    /// </summary>
    private bool CheckOverMenu(Transform trnfContent, Transform trnfMenu)
    {
        RectTransform rtContent = trnfContent.GetComponent<RectTransform>();
        RectTransform rtMenu = trnfMenu.GetComponent<RectTransform>();
        if (rtContent.rect.height < Mathf.Abs(rtMenu.anchoredPosition.y) + rtMenu.rect.height) return true;
        else return false;
    }

    /// <summary>
    /// Writes the own guild's countdown. DisbandRemainingTime is compared with
    /// Time.realtimeSinceStartup, so it acts as a deadline on that clock. The difference is
    /// truncated, floored at zero, and split into hours, minutes and seconds, each padded to two
    /// digits. Example: 3725.8 seconds left gives 3725, then 1 hour, 2 minutes and 5 seconds, shown
    /// as 01, 02, 05.
    /// </summary>
    private void SetTime()
    {
        if (Config.instance.SelectedPlayCharacter.Guild.IsDisbanding == true && m_trnfDisplay[0] != null)
        {
            int nTime = (int)(Config.instance.SelectedPlayCharacter.Guild.DisbandRemainingTime - Time.realtimeSinceStartup);
            if (nTime <= 0) nTime = 0;
            int nHour = nTime / 3600;
            nTime = nTime % 3600;
            int nMin = nTime / 60;
            int nSec = nTime % 60;

            // The label is looked up once and cached. Both branches then write the same text.
            if (m_textRemainingTime == null)
            {
                m_textRemainingTime = m_trnfDisplay[0].Find("Section1/RemainingTime/Value").GetComponent<Text>();
                m_textRemainingTime.text = string.Format(Config.instance.Dic["A27_TXT_245"], nHour.ToString("D2"), nMin.ToString("D2"), nSec.ToString("D2"));
            }
            else
                m_textRemainingTime.text = string.Format(Config.instance.Dic["A27_TXT_245"], nHour.ToString("D2"), nMin.ToString("D2"), nSec.ToString("D2"));
        }
    }

    /// <summary>
    /// Same calculation for another guild, written to the info display's countdown label, and done
    /// only while that display exists.
    /// </summary>
    private void SetTime(Guild guild)
    {
        if (guild.IsDisbanding == true && m_trnfGuildInfoDisplay != null)
        {
            int nTime = (int)(guild.DisbandRemainingTime - Time.realtimeSinceStartup);
            if (nTime <= 0) nTime = 0;
            int nHour = nTime / 3600;
            nTime = nTime % 3600;
            int nMin = nTime / 60;
            int nSec = nTime % 60;
            if (m_textRemainingTimeOtherGuild == null)
            {
                m_textRemainingTimeOtherGuild = m_trnfGuildInfoDisplay.Find("Section1/RemainingTime/Value").GetComponent<Text>();
                m_textRemainingTimeOtherGuild.text = string.Format(Config.instance.Dic["A27_TXT_245"], nHour.ToString("D2"), nMin.ToString("D2"), nSec.ToString("D2"));
            }
            else
                m_textRemainingTimeOtherGuild.text = string.Format(Config.instance.Dic["A27_TXT_245"], nHour.ToString("D2"), nMin.ToString("D2"), nSec.ToString("D2"));
        }
    }

    /// <summary>
    /// Runs once for tab 3, whether it shows history or invitations. It creates the log list that
    /// UpdateGuildActiveJournal refills.
    /// </summary>
    private void InitGuildHistory()
    {
        Transform trnfDisplay = m_trnfDisplay[3];
        m_trnfGuildHistoryContent = trnfDisplay.Find("Display/Viewport/Content");
        m_objGuildHistory = Config.instance.LoadBundleAsset<GameObject>("gui_guild", "GuildHistory");

        m_GuildActiveLogList = new List<GuildActiveLog>();

        trnfDisplay.Find("Display/ImageTagBg/TextTime").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_192"];
        trnfDisplay.Find("Display/ImageTagBg/TextContents").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_193"];
    }

    /// <summary>
    /// Rebuilds history cards one per frame, reusing children by index and hiding any extras. No
    /// card name is set, since history cards are never selected.
    /// </summary>
    private IEnumerator UpdateGuildHistoryCardList()
    {
        for (int i = 0; i < m_GuildActiveLogList.Count; i++)
        {
            RectTransform trnfCard;
            if (i >= m_trnfGuildHistoryContent.childCount)
            {
                trnfCard = CreateGuildHistoryCard();
                AssembleGuildHistoryCard(trnfCard, m_GuildActiveLogList[i]);
            }
            else
            {
                trnfCard = m_trnfGuildHistoryContent.GetChild(i).GetComponent<RectTransform>();
                AssembleGuildHistoryCard(trnfCard, m_GuildActiveLogList[i]);
                trnfCard.gameObject.SetActive(true);
            }
            yield return new WaitForEndOfFrame();
        }

        if (m_GuildActiveLogList.Count < m_trnfGuildHistoryContent.childCount)
        {
            for (int i = m_GuildActiveLogList.Count; i < m_trnfGuildHistoryContent.childCount; i++)
            {
                m_trnfGuildHistoryContent.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    private RectTransform CreateGuildHistoryCard()
    {
        if (m_objGuildHistory == null)
        {
            m_objGuildHistory = Config.instance.LoadBundleAsset<GameObject>("gui_guild", "GuildHistory");
        }

        RectTransform trnfCard = Instantiate(m_objGuildHistory).GetComponent<RectTransform>();
        trnfCard.transform.SetParent(m_trnfGuildHistoryContent);
        trnfCard.anchoredPosition3D = Vector3.zero;
        trnfCard.rotation = Quaternion.Euler(Vector3.zero);
        trnfCard.localScale = Vector3.one;

        return trnfCard;
    }

    /// <summary>
    /// Chooses the text by log type. Types 1 and 2 format the hero name, and type 5 adds Damage.
    /// Type 3 adds a phrase chosen by whether UnOwnGold is positive, plus the DonationCount. Type 4
    /// maps the old and new grades to labels, and types 6 and 7 take no arguments. Any other type
    /// leaves a reused card's previous text.
    /// </summary>
    private void AssembleGuildHistoryCard(Transform trnfCard, GuildActiveLog guildActiveLog)
    {
        trnfCard.Find("TextTime").GetComponent<Text>().text = guildActiveLog.RegTime;

        string sDescription;
        string sName;
        if (Config.instance.Language == "ar")
        {
            sName = RTL.Convert(guildActiveLog.HeroName, RTL.NumberFormat.Keep, false);
        }
        else
        {
            sName = guildActiveLog.HeroName;
        }

        switch (guildActiveLog.Type)
        {
            case 1:
                sDescription = Config.instance.Dic["A27_TXT_061"];
                trnfCard.Find("TextDescription1").GetComponent<Text>().text = string.Format(sDescription, sName);
                break;
            case 2:
                sDescription = Config.instance.Dic["A27_TXT_062"];
                trnfCard.Find("TextDescription1").GetComponent<Text>().text = string.Format(sDescription, sName);
                break;
            case 3:
                sDescription = Config.instance.Dic["A27_TXT_065"];
                trnfCard.Find("TextDescription1").GetComponent<Text>().text = string.Format(sDescription, sName, (guildActiveLog.UnOwnGold > 0 ? Config.instance.Dic["A27_TXT_207"] : Config.instance.Dic["A27_TXT_208"]), guildActiveLog.DonationCount);
                break;
            case 4:
                sDescription = Config.instance.Dic["A27_TXT_063"];
                string[] gradeName = new string[] {
                    Config.instance.Dic["A27_BTN_040"],
                    Config.instance.Dic["A27_BTN_038"],
                    Config.instance.Dic["A27_BTN_039"],
                    Config.instance.Dic["A27_BTN_040"],
                    Config.instance.Dic["A27_BTN_040"]
                };
                // Old and new grades index directly into this table, grades 1 to 4 (the member
                // menu's). Entries 0, 3 and 4 share a label.
                trnfCard.Find("TextDescription1").GetComponent<Text>().text = string.Format(sDescription, sName, gradeName[guildActiveLog.MemberOldGrade], gradeName[guildActiveLog.MemberNewGrade]);
                break;
            case 5:
                sDescription = Config.instance.Dic["A27_TXT_064"];
                trnfCard.Find("TextDescription1").GetComponent<Text>().text = string.Format(sDescription, sName, guildActiveLog.Damage);
                break;
            case 6:
                trnfCard.Find("TextDescription1").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_237"];
                break;
            case 7:
                trnfCard.Find("TextDescription1").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_244"];
                break;
        }
        // Only the first description line is used; the second is hidden on every card.
        trnfCard.Find("TextDescription1").gameObject.SetActive(true);
        trnfCard.Find("TextDescription2").gameObject.SetActive(false);
    }

    /// <summary>
    /// Refreshes the own-guild countdown once per frame while the guild exists and is disbanding.
    /// SetTime floors the shown value at zero.
    /// </summary>
    private IEnumerator UpdateTime()
    {
        while (true)
        {
            if (Config.instance.SelectedPlayCharacter.Guild != null && Config.instance.SelectedPlayCharacter.Guild.IsDisbanding)
            {
                SetTime();

                if (Config.instance.SelectedPlayCharacter.Guild.DisbandRemainingTime - Time.realtimeSinceStartup <= 0)
                {
                    StopCoroutine(UpdateTime());
                }
            }
            else
            {
                StopCoroutine(UpdateTime());
            }
            yield return null;
        }
    }

    /// <summary>
    /// Per-frame countdown for the info display. It ends, clearing m_updateTime, when the display
    /// is gone or inactive, when the guild stops disbanding, or when the countdown reaches zero.
    /// Switching tabs hides the display, so that also stops it on the next frame.
    /// </summary>
    private IEnumerator UpdateTime(Guild guild)
    {
        while (true)
        {
            if (m_trnfGuildInfoDisplay == null || m_trnfGuildInfoDisplay.gameObject.activeInHierarchy == false)
            {
                if (m_updateTime != null)
                {
                    StopCoroutine(m_updateTime);
                    m_updateTime = null;
                }
                break;
            }

            if (guild != null && guild.IsDisbanding)
            {
                SetTime(guild);

                if (guild.DisbandRemainingTime - Time.realtimeSinceStartup <= 0)
                {
                    if (m_updateTime != null)
                    {
                        StopCoroutine(m_updateTime);
                        m_updateTime = null;
                    }

                    break;
                }
            }
            else
            {
                if (m_updateTime != null)
                {
                    StopCoroutine(m_updateTime);
                    m_updateTime = null;
                }
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Instantiates the application display under this object with zero position and unit scale.
    /// The prefab is reloaded first when no instance exists yet.
    /// </summary>
    private void CreateApplicationListDisplay()
    {
        if (m_trnfGuildApplicationDisplay == null)
        {
            m_objGuildApplicationDisplay = Config.instance.LoadBundleAsset<GameObject>("gui_guild", "DisplayGuildApplication");
        }
        m_trnfGuildApplicationDisplay = Instantiate(m_objGuildApplicationDisplay).transform;
        m_trnfGuildApplicationDisplay.SetParent(transform);
        m_trnfGuildApplicationDisplay.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);
        m_trnfGuildApplicationDisplay.GetComponent<RectTransform>().localScale = Vector3.one;
    }

    /// <summary>
    /// Sets up a new application display: an empty list, the cached content and highlight
    /// transforms, the labels, and the refuse-all button.
    /// </summary>
    private void InitApplicationListDisplay()
    {
        m_guildApplicationList = new List<GuildApplication>();
        m_trnfGuildApplicationContent = m_trnfGuildApplicationDisplay.Find("Display/Viewport/Content");
        m_trnfGuildApplicationSelectImage = m_trnfGuildApplicationDisplay.Find("Display/ImageSelect");

        m_trnfGuildApplicationDisplay.Find("Display/ImageTagBg/TextName").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_034"];
        m_trnfGuildApplicationDisplay.Find("Display/ImageTagBg/TextJob").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_035"];
        m_trnfGuildApplicationDisplay.Find("Display/ImageTagBg/TextLevel").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_036"];
        m_trnfGuildApplicationDisplay.Find("Display/ImageTagBg/TextApply").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_037"];
        m_trnfGuildApplicationDisplay.Find("ButtonAllCancel/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_023"];
        m_trnfGuildApplicationDisplay.Find("ButtonInquiry/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_024"];
        m_trnfGuildApplicationDisplay.Find("ToggleAuto/Label").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_076"];

        m_trnfGuildApplicationDisplay.Find("ButtonAllCancel").GetComponent<Button>().onClick.AddListener(() => m_guildControl.SendGuildApplyRefuseAll());
    }

    /// <summary>
    /// Only the master may open the list. The first use creates and initializes the display. Every
    /// open requests the applicants, hides the member tab, and syncs the auto-join toggle with the
    /// guild's flag.
    /// </summary>
    private void OpenApplicationListDisplay()
    {
        if (bIsGuildMaster == false)
        {
            m_guildControl.DisplayToasting(Config.instance.Dic["A27_TXT_081"]);
            return;
        }

        if (m_trnfGuildApplicationDisplay == null)
        {
            CreateApplicationListDisplay();
            InitApplicationListDisplay();
        }
        m_guildControl.SendGuildRequestApplyUserList();
        SleepGuildMemberDisplay();
        m_trnfGuildApplicationDisplay.gameObject.SetActive(true);
        ChangeGuildAutoJoinState(Config.instance.SelectedPlayCharacter.Guild.GuildAutoJoin);
    }

    private void CloseApplicationListDisplay()
    {
        m_trnfGuildApplicationDisplay.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same reuse-by-index rebuild for applications. Cards are named after the AccountHeroId, and
    /// the handle is cleared at the end.
    /// </summary>
    private IEnumerator UpdateApplicationListDisplay()
    {
        for (int i = 0; i < m_guildApplicationList.Count; i++)
        {
            RectTransform trnfCard;
            if (i >= m_trnfGuildApplicationContent.childCount)
            {
                trnfCard = CreateGuildApplicationCard(m_guildApplicationList[i].AccountHeroId);
                AssembleGuildApplicationCard(trnfCard, m_guildApplicationList[i]);
            }
            else
            {
                trnfCard = m_trnfGuildApplicationContent.GetChild(i).GetComponent<RectTransform>();
                trnfCard.name = m_guildApplicationList[i].AccountHeroId.ToString();
                AssembleGuildApplicationCard(trnfCard, m_guildApplicationList[i]);
                trnfCard.gameObject.SetActive(true);
            }
            yield return new WaitForEndOfFrame();
        }

        if (m_guildApplicationList.Count < m_trnfGuildApplicationContent.childCount)
        {
            for (int i = m_guildApplicationList.Count; i < m_trnfGuildApplicationContent.childCount; i++)
            {
                m_trnfGuildApplicationContent.GetChild(i).gameObject.SetActive(false);
            }
        }

        m_updatingApplication = null;
    }

    private RectTransform CreateGuildApplicationCard(int nAccountHeroId)
    {
        if (m_objGuildApplicationCard == null)
        {
            m_objGuildApplicationCard = Config.instance.LoadBundleAsset<GameObject>("gui_guild", "GuildApplication");
        }

        RectTransform trnfCard = Instantiate(m_objGuildApplicationCard).GetComponent<RectTransform>();
        trnfCard.transform.SetParent(m_trnfGuildApplicationContent);
        trnfCard.name = nAccountHeroId.ToString();
        trnfCard.anchoredPosition3D = Vector3.zero;
        trnfCard.rotation = Quaternion.Euler(Vector3.zero);
        trnfCard.localScale = Vector3.one;

        return trnfCard;
    }

    /// <summary>
    /// Fills one application card. Level shows Tradition times 100 plus Level, so tradition 2 and
    /// level 35 give 235. The accept and refuse listeners capture this card's application, so each
    /// card acts on its own applicant and records it in m_selectedApplication for the later update.
    /// </summary>
    private void AssembleGuildApplicationCard(Transform trnfCard, GuildApplication application)
    {
        if (Config.instance.Language == "ar")
        {
            trnfCard.Find("TextName").GetComponent<Text>().text = RTL.Convert(application.Name, RTL.NumberFormat.Keep, false);
        }
        else
        {
            trnfCard.Find("TextName").GetComponent<Text>().text = application.Name;
        }
        trnfCard.Find("TextJob").GetComponent<Text>().text = Config.instance.DefaultCharacterList.Find(dc => dc.CharacterId == application.CharacterId).Name;
        trnfCard.Find("TextLevel").GetComponent<Text>().text = (application.Tradition * 100 + application.Level).ToString();
        trnfCard.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_022"];
        trnfCard.Find("ButtonCancel/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_021"];

        trnfCard.GetComponent<Button>().onClick.RemoveAllListeners();
        // Selection is silently ignored while a rebuild runs.
        trnfCard.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (m_updatingApplication == null)
            {
                SelectGuildApplication();
            }
        });
        trnfCard.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfCard.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Accepting is blocked while the guild is disbanding, the same rule InviteByName
            // applies.
            if (Config.instance.SelectedPlayCharacter.Guild.IsDisbanding == true)
            {
                DisplayToasting(Config.instance.Dic["A27_TXT_238"]);
                return;
            }

            m_selectedApplication = application;
            m_guildControl.SendGuildApplyAccept(application.AccountHeroId);
        });
        trnfCard.Find("ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfCard.Find("ButtonCancel").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_selectedApplication = application;
            m_guildControl.SendGuildApplyRefuse(application.AccountHeroId);
        });
    }

    /// <summary>
    /// Hides the applicant's card, found by its AccountHeroId name.
    /// </summary>
    private void RemoveGuildApplication(int nAccountHeroId)
    {
        m_trnfGuildApplicationContent.Find(nAccountHeroId.ToString()).gameObject.SetActive(false);
    }

    /// <summary>
    /// Gets the applicant id from the parent control's SearchObjectName. Clicking the
    /// already-selected applicant does nothing. Otherwise the highlight moves under the clicked
    /// card and that entry becomes the selection.
    /// </summary>
    private void SelectGuildApplication()
    {
        int AccountHeroId = int.Parse(m_guildControl.SearchObjectName());
        if (m_selectedApplication.HasValue && AccountHeroId == m_selectedApplication.Value.AccountHeroId)
            return;

        m_trnfGuildApplicationSelectImage.SetParent(EventSystem.current.currentSelectedGameObject.transform);
        m_trnfGuildApplicationSelectImage.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        m_trnfGuildApplicationSelectImage.gameObject.SetActive(true);

        m_selectedApplication = m_guildApplicationList.Find(ga => ga.AccountHeroId == AccountHeroId);
    }

    private void AcceptAllApplication()
    {

    }

    /// <summary>
    /// Stores the flag in the shared guild and in this class, then sets the toggle with its
    /// listener removed so the change sends nothing. The re-added listener records the new value
    /// and sends a change request. UpdateGuildChangeAutoJoin later calls back here with that value.
    /// </summary>
    private void ChangeGuildAutoJoinState(bool bAutoJoin)
    {
        Config.instance.SelectedPlayCharacter.Guild.GuildAutoJoin = bAutoJoin;
        m_bGuildAutoJoin = Config.instance.SelectedPlayCharacter.Guild.GuildAutoJoin;
        m_trnfGuildApplicationDisplay.Find("ToggleAuto").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        m_trnfGuildApplicationDisplay.Find("ToggleAuto").GetComponent<Toggle>().isOn = m_bGuildAutoJoin;
        m_trnfGuildApplicationDisplay.Find("ToggleAuto").GetComponent<Toggle>().onValueChanged.AddListener((value) => 
        {
            m_bGuildAutoJoin = value;
            m_guildControl.SendGuildChangeAutoJoin();
        });
    }

    private void RelieveSelectApplication()
    {
        m_trnfGuildApplicationSelectImage.gameObject.SetActive(false);
        m_selectedApplication = null;
    }

    /// <summary>
    /// Maps a tab index to its prefab from the parent control. Tab 3 depends on whether the player
    /// has a guild, and any other index returns null.
    /// </summary>
    private GameObject GetDisplayObject(int nDisplayIndex)
    {
        switch (nDisplayIndex)
        {
            case 0:
                return m_guildControl.GetGuildObject("DisplayMyGuild");
            case 1:
                return m_guildControl.GetGuildObject("DisplayGuildMember");
            case 2:
                return m_guildControl.GetGuildObject("DisplayGuildList");
            case 3:
                if (m_guildControl.HasGuild == true)
                    return m_guildControl.GetGuildObject("DisplayGuildHistory");
                else
                    return m_guildControl.GetGuildObject("DisplayGuildInvitation");
            default:
                return null;
        }
    }

    /// <summary>
    /// Returns the notice-edit buttons to idle once the notice has been registered.
    /// </summary>
    public void UpdateGuildMessageRegister()
    {
        GuildMessageApply();
    }

    /// <summary>
    /// Hides the own-guild countdown and resets the break button label. It does nothing if the
    /// own-guild tab has not been created.
    /// </summary>
    public void UpdateGuildDisbandCancellation()
    {
        if (m_trnfDisplay[0] != null)
        {
            m_trnfDisplay[0].Find("Section1/RemainingTime").gameObject.SetActive(false);
            StopCoroutine(UpdateTime());
            if (bIsGuildMaster)
            {
                if (Config.instance.SelectedPlayCharacter.Guild.IsDisbanding == true)
                {
                    m_trnfDisplay[0].Find("ButtonBreak/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_072"];
                }
                else
                {
                    m_trnfDisplay[0].Find("ButtonBreak/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_016"];
                }
            }
        }
    }

    /// <summary>
    /// Shows the own-guild countdown, writes it once, starts the per-frame refresh and relabels the
    /// break button. It does nothing if the own-guild tab has not been created.
    /// </summary>
    public void UpdateGuildDisband()
    {
        if (m_trnfDisplay[0] != null)
        {
            m_trnfDisplay[0].Find("Section1/RemainingTime/Text").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_236"];
            m_trnfDisplay[0].Find("Section1/RemainingTime").gameObject.SetActive(true);
            SetTime();
            StartCoroutine(UpdateTime());
            if (bIsGuildMaster)
            {
                if (Config.instance.SelectedPlayCharacter.Guild.IsDisbanding == true)
                {
                    m_trnfDisplay[0].Find("ButtonBreak/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_072"];
                }
                else
                {
                    m_trnfDisplay[0].Find("ButtonBreak/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_016"];
                }
            }
        }
    }

    public void UpdateGuildExit()
    {
        m_guildControl.SwitchGuild(10);
    }

    /// <summary>
    /// Order matters here. The card is hidden and the member removed from the shared list while
    /// m_selectedMember is still set. RelieveSelectMember then clears it, and the rebuild restarts
    /// on the shorter list.
    /// </summary>
    public void UpdateGuildBanish()
    {
        RemoveGuildMemberCard(m_selectedMember.AccountHeroId);
        Config.instance.SelectedPlayCharacter.Guild.GuildMemberList.Remove(m_selectedMember);
        RelieveSelectMember();
        if (m_updatingGuildMember != null)
        {
            StopCoroutine(m_updatingGuildMember);
        }
        m_updatingGuildMember = StartCoroutine(UpdateGuildMemberCardList());
    }

    public void UpdateGuildInfo()
    {
        UpdateMyGuild();
    }

    /// <summary>
    /// Shows another guild's details in place of the guild-list tab, creating the display on first
    /// use. CreateGuildInfoDisplay needs the prefab that InitGuildList loads.
    /// </summary>
    public void UpdateGuildInfoOther(Guild guild)
    {
        if (m_trnfGuildInfoDisplay == null)
            CreateGuildInfoDisplay();

        if (m_trnfDisplay[2] != null)
            m_trnfDisplay[2].gameObject.SetActive(false);

        m_trnfGuildInfoDisplay.gameObject.SetActive(true);
        AssembleGuildInfoDisplay(guild);
    }

    /// <summary>
    /// Replaces the guild list with a single search result. A card whose GuildId is empty is not
    /// added, which leaves an empty list, and the rebuild then hides every card. The selection is
    /// cleared first because it would refer to the old list.
    /// </summary>
    public void UpdateGuildSearchByName(GuildCard guildCard)
    {
        RelieveSelectGuild();
        m_guildCardList.Clear();
        if (guildCard.GuildId != string.Empty)
        {
            m_guildCardList.Add(guildCard);
        }
        if (m_updatingGuildList != null)
        {
            StopCoroutine(m_updatingGuildList);
        }
        m_updatingGuildList = StartCoroutine(UpdateGuildCardList());
    }

    /// <summary>
    /// Rebuilds the guild list from the received PDGuild entries, wrapping each in a GuildCard. It
    /// then clears the selection and restarts the rebuild coroutine.
    /// </summary>
    public void UpdateGuildRequestGuildList(PDGuild[] guilds)
    {
        m_guildCardList.Clear();
        for (int i = 0; i < guilds.Length; i++)
        {
            m_guildCardList.Add(new GuildCard(guilds[i]));
        }
        RelieveSelectGuild();
        if (m_updatingGuildList != null)
        {
            StopCoroutine(m_updatingGuildList);
        }
        m_updatingGuildList = StartCoroutine(UpdateGuildCardList());
    }

    /// <summary>
    /// Takes the shared guild's member list object itself, not a copy, then clears the selection
    /// and restarts the rebuild.
    /// </summary>
    public void UpdateGuildRequestGuildMemberList()
    {
        m_guildMemberList = Config.instance.SelectedPlayCharacter.Guild.GuildMemberList;
        RelieveSelectMember();
        if (m_updatingGuildMember != null)
        {
            StopCoroutine(m_updatingGuildMember);
        }
        m_updatingGuildMember = StartCoroutine(UpdateGuildMemberCardList());
    }

    /// <summary>
    /// Needs the application display to have been initialized, since m_guildApplicationList is
    /// created there.
    /// </summary>
    public void UpdateGuildRequestApplyUserList(PDGuildApplyUser[] pdAppUsers)
    {
        m_guildApplicationList.Clear();
        for (int i = 0; i < pdAppUsers.Length; i++)
        {
            m_guildApplicationList.Add(new GuildApplication(pdAppUsers[i]));
        }
        RelieveSelectApplication();
        if (m_updatingApplication != null)
        {
            StopCoroutine(m_updatingApplication);
        }
        m_updatingApplication = StartCoroutine(UpdateApplicationListDisplay());
    }

    /// <summary>
    /// Needs m_selectedApplication, set by the card's accept button. It removes that applicant's
    /// card and list entry without a full rebuild.
    /// </summary>
    public void UpdateGuildApplyAccept()
    {
        RemoveGuildApplication(m_selectedApplication.Value.AccountHeroId);
        m_guildApplicationList.Remove(m_selectedApplication.Value);
        RelieveSelectApplication();
    }

    /// <summary>
    /// Same as the accept update, for the refuse button.
    /// </summary>
    public void UpdateGuildApplyRefuse()
    {
        RemoveGuildApplication(m_selectedApplication.Value.AccountHeroId);
        m_guildApplicationList.Remove(m_selectedApplication.Value);
        RelieveSelectApplication();
    }

    /// <summary>
    /// Empties the list and reruns the rebuild, which hides every card.
    /// </summary>
    public void UpdateGuildApplyRefuseAll()
    {
        m_guildApplicationList.Clear();
        RelieveSelectApplication();
        if (m_updatingApplication != null)
        {
            StopCoroutine(m_updatingApplication);
        }
        m_updatingApplication = StartCoroutine(UpdateApplicationListDisplay());
    }

    public void UpdateGuildInvite()
    {

    }

    public void UpdateGuildInviteByName()
    {
        Debug.Log("Receive Guild Inviteeeeeeeeeeeeeeeeeeeeeeeeee");
    }

    /// <summary>
    /// Replaces the journal entries and restarts the history rebuild. InitGuildHistory must have
    /// run first.
    /// </summary>
    public void UpdateGuildActiveJournal(PDGuildActiveLog[] activeLogs)
    {
        Debug.Log("Receive Guild ActiveJournal : " + activeLogs.Length);
        m_GuildActiveLogList.Clear();
        for (int i = 0; i < activeLogs.Length; i++)
        {
            m_GuildActiveLogList.Add(new GuildActiveLog(activeLogs[i]));
        }

        if (m_updatingHistory != null)
        {
            StopCoroutine(m_updatingHistory);
        }
        m_updatingHistory = StartCoroutine(UpdateGuildHistoryCardList());
    }

    /// <summary>
    /// Applies the value the auto-join toggle last chose.
    /// </summary>
    public void UpdateGuildChangeAutoJoin()
    {
        ChangeGuildAutoJoinState(m_bGuildAutoJoin);
    }

    /// <summary>
    /// Updates the selected member's grade locally, then requests the member list again.
    /// </summary>
    public void UpdateGuildChangeMemberGrade(int nGrade)
    {
        m_selectedMember.SetGrade(nGrade);
        m_guildControl.SendGuildRequestGuildMemberList();
    }

    /// <summary>
    /// Makes the selected member grade 1 and records them as master in the shared guild. Since
    /// bIsGuildMaster compares names, the local player loses the master controls on the refresh.
    /// The own-guild tab is refreshed only if it exists.
    /// </summary>
    public void UpdateGuildMandate()
    {
        m_selectedMember.SetGrade(1);
        Config.instance.SelectedPlayCharacter.Guild.MasterId = m_selectedMember.AccountHeroId;
        Config.instance.SelectedPlayCharacter.Guild.MasterName = m_selectedMember.Name;
        if (m_trnfDisplay[0] != null)
        {
            UpdateMyGuild();
        }
        m_guildControl.SendGuildRequestGuildMemberList();
    }

    public void UpdateGuildApplicationReceivedEvent()
    {
        Debug.Log("Receive Guild Application");
    }

    /// <summary>
    /// Shows a notice, then calls DestroyGuild on the parent control.
    /// </summary>
    public void UpdateGuildBanishedEvent()
    {
        m_guildControl.OpenNoticePopup(Config.instance.Dic["A27_TXT_104"]);
        m_guildControl.DestroyGuild();
    }

    public void UpdateGuildDisbandedEvent()
    {
        m_guildControl.SwitchGuild(10);
        m_guildControl.OpenNoticePopup(Config.instance.Dic["A27_TXT_104"]);
    }

    /// <summary>
    /// Re-reads the shared member list, clears the selection and restarts the rebuild.
    /// </summary>
    public void UpdateGuildMemberGradeChanged(int nGrade)
    {
        m_guildMemberList = Config.instance.SelectedPlayCharacter.Guild.GuildMemberList;
        RelieveSelectMember();
        if (m_updatingGuildMember != null)
        {
            StopCoroutine(m_updatingGuildMember);
        }
        m_updatingGuildMember = StartCoroutine(UpdateGuildMemberCardList());
    }

    /// <summary>
    /// Raises ToastingEvent with type 0 and a centered position.
    /// </summary>
    public void DisplayToasting(string sMessage)
    {
        ToastingEvent.Invoke(sMessage, 0, ToastPosition.Center);
    }
}
