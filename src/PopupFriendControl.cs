/*
 * Drives a three-tab friend popup. Each tab shows one category of Friend entries as name cards,
 * five to a scroll-snap page: Type 1 on tab 0, Type 3 on tab 1 and Type 2 on tab 2. Requests leave
 * through the public events and replies return through the public Update methods, which rewrite
 * m_FriendList, grow the shared card pool and redraw the current tab through ChangeDisplay. The
 * first tab switch finds no cards yet, so it only requests the list; UpdateFriendList then builds
 * the cards and draws. Tapping a card opens a floating menu whose actions open add-by-name,
 * recommendation and confirmation popups, each built on first use and reused after. Every event is
 * raised without a null check, so an event with no subscriber throws when its feature is used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Must sit on an object whose child PopupBackground holds the Display, FriendMenu, Toggles and
/// Buttons hierarchy that Awake looks up by path; a missing path throws during Awake.
/// </summary>
public class PopupFriendControl : MonoBehaviour {
    private Transform m_trnfBg;
    /// <summary>
    /// Index of the scroll-snap page now shown; written only by OnSettingScrollSnap and read by
    /// SelectNameCard to find the tapped card's page.
    /// </summary>
    private int m_nNowPage;
    /// <summary>
    /// Page containers taken in child order from the scroll content; page p holds cards 5p to 5p+4,
    /// so the page count caps how many cards can exist.
    /// </summary>
    private List<Transform> m_trnfPageList = new List<Transform>();

    /// <summary>
    /// Number of card slots wanted: the largest per-type count seen so far, since one card pool is
    /// reused by all three tabs. It only grows. Example: 4, 2 and 7 entries of types 1, 2 and 3
    /// give 7.
    /// </summary>
    private int m_nNameCardCount;

    /// <summary>
    /// The single floating menu, re-parented onto the current page when a card is tapped, so it is
    /// kept as a field rather than found by path.
    /// </summary>
    private Transform m_trnfFriendMenu;
    private Transform m_trnfDisplay;
    /// <summary>
    /// Selected tab, 0 to 2; also picks the category name shown in the confirmation popup.
    /// </summary>
    private int m_nDisplayIndex;

    /// <summary>
    /// Every entry of every type, re-sorted by RegTime after each update.
    /// </summary>
    private List<Friend> m_FriendList = new List<Friend>();
    /// <summary>
    /// Entries of the current tab's type, sorted by RegTime; card index i and m_nSelectedNameCard
    /// both index into this list.
    /// </summary>
    private List<Friend> m_NowFriendList = new List<Friend>();

    /// <summary>
    /// False until the first list reply builds the cards; while false, ChangeDisplay only requests
    /// the list.
    /// </summary>
    private bool m_bCreateNameCardList;

    private GameObject m_objFriendCard;

    private ScrollSnap m_scrollSnap;

    /// <summary>
    /// Card index into m_NowFriendList that the menu acts on, or -1 after InitDisplay resets it.
    /// </summary>
    private int m_nSelectedNameCard = -1;

    /// <summary>
    /// Each flag marks that its popup has been instantiated under this object, so later opens reuse
    /// it instead of building another.
    /// </summary>
    private bool m_bCreateAddFriend;
    private bool m_bCreateRecommendFriend;
    private bool m_bCreateAlert;

    private List<Friend> m_recommendFriendList = new List<Friend>();
    /// <summary>
    /// AccountHeroIds ticked in the recommendation popup, kept up to date by the row toggles'
    /// listeners.
    /// </summary>
    private List<int> m_nSelectedRecommendFriendList = new List<int>();
    /// <summary>
    /// Number of recommendation rows instantiated so far; rows are reused and never destroyed.
    /// </summary>
    private int m_nRecommendFriendSlotCount;

    /// <summary>
    /// Name last sent by add-by-name, kept so UpdateFriendAddToName can find the old entry and show
    /// the name in its toast.
    /// </summary>
    private string m_sAddFriendName = string.Empty;

    /// <summary>
    /// AccountHeroId of the card last selected; UpdateFriendAdd removes that entry before merging
    /// its reply and then resets this to 0.
    /// </summary>
    private int m_nAccountHeroId;

    private GameObject m_objRecommendFriend;

    private Text m_textUserName;

    /// <summary>
    /// Toast requests; every call in this class passes type 1 and ToastPosition.Center.
    /// </summary>
    public delegate void ToastingDelegate(string Msg, int type, ToastPosition position);
    public event ToastingDelegate ToastingEvent;
    public delegate void PlaySoundDelegate(string sSound);
    public event PlaySoundDelegate PlaySound;
    public delegate void GoWhisperDelegate(string sName);
    public event GoWhisperDelegate GoWhisperEvent;

    /// <summary>
    /// Outgoing requests: each is raised without a null check, and the host answers through the
    /// matching public Update method.
    /// </summary>
    public delegate void SendFriendListDelegate();
    public event SendFriendListDelegate SendFriendListEvent;
    public delegate void SendFriendRecommendListDelegate();
    public event SendFriendRecommendListDelegate SendFriendRecommendListEvent;
    public delegate void SendFriendAddDelegate(int nAccountHeroId, int nType, string sName);
    public event SendFriendAddDelegate SendFriendAddEvent;
    public delegate void SendFriendAddRecommendDelegate(int[] nAccountHeroIdArr);
    public event SendFriendAddRecommendDelegate SendFriendAddRecommendEvent;
    public delegate void SendFriendAddToNameDelegate(string sName, int nType);
    public event SendFriendAddToNameDelegate SendFriendAddToNameEvent;
    public delegate void SendFriendDeleteDelegate(int accountHeroId);
    public event SendFriendDeleteDelegate SendFriendDeleteEvent;
    public delegate void InquiryFriendDelegate(int nAccountHeroId);
    public event InquiryFriendDelegate InquiryFriendEvent;

    /// <summary>
    /// Order matters: transforms must be found before components and listeners use them, and the
    /// card and row prefabs must be loaded before any card or row is instantiated.
    /// </summary>
    private void Awake() {
        InitResource();
        InitTransform();
        InitComponent();
        
        InitString();
        InitToggle();
        InitButton();
    }

    private void InitResource() {
        // Card and recommendation-row prefabs are loaded once here and instantiated on demand
        // later.
        m_objFriendCard = Config.instance.LoadBundleAsset<GameObject>("gui_friend", "FriendItem");
        m_objRecommendFriend = Config.instance.LoadBundleAsset<GameObject>("gui_friend", "RecommendFriendItem");
    }

    private void InitTransform() {
        m_trnfBg = this.transform.Find("PopupBackground");

        m_trnfDisplay = m_trnfBg.Find("Display");
        m_trnfFriendMenu = m_trnfBg.Find("FriendMenu");

        // Pages are the direct children of the scroll content, taken in sibling order.
        Transform trnfContent = m_trnfDisplay.Find("ScrollView/Viewport/Content");
        m_trnfPageList.Clear();
        for (int i = 0; i < trnfContent.childCount; i++) {
            m_trnfPageList.Add(trnfContent.GetChild(i));
        }
    }

    private void InitComponent() {
        m_scrollSnap = m_trnfDisplay.Find("ScrollView").GetComponent<ScrollSnap>();
        // Keeps m_nNowPage and the circle indicator in step with swipes.
        m_scrollSnap.onPageChange += OnSettingScrollSnap;
    }

    /// <summary>
    /// Labels for the title, tab toggles, menu items and bottom buttons are set once here; the add,
    /// recommendation and alert popups set their own text when first built.
    /// </summary>
    private void InitString() {
        m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A16_NAME_001"];

        m_trnfBg.Find("Toggles/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A16_BTN_001"];
        m_trnfBg.Find("Toggles/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A16_BTN_002"];
        m_trnfBg.Find("Toggles/Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A16_BTN_003"];

        m_trnfBg.Find("FriendMenu/ButtonMenuItem0/Text").GetComponent<Text>().text = Config.instance.Dic["A16_BTN_006"];
        m_trnfBg.Find("FriendMenu/ButtonMenuItem1/Text").GetComponent<Text>().text = Config.instance.Dic["A16_BTN_007"];
        m_trnfBg.Find("FriendMenu/ButtonMenuItem2/Text").GetComponent<Text>().text = Config.instance.Dic["A16_BTN_008"];
        m_trnfBg.Find("FriendMenu/ButtonMenuItem3/Text").GetComponent<Text>().text = Config.instance.Dic["A16_BTN_016"];
        m_trnfBg.Find("FriendMenu/ButtonMenuItem4/Text").GetComponent<Text>().text = Config.instance.Dic["A16_BTN_009"];
        m_trnfBg.Find("FriendMenu/ButtonMenuItem5/Text").GetComponent<Text>().text = Config.instance.Dic["A16_BTN_010"];

        m_trnfBg.Find("Buttons/ButtonRecommend/Text").GetComponent<Text>().text = Config.instance.Dic["A16_BTN_004"];
        m_trnfBg.Find("Buttons/ButtonAdd/Text").GetComponent<Text>().text = Config.instance.Dic["A16_BTN_005"];
        m_trnfBg.Find("Buttons/ButtonEnemy/Text").GetComponent<Text>().text = Config.instance.Dic["A16_BTN_018"];
        m_trnfBg.Find("Buttons/ButtonBlock/Text").GetComponent<Text>().text = Config.instance.Dic["A16_BTN_024"];
    }

    /// <summary>
    /// Each tab toggle calls the On handler when switched on, which restyles the label and redraws,
    /// and the Off handler when switched off, which only restyles, so the tab left behind loses its
    /// highlight.
    /// </summary>
    private void InitToggle() {
        Transform trnfToggles = m_trnfBg.Find("Toggles");

        // Removing listeners before adding keeps a single handler on the toggle even if this
        // method runs again.
        trnfToggles.Find("Toggle0").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfToggles.Find("Toggle0").GetComponent<Toggle>().onValueChanged.AddListener((value) => {
            if (value) {
                OnChangeLeftToggleValue(0);
            }
            else {
                OffChangeLeftToggleValue(0);
            }
        });

        trnfToggles.Find("Toggle1").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfToggles.Find("Toggle1").GetComponent<Toggle>().onValueChanged.AddListener((value) => {
            if (value) {
                OnChangeLeftToggleValue(1);
            }
            else {
                OffChangeLeftToggleValue(1);
            }
        });

        trnfToggles.Find("Toggle2").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnfToggles.Find("Toggle2").GetComponent<Toggle>().onValueChanged.AddListener((value) => {
            if (value) {
                OnChangeLeftToggleValue(2);
            }
            else {
                OffChangeLeftToggleValue(2);
            }
        });

        // Tab toggles get sound type 1, the button sound, not the toggle sound.
        InsertSoundEvent(trnfToggles.Find("Toggle0"), 1);
        InsertSoundEvent(trnfToggles.Find("Toggle1"), 1);
        InsertSoundEvent(trnfToggles.Find("Toggle2"), 1);
    }

    /// <summary>
    /// Bottom buttons map to add types: Add is 1, Enemy is 3, Block is 2. ChangeDisplay shows only
    /// the one matching the current tab, plus Recommend on tab 0.
    /// </summary>
    private void InitButton() {
        Transform trnfButtons = m_trnfBg.Find("Buttons");

        trnfButtons.Find("ButtonAdd").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfButtons.Find("ButtonAdd").GetComponent<Button>().onClick.AddListener(() => {
            OpenAddFriendPopup(1);
            CloseMenu();
        });

        trnfButtons.Find("ButtonEnemy").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfButtons.Find("ButtonEnemy").GetComponent<Button>().onClick.AddListener(() => {
            OpenAddFriendPopup(3);
            CloseMenu();
        });

        trnfButtons.Find("ButtonBlock").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfButtons.Find("ButtonBlock").GetComponent<Button>().onClick.AddListener(() => {
            OpenAddFriendPopup(2);
            CloseMenu();
        });

        trnfButtons.Find("ButtonRecommend").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfButtons.Find("ButtonRecommend").GetComponent<Button>().onClick.AddListener(() => {
            // Only requests the list; the popup opens when the host calls
            // UpdateFriendRecommendList with the reply.
            SendFriendRecommendList();
            CloseMenu();
        });

        InsertSoundEvent(trnfButtons.Find("ButtonAdd"), 1);
        InsertSoundEvent(trnfButtons.Find("ButtonEnemy"), 1);
        InsertSoundEvent(trnfButtons.Find("ButtonBlock"), 1);
        InsertSoundEvent(trnfButtons.Find("ButtonRecommend"), 1);

        m_trnfBg.Find("FriendMenu/ButtonMenuItem0").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("FriendMenu/ButtonMenuItem0").GetComponent<Button>().onClick.AddListener(() => {
            // Menu item 0 asks for details of the selected card's friend.
            InquiryFriend();
            CloseMenu();
        });

        m_trnfBg.Find("FriendMenu/ButtonMenuItem1").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("FriendMenu/ButtonMenuItem1").GetComponent<Button>().onClick.AddListener(() => {
            // Menu item 1 asks for confirmation of removal, alert type 0.
            OpenAlertPopup(0);
            CloseMenu();
        });

        m_trnfBg.Find("FriendMenu/ButtonMenuItem2").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("FriendMenu/ButtonMenuItem2").GetComponent<Button>().onClick.AddListener(() => {
            // Menu item 2 raises the whisper event with the selected friend's name; unlike the
            // other items it leaves the menu open.
            GoWhisperEvent(m_NowFriendList[m_nSelectedNameCard].Name);
        });

        m_trnfBg.Find("FriendMenu/ButtonMenuItem3").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("FriendMenu/ButtonMenuItem3").GetComponent<Button>().onClick.AddListener(() => {
            // Items 3 to 5 move the selected entry into another type after confirmation, but only
            // while that type is below its cap in m_FriendList. Example: with MaxFriendCount 50
            // and 50 type-1 entries, item 3 shows a toast instead of the alert.
            if (m_FriendList.FindAll((friend) => { return friend.Type == 1; }).Count < Config.instance.GameConfig.MaxFriendCount) {
                OpenAlertPopup(1);
            }
            else {
                ToastingEvent(string.Format(Config.instance.Dic["A16_TXT_038"], Config.instance.Dic["A16_TXT_053"]), 1, ToastPosition.Center);
            }
            CloseMenu();
        });

        m_trnfBg.Find("FriendMenu/ButtonMenuItem4").GetComponent<Button>().onClick.RemoveAllListeners();
        // Item 4 targets type 3 against MaxEnemyFriendCount; ChangeDisplay keeps this item hidden
        // on all three tabs.
        m_trnfBg.Find("FriendMenu/ButtonMenuItem4").GetComponent<Button>().onClick.AddListener(() => {
            if (m_FriendList.FindAll((friend) => { return friend.Type == 3; }).Count < Config.instance.GameConfig.MaxEnemyFriendCount) {
                OpenAlertPopup(3);
            }
            else {
                ToastingEvent(string.Format(Config.instance.Dic["A16_TXT_038"], Config.instance.Dic["A16_TXT_054"]), 1, ToastPosition.Center);
            }
            CloseMenu();
        });

        m_trnfBg.Find("FriendMenu/ButtonMenuItem5").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("FriendMenu/ButtonMenuItem5").GetComponent<Button>().onClick.AddListener(() => {
            // Item 5 targets type 2 against MaxBlockFriendCount.
            if (m_FriendList.FindAll((friend) => { return friend.Type == 2; }).Count < Config.instance.GameConfig.MaxBlockFriendCount) {
                OpenAlertPopup(2);
            }
            else {
                ToastingEvent(string.Format(Config.instance.Dic["A16_TXT_038"], Config.instance.Dic["A16_TXT_055"]), 1, ToastPosition.Center);
            }
            CloseMenu();
        });

        InsertSoundEvent(m_trnfBg.Find("FriendMenu/ButtonMenuItem0"), 1);
        InsertSoundEvent(m_trnfBg.Find("FriendMenu/ButtonMenuItem1"), 1);
        InsertSoundEvent(m_trnfBg.Find("FriendMenu/ButtonMenuItem2"), 1);
        InsertSoundEvent(m_trnfBg.Find("FriendMenu/ButtonMenuItem3"), 1);
        InsertSoundEvent(m_trnfBg.Find("FriendMenu/ButtonMenuItem4"), 1);
        InsertSoundEvent(m_trnfBg.Find("FriendMenu/ButtonMenuItem5"), 1);
    }

    /// <summary>
    /// Entry point: turning Toggle0 on fires its listener and so draws tab 0, or requests the list
    /// first. Unity raises onValueChanged only when the value changes, so if Toggle0 is already on
    /// nothing is redrawn here.
    /// </summary>
    public void EntryAction() {
        m_trnfBg.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
    }

    /// <summary>
    /// Restyles the toggle's label, stores the tab index and redraws that tab.
    /// </summary>
    private void OnChangeLeftToggleValue(int nDisplayIndex) {
        Toggle toggle = m_trnfBg.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
        ChangeToggleLabel(toggle);

        m_nDisplayIndex = nDisplayIndex;
        ChangeDisplay(nDisplayIndex);
    }

    private void OffChangeLeftToggleValue(int nDisplayIndex) {
        Toggle toggle = m_trnfBg.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
        ChangeToggleLabel(toggle);
    }

    /// <summary>
    /// On: size 33, dark label with outline; off: size 30, light label without outline. The Label
    /// child needs an Outline component, as GetComponent is used without a check.
    /// </summary>
    private void ChangeToggleLabel(Toggle toggle) {
        Text text = toggle.transform.Find("Label").GetComponent<Text>();
        if (toggle.isOn) {
            text.fontSize = 33;
            text.resizeTextMaxSize = 33;
            text.color = new Color32(109, 60, 30, 255);
            text.GetComponent<Outline>().enabled = true;
        }
        else {
            text.fontSize = 30;
            text.resizeTextMaxSize = 30;
            text.color = new Color32(219, 167, 113, 255);
            text.GetComponent<Outline>().enabled = false;
        }
    }

    /// <summary>
    /// Filters m_FriendList to the tab's type, sets which bottom buttons and menu items fit that
    /// tab, then fills the card pool in RegTime order and hides unused slots. Before the cards
    /// exist it only requests the list and returns; UpdateFriendList calls back here afterwards.
    /// </summary>
    private void ChangeDisplay(int nIndex) {
        if (!m_bCreateNameCardList) {
            SendFriendList();

            return;
        }

        int nType = 0;

        // FindAll below returns a new list, so this Clear matters only for an index outside 0 to
        // 2, which leaves the list empty and nType at 0.
        m_NowFriendList.Clear();
        switch (nIndex) {
            case 0:
                m_NowFriendList = m_FriendList.FindAll((friend) => { return friend.Type == 1; });

                m_trnfBg.Find("Buttons/ButtonAdd").gameObject.SetActive(true);
                m_trnfBg.Find("Buttons/ButtonRecommend").gameObject.SetActive(true);
                m_trnfBg.Find("Buttons/ButtonEnemy").gameObject.SetActive(false);
                m_trnfBg.Find("Buttons/ButtonBlock").gameObject.SetActive(false);

                // Tab 0 menu: whisper and item 5 (move to type 2) shown; items 3 and 4 hidden.
                m_trnfFriendMenu.Find("ButtonMenuItem2").gameObject.SetActive(true);
                m_trnfFriendMenu.Find("ButtonMenuItem3").gameObject.SetActive(false);
                m_trnfFriendMenu.Find("ButtonMenuItem4").gameObject.SetActive(false);
                m_trnfFriendMenu.Find("ButtonMenuItem5").gameObject.SetActive(true);

                nType = 1;

                break;
            case 1:
                m_NowFriendList = m_FriendList.FindAll((friend) => { return friend.Type == 3; });

                m_trnfBg.Find("Buttons/ButtonAdd").gameObject.SetActive(false);
                m_trnfBg.Find("Buttons/ButtonRecommend").gameObject.SetActive(false);
                m_trnfBg.Find("Buttons/ButtonEnemy").gameObject.SetActive(true);
                m_trnfBg.Find("Buttons/ButtonBlock").gameObject.SetActive(false);

                // Tab 1 menu offers only item 5 besides inquiry and removal.
                m_trnfFriendMenu.Find("ButtonMenuItem2").gameObject.SetActive(false);
                m_trnfFriendMenu.Find("ButtonMenuItem3").gameObject.SetActive(false);
                m_trnfFriendMenu.Find("ButtonMenuItem4").gameObject.SetActive(false);
                m_trnfFriendMenu.Find("ButtonMenuItem5").gameObject.SetActive(true);

                nType = 3;

                break;
            case 2:
                m_NowFriendList = m_FriendList.FindAll((friend) => { return friend.Type == 2; });

                m_trnfBg.Find("Buttons/ButtonAdd").gameObject.SetActive(false);
                m_trnfBg.Find("Buttons/ButtonRecommend").gameObject.SetActive(false);
                m_trnfBg.Find("Buttons/ButtonEnemy").gameObject.SetActive(false);
                m_trnfBg.Find("Buttons/ButtonBlock").gameObject.SetActive(true);

                // Tab 2 menu offers item 3 (move to type 1) instead of item 5.
                m_trnfFriendMenu.Find("ButtonMenuItem2").gameObject.SetActive(false);
                m_trnfFriendMenu.Find("ButtonMenuItem3").gameObject.SetActive(true);
                m_trnfFriendMenu.Find("ButtonMenuItem4").gameObject.SetActive(false);
                m_trnfFriendMenu.Find("ButtonMenuItem5").gameObject.SetActive(false);

                nType = 2;

                break;
        }
        // Oldest RegTime first, so card 0 shows the earliest registered entry.
        m_NowFriendList.Sort((friend1, friend2) => friend1.RegTime.CompareTo(friend2.RegTime));

        // Card i lives at page i / 5, slot i % 5: card 12 is slot 2 of page 2. Slots past the list
        // are hidden; cards whose page does not exist were never created and are skipped.
        for (int i = 0; i < m_nNameCardCount; i++) {
            if (i < m_NowFriendList.Count) {
                // Passed on as the card's index; the click listener built from it reads
                // m_NowFriendList at click time.
                int tmpIndex = i;

                if (m_trnfPageList.Count > i / 5) {
                    AssembleNameCard(m_trnfPageList[i / 5].GetChild(i % 5), m_NowFriendList[i], tmpIndex, nType);
                    m_trnfPageList[i / 5].GetChild(i % 5).gameObject.SetActive(true);
                }
            }
            else {
                if (m_trnfPageList.Count > i / 5) {
                    m_trnfPageList[i / 5].GetChild(i % 5).gameObject.SetActive(false);
                }
            }
        }

        // Selection and menu are reset before pages are shown or hidden.
        InitDisplay();

        CheckPageCount();
    }

    /// <summary>
    /// Hides the menu, clears the selection, turns swiping off for an empty tab and returns to the
    /// first page when another is shown.
    /// </summary>
    private void InitDisplay() {
        CloseMenu();

        m_nSelectedNameCard = -1;

        if (m_NowFriendList.Count == 0) {
            m_scrollSnap.enabled = false;
        }
        else {
            m_scrollSnap.enabled = true;
        }

        if (m_nNowPage != 0) {
            m_scrollSnap.ChangePage(0);
        }
    }

    /// <summary>
    /// Shows page i and its circle only while it holds at least one entry. With n entries, pages
    /// below n / 5 are full and shown; page n / 5 is shown only if n % 5 is non-zero. Example: 7
    /// entries show pages 0 and 1; 10 show pages 0 and 1 and hide page 2; 0 hides every page.
    /// </summary>
    private void CheckPageCount() { 
        for (int i = 0; i < m_trnfPageList.Count; i++) {
            if (m_NowFriendList.Count / 5 >= i) {
                if (m_NowFriendList.Count / 5 == i) {
                    if (m_NowFriendList.Count % 5 == 0) {
                        m_trnfPageList[i].gameObject.SetActive(false);
                        // CircleGroup child i pairs with page i, so CircleGroup needs at least as
                        // many children as there are pages.
                        m_trnfDisplay.Find("CircleGroup").GetChild(i).gameObject.SetActive(false);
                    }
                    else {
                        m_trnfPageList[i].gameObject.SetActive(true);
                        m_trnfDisplay.Find("CircleGroup").GetChild(i).gameObject.SetActive(true);
                    }
                }
                else {
                    m_trnfPageList[i].gameObject.SetActive(true);
                    m_trnfDisplay.Find("CircleGroup").GetChild(i).gameObject.SetActive(true);
                }
            }
            else {
                m_trnfPageList[i].gameObject.SetActive(false);
                m_trnfDisplay.Find("CircleGroup").GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Counts the entries of each type 1 to 3 and keeps the largest, so one pool covers whichever
    /// tab is shown; cards beyond five per existing page are not created.
    /// </summary>
    private void CreateNameCardList() {
        int nContentCount = 0;

        for (int i = 1; i <= 3; i++) {
            for (int j = 0; j < m_FriendList.Count; j++) {
                if (m_FriendList[j].Type == i) {
                    nContentCount++;
                }
            }

            if (m_nNameCardCount < nContentCount) {
                m_nNameCardCount = nContentCount;
            }

            nContentCount = 0;
        }
        
        for (int i = 0; i < m_nNameCardCount; i++) {
            if (m_trnfPageList.Count > i / 5) {
                CreateNameCard(i);
            }
        }

        // Set even when no card was created, so later tab switches draw instead of requesting the
        // list again.
        m_bCreateNameCardList = true;
    }

    /// <summary>
    /// Instantiates one card into page index / 5 at sibling slot index % 5 and resets its local
    /// layout; AssembleNameCard fills in its content later.
    /// </summary>
    private void CreateNameCard(int nCardIndex) {
        RectTransform rtrnfCard = Instantiate(m_objFriendCard).GetComponent<RectTransform>();
        // SetParent keeps world position by default, so the anchored position, rotation and scale
        // are reset afterwards.
        rtrnfCard.transform.SetParent(m_trnfPageList[nCardIndex / 5]);
        rtrnfCard.transform.SetSiblingIndex(nCardIndex % 5);
        rtrnfCard.name = "NameCard" + nCardIndex;
        rtrnfCard.anchoredPosition3D = Vector3.zero;
        rtrnfCard.rotation = Quaternion.Euler(Vector3.zero);
        rtrnfCard.localScale = Vector3.one;
    }
    /// <summary>
    /// Writes one friend's face, name, level, battle power and either an offline marker or a
    /// location into the card, then rebinds its click to select card nCardIndex.
    /// </summary>
    private void AssembleNameCard(Transform trnfCard, Friend friend, int nCardIndex, int nType) {
        // The face sprite name joins two-digit ids: parent hero 3 and face 12 give img_face_03_12.
        trnfCard.Find("ImageFace").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_game", "img_face_" + Config.instance.GetParentHeroId(friend.CharacterId).ToString("D2") + "_" + friend.FaceId.ToString("D2"));
        // Names go through RTL conversion before display.
        trnfCard.Find("ImageFace/ImageFrame/TextName").GetComponent<Text>().text = RTLService.RTL.Convert(friend.Name);
        // Shown level is Level plus Tradition times 100: level 45 with Tradition 2 shows 245.
        trnfCard.Find("ImageFace/ImageFrame/TextLevel").GetComponent<Text>().text = (friend.Level + (friend.Tradition * 100)).ToString();
        // Battle power uses group separators and at least one digit: 1234567 gives 1,234,567 and 0
        // gives 0.
        trnfCard.Find("ImageFace/ImageFrame/TextBP").GetComponent<Text>().text = string.Format(Config.instance.Dic["A16_TXT_002"], friend.BattlePower.ToString("#,###,##0"));

        if (!friend.IsOnline) {
            trnfCard.Find("ImageFace/ImageFrame/TextPlace").gameObject.SetActive(false);
            trnfCard.Find("ImageFace/ImageFrame/TextOff").gameObject.SetActive(true);
            trnfCard.Find("ImageFace/ImageFrame/TextOff").GetComponent<Text>().text = Config.instance.Dic["A16_TXT_004"];
            trnfCard.Find("ImageFace/ImageOff").gameObject.SetActive(true);
        }
        else {
            // Location 0 shows text only; 1 to 11 use their own icon, 101 to 103 and 112 share
            // ico_location_101, and 104 to 111 share ico_location_104. Any other id leaves the
            // place text and icon as the card last had them. The id must be in LocationList, since
            // the match's Name is read without a null check.
            switch (friend.LocationId) {
                case 0:
                    trnfCard.Find("ImageFace/ImageFrame/TextPlace").GetComponent<Text>().text = Config.instance.Dic["A16_TXT_056"];
                    // Long place names are capped at 160 units of preferred width.
                    LimitTextSize(trnfCard.Find("ImageFace/ImageFrame/TextPlace"), 160);
                    trnfCard.Find("ImageFace/ImageFrame/TextPlace/ImagePlace").gameObject.SetActive(false);
                    break;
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
                    trnfCard.Find("ImageFace/ImageFrame/TextPlace").GetComponent<Text>().text = Config.instance.LocationList.Find((location) => { return location.LocationId == friend.LocationId; }).Name;
                    LimitTextSize(trnfCard.Find("ImageFace/ImageFrame/TextPlace"), 160);
                    trnfCard.Find("ImageFace/ImageFrame/TextPlace/ImagePlace").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_friend", "ico_location_" + friend.LocationId.ToString("D2"));
                    trnfCard.Find("ImageFace/ImageFrame/TextPlace/ImagePlace").gameObject.SetActive(true);
                    break;
                case 101:
                case 102:
                case 103:
                case 112:
                    trnfCard.Find("ImageFace/ImageFrame/TextPlace").GetComponent<Text>().text = Config.instance.LocationList.Find((location) => { return location.LocationId == friend.LocationId; }).Name;
                    LimitTextSize(trnfCard.Find("ImageFace/ImageFrame/TextPlace"), 160);
                    trnfCard.Find("ImageFace/ImageFrame/TextPlace/ImagePlace").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_friend", "ico_location_101");
                    trnfCard.Find("ImageFace/ImageFrame/TextPlace/ImagePlace").gameObject.SetActive(true);
                    break;
                case 104:
                case 105:
                case 106:
                case 107:
                case 108:
                case 109:
                case 110:
                case 111:
                    trnfCard.Find("ImageFace/ImageFrame/TextPlace").GetComponent<Text>().text = Config.instance.LocationList.Find((location) => { return location.LocationId == friend.LocationId; }).Name;
                    LimitTextSize(trnfCard.Find("ImageFace/ImageFrame/TextPlace"), 160);
                    trnfCard.Find("ImageFace/ImageFrame/TextPlace/ImagePlace").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_friend", "ico_location_104");
                    trnfCard.Find("ImageFace/ImageFrame/TextPlace/ImagePlace").gameObject.SetActive(true);
                    break;
            }
            trnfCard.Find("ImageFace/ImageFrame/TextPlace").gameObject.SetActive(true);
            trnfCard.Find("ImageFace/ImageFrame/TextOff").gameObject.SetActive(false);
            trnfCard.Find("ImageFace/ImageOff").gameObject.SetActive(false);
        }

        // Cards are reused across tabs, so the old listener is removed before the new index is
        // bound.
        trnfCard.GetComponent<Button>().onClick.RemoveAllListeners();
        trnfCard.GetComponent<Button>().onClick.AddListener(() => {
            SelectNameCard(nCardIndex);
            PlaySound("BTN");
        });
    }

    /// <summary>
    /// Recounts the largest per-type total after an update and creates only the extra cards,
    /// leaving existing cards in place; the pool never shrinks.
    /// </summary>
    private void UpdateNameCard() {
        int nContentCount = 0;
        int nNameCardCount = 0;
        for (int i = 1; i <= 3; i++) {
            for (int j = 0; j < m_FriendList.Count; j++) {
                if (m_FriendList[j].Type == i) {
                    nContentCount++;
                }
            }

            if (nNameCardCount < nContentCount) {
                nNameCardCount = nContentCount;
            }

            nContentCount = 0;
        }

        // Example: with 7 cards and a new largest count of 9, cards 7 and 8 are added to page 1 at
        // slots 2 and 3 and the count becomes 9.
        if (nNameCardCount > m_nNameCardCount) {
            for (int i = 0; i < nNameCardCount - m_nNameCardCount; i++) {
                // Appends cards after the existing ones, so the index-to-slot mapping is kept.
                // A card is only created when its page exists in the prefab.
                if (m_trnfPageList.Count > (m_nNameCardCount + i) / 5) {
                    CreateNameCard(m_nNameCardCount + i);
                }
            }

            m_nNameCardCount = nNameCardCount;
        }
    }

    /// <summary>
    /// A second tap on the selected card toggles the menu; a tap on another card moves the menu
    /// beside it and records that card as the selection.
    /// </summary>
    private void SelectNameCard(int nCardIndex) {
        if (m_nSelectedNameCard == nCardIndex) {
            m_trnfFriendMenu.gameObject.SetActive(!m_trnfFriendMenu.gameObject.activeSelf);
        }
        else {
            // The tapped card is looked up on the page now shown, at slot nCardIndex % 5.
            Transform trnfCard = m_trnfPageList[m_nNowPage].GetChild(nCardIndex % 5);

            // Slot 4 is the last slot: the menu goes 200 units to the card's left with the right
            // tail; other slots put it 200 units to the right with the left tail.
            if ((nCardIndex % 5) == 4) {
                m_trnfFriendMenu.Find("ImageTailRight").gameObject.SetActive(true);
                m_trnfFriendMenu.Find("ImageTailLeft").gameObject.SetActive(false);

                // Parenting to the card first makes the anchored offset relative to the card;
                // re-parenting to the page then keeps that world position by default, so the menu
                // sits beside the card but belongs to the page.
                m_trnfFriendMenu.SetParent(trnfCard);
                m_trnfFriendMenu.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-200, 0, 0);
                m_trnfFriendMenu.GetComponent<RectTransform>().rotation = Quaternion.identity;
                m_trnfFriendMenu.GetComponent<RectTransform>().localScale = Vector3.one;
                m_trnfFriendMenu.SetParent(m_trnfPageList[m_nNowPage]);
                m_trnfFriendMenu.gameObject.SetActive(true);
            }
            else {
                m_trnfFriendMenu.Find("ImageTailRight").gameObject.SetActive(false);
                m_trnfFriendMenu.Find("ImageTailLeft").gameObject.SetActive(true);

                m_trnfFriendMenu.SetParent(trnfCard);
                m_trnfFriendMenu.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(200, 0, 0);
                m_trnfFriendMenu.GetComponent<RectTransform>().rotation = Quaternion.identity;
                m_trnfFriendMenu.GetComponent<RectTransform>().localScale = Vector3.one;
                m_trnfFriendMenu.SetParent(m_trnfPageList[m_nNowPage]);
                m_trnfFriendMenu.gameObject.SetActive(true);
            }

            m_nSelectedNameCard = nCardIndex;

            // Kept for UpdateFriendAdd, which drops this entry when a type-change reply arrives.
            m_nAccountHeroId = m_NowFriendList[nCardIndex].AccountHeroId;
        }
    }

    private void CloseMenu() {
        m_trnfFriendMenu.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only online friends are inquired about; for an offline one a toast is shown instead.
    /// </summary>
    private void InquiryFriend() {
        if (m_NowFriendList[m_nSelectedNameCard].IsOnline) {
            InquiryFriendEvent(m_NowFriendList[m_nSelectedNameCard].AccountHeroId);
        }
        else {
            ToastingEvent(Config.instance.Dic["A16_TXT_050"], 1, ToastPosition.Center);
        }
        
    }

    /// <summary>
    /// Turns on the indicator toggle named for the new page and records the page; a repeat of the
    /// current page does nothing.
    /// </summary>
    private void OnSettingScrollSnap(int nPage) {
        if (m_nNowPage != nPage) {
            m_trnfDisplay.Find("CircleGroup/Toggle" + nPage).GetComponent<Toggle>().isOn = true;
            m_nNowPage = nPage;
        }
    }

    /// <summary>
    /// Maps type 1 to tab 0, 3 to tab 1 and 2 to tab 2; any other type gives 0.
    /// </summary>
    private int FriendTypeToDisplayIndex(int nType) {
        int nIndex = 0;

        switch (nType) {
            case 1:
                nIndex = 0;
                break;
            case 2:
                nIndex = 2;
                break;
            case 3:
                nIndex = 1;
                break;
        }

        return nIndex;
    }

    /// <summary>
    /// Category name for toasts, the same keys the alert uses per tab; empty for a type outside 1
    /// to 3.
    /// </summary>
    private string FriendTypeToTypeName(int nType) {
        string sTypeName = string.Empty;

        switch (nType) {
            case 1:
                sTypeName = Config.instance.Dic["A16_TXT_053"];
                break;
            case 2:
                sTypeName = Config.instance.Dic["A16_TXT_055"];
                break;
            case 3:
                sTypeName = Config.instance.Dic["A16_TXT_054"];
                break;
        }

        return sTypeName;
    }

    /// <summary>
    /// Adds a LayoutElement with that preferred width only when the text would be wider, leaving
    /// short text at its natural width.
    /// </summary>
    private void LimitTextSize(Transform trnfText, int nLimitSize) {
        if (trnfText.GetComponent<Text>().preferredWidth > nLimitSize) {
            trnfText.gameObject.AddComponent<LayoutElement>();
            trnfText.GetComponent<LayoutElement>().preferredWidth = nLimitSize;
        }
    }

    /// <summary>
    /// Replaces every EventTrigger entry on the object with one PointerClick entry that plays the
    /// button sound (type 1) or toggle sound (type 2); the object needs an EventTrigger component.
    /// Other types leave an entry with no listener.
    /// </summary>
    private void InsertSoundEvent(Transform trnf, int nType) {
        UnityEngine.EventSystems.EventTrigger.Entry _entry = new UnityEngine.EventSystems.EventTrigger.Entry();
        _entry.callback.RemoveAllListeners();
        _entry.eventID = UnityEngine.EventSystems.EventTriggerType.PointerClick;

        switch (nType) {
            case 1:
                _entry.callback.AddListener(PlayButtonSound);
                break;
            case 2:
                _entry.callback.AddListener(PlayToggleSound);
                break;
        }        

        trnf.GetComponent<UnityEngine.EventSystems.EventTrigger>().triggers.Clear();
        trnf.GetComponent<UnityEngine.EventSystems.EventTrigger>().triggers.Add(_entry);
    }

    private void PlayButtonSound(UnityEngine.EventSystems.BaseEventData data) {
        PlaySound("BTN");
    }

    private void PlayToggleSound(UnityEngine.EventSystems.BaseEventData data) {
        PlaySound("CHK");
    }

    /// <summary>
    /// Builds the add-by-name popup once under this object, stretched over it by zero offsets, and
    /// names it so later calls can find it by path.
    /// </summary>
    private void CreateAddFriendPopup() {
        RectTransform rtrn = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_friend", "PopupAddFriend").transform).GetComponent<RectTransform>();
        rtrn.name = "PopupAddFriend";
        rtrn.SetParent(this.transform);
        rtrn.anchoredPosition3D = Vector3.zero;
        rtrn.localScale = Vector3.one;
        rtrn.offsetMin = Vector2.zero;
        rtrn.offsetMax = Vector2.zero;

        m_bCreateAddFriend = true;

        InsertSoundEvent(rtrn.Find("PopupBackground/ButtonClose"), 1);
        InsertSoundEvent(rtrn.Find("PopupBackground/ButtonAdd"), 1);
    }
    private void InitAddFriendPopupString() {
        Transform trnfTemp = this.transform.Find("PopupAddFriend/PopupBackground");

        trnfTemp.Find("Display/TextUserName").GetComponent<Text>().text = Config.instance.Dic["A16_TXT_011"];
        trnfTemp.Find("ButtonAdd/Text").GetComponent<Text>().text = Config.instance.Dic["A16_BTN_011"];

        ArabicSwitcher.SetDummyText(m_textUserName, trnfTemp.Find("Display/TextUserName/InputField").GetComponent<InputField>());
    }

    /// <summary>
    /// Sets the title for the type, rebinds the buttons so Add sends this type, then shows the
    /// popup. The type follows the button pressed: 1 for Add, 2 for Block, 3 for Enemy.
    /// </summary>
    private void OpenAddFriendPopup(int nType) {
        if (!m_bCreateAddFriend) {
            CreateAddFriendPopup();
            InitAddFriendPopupString();
        }

        Transform trnfTemp = this.transform.Find("PopupAddFriend/PopupBackground");

        switch (nType) {
            case 1:
                trnfTemp.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A16_NAME_002"];
                break;
            case 2:
                trnfTemp.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A16_NAME_005"];
                break;
            case 3:
                trnfTemp.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A16_NAME_004"];
                break;
        }

        // Listeners are rebound on every open so the Add button's closure holds the latest type.
        trnfTemp.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfTemp.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() => {
            CloseAddFriendPopup();
        });

        trnfTemp.Find("ButtonAdd").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfTemp.Find("ButtonAdd").GetComponent<Button>().onClick.AddListener(() => {
            AddFriend(nType);
        });

        trnfTemp.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears the input so the next open starts empty, then hides the popup.
    /// </summary>
    private void CloseAddFriendPopup() {
        Transform trnfTemp = this.transform.Find("PopupAddFriend/PopupBackground");

        trnfTemp.Find("Display/TextUserName/InputField").GetComponent<InputField>().text = string.Empty;

        trnfTemp.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reads the typed name, runs the checks in SendFriendAddToName and stores the name for the
    /// reply handler before the input is cleared on close.
    /// </summary>
    private void AddFriend(int nType) {
        Transform trnfTemp = this.transform.Find("PopupAddFriend/PopupBackground");
        InputField inputFieldTemp = trnfTemp.Find("Display/TextUserName/InputField").GetComponent<InputField>();

        SendFriendAddToName(inputFieldTemp.text, nType);

        // Stored even when the checks show a toast and nothing is sent.
        m_sAddFriendName = inputFieldTemp.text;

        CloseAddFriendPopup();
    }

    /// <summary>
    /// Built once like the add popup; the row toggles get their toggle sound later, when rows are
    /// created.
    /// </summary>
    private void CreateRecommendFriendPopup() {
        RectTransform rtrn = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_friend", "PopupRecommendFriend").transform).GetComponent<RectTransform>();
        rtrn.name = "PopupRecommendFriend";
        rtrn.SetParent(this.transform);
        rtrn.anchoredPosition3D = Vector3.zero;
        rtrn.localScale = Vector3.one;
        rtrn.offsetMin = Vector2.zero;
        rtrn.offsetMax = Vector2.zero;

        m_bCreateRecommendFriend = true;

        InsertSoundEvent(rtrn.Find("PopupBackground/ButtonClose"), 1);
        InsertSoundEvent(rtrn.Find("PopupBackground/ButtonAll"), 1);
        InsertSoundEvent(rtrn.Find("PopupBackground/ButtonAdd"), 1);
    }
    private void InitRecommendFriendPopupString() {
        Transform trnfTemp = this.transform.Find("PopupRecommendFriend/PopupBackground");

        trnfTemp.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A16_NAME_003"];
        trnfTemp.Find("ButtonAll/Text").GetComponent<Text>().text = Config.instance.Dic["A16_BTN_012"];
        trnfTemp.Find("ButtonAdd/Text").GetComponent<Text>().text = Config.instance.Dic["A16_BTN_013"];
    }
    /// <summary>
    /// Fills rows from m_recommendFriendList, scrolls to the top (normalized position 1) and
    /// rebinds the three buttons before showing the popup.
    /// </summary>
    private void OpenRecommendFrientPopup() {
        if (!m_bCreateRecommendFriend) {
            CreateRecommendFriendPopup();
            InitRecommendFriendPopupString();
        }

        Transform trnfTemp = this.transform.Find("PopupRecommendFriend/PopupBackground");

        CreateRecommendFriendList(trnfTemp.Find("Display/Viewport/Content"));

        trnfTemp.Find("Display").GetComponent<ScrollRect>().verticalNormalizedPosition = 1;

        trnfTemp.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfTemp.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() => {
            CloseRecommendFrientPopup();
        });

        trnfTemp.Find("ButtonAll").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfTemp.Find("ButtonAll").GetComponent<Button>().onClick.AddListener(() => {
            AllSelectionFriend();
        });

        trnfTemp.Find("ButtonAdd").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfTemp.Find("ButtonAdd").GetComponent<Button>().onClick.AddListener(() => {
            AddRecommendedFriend();
        });

        trnfTemp.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears the selection list first; turning each toggle off then fires Remove on an already
    /// empty list, so nothing stays selected for the next open.
    /// </summary>
    private void CloseRecommendFrientPopup() {
        Transform trnfTemp = this.transform.Find("PopupRecommendFriend/PopupBackground");
        Transform trnfContent = trnfTemp.Find("Display/Viewport/Content");

        m_nSelectedRecommendFriendList.Clear();
        for (int i = 0; i < trnfContent.childCount; i++) {
            trnfContent.GetChild(i).Find("Toggle").GetComponent<Toggle>().isOn = false;
        }

        trnfTemp.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// If every row toggle is on, all are turned off; otherwise all are turned on. Hidden rows
    /// count too, but their listeners were removed, so they never change the selection list. With
    /// no rows nothing happens.
    /// </summary>
    private void AllSelectionFriend() {
        Transform trnfTemp = this.transform.Find("PopupRecommendFriend/PopupBackground");
        Transform trnfContent = trnfTemp.Find("Display/Viewport/Content");

        bool bFlag = true;
        for (int i = 0; i < trnfContent.childCount; i++) {
            if (!trnfContent.GetChild(i).Find("Toggle").GetComponent<Toggle>().isOn) {
                bFlag = false;
                break;
            }
        }

        if (bFlag) {
            for (int i = 0; i < trnfContent.childCount; i++) {
                trnfContent.GetChild(i).Find("Toggle").GetComponent<Toggle>().isOn = false;
            }
        }
        else {
            for (int i = 0; i < trnfContent.childCount; i++) {
                trnfContent.GetChild(i).Find("Toggle").GetComponent<Toggle>().isOn = true;
            }
        }
    }

    /// <summary>
    /// Sends only when at least one row is selected, then closes, which clears the selection; with
    /// none selected a toast is shown.
    /// </summary>
    private void AddRecommendedFriend() {
        Transform trnfTemp = this.transform.Find("PopupRecommendFriend/PopupBackground");

        if (m_nSelectedRecommendFriendList.Count > 0) {
            SendFriendAddRecommend();

            CloseRecommendFrientPopup();
        }
        else {
            ToastingEvent(Config.instance.Dic["A16_TXT_041"], 1, ToastPosition.Center);
        }
    }

    /// <summary>
    /// Reuses existing rows for the first entries, hides rows past the list and instantiates rows
    /// for entries beyond the existing count. Example: 5 rows and 3 entries refill rows 0 to 2 and
    /// hide 3 and 4; then 8 entries refill 0 to 4 and add rows 5 to 7, making the count 8.
    /// </summary>
    private void CreateRecommendFriendList(Transform trnfParent) {
        for (int i = 0; i < m_nRecommendFriendSlotCount; i++) {
            int tmpIndex = i;

            // Rows beyond the new list are hidden and lose their listeners.
            trnfParent.GetChild(i).gameObject.SetActive(i < m_recommendFriendList.Count);
            if (i >= m_recommendFriendList.Count) {
                trnfParent.GetChild(i).Find("Toggle").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
                continue;
            }

            AssembleRecommendFriend(trnfParent.GetChild(i), i);

            trnfParent.GetChild(i).Find("Toggle").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
            // The listener reads m_recommendFriendList at click time through the captured index,
            // so a reused row adds the id of its current entry.
            trnfParent.GetChild(i).Find("Toggle").GetComponent<Toggle>().onValueChanged.AddListener((value) => {
                if (value) {
                    m_nSelectedRecommendFriendList.Add(m_recommendFriendList[tmpIndex].AccountHeroId);
                }
                else {
                    m_nSelectedRecommendFriendList.Remove(m_recommendFriendList[tmpIndex].AccountHeroId);
                }
            });
        }

        for (int i = m_nRecommendFriendSlotCount; i < m_recommendFriendList.Count; i++) {
            int tmpIndex = i;

            RectTransform rtrnfRecommendFriend = Instantiate(m_objRecommendFriend).GetComponent<RectTransform>();
            rtrnfRecommendFriend.name = "RecommendFriendItem" + i;
            rtrnfRecommendFriend.SetParent(trnfParent);
            rtrnfRecommendFriend.anchoredPosition3D = Vector3.zero;
            rtrnfRecommendFriend.localScale = Vector3.one;

            AssembleRecommendFriend(rtrnfRecommendFriend.transform, i);

            rtrnfRecommendFriend.Find("Toggle").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
            rtrnfRecommendFriend.Find("Toggle").GetComponent<Toggle>().onValueChanged.AddListener((value) => {
                if (value) {
                    m_nSelectedRecommendFriendList.Add(m_recommendFriendList[tmpIndex].AccountHeroId);
                }
                else {
                    m_nSelectedRecommendFriendList.Remove(m_recommendFriendList[tmpIndex].AccountHeroId);
                }
            });

            // Only new rows get the toggle sound here; reused rows kept theirs from creation.
            InsertSoundEvent(rtrnfRecommendFriend.Find("Toggle"), 2);
        }

        // Max keeps the count of rows that exist when the list shrinks.
        m_nRecommendFriendSlotCount = Math.Max(m_nRecommendFriendSlotCount, m_recommendFriendList.Count);
    }
    /// <summary>
    /// Job text comes from the DefaultCharacterList match for CharacterId; that character must be
    /// present, since its Name is read without a null check. Level uses the same Level plus 100
    /// times Tradition rule as the name cards.
    /// </summary>
    private void AssembleRecommendFriend(Transform trnf, int nIndex) {
        trnf.Find("TextJob").GetComponent<Text>().text = Config.instance.DefaultCharacterList.Find((character) => { return character.CharacterId == m_recommendFriendList[nIndex].CharacterId; }).Name;
        trnf.Find("TextName").GetComponent<Text>().text = RTLService.RTL.Convert(m_recommendFriendList[nIndex].Name);
        trnf.Find("TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A16_TXT_012"], m_recommendFriendList[nIndex].Level + (m_recommendFriendList[nIndex].Tradition * 100));
    }

    /// <summary>
    /// Built once like the other popups and found later by the name set here.
    /// </summary>
    private void CreateAlertPopup() {
        RectTransform rtrn = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_friend", "PopupAlert")).GetComponent<RectTransform>();
        rtrn.name = "PopupAlert";
        rtrn.SetParent(this.transform);
        rtrn.anchoredPosition3D = Vector3.zero;
        rtrn.localScale = Vector3.one;
        rtrn.offsetMin = Vector2.zero;
        rtrn.offsetMax = Vector2.zero;

        m_bCreateAlert = true;

        InsertSoundEvent(rtrn.Find("PopupBackground/ButtonClose"), 1);
        InsertSoundEvent(rtrn.Find("PopupBackground/ButtonApply"), 1);
        InsertSoundEvent(rtrn.Find("PopupBackground/ButtonCancel"), 1);
    }
    private void InitAlertPopupString() {
        Transform trnfTemp = this.transform.Find("PopupAlert/PopupBackground");

        trnfTemp.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A16_NAME_006"];
        trnfTemp.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A16_BTN_026"];
        trnfTemp.Find("ButtonCancel/Text").GetComponent<Text>().text = Config.instance.Dic["A16_BTN_027"];
    }

    /// <summary>
    /// The message names the current tab's category, picked from m_nDisplayIndex. Type 0 uses the
    /// removal message with that one name; types 1 to 3 use a message with the current category and
    /// the target category. Apply then carries nType.
    /// </summary>
    private void OpenAlertPopup(int nType) {
        if (!m_bCreateAlert) {
            CreateAlertPopup();
            InitAlertPopupString();
        }

        Transform trnfTemp = this.transform.Find("PopupAlert/PopupBackground");
        Transform trnfText = trnfTemp.Find("Display/Text");

        string sTemp = string.Empty;
        switch (m_nDisplayIndex) {
            case 0:
                sTemp = Config.instance.Dic["A16_TXT_053"];
                break;
            case 1:
                sTemp = Config.instance.Dic["A16_TXT_054"];
                break;
            case 2:
                sTemp = Config.instance.Dic["A16_TXT_055"];
                break;
        }

        switch (nType) {
            case 0:
                trnfText.GetComponent<Text>().text = string.Format(Config.instance.Dic["A16_TXT_051"], sTemp); 
                break;
            case 1:
                trnfText.GetComponent<Text>().text = string.Format(Config.instance.Dic["A16_TXT_052"], sTemp, Config.instance.Dic["A16_TXT_053"]);
                break;
            case 2:
                trnfText.GetComponent<Text>().text = string.Format(Config.instance.Dic["A16_TXT_052"], sTemp, Config.instance.Dic["A16_TXT_055"]);
                break;
            case 3:
                trnfText.GetComponent<Text>().text = string.Format(Config.instance.Dic["A16_TXT_052"], sTemp, Config.instance.Dic["A16_TXT_054"]);
                break;
        }

        trnfTemp.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfTemp.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() => {
            CloseAlertPopup();
        });

        trnfTemp.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfTemp.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(() => {
            ApplyAlertPopup(nType);
        });

        trnfTemp.Find("ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfTemp.Find("ButtonCancel").GetComponent<Button>().onClick.AddListener(() => {
            CancelAlertPopup();
        });

        trnfTemp.parent.gameObject.SetActive(true);
    }

    private void CloseAlertPopup() {
        Transform trnfTemp = this.transform.Find("PopupAlert/PopupBackground");

        trnfTemp.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Type 0 deletes the selected entry; 1 to 3 send a type change with its id and name. The popup
    /// closes in every case.
    /// </summary>
    private void ApplyAlertPopup(int nType) {
        switch (nType){
            case 0:
                SendFriendDelete();
                break;
            case 1:
            case 2:
            case 3:
                SendFriendAdd(m_NowFriendList[m_nSelectedNameCard].AccountHeroId, nType, m_NowFriendList[m_nSelectedNameCard].Name);
                break;
        }

        CloseAlertPopup();
    }

    private void CancelAlertPopup() {
        CloseAlertPopup();
    }

    private void SendFriendList() {
        SendFriendListEvent();
    }

    private void SendFriendRecommendList() {
        SendFriendRecommendListEvent();
    }

    private void SendFriendAdd(int nAccountHeroId, int nType, string sName) {
        SendFriendAddEvent(nAccountHeroId, nType, sName);
    }

    /// <summary>
    /// The recommendation button is shown only on tab 0, so m_NowFriendList here holds the type-1
    /// entries checked against MaxFriendCount.
    /// </summary>
    private void SendFriendAddRecommend() {
        if (m_NowFriendList.Count < Config.instance.GameConfig.MaxFriendCount) {
            SendFriendAddRecommendEvent(m_nSelectedRecommendFriendList.ToArray());
        }
        else {
            ToastingEvent(Config.instance.Dic["A16_TXT_040"], 1, ToastPosition.Center);
        }
    }

    /// <summary>
    /// Rejects a name already in the current tab's list, then a full list, before sending. The tab
    /// matches nType because each tab shows only its own add button. Example: with
    /// MaxBlockFriendCount 20 and 20 entries on the block tab, a toast is shown and nothing is
    /// sent.
    /// </summary>
    private void SendFriendAddToName(string sName, int nType) {
        int nMaxFriendCount = 0;
        string sTypeName = FriendTypeToTypeName(nType);

        switch (nType) {
            case 1:
                nMaxFriendCount = Config.instance.GameConfig.MaxFriendCount;
                break;
            case 2:
                nMaxFriendCount = Config.instance.GameConfig.MaxBlockFriendCount;
                break;
            case 3:
                nMaxFriendCount = Config.instance.GameConfig.MaxEnemyFriendCount;
                break;
        }

        // Names are compared exactly as typed.
        if (m_NowFriendList.Find((friend) => { return friend.Name == sName; }) != null) {
            ToastingEvent(string.Format(Config.instance.Dic["A16_TXT_036"], sName, sTypeName), 1, ToastPosition.Center);
        }
        else {
            if (nMaxFriendCount > m_NowFriendList.Count) {
                SendFriendAddToNameEvent(sName, nType);
            }
            else {
                ToastingEvent(string.Format(Config.instance.Dic["A16_TXT_038"], sTypeName), 1, ToastPosition.Center);
            }
        }
    }

    private void SendFriendDelete() {
        SendFriendDeleteEvent(m_NowFriendList[m_nSelectedNameCard].AccountHeroId);
    }

    /// <summary>
    /// Replaces the whole list from the reply. Only the first reply builds the cards and draws;
    /// later calls update m_FriendList without redrawing.
    /// </summary>
    public void UpdateFriendList(Friend[] friends) {
        m_FriendList.Clear();
        for (int i = 0; i < friends.Length; i++) {
            m_FriendList.Add(friends[i]);
        }
        m_FriendList.Sort((friend1, friend2) => friend1.RegTime.CompareTo(friend2.RegTime));
        // Logs the combined count of all three types.
        Debug.Log("친구, 적대, 차단이 모두 " + m_FriendList.Count + "명 있습니다");

        if (!m_bCreateNameCardList) {
            CreateNameCardList();

            ChangeDisplay(m_nDisplayIndex);
        }
    }

    /// <summary>
    /// Stores the reply and opens the recommendation popup with it.
    /// </summary>
    public void UpdateFriendRecommendList(Friend [] recommendFriends) {
        m_recommendFriendList.Clear();
        for (int i = 0; i < recommendFriends.Length; i++) { 
            m_recommendFriendList.Add(recommendFriends[i]);
        }

        OpenRecommendFrientPopup();
    }

    /// <summary>
    /// Handles a type-change reply: friends is the full new list of the target type, so that type's
    /// entries are replaced after the moved entry is dropped from its old type by m_nAccountHeroId.
    /// friends must be non-empty, as friends[0] is read.
    /// </summary>
    public void UpdateFriendAdd(Friend[] friends) {
        Friend friend = m_FriendList.Find((tmpFriend) => { return tmpFriend.AccountHeroId == m_nAccountHeroId; });
        m_FriendList.Remove(friend);

        int nFriendType = friends[0].Type;

        m_FriendList.RemoveAll((tmpFriend) => { return tmpFriend.Type == nFriendType; });
        for (int i = 0; i < friends.Length; i++) {
            m_FriendList.Add(friends[i]);
        }
        m_FriendList.Sort((friend1, friend2) => friend1.RegTime.CompareTo(friend2.RegTime));

        UpdateNameCard();

        int nIndex = FriendTypeToDisplayIndex(nFriendType);

        // If the target type is on another tab, turning that tab's toggle on redraws it through
        // the toggle listener.
        if (nIndex == m_nDisplayIndex) {
            ChangeDisplay(m_nDisplayIndex);
        }
        else {
            m_trnfBg.Find("Toggles/Toggle" + nIndex).GetComponent<Toggle>().isOn = true;
        }

        m_nAccountHeroId = 0;
    }

    /// <summary>
    /// Appends each added entry, toasts its name, re-sorts, grows the card pool if needed and
    /// redraws the current tab.
    /// </summary>
    public void UpdateFriendAddRecommend(Friend[] addedFriends) {
        for (int i = 0; i < addedFriends.Length; i++) {
            m_FriendList.Add(addedFriends[i]);

            ToastingEvent(string.Format(Config.instance.Dic["A16_TXT_039"], RTLService.RTL.Convert(addedFriends[i].Name)), 1, ToastPosition.Center);
        }
        m_FriendList.Sort((friend1, friend2) => friend1.RegTime.CompareTo(friend2.RegTime));

        UpdateNameCard();

        ChangeDisplay(m_nDisplayIndex);
    }

    /// <summary>
    /// Same replace pattern as UpdateFriendAdd, keyed by the stored name instead of the id: the
    /// entry with that name, if any, is dropped before the target type is replaced by friends.
    /// </summary>
    public void UpdateFriendAddToName(Friend[] friends) {
        int nFriendType = friends[0].Type;

        Friend tempFriend = m_FriendList.Find((friend) => { return friend.Name == m_sAddFriendName; });

        m_FriendList.Remove(tempFriend);

        m_FriendList.RemoveAll((friend) => { return friend.Type == nFriendType; });
        for (int i = 0; i < friends.Length; i++) {
            m_FriendList.Add(friends[i]);
        }
        m_FriendList.Sort((friend1, friend2) => friend1.RegTime.CompareTo(friend2.RegTime));
        
        // The toast uses the stored name and the TypeName carried by the reply.
        ToastingEvent(string.Format(Config.instance.Dic["A16_TXT_035"], RTLService.RTL.Convert(m_sAddFriendName), friends[0].TypeName), 1, ToastPosition.Center);

        UpdateNameCard();
        ChangeDisplay(m_nDisplayIndex);

        m_sAddFriendName = string.Empty;
    }

    /// <summary>
    /// A non-empty reply is the new list for its type and replaces it; an empty reply only removes
    /// the selected entry. Either way m_nSelectedNameCard must still point at that entry, since
    /// ChangeDisplay resets it afterwards.
    /// </summary>
    public void UpdateFriendDelete(Friend[] friends) {
        if (friends.Length > 0) {
            int nFriendType = friends[0].Type;
            // Remove matches by Equals, and m_NowFriendList holds the same Friend references
            // FindAll took from m_FriendList.
            m_FriendList.Remove(m_NowFriendList[m_nSelectedNameCard]);
            m_FriendList.RemoveAll((friend) => { return friend.Type == nFriendType; });
            for (int i = 0; i < friends.Length; i++) {
                m_FriendList.Add(friends[i]);
            }
            m_FriendList.Sort((friend1, friend2) => friend1.RegTime.CompareTo(friend2.RegTime));
        }
        else {
            m_FriendList.Remove(m_NowFriendList[m_nSelectedNameCard]);
        }

        ChangeDisplay(m_nDisplayIndex);
    }

    /// <summary>
    /// Reply handler for an add-by-name request whose name matched no one: shows a toast.
    /// </summary>
    public void NotFoundFriendName() {
        ToastingEvent(Config.instance.Dic["A16_TXT_037"], 1, ToastPosition.Center);
    }
}
