/*
 * Runs a three-tab party popup in Unity: the player's own party, nearby parties and nearby
 * players, plus a list of join applications and an invitation alert. User actions never change
 * party state here; they raise the public Send… events, and the subscriber answers by calling the
 * matching public Update… or Event… method, which redraws from Config.instance data or from the
 * packet array passed in. Each tab's view is built from the "gui_party" bundle the first time its
 * toggle turns on. Card lists are rebuilt by coroutines that reuse existing card objects and add
 * one card per frame, while selection fields, open-menu flags and the pending application id carry
 * state from a request to its reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ClientCommon;
using ClientCommon.PacketData;
using DG.Tweening;
using RTLService;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class PopupPartyControl : MonoBehaviour
{
    /// <summary>
    /// Number of tab views. Index 0 is my party, 1 nearby parties and 2 nearby users; the same
    /// index selects the slot in m_objDisplay and m_trnfDisplay, the "Display" + index prefab and
    /// the "Toggle" + index tab toggle.
    /// </summary>
    private const int k_nDisplayCount = 3;

    /// <summary>
    /// Callback shapes for the events below. Every event is raised without a null check, so the
    /// object that owns this popup must subscribe to each event that a reachable button or reply
    /// can raise, or the raise throws.
    /// </summary>
    public delegate void GamePreferencesSettingDelegate(int nType, bool bValue);
    public delegate void GoWhisperDelegate(string sName);
    public delegate void InquiryHeroDelegate(int nAccountHeroId);
    public delegate void PlaySoundDelegate(string sSnd);
    public delegate void SendFriendAddDelegate(int nAccountHeroId, int nType, string sName);
    public delegate void SendMyPartyDelegate();
    public delegate void SendPartyAcceptDelegate(long lAppId);
    public delegate void SendPartyApplicationListDelegate();
    public delegate void SendPartyApplyDelegate(long lInstanceId);
    public delegate void SendPartyBanishDelegate(int nMemberId);
    public delegate void SendPartyChangeMasterDelegate(int nMemberId);
    public delegate void SendPartyCreateDelegate();
    public delegate void SendPartyExitDelegate();
    public delegate void SendPartyInvitationAcceptDelegate(long lPartyInstanceId);
    public delegate void SendPartyInviteDelegate(int nAccountHeroId);
    public delegate void SendPartyRejectDelegate(long lAppId);
    public delegate void SendPartySettingChangeDelegate(bool bAutoAccept, int nDistributeType);
    public delegate void SendPartySurroundingPartyListDelegate();
    public delegate void SendPartySurroundingUserListDelegate();
    public delegate void SetPartyInvitationNoticeDelegate(bool bNotice);
    public delegate void ToastingDelegate(string Msg, int type, ToastPosition position);

    /// <summary>
    /// Outgoing requests. Raising one only asks for the change; the popup redraws when the
    /// subscriber calls back the matching public method, for example SendPartyBanishEvent is
    /// answered by UpdatePartyBanish and SendPartyApplicationListEvent by
    /// UpdatePartyApplicationList.
    /// </summary>
    public event SendPartyCreateDelegate SendPartyCreateEvent;
    public event SendPartyExitDelegate SendPartyExitEvent;
    public event SendPartyApplyDelegate SendPartyApplyEvent;
    public event SendPartyAcceptDelegate SendPartyAcceptEvent;
    public event SendPartyRejectDelegate SendPartyRejectEvent;
    public event SendMyPartyDelegate SendMyPartyEvent;
    public event SendPartyBanishDelegate SendPartyBanishEvent;
    public event SendPartyChangeMasterDelegate SendPartyChangeMasterEvent;
    public event SendPartySettingChangeDelegate SendPartySettingChangeEvent;
    public event SendPartyInviteDelegate SendPartyInviteEvent;
    public event SendPartyInvitationAcceptDelegate SendPartyInvitationAcceptEvent;
    public event SendPartyApplicationListDelegate SendPartyApplicationListEvent;
    public event SendPartySurroundingPartyListDelegate SendPartySurroundingPartyListEvent;
    public event SendPartySurroundingUserListDelegate SendPartySurroundingUserListEvent;
    /// <summary>
    /// Raised with false by CloseAlertPopup once the pending invitation data on the selected
    /// character has been cleared.
    /// </summary>
    public event SetPartyInvitationNoticeDelegate SetPartyInvitationNotice;
    /// <summary>
    /// Raised by the auto-accept toggle while the player has no party, with type 0 and the inverse
    /// of the toggle, so bValue is true when invitations are to be refused.
    /// </summary>
    public event GamePreferencesSettingDelegate GamePreferencesSettingEvent;
    public event ToastingDelegate ToastingEvent;
    /// <summary>
    /// AddByFriend is the only caller and always passes 1 as nType.
    /// </summary>
    public event SendFriendAddDelegate SendFriendAddEvent;
    public event GoWhisperDelegate GoWhisperEvent;
    public event InquiryHeroDelegate InquiryHeroEvent;
    /// <summary>
    /// PlayButtonSound passes "BTN" and PlayToggleSound passes "CHK".
    /// </summary>
    public event PlaySoundDelegate PlaySound;

    /// <summary>
    /// Tab currently shown, 0 to 2. The Event… methods compare it with 0 to decide between
    /// switching tabs and asking for the party directly.
    /// </summary>
    private int m_nDisplayIndex;

    /// <summary>
    /// Prefab cache per tab, loaded from the bundle on the first visit to that tab and kept for
    /// reuse.
    /// </summary>
    private GameObject[] m_objDisplay = new GameObject[k_nDisplayCount];
    /// <summary>
    /// Live instance per tab. A null slot means the tab was never opened, which is how
    /// ChangeDisplay knows to instantiate it and run its Init method once.
    /// </summary>
    private Transform[] m_trnfDisplay = new Transform[k_nDisplayCount];


    #region Party member menu

    /// <summary>
    /// The "Template" child holding the three distribution choices; SwitchDistributeMenu shows and
    /// hides it.
    /// </summary>
    private Transform m_trnfDistributeMenu;
    private Transform m_trnfMemberCardBg;
    /// <summary>
    /// Floating menu of actions for a selected member. SelectPartyMemberCard moves it next to the
    /// chosen card and then back under the tab root.
    /// </summary>
    private Transform m_trnfMenuButtons;

    /// <summary>
    /// Serves two purposes: with a party it edits the party's auto-accept setting, without one it
    /// carries the refuse-invitations preference. DisplayMyParty swaps its listener each time it
    /// redraws.
    /// </summary>
    private Toggle m_toggleAutoAccept;

    /// <summary>
    /// Member whose card was last chosen. Read by the member menu buttons and by both sides of the
    /// banish and change-master requests, so it must still name the same member when
    /// UpdatePartyBanish or UpdatePartyChangeMaster runs.
    /// </summary>
    private PartyMember m_selectedPartyMember;

    /// <summary>
    /// Handle of the running card-list coroutine, kept so a new rebuild can stop the old one before
    /// it touches the same cards.
    /// </summary>
    private Coroutine m_setPartyMemberRoutine;

    /// <summary>
    /// Mirror the active state of the distribution menu and member menu; the toggles flip these
    /// instead of reading the objects' active state.
    /// </summary>
    private bool m_bIsOpenDistributeMenu = false;
    private bool m_bIsOpenPartyMemberMenu = false;

    #endregion

    #region Party list menu

    private Transform m_trnfPartyCardBg;
    private Transform m_trnfPartyMenuButtons;

    /// <summary>
    /// Stays null until InitSurroundParty creates it, and UpdatePartySurroundingPartyList drops any
    /// reply that arrives while it is null.
    /// </summary>
    private List<PartyInstance> m_partyInstanceList;

    /// <summary>
    /// Nullable because a struct has no null; cleared whenever the list is rebuilt so the menu
    /// buttons never act on an entry from an older list.
    /// </summary>
    private PartyInstance? m_selectedPartyInstance;

    private Coroutine m_setPartyInstanceRoutine;

    /// <summary>
    /// Paging scroll view for the nearby-party cards; its page changes drive the page indicator
    /// toggles.
    /// </summary>
    private ScrollSnap m_partyInstanceScrollSnap;

    private bool m_bIsOpenPartyInstanceMenu = false;

    #endregion

    #region Surrounding user menu

    private Transform m_trnfUserCardBg;
    private Transform m_trnfUserMenuButtons;

    /// <summary>
    /// Like m_partyInstanceList, null until InitSurroundUser runs, which gates
    /// UpdatePartySurroundingUserList.
    /// </summary>
    private List<SurroundingUser> m_surroundingUserList;

    private SurroundingUser? m_selectedSurroundingUser;

    private Coroutine m_setSurroundingUserRoutine;

    private ScrollSnap m_surroundingUserScrollSnap;

    /// <summary>
    /// True while the nearby-user action menu is shown.
    /// </summary>
    private bool m_bUsOpenSurroundingUserMenu = false;

    #endregion

    #region Apply popup
    /// <summary>
    /// Root of the application popup, null until the first OpenApplyPopup builds it.
    /// </summary>
    private Transform m_trnfApplyPopup;
    private Transform m_trnfApplyCardBg;
    private Transform m_trnfApplyMenuButtons;

    /// <summary>
    /// Created up front, unlike the other lists, because UpdatePartyApplicationList fills it before
    /// the popup exists.
    /// </summary>
    private List<PartyApplication> m_partyApplicationList = new List<PartyApplication>();

    private PartyApplication? m_selectedApplication;

    private Coroutine m_setPartyApplicationRoutine;

    private ScrollSnap m_partyApplicationScrollSnap;

    /// <summary>
    /// Application id of the last accept or reject request, read back by UpdatePartyAccept or
    /// UpdatePartyReject to find the entry to remove.
    /// </summary>
    private long m_lapplicationId = 0;

    private bool m_bIsOpenApplicationMenu = false;

    #endregion

    #region Resource load Object

    /// <summary>
    /// Prefab caches filled on first use by the Create… helpers so each bundle asset is loaded
    /// once.
    /// </summary>
    private GameObject m_objPartyMemberCard;
    private GameObject m_objApplyUserCard;

    private GameObject m_objPartyPage;
    private GameObject m_objApplicationPage;

    private Dictionary<string, GameObject> m_partyObjectDic;

    #endregion

    #region Etc

    /// <summary>
    /// Last page reported by each ScrollSnap. Starting at 0 means a report of page 0 before any
    /// scrolling changes nothing.
    /// </summary>
    private int m_nNowPartyPage = 0;
    private int m_nNowUserPage = 0;
    private int m_nNowApplicationPage = 0;

    /// <summary>
    /// Set once the invitation alert has been instantiated so it is built a single time and then
    /// only shown or hidden.
    /// </summary>
    private bool m_bCreateAlertPopup = false;

    #endregion

    #region party information struct

    /// <summary>
    /// Flat copy of one nearby-party packet entry. Being a struct, List.IndexOf and List.Remove
    /// match entries by comparing every field, so two identical entries resolve to the first one.
    /// </summary>
    private struct PartyInstance
    {
        public long InstanceId;
        public int MasterFaceId;
        public int MasterCharacterId;
        public int MasterId;
        public int MasterLevel;
        public int MasterLocationId;
        public string MasterName;
        public int MasterTradition;
        public int MemberCount;

        public PartyInstance(PDPartyInstance pdPartyInstance)
        {
            InstanceId = pdPartyInstance.instanceId;
            MasterFaceId = pdPartyInstance.masterFaceId;
            MasterCharacterId = pdPartyInstance.masterHeroId;
            MasterId = pdPartyInstance.masterId;
            MasterLevel = pdPartyInstance.masterLevel;
            MasterLocationId = pdPartyInstance.masterLocationId;
            MasterName = pdPartyInstance.masterName;
            MasterTradition = pdPartyInstance.masterTradition;
            MemberCount = pdPartyInstance.memberCount;
        }

        /// <summary>
        /// Combined level shown on the card, for example tradition 2 and level 35 give 235.
        /// </summary>
        public int MasterTotalLevel { get { return (MasterTradition * 100) + MasterLevel; } }
    }
    
    /// <summary>
    /// Flat copy of one nearby-player packet entry, value-compared like PartyInstance.
    /// </summary>
    private struct SurroundingUser
    {
        public int AccountHeroId;
        public int BattlePower;
        public int FaceId;
        public int CharacterId;
        public int Level;
        public int LocationId;
        public string Name;
        public int Tradition;

        public SurroundingUser(PDAccountHeroSimple pdAccountHeroSimple)
        {
            AccountHeroId = pdAccountHeroSimple.id;
            BattlePower = pdAccountHeroSimple.battlePower;
            FaceId = pdAccountHeroSimple.faceId;
            CharacterId = pdAccountHeroSimple.heroId;
            Level = pdAccountHeroSimple.level;
            LocationId = pdAccountHeroSimple.locationId;
            Name = pdAccountHeroSimple.name;
            Tradition = pdAccountHeroSimple.tradition;
        }

        /// <summary>
        /// Same combination as MasterTotalLevel: tradition 1, level 80 gives 180.
        /// </summary>
        public int TotalLevel { get { return (Tradition * 100) + Level; } }
    }

    /// <summary>
    /// Flattens an application packet and its nested accountHero into one struct; ApplicationId is
    /// what accept and reject send and match on.
    /// </summary>
    private struct  PartyApplication
    {
        public long ApplicationId;
        public int AccountHeroId;
        public int BattlePower;
        public int FaceId;
        public int CharacterId;
        public int Level;
        public int LocationId;
        public string Name;
        public int Tradition;

        public PartyApplication(PDPartyApplication pdPartyApplication)
        {
            ApplicationId = pdPartyApplication.id;
            AccountHeroId = pdPartyApplication.accountHero.id;
            BattlePower = pdPartyApplication.accountHero.battlePower;
            FaceId = pdPartyApplication.accountHero.faceId;
            CharacterId = pdPartyApplication.accountHero.heroId;
            Level = pdPartyApplication.accountHero.level;
            LocationId = pdPartyApplication.accountHero.locationId;
            Name = pdPartyApplication.accountHero.name;
            Tradition = pdPartyApplication.accountHero.tradition;
        }
    }

    #endregion

    #region basic function

    /// <summary>
    /// Sets the localized title and tab labels and wires the tab toggles. No tab view is built
    /// here; that waits until a toggle turns on, normally through EntryAction.
    /// </summary>
    private void Awake()
    {
        StartCoroutine(InitResource());
        InitString();
        InitToggle();        
    }

    /// <summary>
    /// Fills the popup title and the three tab labels from the localized dictionary; the key lookup
    /// throws if a key is absent.
    /// </summary>
    private void InitString()
    {
        Transform trnfTitle = transform.Find("PopupBackground/ImageTitle");
        Transform trnfToggles = transform.Find("PopupBackground/Toggles");

        trnfTitle.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A17_NAME_001"];

        trnfToggles.Find("Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_001"];
        trnfToggles.Find("Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_002"];
        trnfToggles.Find("Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_003"];
    }

    /// <summary>
    /// Gives each tab toggle one listener that opens its tab when it turns on and restyles its
    /// label on every change. Existing runtime listeners are removed first so calling this again
    /// does not stack handlers.
    /// </summary>
    private void InitToggle()
    {
        Transform trnfToggles = transform.Find("PopupBackground/Toggles");

        for (int i = 0; i < trnfToggles.childCount; i++)
        {
            Toggle toggle = trnfToggles.GetChild(i).GetComponent<Toggle>();

            // A C# for loop shares one variable across iterations, so each closure needs its own
            // copy; without it every tab would see the final value of i.
            int nIndex = i;

            toggle.GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
            toggle.GetComponent<Toggle>().onValueChanged.AddListener(value =>
            {
                if (value)
                {
                    OnChangeLeftToggleValue(nIndex);
                }
                // Runs for both on and off, so the tab being left returns to the unselected style
                // while the new one gets the selected style.
                ChangeToggleLabel(toggle);
            });
        }
    }

    /// <summary>
    /// Selects the first tab. Unity raises onValueChanged only when the value changes, so if
    /// Toggle0 is already on this neither refreshes nor rebuilds the party view.
    /// </summary>
    public void EntryAction()
    {
        transform.Find("PopupBackground/Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
    }

    #endregion

    #region initialization

    private IEnumerator InitResource()
    {
        yield return null;
    }

    #endregion

    #region Ui Function

    /// <summary>
    /// Handles a tab turning on. Each case closes that tab's action menu, forgets its selection and
    /// asks for fresh data; the reply arrives later through the matching Update… method.
    /// </summary>
    private void OnChangeLeftToggleValue(int nDisplayIndex)
    {
        m_nDisplayIndex = nDisplayIndex;

        // Must run before the switch, because on the first visit it creates the view and the Init
        // method that sets the menu transforms used by the Switch… calls below.
        ChangeDisplay();
        switch (nDisplayIndex)
        {
            case 0:
                SwitchPartyMemberMenu(false);
                m_selectedPartyMember = null;
                SendMyParty();
                break;

            case 1:
                SwitchPartyInstanceMenu(false);
                m_selectedPartyInstance = null;
                SendPartySurroundingPartyList();
                break;

            case 2:
                SwitchSurroundingUserMenu(false);
                m_selectedSurroundingUser = null;
                SendPartySurroundingUserList();
                break;
        }
    }

    /// <summary>
    /// Hides every built view, then either reactivates the chosen one or, on its first visit, loads
    /// its prefab, places it under PopupBackground and runs its Init method.
    /// </summary>
    private void ChangeDisplay()
    {
        for (int i = 0; i < m_trnfDisplay.Length; i++)
        {
            if (m_trnfDisplay[i] != null)
            {
                m_trnfDisplay[i].gameObject.SetActive(false);
            }
        }

        // A null slot means this tab was never opened; the prefab slot is checked separately so
        // the bundle asset is loaded once even if the instance has to be made again.
        if (m_trnfDisplay[m_nDisplayIndex] == null)
        {
            if (m_objDisplay[m_nDisplayIndex] == null)
            {
                m_objDisplay[m_nDisplayIndex] = Config.instance.LoadBundleAsset<GameObject>("gui_party", "Display" + m_nDisplayIndex);
            }

            m_trnfDisplay[m_nDisplayIndex] = Instantiate(m_objDisplay[m_nDisplayIndex]).transform;
            // Zeroing both offsets after parenting makes the view fill PopupBackground, assuming
            // the prefab's anchors stretch; scale is reset because parenting can change it.
            m_trnfDisplay[m_nDisplayIndex].SetParent(transform.Find("PopupBackground"));
            m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().offsetMin = Vector2.zero;
            m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().offsetMax = Vector2.zero;
            m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().localScale = Vector3.one;

            // Init runs only on this first-visit path, so buttons are wired and texts set once per
            // view.
            switch (m_nDisplayIndex)
            {
                case 0:
                    InitMyParty();
                    break;
                case 1:
                    InitSurroundParty();
                    break;
                case 2:
                    InitSurroundUser();
                    break;
            }
        }
        else
        {
            m_trnfDisplay[m_nDisplayIndex].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Selected tabs get a 33-point label in the darker brown with its outline; unselected ones get
    /// 30 points in the lighter tone without outline. resizeTextMaxSize is changed together with
    /// fontSize so Best Fit cannot exceed the chosen size.
    /// </summary>
    private void ChangeToggleLabel(Toggle toggle)
    {
        Text label = toggle.transform.Find("Label").GetComponent<Text>();

        if (toggle.isOn == true)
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

    #endregion

    #region general function

    /// <summary>
    /// Switches tabs by turning the tab toggle on, so the change goes through the same listener as
    /// a click.
    /// </summary>
    private void InvokeChangeDisplay(int nDisplayIndex)
    {
        transform.Find("PopupBackground/Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>().isOn = true;
    }

    #endregion

    #region party member list function

    /// <summary>
    /// Reads the party from the selected character on every access, so it always reflects the
    /// latest data Config.instance holds; null means no party.
    /// </summary>
    private Party m_myParty
    {
        get
        {
            if (Config.instance.SelectedPlayCharacter.MyParty != null)
            {
                return Config.instance.SelectedPlayCharacter.MyParty;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Member list of the current party, or null with no party.
    /// </summary>
    private List<PartyMember> m_partyMemberList
    {
        get
        {
            if (m_myParty != null)
            {
                return m_myParty.PartyMemberList;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// True while the selected character has a party; DisplayMyParty picks its layout from this.
    /// </summary>
    private bool m_bExistParty
    {
        get
        {
            return m_myParty != null;
        }
    }

    /// <summary>
    /// Caches the my-party parts, sets their texts and wires every button once, on the first visit
    /// to tab 0. Handlers read the selection and party at click time, so they stay valid after
    /// redraws.
    /// </summary>
    private void InitMyParty()
    {
        Transform trnfMyParty = m_trnfDisplay[0];

        m_trnfDistributeMenu = trnfMyParty.Find("Template");
        m_trnfMemberCardBg = trnfMyParty.Find("ImageBg/ScrollView/Content");
        m_trnfMenuButtons = trnfMyParty.Find("ImageBg/Buttons");

        m_toggleAutoAccept = trnfMyParty.Find("Toggle").GetComponent<Toggle>();

        trnfMyParty.Find("ImageBg/Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_009"];
        trnfMyParty.Find("ImageBg/Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_010"];
        trnfMyParty.Find("ImageBg/Buttons/Button2/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_011"];
        trnfMyParty.Find("ImageBg/Buttons/Button3/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_012"];
        trnfMyParty.Find("ImageBg/Buttons/Button4/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_013"];
        trnfMyParty.Find("ImageBg/ButtonStandBy/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_008"];
        trnfMyParty.Find("ImageBg/ImageNoParty/Text").GetComponent<Text>().text = Config.instance.Dic["A17_TXT_066"];
        trnfMyParty.Find("ButtonCreate/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_004"];
        trnfMyParty.Find("ButtonExit/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_014"];
        trnfMyParty.Find("Template/Content/Item0/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_005"];
        trnfMyParty.Find("Template/Content/Item1/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_006"];
        trnfMyParty.Find("Template/Content/Item2/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_007"];
        trnfMyParty.Find("DropMenu/Text").GetComponent<Text>().text = Config.instance.Dic["A17_TXT_011"];

        trnfMyParty.Find("ButtonCreate").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfMyParty.Find("ButtonCreate").GetComponent<Button>().onClick.AddListener(delegate {
            SendPartyCreate();
        });

        trnfMyParty.Find("ButtonExit").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfMyParty.Find("ButtonExit").GetComponent<Button>().onClick.AddListener(delegate {
            SendPartyExit();
        });

        // Button0 to Button2 inspect, whisper and befriend the selected member and do nothing
        // without a selection. Button3 and Button4 use the selection without a check and are only
        // shown to the leader by SetMyPartyMenuButton.
        trnfMyParty.Find("ImageBg/Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfMyParty.Find("ImageBg/Buttons/Button0").GetComponent<Button>().onClick.AddListener(delegate {
            if (m_selectedPartyMember != null)
            {
                InquiryHeroEvent(m_selectedPartyMember.AccountHeroId);
            }
        });

        trnfMyParty.Find("ImageBg/Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfMyParty.Find("ImageBg/Buttons/Button1").GetComponent<Button>().onClick.AddListener(delegate {
            if (m_selectedPartyMember != null)
            {
                GoWhisperEvent(m_selectedPartyMember.Name);
            }
        });

        trnfMyParty.Find("ImageBg/Buttons/Button2").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfMyParty.Find("ImageBg/Buttons/Button2").GetComponent<Button>().onClick.AddListener(delegate {
            if (m_selectedPartyMember != null)
            {
                AddByFriend(m_selectedPartyMember.AccountHeroId, m_selectedPartyMember.Name);
            }
        });

        trnfMyParty.Find("ImageBg/Buttons/Button3").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfMyParty.Find("ImageBg/Buttons/Button3").GetComponent<Button>().onClick.AddListener(delegate {
            SendPartyChangeMaster();
        });

        trnfMyParty.Find("ImageBg/Buttons/Button4").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfMyParty.Find("ImageBg/Buttons/Button4").GetComponent<Button>().onClick.AddListener(delegate {
            SendPartyBanish();
        });

        // ButtonStandBy asks for the application list; the reply reaches
        // UpdatePartyApplicationList, which opens the application popup.
        trnfMyParty.Find("ImageBg/ButtonStandBy").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfMyParty.Find("ImageBg/ButtonStandBy").GetComponent<Button>().onClick.AddListener(delegate {
            SendPartyApplicationList();
        });

        trnfMyParty.Find("DropMenu").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfMyParty.Find("DropMenu").GetComponent<Button>().onClick.AddListener(delegate {
            SwitchDistributeMenu();
        });


        // The three choices are set off before their listeners are attached, so this reset sends
        // no setting change.
        trnfMyParty.Find("Template/Content/Item0").GetComponent<Toggle>().isOn = false;
        trnfMyParty.Find("Template/Content/Item1").GetComponent<Toggle>().isOn = false;
        trnfMyParty.Find("Template/Content/Item2").GetComponent<Toggle>().isOn = false;
        trnfMyParty.Find("Template/Content/Item0").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        // Item0, Item1 and Item2 send distribution types 1, 2 and 3, keeping the party's current
        // auto-accept flag. They react only to turning on, so the choice being switched off sends
        // nothing.
        trnfMyParty.Find("Template/Content/Item0").GetComponent<Toggle>().onValueChanged.AddListener(value => {
            if (value == true)
            {
                SendPartySettingChange(m_myParty.AutoAccept, 1);
            }
        });
        trnfMyParty.Find("Template/Content/Item1").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfMyParty.Find("Template/Content/Item1").GetComponent<Toggle>().onValueChanged.AddListener(value => {
            if (value == true)
            {
                SendPartySettingChange(m_myParty.AutoAccept, 2);
            }
        });
        trnfMyParty.Find("Template/Content/Item2").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfMyParty.Find("Template/Content/Item2").GetComponent<Toggle>().onValueChanged.AddListener(value => {
            if (value == true)
            {
                SendPartySettingChange(m_myParty.AutoAccept, 3);
            }
        });
    }

    /// <summary>
    /// Redraws tab 0 from the party data. With a party it shows members, exit, distribution and the
    /// application list button, and leader-only controls become usable. Without one it shows the
    /// create button and an empty notice, and opens the invitation alert if an invitation is
    /// pending.
    /// </summary>
    private void DisplayMyParty()
    {
        if (m_bExistParty)
        {
            m_trnfDisplay[0].Find("Toggle").transform.Find("Label").GetComponent<Text>().text = Config.instance.Dic["A17_TXT_012"];

            ChangeDistributeTypeName();

            // Listeners are removed before isOn is set, so copying the party's current setting
            // into the toggle does not send it back as a change.
            m_toggleAutoAccept.onValueChanged.RemoveAllListeners();
            m_toggleAutoAccept.isOn = m_myParty.AutoAccept;
            m_toggleAutoAccept.onValueChanged.AddListener(delegate {
                SendPartySettingChange(m_toggleAutoAccept.isOn, m_myParty.DistributeType);
            });

            m_toggleAutoAccept.gameObject.SetActive(true);

            // Only the leader can change auto-accept or distribution; other members see the
            // controls disabled.
            m_toggleAutoAccept.interactable = Config.instance.SelectedPlayCharacter.MyParty.IsLeader(Config.instance.SelectedPlayCharacter.CharacterAccountId);
            m_trnfDisplay[0].Find("DropMenu").GetComponent<Button>().interactable = Config.instance.SelectedPlayCharacter.MyParty.IsLeader(Config.instance.SelectedPlayCharacter.CharacterAccountId);

            // The notice mark is only switched on here; CloseApplyPopup switches it off.
            if (m_myParty.ApplicationList.Count > 0)
            {
                m_trnfDisplay[0].Find("ImageBg/ButtonStandBy/ContentsNoticeMark").gameObject.SetActive(true);
            }

            m_trnfMenuButtons.gameObject.SetActive(false);

            m_trnfDisplay[0].Find("ButtonCreate").gameObject.SetActive(false);
            m_trnfDisplay[0].Find("ButtonExit").gameObject.SetActive(true);
            m_trnfDisplay[0].Find("Template").gameObject.SetActive(false);
            m_trnfDisplay[0].Find("DropMenu").gameObject.SetActive(true);
            m_trnfDisplay[0].Find("ImageBg/ButtonStandBy").gameObject.SetActive(true);
            m_trnfDisplay[0].Find("ImageBg/ImageNoParty").gameObject.SetActive(false);

            // A redraw always starts with both menus closed; the selected member is kept, so a
            // click on the same card reopens the menu for it.
            m_bIsOpenDistributeMenu = false;
            m_bIsOpenPartyMemberMenu = false;
            // Stopping the old coroutine first keeps two rebuilds from assembling the same cards
            // over each other.
            if (m_setPartyMemberRoutine != null)
            {
                StopCoroutine(m_setPartyMemberRoutine);
            }
            m_setPartyMemberRoutine = StartCoroutine(SetPartyMemberCardList());

            SetMyPartyMenuButton();
        }
        else
        {
            // Without a party the toggle is repurposed for the refuse-invitations preference and
            // then hidden; the label text set here is still written while it is inactive.
            m_trnfDisplay[0].Find("Toggle").transform.Find("Label").GetComponent<Text>().text = Config.instance.Dic["A17_TXT_001"];

            m_toggleAutoAccept.onValueChanged.RemoveAllListeners();
            // The toggle means "accept invitations", hence the negation when loading it and again
            // when reporting a change.
            m_toggleAutoAccept.isOn = !Config.instance.SelectedPlayCharacter.PartyInviteRefused;
            m_toggleAutoAccept.onValueChanged.AddListener(delegate (bool value) {
                GamePreferencesSettingEvent(0, !value);
            });

            m_toggleAutoAccept.gameObject.SetActive(false);
            m_trnfMenuButtons.gameObject.SetActive(false);
            m_trnfDisplay[0].Find("ButtonCreate").gameObject.SetActive(true);
            m_trnfDisplay[0].Find("ButtonExit").gameObject.SetActive(false);
            m_trnfDisplay[0].Find("Template").gameObject.SetActive(false);
            m_trnfDisplay[0].Find("DropMenu").gameObject.SetActive(false);
            m_trnfDisplay[0].Find("ImageBg/ButtonStandBy").gameObject.SetActive(false);
            m_trnfDisplay[0].Find("ImageBg/ImageNoParty").gameObject.SetActive(true);
            
            // Hides the member cards from an earlier party without destroying them, so they can be
            // reused later.
            SleepAllChild(m_trnfMemberCardBg);

            // A nonzero instance id marks a pending invitation; CloseAlertPopup resets it to 0,
            // which keeps the alert from reopening on the next redraw.
            if (Config.instance.SelectedPlayCharacter.PartyInvitationInstanceId != 0)
            {
                OpenAlertPopup();
            }
        }
    }

    /// <summary>
    /// Fills one member card: leader icon, face, name, combined level, battle power and location,
    /// then rebinds its click to this member. The party-count text is hidden because the same card
    /// prefab also shows parties.
    /// </summary>
    private void AssemblePartyMemberCard(Transform trnfCard, PartyMember member)
    {
        Transform trnfCardUpperPart = trnfCard.Find("ImageFace/ImageBg");

        if (m_myParty.IsLeader(member.AccountHeroId))
        {
            trnfCardUpperPart.Find("Ico_Leader").gameObject.SetActive(true);
        }
        else
        {
            trnfCardUpperPart.Find("Ico_Leader").gameObject.SetActive(false);
        }

        // The face sprite name joins two zero-padded numbers, for example parent hero 3 and face
        // 12 give "img_face_03_12"; values of three digits stay three digits.
        trnfCard.Find("ImageFace").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_game", "img_face_" + Config.instance.GetParentHeroId(member.CharacterId).ToString("00") + "_" + member.FaceId.ToString("00"));
        // For Arabic the name goes through RTLService.RTL.Convert with NumberFormat.Keep before
        // being shown; other languages show it unchanged.
        if (Config.instance.Language == "ar")
            trnfCardUpperPart.Find("TextName").GetComponent<Text>().text = RTLService.RTL.Convert(member.Name, RTLService.RTL.NumberFormat.Keep, false);
        else
            trnfCardUpperPart.Find("TextName").GetComponent<Text>().text = member.Name;

        trnfCardUpperPart.Find("TextLv").GetComponent<Text>().text = member.TotalLevel.ToString();
        // "#,##0" adds group separators using the current culture, for example 1234567 becomes
        // "1,234,567" where the separator is a comma.
        trnfCardUpperPart.Find("TextPower").GetComponent<Text>().text = string.Format(Config.instance.Dic["A17_TXT_003"], member.BattlePower.ToString("#,##0"));
        trnfCardUpperPart.Find("TextPower").gameObject.SetActive(true);
        trnfCardUpperPart.Find("TextCount").gameObject.SetActive(false);

        // Location 0 gets a fixed localized text and no icon; any other id is looked up in
        // Config.instance.LocationList for its name and icon.
        if (member.LocationId == 0)
        {
            trnfCardUpperPart.Find("TextPos").GetComponent<Text>().text = Config.instance.Dic["A17_TXT_067"];
            trnfCardUpperPart.Find("TextPos/Image").gameObject.SetActive(false);
        }
        else
        {
            Location location = Config.instance.LocationList.Find(delegate (Location loc) {
                return loc.LocationId == member.LocationId;
            });

            trnfCardUpperPart.Find("TextPos").GetComponent<Text>().text = location.Name;
            Sprite spriteLocation = GetLocationImage(member.LocationId);

            if (spriteLocation != null)
            {
                trnfCardUpperPart.Find("TextPos/Image").GetComponent<Image>().sprite = spriteLocation;
                trnfCardUpperPart.Find("TextPos/Image").gameObject.SetActive(true);
            }
            else
            {
                trnfCardUpperPart.Find("TextPos/Image").gameObject.SetActive(false);
            }            
        }

        // Caps the location text width at 160 when it would be wider.
        LimitTextSize(trnfCardUpperPart.Find("TextPos"));

        // Names the card after the account hero id; lookups here use the list index, not this
        // name.
        trnfCard.name = member.AccountHeroId.ToString();

        trnfCard.GetComponent<Button>().onClick.RemoveAllListeners();
        // The closure captures this card and this member, so the handler is replaced whenever the
        // card is reused for another member.
        trnfCard.GetComponent<Button>().onClick.AddListener(delegate {
            SelectPartyMemberCard(trnfCard, member);
        });
    }

    /// <summary>
    /// Chooses a member card. Choosing yourself closes the menu without changing the selection;
    /// choosing the current selection again toggles the menu; any other member opens the menu
    /// beside that card.
    /// </summary>
    private void SelectPartyMemberCard(Transform trnfCard, PartyMember member)
    {
        if (member.AccountHeroId == Config.instance.SelectedPlayCharacter.CharacterAccountId)
        {
            SwitchPartyMemberMenu(false);
            return;
        }

        if (m_selectedPartyMember != null
            && m_selectedPartyMember.AccountHeroId == member.AccountHeroId)
        {
            SwitchPartyMemberMenu(!m_bIsOpenPartyMemberMenu);
            return;
        }

        SwitchPartyMemberMenu(true);

        // The menu is placed while it is a child of the card so its offset is measured from the
        // card.
        m_trnfMenuButtons.SetParent(trnfCard);
        m_trnfMenuButtons.GetComponent<RectTransform>().localScale = Vector3.one;
        
        // One-based position in the list; the last card in each group of five, such as index 4
        // giving 5 or index 9 giving 10, gets the menu on its left with a right arrow and every
        // other card gets it on its right. IndexOf returning -1 gives 0, which also takes the left
        // branch.
        int nCardIndex = m_partyMemberList.IndexOf(member) + 1;

        if ((nCardIndex) % 5 == 0)
        {
            m_trnfMenuButtons.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-200, 0, 0);
            m_trnfMenuButtons.Find("ImageLeftArrow").gameObject.SetActive(false);
            m_trnfMenuButtons.Find("ImageRightArrow").gameObject.SetActive(true);
        }
        else
        {
            m_trnfMenuButtons.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(200, 0, 0);
            m_trnfMenuButtons.Find("ImageLeftArrow").gameObject.SetActive(true);
            m_trnfMenuButtons.Find("ImageRightArrow").gameObject.SetActive(false); ;
        }

        // SetParent keeps world position by default, so the menu stays beside the card after
        // moving under the tab root, and later hiding or reusing the card does not take the menu
        // with it.
        m_trnfMenuButtons.SetParent(m_trnfDisplay[0]);
        m_selectedPartyMember = member;
    }

    /// <summary>
    /// Flips the distribution menu's visibility and its flag together so the two stay in step.
    /// </summary>
    private void SwitchDistributeMenu()
    {
        m_trnfDistributeMenu.gameObject.SetActive(!m_bIsOpenDistributeMenu);
        m_bIsOpenDistributeMenu = !m_bIsOpenDistributeMenu;
    }

    private void ClosePartyApplicationList()
    {
        
    }

    /// <summary>
    /// Change leader and banish are offered only when the viewer leads the party.
    /// </summary>
    private void SetMyPartyMenuButton()
    {
        if (m_myParty.IsLeader(Config.instance.SelectedPlayCharacter.CharacterAccountId))
        {
            m_trnfMenuButtons.Find("Button3").gameObject.SetActive(true);
            m_trnfMenuButtons.Find("Button4").gameObject.SetActive(true);
        }
        else
        {
            m_trnfMenuButtons.Find("Button3").gameObject.SetActive(false);
            m_trnfMenuButtons.Find("Button4").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows or hides the member menu and records its state for the toggle in
    /// SelectPartyMemberCard.
    /// </summary>
    private void SwitchPartyMemberMenu(bool isOpen)
    {
        m_trnfMenuButtons.gameObject.SetActive(isOpen);
        m_bIsOpenPartyMemberMenu = isOpen;
    }

    /// <summary>
    /// Shows the party's current distribution name on the drop-down button.
    /// </summary>
    private void ChangeDistributeTypeName()
    {
        m_trnfDisplay[0].Find("DropMenu/Label").GetComponent<Text>().text = m_myParty.DistributeTypeName;
    }

    /// <summary>
    /// Fills the member card area one card per frame: card slot i is reused when it exists,
    /// otherwise a new card is made. It relies on MemberCount not exceeding PartyMemberList's
    /// count.
    /// </summary>
    private IEnumerator SetPartyMemberCardList()
    {
        for (int i = 0; i < m_myParty.MemberCount; i++)
        {
            Transform trnfCard;
            // A new card is made only when no card object exists at index i.
            // Otherwise card i is reused and shown again.
            if (m_trnfMemberCardBg.childCount <= i)
            {
                trnfCard = CreatePartyMemberCard(m_trnfMemberCardBg).transform;
                AssemblePartyMemberCard(trnfCard, m_myParty.PartyMemberList[i]);
            }
            else
            {
                trnfCard = m_trnfMemberCardBg.GetChild(i);
                AssemblePartyMemberCard(trnfCard, m_myParty.PartyMemberList[i]);
                trnfCard.gameObject.SetActive(true);
            }
            yield return null;
        }

        // Hides the leftover cards from a larger earlier party, one per frame, so their objects
        // can be reused.
        if (m_trnfMemberCardBg.childCount > m_myParty.MemberCount)
        {
            for (int i = m_myParty.MemberCount; i < m_trnfMemberCardBg.childCount; i++)
            {
                m_trnfMemberCardBg.GetChild(i).gameObject.SetActive(false);
                yield return null;
            }
        }
    }

    #endregion

    #region surrounding party list function

    /// <summary>
    /// Caches the nearby-party parts, creates the list that replies are stored in, wires the
    /// buttons and the page indicator, then asks for the list so the first reply is accepted.
    /// </summary>
    private void InitSurroundParty()
    {
        Transform trnfSurroundings = m_trnfDisplay[1];

        m_trnfPartyCardBg = trnfSurroundings.Find("ImageBg/ScrollView/Viewport/Content");
        m_trnfPartyMenuButtons = trnfSurroundings.Find("ImageBg/Buttons");

        m_partyInstanceList = new List<PartyInstance>();
        m_partyInstanceList.Clear();

        m_partyInstanceScrollSnap = trnfSurroundings.Find("ImageBg/ScrollView").GetComponent<ScrollSnap>();

        trnfSurroundings.Find("ImageBg/Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_023"];
        trnfSurroundings.Find("ImageBg/Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_024"];
        trnfSurroundings.Find("ImageBg/Buttons/Button2/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_025"];
        trnfSurroundings.Find("ImageBg/Buttons/Button3/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_026"];
        trnfSurroundings.Find("ButtonRefresh/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_027"];

        // These handlers read the selection through .Value with no check; they can only be clicked
        // while the menu is open, and SelectPartyInstanceCard sets the selection in the same call
        // that opens it.
        trnfSurroundings.Find("ImageBg/Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfSurroundings.Find("ImageBg/Buttons/Button0").GetComponent<Button>().onClick.AddListener(delegate {
            InquiryHeroEvent(m_selectedPartyInstance.Value.MasterId);
        });

        trnfSurroundings.Find("ImageBg/Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfSurroundings.Find("ImageBg/Buttons/Button1").GetComponent<Button>().onClick.AddListener(delegate {
            GoWhisperEvent(m_selectedPartyInstance.Value.MasterName);
        });

        trnfSurroundings.Find("ImageBg/Buttons/Button2").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfSurroundings.Find("ImageBg/Buttons/Button2").GetComponent<Button>().onClick.AddListener(delegate {
            AddByFriend(m_selectedPartyInstance.Value.MasterId, m_selectedPartyInstance.Value.MasterName);
        });

        trnfSurroundings.Find("ImageBg/Buttons/Button3").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfSurroundings.Find("ImageBg/Buttons/Button3").GetComponent<Button>().onClick.AddListener(delegate {
            SendPartyApply();
        });

        trnfSurroundings.Find("ButtonRefresh").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfSurroundings.Find("ButtonRefresh").GetComponent<Button>().onClick.AddListener(delegate {
            SendPartySurroundingPartyList();
        });

        // Subscribed once here, since InitSurroundParty runs once per view; subscribing on each
        // redraw would add duplicate handlers.
        m_partyInstanceScrollSnap.onPageChange += OnSettingPartyScrollSnap;

        SendPartySurroundingPartyList();
    }

    /// <summary>
    /// Starts a fresh build of the nearby-party cards with the menu closed and no selection, so
    /// actions cannot target an entry from the replaced list.
    /// </summary>
    private void DisplaySurroundParty()
    {
        SwitchPartyInstanceMenu(false);
        m_selectedPartyInstance = null;
        if (m_setPartyInstanceRoutine != null)
        {
            StopCoroutine(m_setPartyInstanceRoutine);
        }
        m_setPartyInstanceRoutine = StartCoroutine(SetPartyInstanceList());
    }

    /// <summary>
    /// Fills a card for a party's leader: leader icon always on, face, name, combined level,
    /// "members of max" count, and location; battle power is hidden.
    /// </summary>
    private void AssemblePartyInstaceCard(Transform trnfCard, PartyInstance partyInstance)
    {
        Transform trnfCardUpperPart = trnfCard.Find("ImageFace/ImageBg");

        trnfCardUpperPart.Find("Ico_Leader").gameObject.SetActive(true);

        trnfCard.Find("ImageFace").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_game", "img_face_" + Config.instance.GetParentHeroId(partyInstance.MasterCharacterId).ToString("00") + "_" + partyInstance.MasterFaceId.ToString("00"));
        if (Config.instance.Language == "ar")
            trnfCardUpperPart.Find("TextName").GetComponent<Text>().text = RTLService.RTL.Convert(partyInstance.MasterName, RTLService.RTL.NumberFormat.Keep, false);
        else
            trnfCardUpperPart.Find("TextName").GetComponent<Text>().text = partyInstance.MasterName;
        trnfCardUpperPart.Find("TextLv").GetComponent<Text>().text = partyInstance.MasterTotalLevel.ToString();
        // Members and Config.instance.GameConfig.PartyMemberMaxCount are filled into the localized
        // format string, for example 3 and 4.
        trnfCardUpperPart.Find("TextCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A17_TXT_023"], partyInstance.MemberCount, Config.instance.GameConfig.PartyMemberMaxCount);
        trnfCardUpperPart.Find("TextCount").gameObject.SetActive(true);
        trnfCardUpperPart.Find("TextPower").gameObject.SetActive(false);

        if (partyInstance.MasterLocationId == 0)
        {
            trnfCardUpperPart.Find("TextPos").GetComponent<Text>().text = Config.instance.Dic["A17_TXT_067"];
            trnfCardUpperPart.Find("TextPos/Image").gameObject.SetActive(false);
        }
        else
        {
            Location location = Config.instance.LocationList.Find(delegate (Location loc)
            {
                return loc.LocationId == partyInstance.MasterLocationId;
            });

            trnfCardUpperPart.Find("TextPos").GetComponent<Text>().text = location.Name;
            Sprite spriteLocation = GetLocationImage(partyInstance.MasterLocationId);

            if (spriteLocation != null)
            {
                trnfCardUpperPart.Find("TextPos/Image").GetComponent<Image>().sprite = spriteLocation;
                trnfCardUpperPart.Find("TextPos/Image").gameObject.SetActive(true);
            }
            else
            {
                trnfCardUpperPart.Find("TextPos/Image").gameObject.SetActive(false);
            }            
        }
        
        LimitTextSize(trnfCardUpperPart.Find("TextPos"));

        // The card is named after the leader's id rather than the party instance id.
        trnfCard.name = partyInstance.MasterId.ToString();

        trnfCard.GetComponent<Button>().onClick.RemoveAllListeners();
        trnfCard.GetComponent<Button>().onClick.AddListener(delegate {
            SelectPartyInstanceCard(trnfCard, partyInstance);
        });
    }

    /// <summary>
    /// Chooses a nearby-party card; choosing the selected party again toggles the menu, any other
    /// party opens it beside the card.
    /// </summary>
    private void SelectPartyInstanceCard(Transform trnfCard, PartyInstance partyInstance)
    {
        if (m_selectedPartyInstance.HasValue == true)
        {
            if (m_selectedPartyInstance.Value.InstanceId == partyInstance.InstanceId)
            {
                SwitchPartyInstanceMenu(!m_bIsOpenPartyInstanceMenu);
                return;
            }
        }

        SwitchPartyInstanceMenu(true);

        m_trnfPartyMenuButtons.SetParent(trnfCard);
        m_trnfPartyMenuButtons.GetComponent<RectTransform>().localScale = Vector3.one;

        // IndexOf on this struct compares every field, so a refreshed entry with unchanged values
        // is still found; the -90 vertical offset places this menu lower than the member menu.
        int nCardIndex = m_partyInstanceList.IndexOf(partyInstance) + 1;

        if ((nCardIndex) % 5 == 0)
        {
            m_trnfPartyMenuButtons.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-200, -90, 0);
            m_trnfPartyMenuButtons.Find("ImageLeftArrow").gameObject.SetActive(false);
            m_trnfPartyMenuButtons.Find("ImageRightArrow").gameObject.SetActive(true);
        }
        else
        {
            m_trnfPartyMenuButtons.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(200, -90, 0);
            m_trnfPartyMenuButtons.Find("ImageLeftArrow").gameObject.SetActive(true);
            m_trnfPartyMenuButtons.Find("ImageRightArrow").gameObject.SetActive(false);
        }

        m_trnfPartyMenuButtons.SetParent(m_trnfDisplay[1]);
        m_selectedPartyInstance = partyInstance;
    }

    private void SwitchPartyInstanceMenu(bool isOpen)
    {
        m_trnfPartyMenuButtons.gameObject.SetActive(isOpen);
        m_bIsOpenPartyInstanceMenu = isOpen;
    }

    /// <summary>
    /// Rebuilds the nearby-party cards in pages of five: pages are created or hidden to fit, then
    /// entry i goes to page i / 5, slot i % 5, reusing an existing card when one exists. Cards are
    /// created only in order, so earlier pages are always full and a flat card count maps to page
    /// and slot.
    /// </summary>
    private IEnumerator SetPartyInstanceList()
    {
        Transform trnfCard = null;
        Transform trnfPage = null;

        int nCreatedPageCount = m_trnfPartyCardBg.childCount;
        // Number of pages for Count entries, rounded up: 0 gives 0, 5 gives 1, 6 gives 2, 10 gives
        // 2.
        int nRequirePageCount = (m_partyInstanceList.Count / 5) - (m_partyInstanceList.Count % 5 == 0 ? 1 : 0) + 1;
        int nCreatedCardCount = 0;
        
        // Unneeded pages and their indicator toggles are hidden rather than destroyed; indicators
        // are matched by child index under ImageBg/Pages, so that container needs at least as many
        // children as pages used.
        if (nRequirePageCount < nCreatedPageCount)
        {
            for (int i = nRequirePageCount; i < nCreatedPageCount; i++)
            {
                m_trnfPartyCardBg.GetChild(i).gameObject.SetActive(false);
                m_trnfDisplay[1].Find("ImageBg/Pages").GetChild(i).gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = nCreatedPageCount; i < nRequirePageCount; i++)
            {
                CreatePartyPage(m_trnfPartyCardBg);
            }
        }

        // Counts only pages that existed before this run, since newly made pages hold no cards
        // yet. For example 7 earlier cards and 12 entries reuse cards 0 to 6 and create cards 7 to
        // 11.
        for (int i = 0; i < nCreatedPageCount; i++)
        {
            nCreatedCardCount += m_trnfPartyCardBg.GetChild(i).childCount;
        }

        for (int i = 0; i < m_partyInstanceList.Count; i++)
        {
            int nPageindex = i / 5;
            int nCardIndex = i % 5;

            // The first entry of each page activates that page and its indicator; i = 0 sets
            // trnfPage before any card needs it.
            if (nCardIndex == 0)
            {
                trnfPage = m_trnfPartyCardBg.GetChild(nPageindex);
                trnfPage.gameObject.SetActive(true);
                m_trnfDisplay[1].Find("ImageBg/Pages").GetChild(nPageindex).gameObject.SetActive(true);
            }

            // Nearby-party cards use the same prefab as member cards.
            if (nCreatedCardCount <= i)
            {
                trnfCard = CreatePartyMemberCard(trnfPage).transform;
                AssemblePartyInstaceCard(trnfCard, m_partyInstanceList[i]);
            }
            else
            {
                trnfCard = m_trnfPartyCardBg.GetChild(nPageindex).GetChild(nCardIndex);
                AssemblePartyInstaceCard(trnfCard, m_partyInstanceList[i]);
                trnfCard.gameObject.SetActive(true);
            }
            yield return null;
        }

        // Hides cards beyond the new count, for example 12 earlier cards and 3 entries hide cards
        // 3 to 11, on pages 0 to 2.
        if (nCreatedCardCount > m_partyInstanceList.Count)
        {
            for (int i = m_partyInstanceList.Count; i < nCreatedCardCount; i++)
            {
                int nPageindex = i / 5;
                int nCardIndex = i % 5;
                m_trnfPartyCardBg.GetChild(nPageindex).GetChild(nCardIndex).gameObject.SetActive(false);
            }
        }
    }

    #endregion

    #region surrounding user list function

    /// <summary>
    /// Same setup as InitSurroundParty for the nearby-player tab: caches parts, creates the reply
    /// list, wires the buttons, subscribes to page changes once and asks for the list.
    /// </summary>
    private void InitSurroundUser()
    {
        Transform trnfSurroundUser = m_trnfDisplay[2];

        m_trnfUserCardBg = trnfSurroundUser.Find("ImageBg/ScrollView/Viewport/Content");
        m_trnfUserMenuButtons = trnfSurroundUser.Find("ImageBg/Buttons");

        m_surroundingUserList = new List<SurroundingUser>();
        m_surroundingUserList.Clear();
        
        m_surroundingUserScrollSnap = trnfSurroundUser.Find("ImageBg/ScrollView").GetComponent<ScrollSnap>();

        trnfSurroundUser.Find("ImageBg/Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_028"];
        trnfSurroundUser.Find("ImageBg/Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_029"];
        trnfSurroundUser.Find("ImageBg/Buttons/Button2/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_030"];
        trnfSurroundUser.Find("ImageBg/Buttons/Button3/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_031"];
        trnfSurroundUser.Find("ButtonRefresh/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_032"];

        trnfSurroundUser.Find("ImageBg/Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfSurroundUser.Find("ImageBg/Buttons/Button0").GetComponent<Button>().onClick.AddListener(delegate {
            InquiryHeroEvent(m_selectedSurroundingUser.Value.AccountHeroId);
        });

        trnfSurroundUser.Find("ImageBg/Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfSurroundUser.Find("ImageBg/Buttons/Button1").GetComponent<Button>().onClick.AddListener(delegate {
            GoWhisperEvent(m_selectedSurroundingUser.Value.Name);
        });

        trnfSurroundUser.Find("ImageBg/Buttons/Button2").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfSurroundUser.Find("ImageBg/Buttons/Button2").GetComponent<Button>().onClick.AddListener(delegate {
            AddByFriend(m_selectedSurroundingUser.Value.AccountHeroId, m_selectedSurroundingUser.Value.Name);
        });

        // Button3 invites the selected player; SendPartyInvite checks that a selection exists.
        trnfSurroundUser.Find("ImageBg/Buttons/Button3").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfSurroundUser.Find("ImageBg/Buttons/Button3").GetComponent<Button>().onClick.AddListener(delegate {
            SendPartyInvite();
        });

        trnfSurroundUser.Find("ButtonRefresh").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfSurroundUser.Find("ButtonRefresh").GetComponent<Button>().onClick.AddListener(delegate {
            SendPartySurroundingUserList();
        });

        m_surroundingUserScrollSnap.onPageChange += OnSettingUserScrollSnap;

        SendPartySurroundingUserList();
    }

    /// <summary>
    /// Rebuilds the nearby-player cards with the menu closed and selection cleared, stopping any
    /// earlier build first.
    /// </summary>
    private void DisplaySurroundingUser()
    {        
        SwitchSurroundingUserMenu(false);
        m_selectedSurroundingUser = null;
        if (m_setSurroundingUserRoutine != null)
        {
            StopCoroutine(m_setSurroundingUserRoutine);
        }
        m_setSurroundingUserRoutine = StartCoroutine(SetSurroundingUserList());
    }
    
    /// <summary>
    /// Fills a nearby-player card with the leader icon off, face, name, combined level, battle
    /// power and location, and rebinds its click to this player.
    /// </summary>
    private void AssembleSurroundingUserCard(Transform trnfCard, SurroundingUser user)
    {
        Transform trnfCardUpperPart = trnfCard.Find("ImageFace/ImageBg");

        trnfCardUpperPart.Find("Ico_Leader").gameObject.SetActive(false);
        
        trnfCard.Find("ImageFace").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_game", "img_face_" + Config.instance.GetParentHeroId(user.CharacterId).ToString("00") + "_" + user.FaceId.ToString("00"));
        if (Config.instance.Language == "ar")
            trnfCardUpperPart.Find("TextName").GetComponent<Text>().text = RTLService.RTL.Convert(user.Name, RTLService.RTL.NumberFormat.Keep, false);
        else
            trnfCardUpperPart.Find("TextName").GetComponent<Text>().text = user.Name;
        trnfCardUpperPart.Find("TextLv").GetComponent<Text>().text = user.TotalLevel.ToString();
        trnfCardUpperPart.Find("TextPower").GetComponent<Text>().text = string.Format(Config.instance.Dic["A17_TXT_003"], user.BattlePower.ToString("#,##0"));
        trnfCardUpperPart.Find("TextPower").gameObject.SetActive(true);
        trnfCardUpperPart.Find("TextCount").gameObject.SetActive(false);

        if (user.LocationId == 0)
        {
            trnfCardUpperPart.Find("TextPos").GetComponent<Text>().text = Config.instance.Dic["A17_TXT_067"];
            trnfCardUpperPart.Find("TextPos/Image").gameObject.SetActive(false);
        }
        else
        {
            Location location = Config.instance.LocationList.Find(delegate (Location loc)
            {
                return loc.LocationId == user.LocationId;
            });

            trnfCardUpperPart.Find("TextPos").GetComponent<Text>().text = location.Name;
            Sprite spriteLocation = GetLocationImage(user.LocationId);

            if (spriteLocation != null)
            {
                trnfCardUpperPart.Find("TextPos/Image").GetComponent<Image>().sprite = spriteLocation;
                trnfCardUpperPart.Find("TextPos/Image").gameObject.SetActive(true);
            }
            else
            {
                trnfCardUpperPart.Find("TextPos/Image").gameObject.SetActive(false);
            }            
        }

        LimitTextSize(trnfCardUpperPart.Find("TextPos"));

        trnfCard.name = user.AccountHeroId.ToString();

        trnfCard.GetComponent<Button>().onClick.RemoveAllListeners();
        trnfCard.GetComponent<Button>().onClick.AddListener(delegate {
            SelectSurroundingUserCard(trnfCard, user);
        });
    }

    /// <summary>
    /// Chooses a nearby-player card. Choosing the selected player again toggles the menu; unlike
    /// the member list there is no check for the viewer's own entry.
    /// </summary>
    private void SelectSurroundingUserCard(Transform trnfCard, SurroundingUser user)
    {
        if (m_selectedSurroundingUser != null && m_selectedSurroundingUser.Value.AccountHeroId == user.AccountHeroId)
        {
            SwitchSurroundingUserMenu(!m_bUsOpenSurroundingUserMenu);
            return;
        }
        
        // The menu is opened and placed while parented to the card, then moved under the tab root
        // so it keeps its position on screen.
        SwitchSurroundingUserMenu(true);
        m_trnfUserMenuButtons.SetParent(trnfCard);
        
        // IndexOf compares struct fields; the fifth card of each group of five, or a -1 result
        // giving 0, gets the menu on the left.
        int nCardIndex = m_surroundingUserList.IndexOf(user) + 1;

        if ((nCardIndex) % 5 == 0)
        {
            m_trnfUserMenuButtons.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-200, -90, 0);
            m_trnfUserMenuButtons.Find("ImageLeftArrow").gameObject.SetActive(false);
            m_trnfUserMenuButtons.Find("ImageRightArrow").gameObject.SetActive(true);
        }
        else
        {
            m_trnfUserMenuButtons.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(200, -90, 0);
            m_trnfUserMenuButtons.Find("ImageLeftArrow").gameObject.SetActive(true);
            m_trnfUserMenuButtons.Find("ImageRightArrow").gameObject.SetActive(false);
        }

        m_trnfUserMenuButtons.GetComponent<RectTransform>().localScale = Vector3.one;
        m_trnfUserMenuButtons.SetParent(m_trnfDisplay[2]);

        m_selectedSurroundingUser = user;
    }

    private void SwitchSurroundingUserMenu(bool isOpen)
    {
        m_trnfUserMenuButtons.gameObject.SetActive(isOpen);
        m_bUsOpenSurroundingUserMenu = isOpen;
    }

    /// <summary>
    /// Same paging rebuild as SetPartyInstanceList, for nearby players, five per page and reusing
    /// card slots in order.
    /// </summary>
    private IEnumerator SetSurroundingUserList()
    {
        Transform trnfCard = null;
        Transform trnfPage = null;

        int nCreatedPageCount = m_trnfUserCardBg.childCount;
        // Pages rounded up from the player count: 4 gives 1, 11 gives 3, 0 gives 0.
        int nRequirePageCount = (m_surroundingUserList.Count / 5) - (m_surroundingUserList.Count % 5 == 0 ? 1 : 0) + 1;
        int nCreatedCardCount = 0;
        
        if (nRequirePageCount < nCreatedPageCount)
        {
            for (int i = nRequirePageCount; i < nCreatedPageCount; i++)
            {
                m_trnfUserCardBg.GetChild(i).gameObject.SetActive(false);
                m_trnfDisplay[2].Find("ImageBg/Pages").GetChild(i).gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = nCreatedPageCount; i < nRequirePageCount; i++)
            {
                CreatePartyPage(m_trnfUserCardBg);
            }
        }

        for (int i = 0; i < nCreatedPageCount; i++)
        {
            nCreatedCardCount += m_trnfUserCardBg.GetChild(i).childCount;
        }

        for (int i = 0; i < m_surroundingUserList.Count; i++)
        {
            int nPageindex = i / 5;
            int nCardIndex = i % 5;

            if (nCardIndex == 0)
            {
                trnfPage = m_trnfUserCardBg.GetChild(nPageindex);
                trnfPage.gameObject.SetActive(true);
                m_trnfDisplay[2].Find("ImageBg/Pages").GetChild(nPageindex).gameObject.SetActive(true);
            }

            if (nCreatedCardCount <= i)
            {
                trnfCard = CreatePartyMemberCard(trnfPage).transform;
                AssembleSurroundingUserCard(trnfCard, m_surroundingUserList[i]);
            }
            else
            {
                trnfCard = m_trnfUserCardBg.GetChild(nPageindex).GetChild(nCardIndex);
                AssembleSurroundingUserCard(trnfCard, m_surroundingUserList[i]);
                trnfCard.gameObject.SetActive(true);
            }
            yield return null;
        }

        if (nCreatedCardCount > m_surroundingUserList.Count)
        {
            for (int i = m_surroundingUserList.Count; i < nCreatedCardCount; i++)
            {
                int nPageindex = i / 5;
                int nCardIndex = i % 5;
                m_trnfUserCardBg.GetChild(nPageindex).GetChild(nCardIndex).gameObject.SetActive(false);
            }
        }
    }

    #endregion

    #region apply popup

    /// <summary>
    /// Instantiates the application popup from the "Display3" prefab and stretches it over
    /// PopupBackground, the same placement used for tab views.
    /// </summary>
    private void CreateApplyPopup()
    {
        GameObject objPopup = Config.instance.LoadBundleAsset<GameObject>("gui_party", "Display3");

        m_trnfApplyPopup = Instantiate(objPopup).transform;
        m_trnfApplyPopup.SetParent(transform.Find("PopupBackground"));
        m_trnfApplyPopup.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        m_trnfApplyPopup.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        m_trnfApplyPopup.GetComponent<RectTransform>().anchoredPosition3D = Vector2.zero;
        m_trnfApplyPopup.GetComponent<RectTransform>().localScale = Vector2.one;
    }

    /// <summary>
    /// Caches the popup parts, sets its texts and wires its close and action buttons. Runs once,
    /// straight after CreateApplyPopup.
    /// </summary>
    private void InitApplyPopup()
    {
        m_trnfApplyCardBg = m_trnfApplyPopup.Find("ImageBg/Image/ScrollView/Viewport/Content");
        m_trnfApplyMenuButtons = m_trnfApplyPopup.Find("ImageBg/Buttons");

        m_partyApplicationScrollSnap = m_trnfApplyPopup.Find("ImageBg/Image/ScrollView").GetComponent<ScrollSnap>();

        m_trnfApplyPopup.Find("ImageBg/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A17_NAME_002"];

        m_trnfApplyPopup.Find("ImageBg/Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_015"];
        m_trnfApplyPopup.Find("ImageBg/Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_016"];
        m_trnfApplyPopup.Find("ImageBg/Buttons/Button2/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_017"];

        m_trnfApplyPopup.Find("ImageBg/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfApplyPopup.Find("ImageBg/ButtonClose").GetComponent<Button>().onClick.AddListener(delegate {
            CloseApplyPopup();
        });

        // The three actions use the selected application through .Value with no check; they are
        // only visible once SelectApplicationCard has set it.
        m_trnfApplyPopup.Find("ImageBg/Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfApplyPopup.Find("ImageBg/Buttons/Button0").GetComponent<Button>().onClick.AddListener(delegate {
            InquiryCharater(m_selectedApplication.Value.AccountHeroId);
        });

        m_trnfApplyPopup.Find("ImageBg/Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfApplyPopup.Find("ImageBg/Buttons/Button1").GetComponent<Button>().onClick.AddListener(delegate {
            WhisperToCharacter(m_selectedApplication.Value.Name);
        });

        m_trnfApplyPopup.Find("ImageBg/Buttons/Button2").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfApplyPopup.Find("ImageBg/Buttons/Button2").GetComponent<Button>().onClick.AddListener(delegate {
            AddByFriend(m_selectedApplication.Value.AccountHeroId, m_selectedApplication.Value.Name);
        });

        // Subscribed once, since InitApplyPopup runs only when the popup is first built.
        m_partyApplicationScrollSnap.onPageChange += OnSettingApplicationScrollSnap;
    }

    /// <summary>
    /// Builds the popup on first use, shows it with its action menu hidden and rebuilds the cards
    /// from m_partyApplicationList. Also called after accept and reject to redraw the shorter list.
    /// </summary>
    private void OpenApplyPopup()
    {
        if (m_trnfApplyPopup == null)
        {
            CreateApplyPopup();
            InitApplyPopup();
        }

        m_trnfApplyPopup.gameObject.SetActive(true);
        m_trnfApplyMenuButtons.gameObject.SetActive(false);

        if (m_setPartyApplicationRoutine != null)
        {
            StopCoroutine(m_setPartyApplicationRoutine);
        }

        m_setPartyApplicationRoutine = StartCoroutine(SetPartyApplicationList());
    }

    /// <summary>
    /// Hides the popup and switches off the application notice mark on the my-party tab.
    /// </summary>
    private void CloseApplyPopup()
    {
        m_trnfApplyPopup.gameObject.SetActive(false);        
        m_trnfDisplay[0].Find("ImageBg/ButtonStandBy/ContentsNoticeMark").gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills one application card with face, name, level, battle power and location, and binds the
    /// card's own accept and reject buttons to this application's id.
    /// </summary>
    private void AssembleApplyCard(Transform trnfCard, PartyApplication application)
    {
        Transform trnfCardUpperPart = trnfCard.Find("ImageFace/ImageBg");

        trnfCard.Find("ImageFace").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_game", "img_face_" + Config.instance.GetParentHeroId(application.CharacterId).ToString("00") + "_" + application.FaceId.ToString("00"));
        if (Config.instance.Language == "ar")
            trnfCardUpperPart.Find("TextName").GetComponent<Text>().text = RTLService.RTL.Convert(application.Name, RTLService.RTL.NumberFormat.Keep, false);
        else
            trnfCardUpperPart.Find("TextName").GetComponent<Text>().text = application.Name;
        // Shows the plain Level field; PartyApplication has no combined level.
        trnfCardUpperPart.Find("TextLv").GetComponent<Text>().text = application.Level.ToString();
        trnfCardUpperPart.Find("TextPower").GetComponent<Text>().text = string.Format(Config.instance.Dic["A17_TXT_003"], application.BattlePower.ToString("#,##0"));
        trnfCardUpperPart.Find("TextPower").gameObject.SetActive(true);
        trnfCard.Find("Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_018"];
        trnfCard.Find("Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_019"];

        if (application.LocationId == 0)
        {
            trnfCardUpperPart.Find("TextPos").GetComponent<Text>().text = Config.instance.Dic["A17_TXT_067"];
            trnfCardUpperPart.Find("TextPos/Image").gameObject.SetActive(false);
        }
        else
        {
            Location location = Config.instance.LocationList.Find(delegate (Location loc)
            {
                return loc.LocationId == application.LocationId;
            });

            trnfCardUpperPart.Find("TextPos").GetComponent<Text>().text = location.Name;
            Sprite spriteLocation = GetLocationImage(application.LocationId);

            if (spriteLocation != null)
            {
                trnfCardUpperPart.Find("TextPos/Image").GetComponent<Image>().sprite = spriteLocation;
                trnfCardUpperPart.Find("TextPos/Image").gameObject.SetActive(true);
            }
            else
            {
                trnfCardUpperPart.Find("TextPos/Image").gameObject.SetActive(false);
            }
        }

        LimitTextSize(trnfCardUpperPart.Find("TextPos"));

        trnfCard.name = application.AccountHeroId.ToString();

        trnfCard.GetComponent<Button>().onClick.RemoveAllListeners();
        trnfCard.GetComponent<Button>().onClick.AddListener(delegate
        {
            SelectApplicationCard(trnfCard, application);
        });

        // Accept and reject capture this application's id in the closure, so each card sends its
        // own id even after the selection changes.
        trnfCard.Find("Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfCard.Find("Buttons/Button0").GetComponent<Button>().onClick.AddListener(delegate
        {
            SendPartyAccept(application.ApplicationId);
        });

        trnfCard.Find("Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfCard.Find("Buttons/Button1").GetComponent<Button>().onClick.AddListener(delegate
        {
            SendPartyReject(application.ApplicationId);
        });
    }

    /// <summary>
    /// Shows or hides the application action menu and records the state.
    /// </summary>
    private void SwitchApplicationMenu(bool isOpen)
    {
        m_trnfApplyMenuButtons.gameObject.SetActive(isOpen);
        m_bIsOpenApplicationMenu = isOpen;
    }

    /// <summary>
    /// Chooses an application card; choosing the same applicant again toggles the menu, any other
    /// opens it on that card.
    /// </summary>
    private void SelectApplicationCard(Transform trnfCard, PartyApplication application)
    {
        if (m_selectedApplication != null && m_selectedApplication.Value.AccountHeroId == application.AccountHeroId)
        {
            SwitchApplicationMenu(!m_bIsOpenApplicationMenu);
            return;
        }

        SwitchApplicationMenu(true);

        // Unlike the other lists the menu stays a child of the card, so it moves, hides and is
        // reused with that card.
        m_trnfApplyMenuButtons.SetParent(trnfCard);
        m_trnfApplyMenuButtons.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(250, -90, 0);
        m_trnfApplyMenuButtons.GetComponent<RectTransform>().localScale = Vector3.one;

        m_selectedApplication = application;
    }

    /// <summary>
    /// Same paging rebuild as the nearby lists but four cards per page, using the application page
    /// and card prefabs.
    /// </summary>
    private IEnumerator SetPartyApplicationList()
    {
        Transform trnfCard = null;
        Transform trnfPage = null;

        int nCreatedPageCount = m_trnfApplyCardBg.childCount;
        // Pages rounded up from the count in fours: 4 gives 1, 5 gives 2, 9 gives 3, 0 gives 0.
        int nRequirePageCount = (m_partyApplicationList.Count / 4) - (m_partyApplicationList.Count % 4 == 0 ? 1 : 0) + 1;
        int nCreatedCardCount = 0;
        
        if (nRequirePageCount < nCreatedPageCount)
        {
            for (int i = nRequirePageCount; i < nCreatedPageCount; i++)
            {
                m_trnfApplyCardBg.GetChild(i).gameObject.SetActive(false);
                m_trnfApplyPopup.Find("ImageBg/Pages").GetChild(i).gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = nCreatedPageCount; i < nRequirePageCount; i++)
            {
                CreateApplicationPage(m_trnfApplyCardBg);
            }
        }

        for (int i = 0; i < nCreatedPageCount; i++)
        {
            nCreatedCardCount += m_trnfApplyCardBg.GetChild(i).childCount;
        }

        for (int i = 0; i < m_partyApplicationList.Count; i++)
        {
            // Entry i sits on page i / 4 in slot i % 4, for example entry 6 is page 1, slot 2.
            int nPageindex = i / 4;
            int nCardIndex = i % 4;

            if (nCardIndex == 0)
            {
                trnfPage = m_trnfApplyCardBg.GetChild(nPageindex);
                trnfPage.gameObject.SetActive(true);
                m_trnfApplyPopup.Find("ImageBg/Pages").GetChild(nPageindex).gameObject.SetActive(true);
            }

            if (nCreatedCardCount <= i)
            {
                trnfCard = CreateApplyUserCard(trnfPage).transform;
                AssembleApplyCard(trnfCard, m_partyApplicationList[i]);
            }
            else
            {
                trnfCard = m_trnfApplyCardBg.GetChild(nPageindex).GetChild(nCardIndex);
                AssembleApplyCard(trnfCard, m_partyApplicationList[i]);
                trnfCard.gameObject.SetActive(true);
            }
            yield return null;
        }

        if (nCreatedCardCount > m_partyApplicationList.Count)
        {
            for (int i = m_partyApplicationList.Count; i < nCreatedCardCount; i++)
            {
                int nPageindex = i / 4;
                int nCardIndex = i % 4;
                m_trnfApplyCardBg.GetChild(nPageindex).GetChild(nCardIndex).gameObject.SetActive(false);
            }
        }
    }
    
    #endregion

    #region common button function

    private void InquiryCharater(int nAccountHeroId)
    {
        InquiryHeroEvent(nAccountHeroId);
    }

    private void WhisperToCharacter(string sHeroName)
    {
        GoWhisperEvent(sHeroName);
    }

    /// <summary>
    /// Sends a friend request with type 1 for the given hero.
    /// </summary>
    private void AddByFriend(int nAccountHeroId, string sName)
    {
        SendFriendAddEvent(nAccountHeroId, 1, sName);
    }

    #endregion

    #region common utility function

    /// <summary>
    /// When the text's natural width exceeds 160, a LayoutElement holding it to 160 is added. The
    /// element is never removed, so a reused card keeps the cap when it later shows shorter text.
    /// </summary>
    private void LimitTextSize(Transform trnfText)
    {
        if (trnfText.GetComponent<Text>().preferredWidth > 160)
        {
            trnfText.gameObject.AddComponent<LayoutElement>();
            trnfText.GetComponent<LayoutElement>().preferredWidth = 160;
        }
    }

    /// <summary>
    /// Deactivates every direct child without destroying it, keeping the objects for reuse.
    /// </summary>
    private void SleepAllChild(Transform trnfParent)
    {
        for (int i = 0; i < trnfParent.childCount; i++)
        {
            trnfParent.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Makes one card from the cached "Member0" prefab under the given parent. SetParent keeps
    /// world position by default, so position, rotation and scale are reset afterwards to sit at
    /// the parent's origin.
    /// </summary>
    private GameObject CreatePartyMemberCard(Transform trnfParent)
    {
        if (m_objPartyMemberCard == null)
        {
            m_objPartyMemberCard = Config.instance.LoadBundleAsset<GameObject>("gui_party", "Member0");
        }

        RectTransform rtCreatedItem = Instantiate(m_objPartyMemberCard).GetComponent<RectTransform>();
        rtCreatedItem.transform.SetParent(trnfParent);
        rtCreatedItem.anchoredPosition3D = Vector3.zero;
        rtCreatedItem.rotation = Quaternion.identity;
        rtCreatedItem.localScale = Vector3.one;

        return rtCreatedItem.gameObject;
    }

    /// <summary>
    /// Makes one five-card page from the cached "grid0" prefab, reset the same way as a card.
    /// </summary>
    private GameObject CreatePartyPage(Transform trnfParent)
    {
        if (m_objPartyPage == null)
        {
            m_objPartyPage = Config.instance.LoadBundleAsset<GameObject>("gui_party", "grid0");
        }

        RectTransform rtCreatedItem = Instantiate(m_objPartyPage).GetComponent<RectTransform>();
        rtCreatedItem.transform.SetParent(trnfParent);
        rtCreatedItem.anchoredPosition3D = Vector3.zero;
        rtCreatedItem.rotation = Quaternion.identity;
        rtCreatedItem.localScale = Vector3.one;

        return rtCreatedItem.gameObject;
    }

    /// <summary>
    /// Makes one application card from the cached "user0" prefab under the given page.
    /// </summary>
    private GameObject CreateApplyUserCard(Transform trnfParent)
    {
        if (m_objApplyUserCard == null)
        {
            m_objApplyUserCard = Config.instance.LoadBundleAsset<GameObject>("gui_party", "user0");
        }

        RectTransform rtCreatedItem = Instantiate(m_objApplyUserCard).GetComponent<RectTransform>();
        rtCreatedItem.transform.SetParent(trnfParent);
        rtCreatedItem.anchoredPosition3D = Vector3.zero;
        rtCreatedItem.rotation = Quaternion.identity;
        rtCreatedItem.localScale = Vector3.one;

        return rtCreatedItem.gameObject;
    }

    /// <summary>
    /// Makes one four-card application page from the cached "PopGrid0" prefab.
    /// </summary>
    private GameObject CreateApplicationPage(Transform trnfParent)
    {
        if (m_objApplicationPage == null)
        {
            m_objApplicationPage = Config.instance.LoadBundleAsset<GameObject>("gui_party", "PopGrid0");
        }

        RectTransform rtCreatedItem = Instantiate(m_objApplicationPage).GetComponent<RectTransform>();
        rtCreatedItem.transform.SetParent(trnfParent);
        rtCreatedItem.anchoredPosition3D = Vector3.zero;
        rtCreatedItem.rotation = Quaternion.identity;
        rtCreatedItem.localScale = Vector3.one;

        return rtCreatedItem.gameObject;
    }

    /// <summary>
    /// Maps a location id to its icon. Ids 0 and any unlisted id give null, which callers answer by
    /// hiding the icon.
    /// </summary>
    private Sprite GetLocationImage(int nLocationId)
    {
        switch (nLocationId)
        {
            case 0:
                return null;

            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            {
                // "D2" pads to two digits, so id 7 loads "ico_location_07" and id 11 loads
                // "ico_location_11".
                return Config.instance.LoadBundleAsset<Sprite>("gui_party", ("ico_location_" + nLocationId.ToString("D2")));
                    
            }
            
            // Ids 101, 102, 103 and 112 share one icon, and ids 104 to 111 share another.
            case 101:
            case 102:
            case 103:
            case 112:
            {
                return Config.instance.LoadBundleAsset<Sprite>("gui_party", ("ico_location_101"));
            }

            case 104:
            case 105:
            case 106:
            case 107:
            case 108:
            case 109:
            case 110:
            case 111:
            {
                return Config.instance.LoadBundleAsset<Sprite>("gui_party", ("ico_location_104"));
            }

             default:
                return null;

        }
    }

    /// <summary>
    /// Opens a tab by turning its toggle on; if that tab is already on, Unity raises no change and
    /// nothing is sent, which is why callers check m_nDisplayIndex first.
    /// </summary>
    private void ActivateDisplayToggle(int nToggleIndex)
    {
        transform.Find("PopupBackground/Toggles/Toggle" + nToggleIndex).GetComponent<Toggle>().isOn = true;
    }

    /// <summary>
    /// Keeps the page indicator in step with the nearby-party scroll view by turning on the
    /// indicator named "Toggle" plus the page number when the page changes.
    /// </summary>
    private void OnSettingPartyScrollSnap(int nPage)
    {        
        if (m_nNowPartyPage != nPage)
        {
            m_trnfDisplay[1].Find("ImageBg/Pages/Toggle" + nPage).GetComponent<Toggle>().isOn = true;
            m_nNowPartyPage = nPage;
        }
    }

    /// <summary>
    /// Same page indicator sync for the nearby-player scroll view.
    /// </summary>
    private void OnSettingUserScrollSnap(int nPage)
    {
        if (m_nNowUserPage != nPage)
        {
            m_trnfDisplay[2].Find("ImageBg/Pages/Toggle" + nPage).GetComponent<Toggle>().isOn = true;
            m_nNowUserPage = nPage;
        }
    }

    /// <summary>
    /// Same page indicator sync for the application popup.
    /// </summary>
    private void OnSettingApplicationScrollSnap(int nPage)
    {
        if (m_nNowApplicationPage != nPage)
        {
            m_trnfApplyPopup.Find("ImageBg/Pages/Toggle" + nPage).GetComponent<Toggle>().isOn = true;
            m_nNowApplicationPage = nPage;
        }
    }

    /// <summary>
    /// Replaces the object's click triggers with one entry playing a sound: type 1 a button sound,
    /// type 2 a toggle sound, any other type an entry with no callback. The object needs an
    /// EventTrigger component.
    /// </summary>
    private void InsertSoundEvent(Transform trnf, int nType)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.callback.RemoveAllListeners();
        entry.eventID = EventTriggerType.PointerClick;

        switch (nType)
        {
            case 1:
            {
                entry.callback.AddListener(PlayButtonSound);
                break;
            }
            case 2:
            {
                entry.callback.AddListener(PlayToggleSound);
                break;
            }
            default:
            {
                break;
            }
        }


        // Clearing first matters because OpenAlertPopup calls this on each opening; without it
        // every opening would add another sound to each click.
        trnf.GetComponent<EventTrigger>().triggers.Clear();
        trnf.GetComponent<EventTrigger>().triggers.Add(entry);
    }

    private void PlayButtonSound(BaseEventData data)
    {
        PlaySound("BTN");
    }

    private void PlayToggleSound(BaseEventData data)
    {
        PlaySound("CHK");
    }

    #endregion

    #region party invitation alert popup

    /// <summary>
    /// Instantiates the invitation alert under this popup's own transform, above the tab views,
    /// stretched to fill it.
    /// </summary>
    private void CreateAlertPopup()
    {
        RectTransform rtPopup = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_party", "PopupAlert")).GetComponent<RectTransform>();
        // Unity names instances with a "(Clone)" suffix; the rename is what lets later
        // transform.Find("PopupAlert/...") calls locate it.
        rtPopup.name = "PopupAlert";
        rtPopup.SetParent(transform);
        rtPopup.anchoredPosition3D = Vector3.zero;
        rtPopup.localScale = Vector3.one;
        rtPopup.offsetMin = Vector2.zero;
        rtPopup.offsetMax = Vector2.zero;

        m_bCreateAlertPopup = true;
    }

    private void InitAlertString()
    {
        Transform trnfParent = transform.Find("PopupAlert/PopupBackground");

        trnfParent.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A17_NAME_003"];
        trnfParent.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_036"];
        trnfParent.Find("ButtonCancel/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_037"];
    }

    /// <summary>
    /// Shows the invitation alert for the pending invitation stored on the selected character,
    /// building it on first use. Button handlers and sounds are replaced on every opening, so
    /// repeated openings never stack them.
    /// </summary>
    private void OpenAlertPopup()
    {
        if (m_bCreateAlertPopup == false)
        {
            CreateAlertPopup();
            InitAlertString();
        }

        Transform trnfParent = transform.Find("PopupAlert/PopupBackground");
        // The message is the localized invite text with the inviting leader's name, a line break
        // and a second localized line; for Arabic only the name goes through RTL conversion.
        if (Config.instance.Language == "ar")
        {
                    trnfParent.Find("Display/Text").GetComponent<Text>().text =   string.Format(Config.instance.Dic["A17_TXT_050"], RTLService.RTL.Convert(Config.instance.SelectedPlayCharacter.PartyInvitationMasterName, RTLService.RTL.NumberFormat.Keep, false)) + "\n" + Config.instance.Dic["A17_TXT_051"];
        }
        else
        {
        trnfParent.Find("Display/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A17_TXT_050"], Config.instance.SelectedPlayCharacter.PartyInvitationMasterName) + "\n" + Config.instance.Dic["A17_TXT_051"];
        }
        trnfParent.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfParent.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(ApplyAlertPopup);

        trnfParent.Find("ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfParent.Find("ButtonCancel").GetComponent<Button>().onClick.AddListener(CloseAlertPopup);

        trnfParent.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfParent.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(CloseAlertPopup);

        // All three buttons get the button click sound.
        InsertSoundEvent(trnfParent.Find("ButtonApply"), 1);
        InsertSoundEvent(trnfParent.Find("ButtonCancel"), 1);
        InsertSoundEvent(trnfParent.Find("ButtonClose"), 1);

        // trnfParent is the PopupBackground inside the alert, so its parent is the alert root
        // being shown.
        trnfParent.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Dismisses the invitation: clears the invitation id, name and instance id on the selected
    /// character, turns the external notice off and hides the alert.
    /// </summary>
    private void CloseAlertPopup()
    {
        Transform trnfParent = transform.Find("PopupAlert/PopupBackground");

        // Resetting the instance id to 0 stops DisplayMyParty from reopening the alert and makes
        // it the no-invitation value SendPartyInvitationAccept would read.
        Config.instance.SelectedPlayCharacter.PartyInvitationMasterId = 0;
        Config.instance.SelectedPlayCharacter.PartyInvitationMasterName = string.Empty;
        Config.instance.SelectedPlayCharacter.PartyInvitationInstanceId = 0;
        SetPartyInvitationNotice(false);

        trnfParent.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Accept must be sent before closing, because CloseAlertPopup resets PartyInvitationInstanceId
    /// to 0, and SendPartyInvitationAccept reads that id; the reverse order would send 0.
    /// </summary>
    private void ApplyAlertPopup()
    {
        SendPartyInvitationAccept();
        CloseAlertPopup();
    }

    #endregion

    #region send packet function

    /// <summary>
    /// Each private Send… method raises its request event, and the public method after it is what
    /// the subscriber calls with the result; most replies just redraw tab 0 from the updated party
    /// data.
    /// </summary>
    private void SendPartyCreate()
    {
        SendPartyCreateEvent();
    }

    public void UpdatePartyCreate()
    {
        DisplayMyParty();
    }

    private void SendPartyExit()
    {
        SendPartyExitEvent();
    }

    public void UpdatePartyExit()
    {
        DisplayMyParty();
    }

    /// <summary>
    /// With no party there is nothing to ask for, so the no-party layout is drawn at once; with a
    /// party the reply arrives through UpdateMyParty.
    /// </summary>
    private void SendMyParty()
    {
        if (m_myParty == null)
        {
            DisplayMyParty();
        }
        else
        {
            SendMyPartyEvent();
        }
    }

    public void UpdateMyParty()
    {
        DisplayMyParty();
    }

    private void SendPartySettingChange(bool bAutoAccept, int nDistributeType)
    {
        SendPartySettingChangeEvent(bAutoAccept, nDistributeType);
    }

    public void UpdatePartySettingChange()
    {
        DisplayMyParty();
    }

    /// <summary>
    /// Uses the current selection without a check; the banish button is only reachable after a
    /// member card was chosen.
    /// </summary>
    private void SendPartyBanish()
    {
        SendPartyBanishEvent(m_selectedPartyMember.AccountHeroId);
    }

    /// <summary>
    /// Removes the member still held in m_selectedPartyMember from the local party, so the
    /// selection must not change between the request and this reply; the selection is then cleared
    /// before the redraw.
    /// </summary>
    public void UpdatePartyBanish()
    {
        m_myParty.RemovePartyMember(m_selectedPartyMember.AccountHeroId);
        m_selectedPartyMember = null;
        DisplayMyParty();
    }

    private void SendPartyChangeMaster()
    {
        SendPartyChangeMasterEvent(m_selectedPartyMember.AccountHeroId);
    }

    /// <summary>
    /// Hands leadership to the member chosen for the request, clears the selection and redraws,
    /// which hides leader-only controls for the old leader.
    /// </summary>
    public void UpdatePartyChangeMaster()
    {
        m_myParty.ChangePartyMaster(m_selectedPartyMember.AccountHeroId);
        m_selectedPartyMember = null;
        DisplayMyParty();
    }

    /// <summary>
    /// Applies to the selected nearby party by its instance id; the apply button is only reachable
    /// after a party card was chosen.
    /// </summary>
    private void SendPartyApply()
    {
        SendPartyApplyEvent(m_selectedPartyInstance.Value.InstanceId);
    }

    /// <summary>
    /// After acceptance, shows the new party: switching to tab 0 triggers the request through its
    /// toggle, and if tab 0 is already shown the toggle would not fire, so the request is made
    /// directly. The nearby-party list is then refreshed either way.
    /// </summary>
    public void UpdatePartyApply(bool bAccepted)
    {
        if (bAccepted == true)
        {            
            if (m_nDisplayIndex != 0)
            {
                ActivateDisplayToggle(0);
            }
            else
            {
                SendMyParty();
            }

            SendPartySurroundingPartyList();
        }
    }
    
    /// <summary>
    /// The id is stored first so the reply, which carries no id, can find the application to
    /// remove.
    /// </summary>
    private void SendPartyAccept(long appId)
    {
        m_lapplicationId = appId;
        SendPartyAcceptEvent(appId);
    }

    /// <summary>
    /// Drops the accepted application from both the party's list and the popup's list, redraws the
    /// popup, then redraws tab 0 to show the new member.
    /// </summary>
    public void UpdatePartyAccept()
    {
        // List.Find on a struct returns a default entry with id 0 when nothing matches; removing
        // that id and that entry then finds nothing to remove.
        PartyApplication application = m_partyApplicationList.Find(delegate (PartyApplication pa) {
            return pa.ApplicationId == m_lapplicationId;
        });

        m_myParty.ApplicationList.Remove(application.ApplicationId);
        m_partyApplicationList.Remove(application);
        OpenApplyPopup();
        DisplayMyParty();
    }

    private void SendPartyReject(long appId)
    {
        m_lapplicationId = appId;
        SendPartyRejectEvent(appId);
    }

    /// <summary>
    /// Same removal as UpdatePartyAccept for a rejected application, without redrawing tab 0 since
    /// the party is unchanged.
    /// </summary>
    public void UpdatePartyReject()
    {
        PartyApplication application = m_partyApplicationList.Find(delegate (PartyApplication pa) {
            return pa.ApplicationId == m_lapplicationId;
        });

        m_myParty.ApplicationList.Remove(application.ApplicationId);
        m_partyApplicationList.Remove(application);
        OpenApplyPopup();
    }
    
    /// <summary>
    /// Invites the selected nearby player; with no selection nothing is sent.
    /// </summary>
    private void SendPartyInvite()
    {
        if (m_selectedSurroundingUser.HasValue == true)
        {
            SendPartyInviteEvent(m_selectedSurroundingUser.Value.AccountHeroId);
        }
    }

    /// <summary>
    /// Refreshes the nearby-player list after an invite was sent.
    /// </summary>
    public void UpdatePartyInvite()
    {
        SendPartySurroundingUserList();
    }

    /// <summary>
    /// Accepts the pending invitation by the instance id stored on the selected character; must run
    /// before CloseAlertPopup resets it.
    /// </summary>
    private void SendPartyInvitationAccept()
    {
        SendPartyInvitationAcceptEvent(Config.instance.SelectedPlayCharacter.PartyInvitationInstanceId);
    }

    public void UpdatePartyInvitationAccept()
    {
        DisplayMyParty();
    }
    
    private void SendPartyApplicationList()
    {
        SendPartyApplicationListEvent();
    }

    /// <summary>
    /// Replaces the local application list with the received entries and opens the popup, which
    /// builds it on first use and rebuilds the cards.
    /// </summary>
    public void UpdatePartyApplicationList(PDPartyApplication[] partyApplications)
    {
        m_partyApplicationList.Clear();

        for (int i = 0; i < partyApplications.Length; i++)
        {
            PartyApplication application = new PartyApplication(partyApplications[i]);
            m_partyApplicationList.Add(application);
        }

        OpenApplyPopup();
    }

    private void SendPartySurroundingPartyList()
    {
        SendPartySurroundingPartyListEvent();
    }

    /// <summary>
    /// Replaces the nearby-party list and rebuilds its cards. The list is created only by
    /// InitSurroundParty, so a reply before tab 1 was first opened is dropped.
    /// </summary>
    public void UpdatePartySurroundingPartyList(PDPartyInstance[] partyInstances)
    {
        if (m_partyInstanceList == null)
        {
            return;
        }

        m_partyInstanceList.Clear();
        for (int i = 0; i < partyInstances.Length; i++)
        {    
            PartyInstance partyInstance = new PartyInstance(partyInstances[i]);
            m_partyInstanceList.Add(partyInstance);
        }

        DisplaySurroundParty();
    }

    private void SendPartySurroundingUserList()
    {
        SendPartySurroundingUserListEvent();
    }

    /// <summary>
    /// Replaces the nearby-player list and rebuilds its cards, ignored until InitSurroundUser has
    /// created the list.
    /// </summary>
    public void UpdatePartySurroundingUserList(PDAccountHeroSimple[] users)
    {
        if (m_surroundingUserList == null)
        {
            return;
        }

        m_surroundingUserList.Clear();
        for (int i = 0; i < users.Length; i++)
        {
            SurroundingUser user = new SurroundingUser(users[i]);
            m_surroundingUserList.Add(user);
        }

        DisplaySurroundingUser();
    }

    #endregion

    #region packet event function

    /// <summary>
    /// A member joined: redraws tab 0 and refreshes the nearby-player list.
    /// </summary>
    public void EventPartyMemberEnter()
    {
        DisplayMyParty();
        SendPartySurroundingUserList();
    }

    /// <summary>
    /// A member left: same refresh as a join.
    /// </summary>
    public void EventPartyMemberExit()
    {
        DisplayMyParty();
        SendPartySurroundingUserList();
    }

    public void EventPartyMasterChanged()
    {
        DisplayMyParty();
    }

    /// <summary>
    /// Shows the party the player was just accepted into, using the same tab-0 rule as
    /// UpdatePartyApply: switch tabs if elsewhere, otherwise request directly.
    /// </summary>
    public void EventPartyApplicationAccepted()
    {
        if (m_nDisplayIndex != 0)
        {
            ActivateDisplayToggle(0);
        }
        else
        {
            SendMyParty();
        }
    }

    /// <summary>
    /// A new application arrived: lights the notice mark on tab 0. It reaches into the tab-0 view,
    /// so that view must already exist.
    /// </summary>
    public void EventPartyApplicationReceived()
    {
        m_trnfDisplay[0].Find("ImageBg/ButtonStandBy/ContentsNoticeMark").gameObject.SetActive(true);
    }

    /// <summary>
    /// The player was banished: tab 0 is refreshed with the same tab-0 rule, and SendMyParty draws
    /// the no-party layout once the party is gone.
    /// </summary>
    public void EventPartyMemberBanished()
    {
        if (m_nDisplayIndex != 0)
        {
            ActivateDisplayToggle(0);
        }
        else
        {
            SendMyParty();
        }
    }

    /// <summary>
    /// Party settings changed elsewhere: tab 0 is refreshed so the auto-accept and distribution
    /// controls show the new values.
    /// </summary>
    public void EventPartySettingChange()
    {
        if (m_nDisplayIndex != 0)
        {
            ActivateDisplayToggle(0);
        }
        else
        {
            SendMyParty();
        }
    }

    /// <summary>
    /// An invitation arrived: shows the alert built from the invitation data on the selected
    /// character.
    /// </summary>
    public void EventPartyInvite()
    {
        OpenAlertPopup();
    }

    #endregion
}
