/// <summary>
/// Runs the guild popup window. It builds one guild page at a time from a bundle prefab under the
/// popup background, and creates shared sub-popups (alert, notice, search, number calculator,
/// member-grade editor) on first use as children of its own transform, later found by name. Send
/// methods check input and raise public events for handlers outside this class, while Update
/// methods take the replies and pass them to whichever page controller OpenGuild last stored. Many
/// Update methods need one particular page to be open, so the page on screen decides which replies
/// can be shown. Dungeon entry runs as a coroutine that waits for an info reply's return code
/// before it raises the enter event.
/// </summary>
public class PopupGuildControl : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Background transform found in Awake. Pages and the window title sit under it, so
    /// InitTransform must run before anything reads it.
    /// </summary>
    private UnityEngine.Transform m_trnfBg;
    /// <summary>
    /// Root of the page prefab that CreateGuild last instantiated. The page controllers below are
    /// components fetched from this object, and DestroyGuild removes it.
    /// </summary>
    private UnityEngine.Transform m_trnfGuild;
    /// <summary>
    /// After OpenGuild, at most one of these five page controllers is set: the one matching the top
    /// index. Most Update methods call into them directly, so a reply for a given page expects that
    /// page's controller to have been stored first.
    /// </summary>
    private PopupGuildManagementControl m_popGuildManagementCtrl;
    private PopupNonGuildManagementControl m_popNonGuildManagementCtrl;
    private PopupGuildHouseManagementControl m_popGuildHouseManagementCtrl;
    private PopupGuildDungeonControl m_popGuildDungeonCtrl;
    private PopupGuildShopControl m_popGuildShopCtrl;
    /// <summary>
    /// Set by the dungeon-enter coroutine so that UpdateGuildDungeonInfo copies the reply's return
    /// code into _returnCode. SendGuildDungeonEnter clears it before starting a new attempt.
    /// </summary>
    private bool _isEnter;
    /// <summary>
    /// Prefab names indexed by top index (nGuildIndex / 10). Slot 1 is filled by OpenGuild on each
    /// open with the management or non-guild prefab name, and slot 0 has no page.
    /// </summary>
    private string[] m_sGuildManagementName;
    private string[] m_sGuildTopName;
    /// <summary>
    /// The m_bCreate flags record which sub-popups already exist. Each prefab is then cloned once,
    /// and later opens only refill and show it.
    /// </summary>
    private bool m_bCreateAlert;
    private bool m_bCreateNotice;
    private bool m_bCreateSearch;
    private UnityEngine.UI.InputField m_searchInputField;
    private UnityEngine.UI.Text m_textGuildName;

    private bool m_bCreateCalculator;

    /// <summary>
    /// Number confirmed with the calculator's OK button. It is parsed from the display text and
    /// handed to the house-management page.
    /// </summary>
    private int m_nCalculatorValue;

    private bool m_bCreateMemberManagement;
    /// <summary>
    /// Grade picked in the member-management position menu. It is reset to 3 on every open, and a
    /// value of 1 sends Apply to the mandate confirmation instead of a plain grade change.
    /// </summary>
    private int m_nSelectedGrade;
    /// <summary>
    /// Target character kept for SendGuildMandate, because the alert's apply callback takes no
    /// arguments.
    /// </summary>
    private int m_nSelectedAccountHeroId;

    /// <summary>
    /// A value of -1 means the dungeon-enter coroutine is still waiting. UpdateGuildDungeonInfo
    /// overwrites it while _isEnter is set, and only 0 lets the coroutine raise the enter event.
    /// </summary>
    private int _returnCode = -1;

    /// <summary>
    /// Anchored positions used by SetMenuPosition. The Up pair goes with anchors on the top edge
    /// and the Down pair with anchors on the bottom edge, so their y signs are mirrored.
    /// </summary>
    private readonly UnityEngine.Vector3 TailUpPosition = new UnityEngine.Vector3(-6.5f, -45f, 0);
    private readonly UnityEngine.Vector3 TailDownPosition = new UnityEngine.Vector3(-6.5f, 45f, 0);
    private readonly UnityEngine.Vector3 MenuUpPosition = new UnityEngine.Vector3(-300, -5, 0);
    private readonly UnityEngine.Vector3 MenuDownPosition = new UnityEngine.Vector3(-300, 5, 0);

    /// <summary>
    /// Top index of the page last opened. CreateGuild reads it to choose the prefab name, so
    /// OpenGuild sets it first.
    /// </summary>
    private int m_nGuildIndex = -1;

    /// <summary>
    /// Most digits the calculator display accepts. Nine digits keep the largest entry, 999999999,
    /// under int.MaxValue (2147483647), so InputOK can always parse it.
    /// </summary>
    private int m_nLimit = 9;

    /// <summary>
    /// True whenever the selected play character has a guild object. It is read fresh on each
    /// access, so it follows Config's character data without caching.
    /// </summary>
    private bool m_bHasGuild
    {
        get
        {
            if(Config.instance.SelectedPlayCharacter.Guild != null)
            {
                return true;
            }

            return false;
        }
    }
    
    public bool HasGuild
    {
        get
        {
            return m_bHasGuild;
        }
    }

    /// <summary>
    /// Send methods raise these events directly without a null check, so a handler must be
    /// subscribed before the matching Send runs. ToastingEvent and PlaySoundEvent are also raised
    /// from many UI paths, including the sub-popups.
    /// </summary>
    public event GuildCreateDelegate GuildCreateEvent;

    public event GuildMessageRegisterDelegate GuildMessageRegisterEvent;

    public event GuildDisbandCancellationDelegate GuildDisbandCancellationEvent;

    public event GuildDisbandDelegate GuildDisbandEvent;

    public event GuildExitDelegate GuildExitEvent;

    public event GuildBanishDelegate GuildBanishEvent;

    public event GuildInfoDelegate GuildInfoEvent;

    public event GuildInfoOtherDelegate GuildInfoOtherEvent;

    public event GuildSearchByNameDelegate GuildSearchByNameEvent;

    public event GuildRequestGuildListDelegate GuildRequestGuildListEvent;

    public event GuildRequestGuildMemberListDelegate GuildRequestGuildMemberListEvent;

    public event GuildRequestApplyUserListDelegate GuildRequestApplyUserListEvent;
    
    public event GuildRequestGuildInviteListDelegate GuildRequestGuildInviteListEvent;
    
    public event GuildApplyDelegate GuildApplyEvent;
    
    public event GuildApplyAcceptDelegate GuildApplyAcceptEvent;

    public event GuildApplyRefuseDelegate GuildApplyRefuseEvent;
    
    public event GuildApplyRefuseAllDelegate GuildApplyRefuseAllEvent;
    
    public event GuildInviteDelegate GuildInviteEvent;

    public event GuildInviteByNameDelegate GuildInviteByNameEvent;
    
    public event GuildInviteAcceptDelegate GuildInviteAcceptEvent;

    public event GuildInviteRefuseDelegate GuildInviteRefuseEvent;
    
    public event GuildInviteRefuseAllDelegate GuildInviteRefuseAllEvent;
    
    public event GuildActiveJournalDelegate GuildActiveJournalEvent;
    
    public event GuildChangeAutoJoinDelegate GuildChangeAutoJoinEvent;

    public event GuildChangeAutoJoinRefusedDelegate GuildChangeAutoJoinRefusedEvent;
    
    public event GuildChangeMemberGradeDelegate GuildChangeMemberGradeEvent;

    public event GuildMandateDelegate GuildMandateEvent;

    public event GuildDonationInfoDelegate GuildDonationInfoEvent;

    public event GuildDonationWaterOfLifeDelegate GuildDonationWaterOfLifeEvent;

    public event GuildDonationUnOwnGoldDelegate GuildDonationUnOwnGoldEvent;

    public event GuildOwnBuffInfoDelegate GuildOwnBuffInfoEvent;

    public event GuildOwnBuffReceiveDelegate GuildOwnBuffReceiveEvent;

    public event GuildOwnBuffLevelUpDelegate GuildOwnBuffLevelUpEvent;

    public event GuildDungeonListDelegate GuildDungeonListEvent;

    public event GuildDungeonInfoDelegate GuildDungeonInfoEvent;

    public event GuildDungeonEnterDelegate GuildDungeonEnterEvent;

    public event GuildProductListDelegate GuildProductListEvent;

    public event GuildProductBuyDelegate GuildProductBuyEvent;

    public event InquiryCharacterDelegate InquiryCharacterEvent;

    public event GoWhisperDelegate GoWhisperEvent;

    public event ToastingDelegate ToastingEvent;

    public event PlaySoundDelegate PlaySoundEvent;

    public event SetPopupPageDelegate SetPopupPageEvent;


    //! 초기화
    private void Awake()
    {
        // InitString reads m_trnfBg, so InitTransform has to run first.
        InitTransform();
        InitString();
    }

    //! Transform 초기화
    private void InitTransform()
    {
        // Only the background is looked up here; the page transform comes later from CreateGuild.
        m_trnfBg = transform.Find("PopupBackground");
    }

    //! 문자열 초기화
    private void InitString()
    {
        // The window title comes from the localized dictionary, keyed by string.
        m_trnfBg.Find("ImageTitle/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A27_NAME_001"];

        // Index i holds the prefab name for top index i. Slots 0 and 1 start empty, and slot 1 is
        // chosen per open in OpenGuild.
        m_sGuildManagementName = new string[] { string.Empty, string.Empty, "GuildHouseManagement", "GuildDungeon", "GuildShop" };
        m_sGuildTopName = new string[] { string.Empty, Config.instance.Dic["A27_NAME_002"], Config.instance.Dic["A27_NAME_012"], Config.instance.Dic["A27_NAME_014"], Config.instance.Dic["A27_NAME_013"] };
    }

    //! 버튼 초기화
    private void InitButton()
    {
        
    }

    //! 길드 화면 열기
    /*!
    * @param[in] nGuildIndex 길드 인덱스
    * @param[in] nToggleIndex 토글 인덱스
    */
    public void OpenGuild(int nGuildIndex, int nToggleIndex = 0)
    {
        // Integer division drops the ones digit to pick the page: 10 to 19 give top index 1, 25
        // gives 2, and 0 to 9 give 0.
        int nTopindex = nGuildIndex / 10;

        UnityEngine.GameObject prefGui = null;

        // Destroys the previous page before building the new one. All these controllers sit on the
        // single page object from CreateGuild, so destroying any of them removes that page.
        if (m_popGuildManagementCtrl != null)
        {
            UnityEngine.Object.Destroy(m_popGuildManagementCtrl.gameObject);
            m_popGuildManagementCtrl = null;
        }

        if (m_popNonGuildManagementCtrl != null)
        {
            UnityEngine.Object.Destroy(m_popNonGuildManagementCtrl.gameObject);
            m_popNonGuildManagementCtrl = null;
        }

        if (m_popGuildHouseManagementCtrl != null)
        {
            UnityEngine.Object.Destroy(m_popGuildHouseManagementCtrl.gameObject);
            m_popGuildHouseManagementCtrl = null;
        }

        if (m_popGuildDungeonCtrl != null)
        {
            UnityEngine.Object.Destroy(m_popGuildDungeonCtrl.gameObject);
            m_popGuildDungeonCtrl = null;
        }

        if (m_popGuildShopCtrl != null)
        {
            UnityEngine.Object.Destroy(m_popGuildShopCtrl.gameObject);
            m_popGuildShopCtrl = null;
        }

        // Management is changed depend on it has guild or not.
        if (nTopindex == 1)
        {
            // Page 1 is the only page open to characters without a guild, so its prefab name is
            // chosen here from m_bHasGuild.
            m_sGuildManagementName[nTopindex] = m_bHasGuild ? "GuildManagement" : "NonGuildManagement";
        }
        else
        {
            // For prevent polluting guild page.
            if (!m_bHasGuild)
            {
                // This return comes after the earlier page was destroyed above but before
                // m_nGuildIndex changes, so the popup is left showing no page.
                ToastingEvent(Config.instance.Dic["A27_TXT_014"], 1, ToastPosition.Center);

                return;
            }
        }

        // Stored before CreateGuild, which reads it to choose the prefab.
        m_nGuildIndex = nTopindex;
        
        // Top index 0 has no prefab, so nothing is instantiated for it.
        if (nTopindex != 0)
        {
            CreateGuild();
        }
        switch (nTopindex)
        {
            // Top index 0 has no page, so nothing is built and it only shows a toast.
            case 0:
                ToastingEvent(Config.instance.Dic["A02_TXT_061"], 1, ToastPosition.Center);
            break;

            case 1:
                if (m_bHasGuild)
                {
                    m_popGuildManagementCtrl = m_trnfGuild.GetComponent<PopupGuildManagementControl>();
                    // Binds the ToastingEvent delegate as it stands at this moment. Handlers added
                    // to ToastingEvent later are not reached by this page's toasts.
                    m_popGuildManagementCtrl.ToastingEvent += ToastingEvent.Invoke;
                    // The toggle index reaches only pages 1 and 2; the dungeon and shop pages take
                    // no toggle.
                    m_popGuildManagementCtrl.EntryAction(nToggleIndex);
                    prefGui = m_popGuildManagementCtrl.gameObject;
                }
                else
                {
                    // Unlike the management page, the non-guild page gets no toast forwarding
                    // here.
                    m_popNonGuildManagementCtrl = m_trnfGuild.GetComponent<PopupNonGuildManagementControl>();
                    m_popNonGuildManagementCtrl.EntryAction(nToggleIndex);
                    prefGui = m_popNonGuildManagementCtrl.gameObject;
                }
            break;

            case 2:
                // The house page is also where calculator results land, through
                // AdaptCalculatorNumber.
                m_popGuildHouseManagementCtrl = m_trnfGuild.GetComponent<PopupGuildHouseManagementControl>();
                m_popGuildHouseManagementCtrl.EntryAction(nToggleIndex);
                prefGui = m_popGuildHouseManagementCtrl.gameObject;
            break;

            case 3:
                m_popGuildDungeonCtrl = m_trnfGuild.GetComponent<PopupGuildDungeonControl>();
                m_popGuildDungeonCtrl.EntryAction();
                prefGui = m_popGuildDungeonCtrl.gameObject;
            break;

            case 4:
                m_popGuildShopCtrl = m_trnfGuild.GetComponent<PopupGuildShopControl>();
                m_popGuildShopCtrl.EntryAction();
                prefGui = m_popGuildShopCtrl.gameObject;
            break;
        }

        // Turns the background image on after a page is built or the index-0 toast is shown.
        // Nothing in this class turns it off again.
        m_trnfBg.GetComponent<UnityEngine.UI.Image>().enabled = true;
    }

    //! 길드 생성
    private void CreateGuild()
    {
        // The prefab name comes from m_sGuildManagementName at m_nGuildIndex, so both must be set
        // before this runs. An index above 4 would fall outside the five-entry array.
        m_trnfGuild = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(GetGuildObject(m_sGuildManagementName[m_nGuildIndex]))).transform;
        m_trnfGuild.SetParent(m_trnfBg);
        UnityEngine.RectTransform rtrnfGuildManagement = (UnityEngine.RectTransform)m_trnfGuild.GetComponent<UnityEngine.RectTransform>();
        // A zero anchored position and zero offsets make the page rect match its anchor area
        // inside the background. A unit scale undoes any scale change from reparenting.
        rtrnfGuildManagement.anchoredPosition3D = UnityEngine.Vector3.zero;
        rtrnfGuildManagement.localScale = UnityEngine.Vector3.one;
        rtrnfGuildManagement.offsetMin = UnityEngine.Vector2.zero;
        rtrnfGuildManagement.offsetMax = UnityEngine.Vector2.zero;
    }

    //! 길드 삭제
    public void DestroyGuild()
    {
        // Clears the controller references, then destroys the page object. Sub-popups are children
        // of this transform rather than of the page, so they survive.
        m_popGuildManagementCtrl = null;
        m_popNonGuildManagementCtrl = null;
        m_popGuildHouseManagementCtrl = null;
        m_popGuildDungeonCtrl = null;
        m_popGuildShopCtrl = null;
        if (m_trnfGuild != null)
        {
            UnityEngine.Object.Destroy(m_trnfGuild.gameObject);
        }
        m_trnfGuild = null;
    }
    
    //! 길드 화면 교체
    /*!
    * @param[in] nGuildIndex 길드 인덱스
    */
    public void SwitchGuild(int nGuildIndex)
    {
        // Always reopens with toggle 0, because OpenGuild's second argument is left at its
        // default.
        DestroyGuild();
        OpenGuild(nGuildIndex);
    }

    //! 배경설정
    /*!
    * @param[in] trnf 배경인 Transform
    */
    public void SetBackground(UnityEngine.Transform trnf)
    {
        // Removes the sprite and paints the Image opaque black.
        UnityEngine.UI.Image imgBg = (UnityEngine.UI.Image)trnf.GetComponent<UnityEngine.UI.Image>();
        imgBg.sprite = null;
        imgBg.color = new UnityEngine.Color(0, 0, 0, 1);
    }

    //! 알림 팝업 생성
    private void CreateAlertPopup()
    {
        // Guard so a second call cannot clone a second alert under the same name.
        if (m_bCreateAlert)
        {
            return;
        }

        // Instantiated clones get "(Clone)" appended to their name. The rename makes the object
        // reachable by the "PopupAlert/..." paths that InitAlertPopup and OpenAlertPopup pass to
        // transform.Find.
        UnityEngine.Transform trnfAlert = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(Config.instance.LoadBundleAsset<UnityEngine.GameObject>("gui_guild", "PopupAlert"))).transform;
        trnfAlert.name = "PopupAlert";
        trnfAlert.SetParent(transform);
        trnfAlert.GetComponent<UnityEngine.RectTransform>().anchoredPosition3D = UnityEngine.Vector3.zero;
        trnfAlert.GetComponent<UnityEngine.RectTransform>().localScale = UnityEngine.Vector3.one;
        trnfAlert.GetComponent<UnityEngine.RectTransform>().offsetMin = UnityEngine.Vector2.zero;
        trnfAlert.GetComponent<UnityEngine.RectTransform>().offsetMax = UnityEngine.Vector2.zero;
        // Moves the alert to the end of this transform's children, so it draws above pages and
        // sub-popups created earlier.
        trnfAlert.SetAsLastSibling();
    }

    //! 알림 팝업 초기화
    private void InitAlertPopup()
    {
        UnityEngine.Transform trnfSubpopupAlert = transform.Find("PopupAlert/PopupBackground");
        trnfSubpopupAlert.Find("ImageTitle/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A27_NAME_015"];
        trnfSubpopupAlert.Find("ButtonApply/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A27_BTN_061"];
        trnfSubpopupAlert.Find("ButtonCancel/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A27_BTN_062"];
        // The click sounds are attached once, at first creation; OpenAlertPopup does not add them
        // again.
        InsertSoundEvent(trnfSubpopupAlert.Find("ButtonClose"), 1);
        InsertSoundEvent(trnfSubpopupAlert.Find("ButtonCancel"), 1);
        InsertSoundEvent(trnfSubpopupAlert.Find("ButtonApply"), 1);
    }

    //! 알림 팝업 열기
    public void OpenAlertPopup(string sDisplayText, UnityEngine.Events.UnityAction callBack)
    {
        // The first call builds and labels the prefab; later calls go straight to refilling it.
        if(!m_bCreateAlert)
        {
            CreateAlertPopup();
            InitAlertPopup();
            m_bCreateAlert = true;
        }

        UnityEngine.Transform trnfSubpopupAlert = transform.Find("PopupAlert/PopupBackground");
        trnfSubpopupAlert.Find("Display/Text").GetComponent<UnityEngine.UI.Text>().text = sDisplayText;
        // Each open removes earlier listeners before adding new ones, so close and apply handlers
        // from a previous call do not pile up.
        trnfSubpopupAlert.Find("ButtonClose").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        trnfSubpopupAlert.Find("ButtonClose").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate {
            CloseAlertPopup();
        });
        trnfSubpopupAlert.Find("ButtonCancel").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        trnfSubpopupAlert.Find("ButtonCancel").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate {
            CloseAlertPopup();
        });
        trnfSubpopupAlert.Find("ButtonApply").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        // Apply runs only the caller's action and leaves the alert open. SendGuildMandate and the
        // disband, disband-cancel and exit Update methods close it themselves.
        trnfSubpopupAlert.Find("ButtonApply").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(callBack);
        // Activates the prefab root, which is the parent of PopupBackground.
        trnfSubpopupAlert.parent.gameObject.SetActive(true);
    }

    //! 알림 팝업 닫기
    public void CloseAlertPopup()
    {
        UnityEngine.Transform trnfSubpopupAlert = transform.Find("PopupAlert/PopupBackground");
        // Checked because Update methods call this even when no alert was ever created.
        if(trnfSubpopupAlert != null)
        {
            trnfSubpopupAlert.parent.gameObject.SetActive(false);
        }
    }

    //! 공지 팝업 생성
    private void CreateNoticePopup()
    {
        if (m_bCreateNotice)
        {
            return;
        }

        // Same first-use clone pattern as the alert: the clone is renamed so transform.Find can
        // reach it, and stretched to fill this transform.
        UnityEngine.Transform trnfSubpopupInput = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(Config.instance.LoadBundleAsset<UnityEngine.GameObject>("gui_guild", "PopupNotice"))).transform;
        trnfSubpopupInput.name = "PopupNotice";
        trnfSubpopupInput.SetParent(transform);
        trnfSubpopupInput.GetComponent<UnityEngine.RectTransform>().anchoredPosition3D = UnityEngine.Vector3.zero;
        trnfSubpopupInput.GetComponent<UnityEngine.RectTransform>().localScale = UnityEngine.Vector3.one;
        trnfSubpopupInput.GetComponent<UnityEngine.RectTransform>().offsetMin = UnityEngine.Vector2.zero;
        trnfSubpopupInput.GetComponent<UnityEngine.RectTransform>().offsetMax = UnityEngine.Vector2.zero;
    }

    //! 공지 팝업 초기화
    private void InitNoticePopup()
    {
        UnityEngine.Transform trnfSubpopupNotice = transform.Find("PopupNotice/PopupBackground");
        trnfSubpopupNotice.Find("ImageTitle/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A27_NAME_007"];
        trnfSubpopupNotice.Find("ButtonConfirm/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A27_BTN_043"];
    }

    //! 공지 팝업 열기
    public void OpenNoticePopup(string sDisplayText)
    {
        if(!m_bCreateNotice)
        {
            CreateNoticePopup();
            InitNoticePopup();
            m_bCreateNotice = true;
        }

        UnityEngine.Transform trnfSubpopupNotice = transform.Find("PopupNotice/PopupBackground");
        // The confirm label written in InitNoticePopup is replaced here on every open with another
        // dictionary entry, and the title is hidden below.
        trnfSubpopupNotice.Find("ButtonConfirm/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A27_BTN_049"];
        trnfSubpopupNotice.Find("Display/Text").GetComponent<UnityEngine.UI.Text>().text = sDisplayText;
        trnfSubpopupNotice.Find("ButtonClose").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        trnfSubpopupNotice.Find("ButtonClose").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate {
            CloseNoticePopup();
        });
        trnfSubpopupNotice.Find("ButtonConfirm").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        trnfSubpopupNotice.Find("ButtonConfirm").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate {
            CloseNoticePopup();
        });
        // InsertSoundEvent clears a button's triggers before adding, so calling it on every open
        // keeps a single sound entry.
        InsertSoundEvent(trnfSubpopupNotice.Find("ButtonClose"), 1);
        InsertSoundEvent(trnfSubpopupNotice.Find("ButtonConfirm"), 1);
        trnfSubpopupNotice.Find("ImageTitle").gameObject.SetActive(false);
        trnfSubpopupNotice.parent.gameObject.SetActive(true);
    }
    
    //! 공지 팝업 닫기
    private void CloseNoticePopup()
    {
        // Reached only from the notice's own buttons, so the popup already exists when this runs.
        UnityEngine.Transform trnfSubpopupNotice = transform.Find("PopupNotice/PopupBackground");
        trnfSubpopupNotice.parent.gameObject.SetActive(false);
    }
    
    //! 검색 팝업 생성
    private void CreateSearchPopup()
    {
        if (m_bCreateSearch)
        {
            return;
        }

        // Cloned once and renamed, so the "PopupSearch/..." paths below resolve.
        UnityEngine.Transform trnfSubpopupSearch = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(Config.instance.LoadBundleAsset<UnityEngine.GameObject>("gui_guild", "PopupSearch"))).transform;
        trnfSubpopupSearch.name = "PopupSearch";
        trnfSubpopupSearch.SetParent(transform);
        trnfSubpopupSearch.GetComponent<UnityEngine.RectTransform>().anchoredPosition3D = UnityEngine.Vector3.zero;
        trnfSubpopupSearch.GetComponent<UnityEngine.RectTransform>().localScale = UnityEngine.Vector3.one;
        trnfSubpopupSearch.GetComponent<UnityEngine.RectTransform>().offsetMin = UnityEngine.Vector2.zero;
        trnfSubpopupSearch.GetComponent<UnityEngine.RectTransform>().offsetMax = UnityEngine.Vector2.zero;
    }

    //! 검색 팝업 초기화
    private void InitSearchPopup()
    {
        UnityEngine.Transform trnfSubpopupSearch = transform.Find("PopupSearch/PopupBackground");
        trnfSubpopupSearch.Find("ButtonApply/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A27_BTN_048"];

        // The input field is cached once; OpenSearchPopup and CloseSearchPopup read and clear it
        // through this field.
        m_searchInputField = trnfSubpopupSearch.Find("Display/Text/InputField").GetComponent<UnityEngine.UI.InputField>();

        ArabicSwitcher.SetDummyText(m_textGuildName, m_searchInputField);

        // Close is wired once here, while Apply is rewired on each open because its action
        // changes.
        trnfSubpopupSearch.Find("ButtonClose").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        trnfSubpopupSearch.Find("ButtonClose").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate {
            CloseSearchPopup();
        });
    }

    //! 검색 팝업 열기
    public void OpenSearchPopup(string sTitleName, string sDisplayText, string placeholderText, UnityEngine.Events.UnityAction<string> applyAction)
    {
        if(!m_bCreateSearch)
        {
            CreateSearchPopup();
            InitSearchPopup();
            m_bCreateSearch = true;
        }

        UnityEngine.Transform trnfSubpopupSearch = transform.Find("PopupSearch/PopupBackground");
        trnfSubpopupSearch.Find("ImageTitle/Text").GetComponent<UnityEngine.UI.Text>().text = sTitleName;
        trnfSubpopupSearch.Find("Display/Text").GetComponent<UnityEngine.UI.Text>().text = sDisplayText;

        trnfSubpopupSearch.Find("ButtonApply").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        // The typed text is passed to the caller's action before closing, because CloseSearchPopup
        // empties the field.
        trnfSubpopupSearch.Find("ButtonApply").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate {
            applyAction(m_searchInputField.text);
            CloseSearchPopup();
        });

        // Clears leftover text so each search starts empty.
        m_searchInputField.text = string.Empty;
        trnfSubpopupSearch.parent.gameObject.SetActive(true);
    }

    //! 검색 팝업 닫기
    private void CloseSearchPopup()
    {
        UnityEngine.Transform trnfSubpopupSearch = transform.Find("PopupSearch/PopupBackground");

        // Clears the field on every close, so text typed before closing does not reappear on the
        // next open.
        if (m_searchInputField.text != string.Empty)
        {
            m_searchInputField.text = string.Empty;
        }

        trnfSubpopupSearch.parent.gameObject.SetActive(false);
    }

    //! 숫자 계산기 팝업 생성
    private void CreateCalculatorPopup()
    {
        if(m_bCreateCalculator)
        {
            return;
        }

        UnityEngine.Transform trnfSubpopupCalculator = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(Config.instance.LoadBundleAsset<UnityEngine.GameObject>("gui_guild", "PopupCalculator"))).transform;
        trnfSubpopupCalculator.name = "PopupCalculator";
        trnfSubpopupCalculator.SetParent(transform);
        trnfSubpopupCalculator.GetComponent<UnityEngine.RectTransform>().anchoredPosition3D = UnityEngine.Vector3.zero;
        trnfSubpopupCalculator.GetComponent<UnityEngine.RectTransform>().localScale = UnityEngine.Vector3.one;
        trnfSubpopupCalculator.GetComponent<UnityEngine.RectTransform>().offsetMin = UnityEngine.Vector2.zero;
        trnfSubpopupCalculator.GetComponent<UnityEngine.RectTransform>().offsetMax = UnityEngine.Vector2.zero;
    }

    //! 숫자 계산기 팝업 초기화
    private void InitCalculatorPopup()
    {
        UnityEngine.Transform trnfCalculatorNumberList = transform.Find("PopupCalculator/PopupBackground/NumberList");
        trnfCalculatorNumberList.Find("Button1/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A24_BTN_046"];
        trnfCalculatorNumberList.Find("Button2/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A24_BTN_047"];
        trnfCalculatorNumberList.Find("Button3/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A24_BTN_048"];
        trnfCalculatorNumberList.Find("Button4/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A24_BTN_049"];
        trnfCalculatorNumberList.Find("Button5/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A24_BTN_050"];
        trnfCalculatorNumberList.Find("Button6/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A24_BTN_051"];
        trnfCalculatorNumberList.Find("Button7/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A24_BTN_052"];
        trnfCalculatorNumberList.Find("Button8/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A24_BTN_053"];
        trnfCalculatorNumberList.Find("Button9/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A24_BTN_054"];
        trnfCalculatorNumberList.Find("Button0/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A24_BTN_055"];
        trnfCalculatorNumberList.Find("ButtonOk/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A24_BTN_056"];
    }

    //! 숫자 계산기 팝업 열기
    public void OpenCalculatorPopup(int nSetValueIndex)
    {
        if(!m_bCreateCalculator)
        {
            CreateCalculatorPopup();
            InitCalculatorPopup();
            m_bCreateCalculator = true;
        }

        // The quantity Text is captured by the button handlers below, which edit its string
        // directly.
        UnityEngine.UI.Text textNumber = (UnityEngine.UI.Text)transform.Find("PopupCalculator/PopupBackground/ImageQuantity/Text").GetComponent<UnityEngine.UI.Text>();
        UnityEngine.Transform trnfSubpopupCalculator = transform.Find("PopupCalculator/PopupBackground");
        UnityEngine.Transform trnfNumberList = trnfSubpopupCalculator.Find("NumberList");
        trnfSubpopupCalculator.Find("TextTitle").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A24_TXT_037"];
        // Value and display both start at 0 on every open.
        m_nCalculatorValue = 0;
        textNumber.text = m_nCalculatorValue.ToString();

        // Wires the digit buttons Button0 to Button9 by name; each button's click appends its own
        // digit.
        for (int nNumberIndex = 0; nNumberIndex <= 9; nNumberIndex++)
        {
            // A for-loop variable is one variable shared by all iterations, so each lambda needs
            // its own copy. Without it, every button would append 10, the loop's final value.
            int tmpIndex = nNumberIndex;
            trnfNumberList.Find("Button" + tmpIndex).GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
            trnfNumberList.Find("Button" + tmpIndex).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate {
                InputNumber(textNumber, tmpIndex);
            });
            InsertSoundEvent(trnfNumberList.Find("Button" + tmpIndex), 1);
        }
        trnfNumberList.Find("ButtonDel").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        trnfNumberList.Find("ButtonDel").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate {
            InputDelete(textNumber);
        });
        trnfNumberList.Find("ButtonOk").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        // OK parses the display, pushes the number to the house-management page under
        // nSetValueIndex, and then closes. It needs m_popGuildHouseManagementCtrl, which is set
        // only when OpenGuild builds page 2.
        trnfNumberList.Find("ButtonOk").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate {
            InputOK(textNumber);
            AdaptCalculatorNumber(nSetValueIndex);
            CloseCalculatorPopup();
        });
        transform.Find("PopupCalculator/PopupBackground/ButtonClose").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        transform.Find("PopupCalculator/PopupBackground/ButtonClose").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate {
            CloseCalculatorPopup();
        });
        InsertSoundEvent(trnfNumberList.Find("ButtonDel"), 1);
        InsertSoundEvent(trnfNumberList.Find("ButtonOk"), 1);
        InsertSoundEvent(transform.Find("PopupCalculator/PopupBackground/ButtonClose"), 1);
        // Brought to the front on each open, since other sub-popups may have been created after
        // it.
        trnfSubpopupCalculator.parent.SetAsLastSibling();
        trnfSubpopupCalculator.parent.gameObject.SetActive(true);
    }

    //! 숫자 계산기 팝업 닫기
    private void CloseCalculatorPopup()
    {
        UnityEngine.Transform trnfSubpopupCalculator = transform.Find("PopupCalculator/PopupBackground");
        trnfSubpopupCalculator.parent.gameObject.SetActive(false);
    }

    //! 숫자 입력
    private void InputNumber(UnityEngine.UI.Text textField, int nNumber)
    {
        // Replaces a lone zero so no leading zero appears: "0" then 5 gives "5", and "0" then 0
        // stays "0".
        if(textField.text == "0")
        {
            textField.text = nNumber.ToString();
        }
        else if(textField.text.Length < m_nLimit)
        {
              textField.text += nNumber;
        }
        else
        {
            // A digit pressed on a full nine-digit display resets it to "0" instead of appending:
            // "123456789" then 4 gives "0".
            textField.text = "0";
        }
    }
    
    //! 지우기
    private void InputDelete(UnityEngine.UI.Text textField)
    {
        if (textField.text == "0")
        {
            textField.text = "0";
        }
        else
        {
            // Drops the last digit. Removing the only digit, as with "7", leaves an empty string,
            // which is then put back to "0".
            textField.text = textField.text.Remove(textField.text.Length - 1);
            if (textField.text.Length < 1)
            {
                textField.text = "0";
            }
        }
    }

    //! 확인
    private void InputOK(UnityEngine.UI.Text textField)
    {
        // The display only ever holds digits written by InputNumber and InputDelete, at most nine
        // of them, so the text parses into an int.
        m_nCalculatorValue = int.Parse(textField.text);
    }

    //! 숫자 계산기 값 반영
    private void AdaptCalculatorNumber(int nSetValueIndex)
    {
        // nSetValueIndex is carried unchanged from OpenCalculatorPopup and tells the house page
        // which donation count to set.
        m_popGuildHouseManagementCtrl.SetDonationCount(nSetValueIndex, m_nCalculatorValue);
    }
    

    //! 길드원 관리 팝업 생성
    private void CreateMemberManagementPopup()
    {
        if (m_bCreateMemberManagement)
        {
            return;
        }

        // Cloned and renamed like the other sub-popups; this creator also runs its own Init and
        // sets its own flag.
        UnityEngine.Transform trnfSubpopupMemberManagement = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(Config.instance.LoadBundleAsset<UnityEngine.GameObject>("gui_guild", "PopupMemberManagement"))).transform;
        trnfSubpopupMemberManagement.name = "PopupMemberManagement";
        trnfSubpopupMemberManagement.SetParent(transform);
        trnfSubpopupMemberManagement.GetComponent<UnityEngine.RectTransform>().anchoredPosition3D = UnityEngine.Vector3.zero;
        trnfSubpopupMemberManagement.GetComponent<UnityEngine.RectTransform>().localScale = UnityEngine.Vector3.one;
        trnfSubpopupMemberManagement.GetComponent<UnityEngine.RectTransform>().offsetMin = UnityEngine.Vector2.zero;
        trnfSubpopupMemberManagement.GetComponent<UnityEngine.RectTransform>().offsetMax = UnityEngine.Vector2.zero;

        InitMemberManagementPopup();
        m_bCreateMemberManagement = true;
    }

    //! 길드원 관리 팝업 초기화
    private void InitMemberManagementPopup()
    {
        UnityEngine.Transform trnfSubpopupMemberManagement = transform.Find("PopupMemberManagement/PopupBackground");

        trnfSubpopupMemberManagement.Find("ImageTitle/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A27_NAME_008"];
        trnfSubpopupMemberManagement.Find("ButtonApply/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A27_BTN_041"];
        trnfSubpopupMemberManagement.Find("ButtonCancel/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A27_BTN_042"];
        UnityEngine.Transform trnfPosition = trnfSubpopupMemberManagement.Find("Display/TextSelectClass/Position");
        trnfSubpopupMemberManagement.Find("Display/TextClass").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A27_TXT_083"];
        trnfSubpopupMemberManagement.Find("Display/TextSelectClass").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A27_TXT_084"];
        trnfSubpopupMemberManagement.Find("Display/TextAuthority").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A27_TXT_085"];

        // Close and Cancel only hide the popup. Apply is wired on each open instead, because it
        // needs the target character.
        trnfSubpopupMemberManagement.Find("ButtonClose").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        trnfSubpopupMemberManagement.Find("ButtonClose").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate {
            CloseMemberManagementPopup();
        });
        trnfSubpopupMemberManagement.Find("ButtonCancel").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        trnfSubpopupMemberManagement.Find("ButtonCancel").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate {
            CloseMemberManagementPopup();
        });
    }

    //! 길드원 관리 팝업 열기
    public void OpenMemberManagementPopup(int nAccountHeroId, int nGrade)
    {
        UnityEngine.Debug.Log(nGrade);
        if (!m_bCreateMemberManagement)
        {
            CreateMemberManagementPopup();
            InitMemberManagementPopup();
            m_bCreateMemberManagement = true;
        }

        UnityEngine.Transform trnfSubpopupMemberManagement = transform.Find("PopupMemberManagement/PopupBackground");

        // Shows the member's current grade name. Find returns the first entry in Config's grade
        // list whose MemberGrade equals nGrade.
        trnfSubpopupMemberManagement.Find("Display/TextClass/TextValue").GetComponent<UnityEngine.UI.Text>().text = Config.instance.GuildMemberGradeList.Find(gm => gm.MemberGrade == nGrade).Name;
        trnfSubpopupMemberManagement.Find("Display/ButtonPosition").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        trnfSubpopupMemberManagement.Find("Display/ButtonPosition").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate {
            OpenPositionMenu();
        });
        trnfSubpopupMemberManagement.Find("ButtonApply").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        trnfSubpopupMemberManagement.Find("ButtonApply").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate {
            // While the guild is disbanding, Apply only shows a toast.
            if (Config.instance.SelectedPlayCharacter.Guild.IsDisbanding)
            {
                DisplayToasting(Config.instance.Dic["A27_TXT_239"]);
            }
            else
            {
                // Grade 1 means passing mastership, so the id is saved for SendGuildMandate and a
                // confirmation alert opens. Other grades go straight to SendGuildChangeMemberGrade
                // with m_nSelectedGrade as it stands when Apply is clicked.
                if (m_nSelectedGrade == 1)
                {
                    m_nSelectedAccountHeroId = nAccountHeroId;
                    OpenAlertPopup(Config.instance.Dic["A27_TXT_101"], SendGuildMandate);
                }
                else
                {
                    SendGuildChangeMemberGrade(nAccountHeroId, m_nSelectedGrade);
                }
            }
        });

        // Every open starts the selection at grade 3, whatever the member's current grade, and
        // builds the menu and authority text from it.
        m_nSelectedGrade = 3; // c_nGuildMemberGrade
        SetPositionButton(m_nSelectedGrade);
        SetAuthority(m_nSelectedGrade);

        trnfSubpopupMemberManagement.parent.gameObject.SetActive(true);
    }

    //! 길드원 관리 팝업 닫기
    private void CloseMemberManagementPopup()
    {
        UnityEngine.Transform trnfSubpopupMemberManagement = transform.Find("PopupMemberManagement/PopupBackground");
        trnfSubpopupMemberManagement.parent.gameObject.SetActive(false);
    }
        
    //! 직위 버튼 설정
    private void SetPositionButton(int nGrade)
    {
        // Display/Position holds the dropdown entries, and ButtonPosition is the header button
        // that opens them.
        UnityEngine.Transform trnfPosition = transform.Find("PopupMemberManagement/PopupBackground/Display/Position");
        UnityEngine.Transform trnfPositionButton = transform.Find("PopupMemberManagement/PopupBackground/Display/ButtonPosition");
        int i = 0;
        trnfPositionButton.Find("Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.GuildMemberGradeList.Find(gm => gm.MemberGrade == nGrade).Name;

        // Fills three entries starting at nGrade and wrapping past 3. For example, nGrade 2 gives
        // 2, 3, 1, and nGrade 3 gives 3, 1, 2. Position needs at least three children.
        for (int nMemberGradeIndex = nGrade; nMemberGradeIndex < (nGrade + 3); nMemberGradeIndex++)
        {
            // Declared inside the loop, so each click handler keeps its own grade value.
            int nButtonIndex = nMemberGradeIndex;
            if (nButtonIndex > 3)
            {
                nButtonIndex -= 3; //c_nNumberOfAuthorityAlteration
            }
            trnfPosition.GetChild(i).Find("Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.GuildMemberGradeList.Find(gm => gm.MemberGrade == nButtonIndex).Name;

            trnfPosition.GetChild(i).GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
            trnfPosition.GetChild(i).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate ()
            {
                // Choosing an entry rebuilds the list to start at that grade, updates the
                // authority text, hides the menu and records the choice for Apply.
                SetPositionButton(nButtonIndex);
                SetAuthority(nButtonIndex);
                ClosePositionMenu();
                m_nSelectedGrade = nButtonIndex;
            });

            i++;
        }
    }

    //! 직위 버튼 열기
    private void OpenPositionMenu()
    {
        UnityEngine.Transform trnfSubpopupMemberManagement = transform.Find("PopupMemberManagement/PopupBackground/Display");
        trnfSubpopupMemberManagement.Find("Position").gameObject.SetActive(true);
    }

    //! 직위 버튼 닫기
    private void ClosePositionMenu()
    {
        UnityEngine.Transform trnfSubpopupMemberManagement = transform.Find("PopupMemberManagement/PopupBackground/Display");
        trnfSubpopupMemberManagement.Find("Position").gameObject.SetActive(false);
    }

    //! 직책 설정
    private void SetAuthority(int nGrade)
    {
        UnityEngine.Transform trnfSubpopupMemberManagement = transform.Find("PopupMemberManagement/PopupBackground/Display");
        UnityEngine.Transform trnfSubpopupMemberManagementTextAuthority = trnfSubpopupMemberManagement.Find("TextAuthority/TextValue");
        // The authority text comes from the same grade list as the names, looked up by
        // MemberGrade.
        trnfSubpopupMemberManagementTextAuthority.GetComponent<UnityEngine.UI.Text>().text = Config.instance.GuildMemberGradeList.Find(gm => gm.MemberGrade == nGrade).Authority;
        // Caps the layout width at 300 when the text would be wider.
        LimitTextSize(trnfSubpopupMemberManagementTextAuthority, 300); // Text limit size
    }
    
    #region Utility
    //! 버튼 효과음 삽입
    /*!
    * @param[in] trnf 버튼인 Transform
    * @param[in] nType 버튼 타입
    */
    public void InsertSoundEvent(UnityEngine.Transform trnf, int nType)
    {
        // Builds a single PointerClick entry. The target must already carry an EventTrigger
        // component.
        UnityEngine.EventSystems.EventTrigger.Entry trgEntry = new UnityEngine.EventSystems.EventTrigger.Entry();
        trgEntry.callback.RemoveAllListeners();
        trgEntry.eventID = UnityEngine.EventSystems.EventTriggerType.PointerClick;
        // Type 1 plays the button sound and type 2 the toggle sound; any other type adds an entry
        // with no listener.
        switch(nType)
        {
            // Button
            case 1:
                trgEntry.callback.AddListener(PlayButtonSound);
                break;

            // Toggle
            case 2:
                trgEntry.callback.AddListener(PlayToggleSound);
                break;
        }
        // Clearing first makes repeated calls replace the sound entry instead of adding another.
        // This is why open methods can call it on every open.
        trnf.GetComponent<UnityEngine.EventSystems.EventTrigger>().triggers.Clear();
        trnf.GetComponent<UnityEngine.EventSystems.EventTrigger>().triggers.Add(trgEntry);
    }

    //! 버튼 효과음 재생
    private void PlayButtonSound(UnityEngine.EventSystems.BaseEventData data)
    {
        // Passes a fixed tag string to the PlaySoundEvent handler.
        PlaySoundEvent("BTN");
    }

    //! 토글 효과음 재생
    private void PlayToggleSound(UnityEngine.EventSystems.BaseEventData data)
    {
        PlaySoundEvent("CHK");
    }

    //! 텍스트 크기 재설정
    private void LimitTextSize(UnityEngine.Transform trnfText, int nLimitSize)
    {
        // preferredWidth is the width the text wants. Only text wider than the limit gets a
        // LayoutElement that pins its preferred width to the limit.
        if(trnfText.GetComponent<UnityEngine.UI.Text>().preferredWidth > nLimitSize)
        {
            trnfText.gameObject.AddComponent<UnityEngine.UI.LayoutElement>();
            trnfText.GetComponent<UnityEngine.UI.LayoutElement>().preferredWidth = nLimitSize;
        }
    }

    //! 효과음 호출
    /*!
    * @param[in] sTag 효과음 구분자
    */
    public void PlaySound(string sTag)
    {
        PlaySoundEvent(sTag);
    }
    
    //! 토스트 호출
    /*!
    * @param[in] sMessage 내용
    */
    public void DisplayToasting(string sMessage)
    {
        // Raises a toast with type 0 at the center; NonGuildToast below uses type 1 with a fixed
        // dictionary entry.
        ToastingEvent(sMessage, 0, ToastPosition.Center);
    }

    //! 토스트 호출 - 미가입
    public void NonGuildToast()
    {
        ToastingEvent(Config.instance.Dic["A27_TXT_014"], 1, ToastPosition.Center);
    }

    //! 번들 에셋 가져오기
    /*!
    * return アセット
    */
    public UnityEngine.GameObject GetGuildObject(string sAssetName)
    {
        // Every prefab in this class is loaded from the "gui_guild" bundle by asset name.
        return Config.instance.LoadBundleAsset<UnityEngine.GameObject>("gui_guild", sAssetName);
    }

    //! 캐릭터 열람 확인 이벤트
    /*!
    * @param[in] nAccountHeroId 캐릭터 계정 ID
    */
    public void InquiryCharacter(int nAccountHeroId)
    {
        InquiryCharacterEvent(nAccountHeroId);
    }

    //! 캐릭터 귓속말하기 이벤트
    /*!
    * @param[in] sHeroName 캐릭터 이름
    */
    public void WhisperCharacter(string sHeroName)
    {
        GoWhisperEvent(sHeroName);
    }

    //! 현재 선택된 게임 오브젝트 이름
    /*!
    * @return 선택된 게임 오브젝트 이름
    */
    public string SearchObjectName()
    {
        // Needs an EventSystem with a selected object. With nothing selected,
        // currentSelectedGameObject is null and reading its name throws.
        return UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name;
    }
    #endregion

    #region Check and Set Menu
    //! 메뉴가 표시될 위치를 계산해 여부 반환
    /*!
    * @param[in] trnfContent 컨텐트 영역 Transform
    * @param[in] trnfMenu 메뉴 Transform
    * @param[in] trnfTarget 버튼 Transform
    * @return 주어진 조건을 모두 만족할 경우 true
    */
    public bool CheckOverMenu(UnityEngine.Transform trnfContent, UnityEngine.Transform trnfMenu, UnityEngine.Transform trnfTarget)
    {
        UnityEngine.RectTransform rtrfContentWindow = (UnityEngine.RectTransform)trnfContent.GetComponent<UnityEngine.RectTransform>();
        UnityEngine.RectTransform rtrfMenu = (UnityEngine.RectTransform)trnfMenu.GetComponent<UnityEngine.RectTransform>();
        UnityEngine.RectTransform rtrfTarget = (UnityEngine.RectTransform)trnfTarget.GetComponent<UnityEngine.RectTransform>();

        UnityEngine.RectTransform rtrfParent = (UnityEngine.RectTransform)rtrfContentWindow.parent.GetComponent<UnityEngine.RectTransform>();

        // Adds the content's anchored y to the target's anchored y plus half the target's height,
        // takes the absolute value, adds the menu height, and compares the result with the height
        // of the content's parent. Example: content y 100, target y -250 with height 60, and menu
        // height 200 give |100 - 220| + 200 = 320, which is under a parent height of 400, so the
        // result is true.
        return (UnityEngine.Mathf.Abs(rtrfContentWindow.anchoredPosition3D.y + (rtrfTarget.anchoredPosition3D.y + (rtrfTarget.rect.height / 2))) + rtrfMenu.rect.height) < rtrfParent.rect.height;
    }
               
    //! 메뉴 위치 설정
    /*!
    * @param[in] trnfMenu 메뉴 Transform
    * @param[in] isUp 위쪽 표시 여부
    */
    public void SetMenuPosition(UnityEngine.Transform trnfMenu, bool isUp)
    {
        UnityEngine.RectTransform rtrfMenu = (UnityEngine.RectTransform)trnfMenu.GetComponent<UnityEngine.RectTransform>();
        UnityEngine.RectTransform rtrfTail = (UnityEngine.RectTransform)trnfMenu.Find("ImageTail").GetComponent<UnityEngine.RectTransform>();        

        // Up anchors the menu and its pivot at top center (0.5, 1) and puts the tail at the
        // top-left corner, at (-6.5, -45).
        if (isUp)
        {
            rtrfMenu.anchorMin = UnityEngine.Vector2.right * 0.5f + UnityEngine.Vector2.up;
            rtrfMenu.anchorMax = UnityEngine.Vector2.right * 0.5f + UnityEngine.Vector2.up;
            rtrfMenu.pivot = UnityEngine.Vector2.right * 0.5f + UnityEngine.Vector2.up;
            rtrfMenu.anchoredPosition3D = MenuUpPosition;
            rtrfTail.anchorMin = UnityEngine.Vector2.up;
            rtrfTail.anchorMax = UnityEngine.Vector2.up;
            rtrfTail.pivot = UnityEngine.Vector2.one * 0.5f;
            rtrfTail.anchoredPosition3D = TailUpPosition;
        } else
        {
            // Down mirrors the layout onto the bottom edge: anchors (0.5, 0), the tail at
            // bottom-left, and y offsets flipped to +5 and +45.
            rtrfMenu.anchorMin = UnityEngine.Vector2.right * 0.5f;
            rtrfMenu.anchorMax = UnityEngine.Vector2.right * 0.5f;
            rtrfMenu.pivot = UnityEngine.Vector2.right * 0.5f;
            rtrfMenu.anchoredPosition3D = MenuDownPosition;
            rtrfTail.anchorMin = UnityEngine.Vector2.zero;
            rtrfTail.anchorMax = UnityEngine.Vector2.zero;
            rtrfTail.pivot = UnityEngine.Vector2.one * 0.5f;
            rtrfTail.anchoredPosition3D = TailDownPosition;
        }
    }
    #endregion

    #region Send Packet
    //! 길드 생성
    /*!
    * @param[in] sName 길드 이름
    * @param[in] bAutoAcceptApplication 길드 자동 가입 허용 여부
    */
    public void SendGuildCreate(string sName, bool bAutoAcceptApplication)
    {
        // Checks run in order and stop at the first failure, each with its own toast: empty name,
        // spaces, length, gold, level, then the name pattern.
        if (string.IsNullOrEmpty(sName))
        {
            DisplayToasting(Config.instance.Dic["A27_TXT_009"]);
            return;
        }

        // Rejects both the ASCII space and the full-width ideographic space.
        if(sName.Contains(" ") || sName.Contains("　"))
        {
            DisplayToasting(Config.instance.Dic["A27_TXT_227"]);
            return;
        }

        // The ASCII byte count equals the character count, because each non-ASCII character
        // becomes one replacement byte. UTF-16 counts two bytes per code unit. So a name needs at
        // least 2 characters and at most 8 UTF-16 units: "A" fails at 1 byte, "ABCDEFGH" passes at
        // 16 bytes, and "ABCDEFGHI" fails at 18.
        if (System.Text.Encoding.ASCII.GetByteCount(sName) < 2 || System.Text.Encoding.Unicode.GetByteCount(sName) > 16)
        {
            DisplayToasting(Config.instance.Dic["A27_TXT_013"]);
            return;
        }

        // Gold is checked before level, so a character short on both sees only the gold toast.
        if (Config.instance.SelectedPlayCharacter.OwnGold < Config.instance.GameConfig.GuildMakeRequiredOwnGold)
        {
            DisplayToasting(Config.instance.Dic["A27_TXT_209"]);
            return;
        }
        else if (Config.instance.SelectedPlayCharacter.TotalLevel < Config.instance.GameConfig.GuildMakeRequiredHeroLevel)
        {
            // The required level is formatted into the message.
            DisplayToasting(string.Format(Config.instance.Dic["A27_TXT_008"], Config.instance.GameConfig.GuildMakeRequiredHeroLevel));
            return;
        }
        
        // Both patterns come from the game config and match ignoring case.
        System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(Config.instance.GameConfig.GuildNameRegex, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        System.Text.RegularExpressions.Regex subRgx = null;
        if (!string.IsNullOrEmpty(Config.instance.GameConfig.SubGuildNameRegex))
        {
            subRgx = new System.Text.RegularExpressions.Regex(Config.instance.GameConfig.SubGuildNameRegex, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        // With no secondary pattern, the name must match the main one and then falls through to
        // the event at the end. With a secondary pattern, matching either one raises the event
        // right away.
        if (string.IsNullOrEmpty(Config.instance.GameConfig.SubGuildNameRegex))
        {            
            if (!rgx.IsMatch(sName))
            {
                DisplayToasting(Config.instance.Dic["A27_TXT_234"]);
                return;
            }
        }
        else
        {
            if(rgx.IsMatch(sName) || (subRgx != null && subRgx.IsMatch(sName)))
            {
                GuildCreateEvent(sName, bAutoAcceptApplication);
                return;
            }
            else
            {
                DisplayToasting(Config.instance.Dic["A27_TXT_234"]);
                return;
            }
        }

        GuildCreateEvent(sName, bAutoAcceptApplication);
    }

    //! 길드 생성 갱신
    public void UpdateGuildCreate(string sGuildId)
    {
        // This reply goes to the non-guild page, which OpenGuild stores when it builds top index 1
        // for a character without a guild.
        m_popNonGuildManagementCtrl.UpdateGuildCreate(sGuildId);
    }
        
    //! 길드 메시지 등록
    /*!
    * @param[in] sMessage 메시지
    */
    public void SendGuildMessageRegister(string sMessage)
    {
        GuildMessageRegisterEvent(sMessage);
    }

    //! 길드 메시지 등록 갱신
    public void UpdateGuildMessageRegister()
    {
        // This reply goes to the management page, stored when top index 1 is built for a character
        // in a guild.
        m_popGuildManagementCtrl.UpdateGuildMessageRegister();
    }

    //! 길드 해체 취소
    public void SendGuildDisbandCancellation()
    {
        GuildDisbandCancellationEvent();
    }

    //! 길드 해체 취소 갱신
    public void UpdateGuildDisbandCancellation()
    {
        m_popGuildManagementCtrl.UpdateGuildDisbandCancellation();
        // Closes the confirmation alert that started the request, after the page has updated.
        CloseAlertPopup();        
    }

    //! 길드 해체
    public void SendGuildDisband()
    {
        GuildDisbandEvent();
    }

    //! 길드 해체 갱신
    public void UpdateGuildDisband()
    {
        m_popGuildManagementCtrl.UpdateGuildDisband();
        CloseAlertPopup();        
    }
    
    //! 길드 탈퇴
    public void SendGuildExit()
    {
        GuildExitEvent();
    }

    //! 길드 탈퇴 갱신
    public void UpdateGuildExit()
    {
        m_popGuildManagementCtrl.UpdateGuildExit();
        CloseAlertPopup();
    }
    
    //! 길드 추방
    /*!
    * @param[in] nAccountHeroId 캐릭터 계정 ID
    */
    public void SendGuildBanish(int nAccountHeroId)
    {
        // The banish request carries only the target's account hero id; the reply is handled by
        // UpdateGuildBanish.
        GuildBanishEvent(nAccountHeroId);
    }

    //! 길드 추방 갱신
    public void UpdateGuildBanish()
    {
        m_popGuildManagementCtrl.UpdateGuildBanish();
    }

    //! 길드 정보
    public void SendGuildInfo()
    {
        GuildInfoEvent();
    }

    //! 길드 정보 갱신
    public void UpdateGuildInfo()
    {
        // Refreshes the management page after the info reply.
        m_popGuildManagementCtrl.UpdateGuildInfo();
    }

    /// 타 길드 정보 확인
    /// A27_CMD_012

    //! 타 길드 정보
    /*!
    * @param[in] sGuildId 길드의 ID
    */
    public void SendGuildInfoOther(string sGuildId)
    {
        GuildInfoOtherEvent(sGuildId);
    }

    //! 타 길드 정보 갱신
    /*!
    * @param[in] guild 선택한 길드의 정보
    */
    public void UpdateGuildInfoOther(Guild guild)
    {
        // Picks the page by current membership; that page must be the one open, since the other
        // reference is null after OpenGuild.
        if (m_bHasGuild)
        {
            m_popGuildManagementCtrl.UpdateGuildInfoOther(guild);
        }
        else
        {
            m_popNonGuildManagementCtrl.UpdateGuildInfoOther(guild);
        }
    }
    
    /// 특정 길드 탐색
    /// A27_CMD_013

    //! 특정 길드 탐색
    /*!
    * @param[in] sGuildName 길드 이름
    */
    public void SendGuildSearchByName(string sGuildName)
    {
        GuildSearchByNameEvent(sGuildName);
    }

    //! 특정 길드 탐색 갱신
    /*! 
    * @param[in] guildCard 길드의 정보
    */
    public void UpdateGuildSearchByName(GuildCard guildCard)
    {
        // Search results follow the same membership routing as the other-guild info reply.
        if (m_bHasGuild)
        {
            m_popGuildManagementCtrl.UpdateGuildSearchByName(guildCard);
        }
        else
        {
            m_popNonGuildManagementCtrl.UpdateGuildSearchByName(guildCard);
        }
    }
    
    /// 길드 브라우징
    /// A27_CMD_014
    /// A27_CMD_026

    //! 길드 목록 조회
    /*!
    * @param[in] bOnlyAutoJoinGuild 길드 자동 가입 가능 여부
    */
    public void SendGuildRequestGuildList(bool bOnlyAutoJoinGuild)
    {
        GuildRequestGuildListEvent(bOnlyAutoJoinGuild);
    }

    //! 길드 목록 조회 갱신
    /*!
    * @param[in] guilds 길드의 정보
    */
    public void UpdateGuildRequestGuildList(ClientCommon.PacketData.PDGuild[] guilds)
    {
        // Guild lists are shown on whichever page 1 variant is open.
        if (m_bHasGuild)
        {
            m_popGuildManagementCtrl.UpdateGuildRequestGuildList(guilds);
        }
        else
        {
            m_popNonGuildManagementCtrl.UpdateGuildRequestGuildList(guilds);
        }
    }
    
    /// 길드원 정보 확인
    /// A27_CMD_015

    //! 길드원 목록 조회
    public void SendGuildRequestGuildMemberList()
    {
        GuildRequestGuildMemberListEvent();
    }

    //! 길드원 목록 조회 갱신
    public void UpdateGuildRequestGuildMemberList()
    {
        // The member list reply carries no data here; the management page reads what it needs
        // itself.
        m_popGuildManagementCtrl.UpdateGuildRequestGuildMemberList();
    }

    /// 가입 신청자 정보 확인
    /// A27_CMD_016

    //! 가입 신청자 목록 조회
    public void SendGuildRequestApplyUserList()
    {
        GuildRequestApplyUserListEvent();
    }

    //! 가입 신청자 목록 조회 갱신
    /*!
    * @param[in] pdAppUsers 가입 신청자의 정보
    */
    public void UpdateGuildRequestApplyUserList(ClientCommon.PacketData.PDGuildApplyUser[] pdAppUsers)
    {
        // Applicant lists are shown only on the management page.
        m_popGuildManagementCtrl.UpdateGuildRequestApplyUserList(pdAppUsers);
    }

    /// 초대 길드 정보 확인
    /// A27_CMD_017

    //! 초대 길드 목록 조회
    public void SendGuildRequestGuildInviteList()
    {
        GuildRequestGuildInviteListEvent();
    }

    //! 초대 길드 목록 조회 갱신
    /*!
    * @param[in] guilds 길드정보
    */
    public void UpdateGuildRequestGuildInviteList(ClientCommon.PacketData.PDGuild[] guilds)
    {
        // Invite lists are shown only on the non-guild page.
        m_popNonGuildManagementCtrl.UpdateGuildRequestGuildInviteList(guilds);
    }

    /// 길드 가입 신청하기
    /// A27_CMD_018

    //! 길드 가입 신청하기
    /*!
    * @param[in] sGuildId 길드의 ID
    */
    public void SendGuildApply(string sGuildId)
    {
        // Prevent applying while already in a guild.
        if (m_bHasGuild)
        {
            // A character already in a guild gets a toast, and no event is raised.
            DisplayToasting(Config.instance.Dic["A27_TXT_053"]);
            return;
        }

        GuildApplyEvent(sGuildId);
    }
    
    //! 길드 가입 신청하기 갱신
    public void UpdateGuildApply(bool bIsMember)
    {
        // The apply reply goes to the non-guild page, since applying is blocked above for guild
        // members.
        m_popNonGuildManagementCtrl.UpdateGuildApply(bIsMember);
    }

    //! 길드 가입 수락
    /*!
    * @param[in] nAccountHeroId 캐릭터 계정 ID
    */
    public void SendGuildApplyAccept(int nAccountHeroId)
    {
        GuildApplyAcceptEvent(nAccountHeroId);
    }

    //! 길드 가입 수락 갱신
    public void UpdateGuildApplyAccept()
    {
        // Accept and refuse replies for applicants go to the management page.
        m_popGuildManagementCtrl.UpdateGuildApplyAccept();
    }

    //! 길드 가입 거절
    /*!
    * @param[in] nAccountHeroId 캐릭터 계정 ID
    */
    public void SendGuildApplyRefuse(int nAccountHeroId)
    {
        GuildApplyRefuseEvent(nAccountHeroId);
    }

    //! 길드 가입 거절 갱신
    public void UpdateGuildApplyRefuse()
    {
        m_popGuildManagementCtrl.UpdateGuildApplyRefuse();
    }

    //! 가입 신청 전체 거절
    public void SendGuildApplyRefuseAll()
    {
        GuildApplyRefuseAllEvent();
    }

    //! 가입 신청 전체 거절 갱신
    public void UpdateGuildApplyRefuseAll()
    {
        m_popGuildManagementCtrl.UpdateGuildApplyRefuseAll();
    }
    
    /// 길드 초대하기
    /// A27_CMD_022

    //! 길드 초대하기
    /*!
    * @param[in] nAccountHeroId 캐릭터 계정 ID
    */
    public void SendGuildInvite(int nAccountHeroId)
    {
        GuildInviteEvent(nAccountHeroId);
    }

    //! 길드 초대하기 갱신
    public void UpdateGuildInvite()
    {
        m_popGuildManagementCtrl.UpdateGuildInvite();
    }

    //! 길드 초대하기
    /*!
    * @param[in] sHeroName 캐릭터 이름
    */
    public void SendGuildInviteByName(string sHeroName)
    {
        // An empty name and the character's own name are each stopped with their own toast before
        // the event is raised.
        if (sHeroName == string.Empty)
        {
            DisplayToasting(Config.instance.Dic["A27_TXT_097"]);
            return;
        }

        if (sHeroName == Config.instance.SelectedPlayCharacter.Name)
        {
            DisplayToasting(Config.instance.Dic["A27_TXT_204"]);
            return;
        }

        GuildInviteByNameEvent(sHeroName);
    }

    //! 길드 초대하기 갱신
    public void UpdateGuildInviteByName()
    {
        m_popGuildManagementCtrl.UpdateGuildInviteByName();
    }
    
    /// 길드 초대 수락/거절
    /// A27_CMD_008

    //! 길드 초대 수락
    /*!
    * @param[in] sGuildId 길드의 ID
    */
    public void SendGuildInviteAccept(string sGuildId)
    {
        GuildInviteAcceptEvent(sGuildId);
    }

    //! 길드 초대 수락 갱신
    public void UpdateGuildInviteAccept()
    {
        // Invite accept and refuse replies go to the non-guild page, where the invite list is
        // shown.
        m_popNonGuildManagementCtrl.UpdateGuildInviteAccept();
    }

    //! 길드 초대 거절
    /*!
    * @param[in] sGuildId 길드의 ID
    */
    public void SendGuildInviteRefuse(string sGuildId)
    {
        GuildInviteRefuseEvent(sGuildId);
    }

    //! 길드 초대 거절 갱신
    public void UpdateGuildInviteRefuse()
    {
        m_popNonGuildManagementCtrl.UpdateGuildInviteRefuse();
    }

    //! 길드 초대 전체 거절
    public void SendGuildInviteRefuseAll()
    {
        GuildInviteRefuseAllEvent();
    }

    //! 길드 초대 전체 거절 갱신
    public void UpdateGuildInviteRefuseAll()
    {
        m_popNonGuildManagementCtrl.UpdateGuildInviteRefuseAll();
    }
    
    //! 길드 활동 기록 조회
    public void SendGuildActiveJournal()
    {
        GuildActiveJournalEvent();
    }
    
    //! 길드 활동 기록 조회 갱신
    /*!
    * @param[in] activeLogs 활동 기록의 정보
    */
    public void UpdateGuildActiveJournal(ClientCommon.PacketData.PDGuildActiveLog[] activeLogs)
    {
        m_popGuildManagementCtrl.UpdateGuildActiveJournal(activeLogs);
    }
    
    //! 길드 가입 방식 바꾸기
    public void SendGuildChangeAutoJoin()
    {
        GuildChangeAutoJoinEvent();
    }
   
    //! 길드 가입 방식 바꾸기 갱신
    public void UpdateGuildChangeAutoJoin()
    {
        // The auto-join reply goes to the management page.
        m_popGuildManagementCtrl.UpdateGuildChangeAutoJoin();
    }

    //! 길드 초대 방식 바꾸기
    public void SendGuildChangeAutoJoinRefused()
    {
        GuildChangeAutoJoinRefusedEvent();
    }

    //! 길드 초대 방식 바꾸기 갱신
    public void UpdateGuildChangeAutoJoinRefused()
    {
        // The auto-join-refused reply goes to the non-guild page.
        m_popNonGuildManagementCtrl.UpdateGuildChangeAutoJoinRefused();
    }

    //! 길드원 직위 변경
    /*!
    * @param[in] nAccountHeroId 캐릭터 계정 ID
    * @param[in] nGrade 길드원의 계급, 1에 가까울수록 높음
    */
    public void SendGuildChangeMemberGrade(int nAccountHeroId, int nGrade)
    {
        // Looks up the member in the character's own guild list. If the chosen grade equals their
        // current one, only a toast is shown and the popup stays open; otherwise the popup closes
        // before the request is raised.
        if(Config.instance.SelectedPlayCharacter.Guild.GuildMemberList.Find(gm => gm.AccountHeroId == nAccountHeroId).Grade == nGrade)
        {
            DisplayToasting(Config.instance.Dic[string.Empty]);
            return;
        }        

        CloseMemberManagementPopup();
        GuildChangeMemberGradeEvent(nAccountHeroId, nGrade);
    }
    
    //! 길드원 직위 변경 갱신
    public void UpdateGuildChangeMemberGrade()
    {
        // Passes the grade chosen in the member popup, so the popup must not be reopened between
        // the request and this reply; each open resets it to 3.
        m_popGuildManagementCtrl.UpdateGuildChangeMemberGrade(m_nSelectedGrade);
    }

    /// 길드 마스터 위임하기
    /// A27_CMD_007

    //! 길드 마스터 위임
    public void SendGuildMandate()
    {
        // Closes both the member popup and its confirmation alert, then raises the mandate with
        // the id saved when Apply was clicked.
        CloseMemberManagementPopup();
        CloseAlertPopup();

        GuildMandateEvent(m_nSelectedAccountHeroId);
    }

    //! 길드 마스터 위임 갱신
    public void UpdateGuildMandate()
    {
        m_popGuildManagementCtrl.UpdateGuildMandate();
    }
    
    /// 길드 시설
    /// A27_CMD_019

    //! 기부 갯수 요청
    public void SendGuildDonationInfo()
    {
        GuildDonationInfoEvent();
    }

    //! 기부 갯수 갱신
    public void UpdateGuildDonationInfo()
    {
        // Donation and buff replies need the house-management page from top index 2.
        m_popGuildHouseManagementCtrl.UpdateGuildDonationInfo();
    }

    //! 생명의 물 기부
    /*!
    * @param[in] nCount 기부 갯수
    */
    public void SendGuildDonationWaterOfLife(int nCount)
    {
        GuildDonationWaterOfLifeEvent(nCount);
    }

    //! 생명의 물 기부 갱신
    public void UpdateGuildDonationWaterOfLife()
    {
        m_popGuildHouseManagementCtrl.UpdateGuildDonationWaterOfLife();
    }

    //! 자유 금화 기부
    /*!
    * @param[in] nCount 기부 갯수
    */
    public void SendGuildDonationUnOwnGold(int nCount)
    {
        GuildDonationUnOwnGoldEvent(nCount);
    }

    //! 자유 금화 기부 갱신
    public void UpdateGuildDonationUnOwnGold()
    {
        m_popGuildHouseManagementCtrl.UpdateGuildDonationUnOwnGold();
    }
    
    /// 길드 버프 설정 요청
    /// A27_CMD_020

    //! 버프 받기
    public void SendGuildOwnBuffInfo()
    {
        GuildOwnBuffInfoEvent();
    }

    //! 버프 받기 갱신
    public void UpdateGuildOwnBuffInfo()
    {
        m_popGuildHouseManagementCtrl.UpdateGuildOwnBuffInfo();
    }

    //! 버프 설정
    /*!
    * @param[in] nBuffId 버프 ID
    * @param[in] nLevel 레벨
    */
    public void SendGuildOwnBuffReceive(int nBuffId, int nLevel)
    {
        GuildOwnBuffReceiveEvent(nBuffId, nLevel);
    }

    //! 버프 설정 갱신
    public void UpdateGuildOwnBuffReceive()
    {
        m_popGuildHouseManagementCtrl.UpdateGuildOwnBuffReceive();
    }

    //! 버프 레벨업
    /*!
    * @param[in] nBuffId 버프 ID
    */
    public void SendGuildOwnBuffLevelUp(int nBuffId)
    {
        GuildOwnBuffLevelUpEvent(nBuffId);
    }

    //! 버프 레벨업 갱신
    public void UpdateGuildOwnBuffLevelUp(int nLevel)
    {
        // The new level from the reply is passed through to the house page.
        m_popGuildHouseManagementCtrl.UpdateGuildOwnBuffLevelUp(nLevel);
    }
    
    /// 길드 사냥터
    /// A27_CMD_023

    //! 길드 사냥터 리스트
    public void SendGuildDungeonList()
    {
        // The list reply comes back through UpdateGuildDungeonList, which also handles its return
        // codes.
        GuildDungeonListEvent();
    }

    /// 길드 사냥터 정보
    /// A27_CMD_024

    //! 길드 사냥터 정보
    /*!
    * @param[in] currentDungeonId 현재 길드 사냥터 Id
    * @param[in] dungeonId 길드 사냥터 Id
    */
    public void SendGuildDungeonInfo(int currentDungeonId, int dungeonId)
    {
        // Only a dungeonId equal to a non-zero currentDungeonId gets through. With current 3, id 2
        // gets the first toast, id 4 gets the second, and id 3 goes on to the location check.
        if (currentDungeonId == 0 || dungeonId < currentDungeonId)
        {
            ToastingEvent(Config.instance.Dic["A27_TXT_196"], 1, ToastPosition.Center);
            return;
        }

        if (dungeonId > currentDungeonId)
        {
            ToastingEvent(Config.instance.Dic["A27_TXT_197"], 1, ToastPosition.Center);
            return;
        }

        // Being in a guild dungeon already stops the request with a toast.
        if(Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.GuildDungeon)
        {
            ToastingEvent(Config.instance.Dic["A27_TXT_223"], 0, ToastPosition.Center);
            return;
        }

        GuildDungeonInfoEvent(dungeonId);
    }

    /// <summary>
    /// Raises the info request, then yields one frame at a time until UpdateGuildDungeonInfo stores
    /// a return code. Only 0 raises the enter event; any other code ends the coroutine without
    /// entering.
    /// </summary>
    private System.Collections.IEnumerator GuildDungeonEnter(int dungeonId)
    {
        _isEnter = true;
        GuildDungeonInfoEvent(dungeonId);
        // If no reply arrives, the loop keeps waiting until another SendGuildDungeonEnter stops it
        // or the component's coroutines end.
        while (_returnCode == -1)
        {
            yield return null;
        }

        if (_returnCode == 0)
        {
            GuildDungeonEnterEvent(dungeonId);
        }
    }

    public void SendGuildDungeonEnter(int dungeonId)
    {
        // Reset before starting, so a code left from an earlier attempt is not read as this reply.
        // StopAllCoroutines ends any earlier wait, along with any other coroutine on this
        // component.
        _isEnter = false;
        _returnCode = -1;
        StopAllCoroutines();
        // Unlike SendGuildDungeonInfo, this path runs no dungeon or location checks before raising
        // the info event.
        StartCoroutine(GuildDungeonEnter(dungeonId));
    }
    
    
    /// 길드 상점
    /// A27_CMD_025

    //! 길드 상점 상품 리스트
    public void SendGuildProductList()
    {
        // The product list reply is handled by UpdateGuildProductList.
        GuildProductListEvent();
    }

    //! 길드 상점 상품 리스트 갱신
    /*!
    * @param[in] guildProductCounts 상품 리스트의 정보
    */
    public void UpdateGuildProductList(ClientCommon.PacketData.PDAccountHeroGuildProductCount[] guildProductCounts)
    {
        // Shop replies need the shop page from top index 4.
        m_popGuildShopCtrl.UpdateGuildProductList(guildProductCounts);
    }

    //! 길드 상점 상품 구매
    /*!
    * @param[in] nProductId 상품의 ID
    */
    public void SendGuildProductBuy(int nProductId)
    {
        GuildProductBuyEvent(nProductId);
    }
    
    //! 길드 상점 상품 구매 갱신
    /*!
    * @param[in] dailyBuyProductCount 오늘 구매한 갯수
    */
    public void UpdateGuildProductBuy(int dailyBuyProductCount)
    {
        // Passes today's bought count from the reply to the shop page.
        m_popGuildShopCtrl.UpdateGuildProductBuy(dailyBuyProductCount);
    }

    #endregion

    #region Update Event

    /// Packet response
    //! 길드 가입 갱신
    public void UpdateGuildApplicationAcceptEvent()
    {
        // self applied and now recive accept packet
        if (m_popNonGuildManagementCtrl != null)
        {
            m_popNonGuildManagementCtrl.UpdateGuildApplicationAcceptEvent();
        }
        else
        {
            // With no non-guild page open, rebuilds top index 1, whose prefab follows m_bHasGuild
            // at that moment.
            SwitchGuild(10);
        }
        
    }

    //! 길드 가입 신청 갱신
    public void UpdateGuildApplicationReceivedEvent()
    {
        // Only the guild master's page is told about new applications, compared by master id
        // against the character's account id.
        if (Config.instance.SelectedPlayCharacter.Guild.MasterId == Config.instance.SelectedPlayCharacter.CharacterAccountId)
        {
            // Prevent possible crash.
            if (m_popGuildManagementCtrl != null)
            {
                m_popGuildManagementCtrl.UpdateGuildApplicationReceivedEvent();
            }
        }
    }

    //! 길드 추방 갱신
    public void UpdateGuildBanishedEvent()
    {
        if (m_popGuildManagementCtrl != null)
        {
            // These unprompted updates can arrive while another page is open, so a missing page is
            // skipped.
            m_popGuildManagementCtrl.UpdateGuildBanishedEvent();
        }
    }

    //! 길드 해체 갱신
    public void UpdateGuildDisbandedEvent()
    {
        if (m_popGuildManagementCtrl != null)
        {
            m_popGuildManagementCtrl.UpdateGuildDisbandedEvent();
        }
    }

    //! 길드 초대 갱신
    public void UpdateGuildInvitedEvent()
    {
        if (m_popNonGuildManagementCtrl != null)
        {
            // Invitations are shown only while the non-guild page is open.
            m_popNonGuildManagementCtrl.UpdateGuildInvitedEvent();
        }
    }

    //! 길드원 직위 변경 갱신
    /*!
    * @param[in] nGrade 길드원의 계급, 1에 가까울수록 높음
    */
    public void UpdateGuildMemberGradeChanged(int nGrade)
    {
        if (m_popGuildManagementCtrl != null)
        {
            m_popGuildManagementCtrl.UpdateGuildMemberGradeChanged(nGrade);
        }
    }

    //! 길드 사냥터 리스트 갱신
    /*!
    * @param[in] body 길드 사냥터 데이터
    * @param[in] returnCode 리턴 코드
    */
    public void UpdateGuildDungeonList(ClientCommon.CommandBody.GuildDungeonListResponseBody body, int returnCode)
    {
        // Code 1 is ignored; 101 shows a notice and rebuilds top index 1 through SwitchGuild(10);
        // every other code hands the body to the dungeon page.
        switch (returnCode)
        {
            case 1:
                break;

            case 101:
                OpenNoticePopup(Config.instance.Dic["A27_TXT_104"]);
                SwitchGuild(10);
                break;

            default:
                m_popGuildDungeonCtrl.UpdateGuildDungeonList(body);
                break;
        }
    }

    //! 길드 사냥터 정보 갱신
    /*!
    * @param[in] body 길드 사냥터 데이터
    * @param[in] returnCode 리턴 코드
    */
    public void UpdateGuildDungeonInfo(ClientCommon.CommandBody.GuildDungeonInfoResponseBody body, int returnCode)
    {
        // The code is copied for the waiting coroutine before the switch, so the coroutine sees
        // every code, including the ones the switch ignores.
        if (_isEnter)
        {
            _returnCode = returnCode;
        }

        switch (returnCode)
        {
            case 1:
                break;

            case 101:
                OpenNoticePopup(Config.instance.Dic["A27_TXT_104"]);
                SwitchGuild(10);
                break;

            case 102:
                // 102 shows a notice and asks for the dungeon list again, whose reply comes back
                // through UpdateGuildDungeonList.
                OpenNoticePopup(Config.instance.Dic["A27_TXT_191"]);
                SendGuildDungeonList();
                break;

            default:
                // The default branch needs the dungeon page from top index 3.
                m_popGuildDungeonCtrl.UpdateGuildDungeonInfo(body);
                break;
        }
    }
    
    #endregion

    #region Exception
    //! 예외처리
    public void GuildException()
    {
        // Shows the notice and then removes the current page, if one exists.
        OpenNoticePopup(Config.instance.Dic["A27_TXT_104"]);
        // Sub-popups live under this transform rather than the page, so the notice stays on screen
        // after the page is destroyed.
        DestroyGuild();
    }
    #endregion Exception

    #region Delegate
    /// <summary>
    /// Signatures of the public events above. Each Send method passes its arguments to the matching
    /// event unchanged.
    /// </summary>
    public delegate void GoWhisperDelegate(string sName);

    public delegate void GuildActiveJournalDelegate();

    public delegate void GuildApplyAcceptDelegate(int nAccountHeroId);

    public delegate void GuildApplyDelegate(string sGuildId);

    public delegate void GuildApplyRefuseAllDelegate();

    public delegate void GuildApplyRefuseDelegate(int nAccountHeroId);

    public delegate void GuildBanishDelegate(int nAccountHeroId);

    public delegate void GuildChangeAutoJoinDelegate();

    public delegate void GuildChangeAutoJoinRefusedDelegate();

    public delegate void GuildChangeMemberGradeDelegate(int nAccountHeroId, int nGrade);

    public delegate void GuildCreateDelegate(string sGuildName, bool bAutoAcceptApplication);

    public delegate void GuildDisbandCancellationDelegate();

    public delegate void GuildDisbandDelegate();

    public delegate void GuildDonationInfoDelegate();

    public delegate void GuildDonationUnOwnGoldDelegate(int nCount);

    public delegate void GuildDonationWaterOfLifeDelegate(int nCount);

    public delegate void GuildDungeonEnterDelegate(int dungeonId);

    public delegate void GuildDungeonInfoDelegate(int nDungeonId);

    public delegate void GuildDungeonListDelegate();

    public delegate void GuildExitDelegate();

    public delegate void GuildInfoDelegate();

    public delegate void GuildInfoOtherDelegate(string sGuildId);

    public delegate void GuildInviteAcceptDelegate(string sGuildId);

    public delegate void GuildInviteByNameDelegate(string sHeroName);

    public delegate void GuildInviteDelegate(int nAccountHeroId);

    public delegate void GuildInviteRefuseAllDelegate();

    public delegate void GuildInviteRefuseDelegate(string sGuildId);

    public delegate void GuildMandateDelegate(int nAccountHeroId);

    public delegate void GuildMessageRegisterDelegate(string sMessage);

    public delegate void GuildOwnBuffInfoDelegate();

    public delegate void GuildOwnBuffLevelUpDelegate(int nBuffId);

    public delegate void GuildOwnBuffReceiveDelegate(int nBuffId, int nLevel);

    public delegate void GuildProductBuyDelegate(int nProductId);

    public delegate void GuildProductListDelegate();

    public delegate void GuildRequestApplyUserListDelegate();

    public delegate void GuildRequestGuildInviteListDelegate();

    public delegate void GuildRequestGuildListDelegate(bool bOnlyAutoJoinGuild);

    public delegate void GuildRequestGuildMemberListDelegate();

    public delegate void GuildSearchByNameDelegate(string sGuildName);

    public delegate void InquiryCharacterDelegate(int nAccountHeroId);

    public delegate void PlaySoundDelegate(string sSnd);

    public delegate void SetPopupPageDelegate(int nPg);

    /// <summary>
    /// Toast handlers receive the message, an int type (0 or 1 in this class) and a position; every
    /// call here uses ToastPosition.Center.
    /// </summary>
    public delegate void ToastingDelegate(string Msg, int type, ToastPosition position);
    #endregion Delegate
}
