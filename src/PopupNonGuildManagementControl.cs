/*
 * Runs the guild popup panel for a character with no guild, which has three left tabs: founding a
 * guild, browsing and applying to guilds, and answering invitations. A tab toggle sets
 * m_nDisplayIndex. ChangeDisplay then builds that tab's layout on the first visit and runs its
 * Init method once, and picking the list or invitation tab asks m_guildControl to send the
 * matching request. Results of those requests arrive through the public Update* methods. These
 * refill m_guildCardList or m_guildInvitationList and restart a coroutine that reuses existing
 * rows, creates missing ones and hides extras. Click handlers store the chosen guild in
 * m_selectedGuildCard or m_selectedInvitation, and the reply methods read those fields later.
 * EntryAction has to run first, since it finds the parent PopupGuildControl that every request,
 * toast and tab layout lookup goes through.
 */
using ClientCommon;
using ClientCommon.PacketData;
using RTLService;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupNonGuildManagementControl : MonoBehaviour
{
    /// <summary>
    /// Null until EntryAction assigns it. InitString's click handlers read it only when clicked,
    /// but LoadResource and the tab handlers call into it directly.
    /// </summary>
    PopupGuildControl m_guildControl;
    Text m_textName;

    /// <summary>
    /// Number of left tabs and display slots; indexes 0, 1 and 2 map to the founding, guild list
    /// and invitation layouts in GetDisplayObject and ChangeDisplay.
    /// </summary>
    const int k_nDisplayCount = 3;

    /// <summary>
    /// Layout templates per tab, filled by LoadResource or lazily by ChangeDisplay. m_trnfDisplay
    /// holds the instance made from each template, which is created once and after that only shown
    /// or hidden.
    /// </summary>
    GameObject[] m_objDisplay = new GameObject[k_nDisplayCount];
    Transform[] m_trnfDisplay = new Transform[k_nDisplayCount];

    /// <summary>
    /// Currently shown tab, -1 until OnChangeLeftToggleValue sets it. ChangeDisplay indexes both
    /// arrays with it, so it must be 0 to 2 by then.
    /// </summary>
    int m_nDisplayIndex = -1;

    /// <summary>
    /// Name read from the input field when the establish button is clicked, kept so
    /// UpdateGuildCreate can name the locally built Guild.
    /// </summary>
    string m_sGuildName = string.Empty;
    /// <summary>
    /// Sent with the create request. It starts true and follows the founding tab's auto toggle only
    /// after that toggle changes value.
    /// </summary>
    bool m_bAutoAcceptApplication = true;

    InputField m_guildNameInputField;

    List<GuildCard> m_guildCardList = new List<GuildCard>();
    Transform m_trnfGuildListMenuBg;
    Transform m_trnfGuildListSelectImage;
    Transform m_trnfGuildListContent;
    /// <summary>
    /// Info view of another guild, created once by CreateGuildInfoDisplay; UpdateTime and SetTime
    /// also use it as their existence check.
    /// </summary>
    RectTransform m_trnfGuildInfoDisplay;
    GameObject m_objGuildCard;
    GameObject m_objGuildInfoDisplay;
    Toggle m_toggleAuto;
    /// <summary>
    /// Nullable struct where null means no guild card is selected. Apply, explore and the menu
    /// buttons act on it, and RelieveSelectGuild resets it.
    /// </summary>
    GuildCard? m_selectedGuildCard = null;

    /// <summary>
    /// Non-null while UpdateGuildCardList is running; card clicks check it and show a toast instead
    /// of selecting while rows are still being rebuilt.
    /// </summary>
    Coroutine m_updatingGuildList;

    /// <summary>
    /// Cached countdown text, looked up on the first SetTime call and reused after that.
    /// </summary>
    Text m_textRemainingTime;
    /// <summary>
    /// Countdown coroutine started by AssembleGuildInfoDisplay; UpdateTime leaves it null whenever
    /// it ends.
    /// </summary>
    Coroutine m_updateTime;

    Transform m_trnfGuildInvitationSelectImage;
    Transform m_trnfGuildInvitationListContent;
    GameObject m_objGuildInvitationCard;
    List<GuildCard> m_guildInvitationList = new List<GuildCard>();
    /// <summary>
    /// Invitation the user last clicked, accepted or refused. UpdateGuildInviteAccept and
    /// UpdateGuildInviteRefuse read it when their replies arrive.
    /// </summary>
    GuildCard? m_selectedInvitation = null;

    /// <summary>
    /// Non-null while UpdateGuildInvitationDisplay runs; invitation row clicks are ignored until it
    /// clears.
    /// </summary>
    Coroutine m_updatingInviteList;

    bool m_bUserAutoJoin = false;

    void Awake()
    {
        // The coroutine's first step is a wait, so no template is loaded during Awake itself,
        // while the text and toggle setup below run right away.
        StartCoroutine(LoadResource());
        InitTransform();
        InitString();
        InitToggle();
    }

    void InitTransform()
    {

    }

    void InitString()
    {
        // Each of the four side buttons only triggers m_guildControl.NonGuildToast in this panel.
        // Their listeners read m_guildControl at click time, so EntryAction only has to run before
        // the first click.
        Transform trnfToggles = transform.Find("Toggles");
        trnfToggles.Find("Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_005"];
        trnfToggles.Find("Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_006"];
        trnfToggles.Find("Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_007"];

        trnfToggles.Find("Button0/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_050"];
        // RemoveAllListeners drops runtime listeners already on the button before this one is
        // added.
        trnfToggles.Find("Button0").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfToggles.Find("Button0").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_guildControl.NonGuildToast();
        });

        trnfToggles.Find("Button1/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_051"];
        trnfToggles.Find("Button1").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfToggles.Find("Button1").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_guildControl.NonGuildToast();
        });

        trnfToggles.Find("Button2/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_057"];
        trnfToggles.Find("Button2").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfToggles.Find("Button2").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_guildControl.NonGuildToast();
        });

        trnfToggles.Find("Button3/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_055"];
        trnfToggles.Find("Button3").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfToggles.Find("Button3").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_guildControl.NonGuildToast();
        });
    }

    void InitToggle()
    {
        Transform trnfToggles = transform.Find("Toggles");

        for (int i = 0; i < k_nDisplayCount; i++)
        {
            // Copies the loop counter so each closure keeps its own index; capturing i directly
            // would hand every listener the final value 3.
            int nIndex = i;
            // Each value change is routed to the on or off handler. A toggle switching off only
            // gets its label restyled, while one switching on also changes the display.
            trnfToggles.Find("Toggle" + nIndex).GetComponent<Toggle>().onValueChanged.AddListener((value) =>
            {
                if (value)
                {
                    OnChangeLeftToggleValue(nIndex);
                }
                else
                {
                    OffChangeLeftToggleValue(nIndex);
                }
            });
        }
    }

    IEnumerator LoadResource()
    {
        // Loads one template per fixed update. GetDisplayObject reads m_guildControl, which
        // EntryAction assigns, so these steps rely on EntryAction having run by then;
        // ChangeDisplay loads any slot still empty when it needs it.
        for (int i = 0; i < k_nDisplayCount; i++)
        {
            yield return new WaitForFixedUpdate();
            m_objDisplay[i] = GetDisplayObject(i);
        }
        yield return new WaitForFixedUpdate();
    }

    public void EntryAction(int nToggleIndex)
    {
        m_guildControl = GetComponentInParent<PopupGuildControl>();

        // Setting isOn fires the InitToggle listener only when the value actually changes. The
        // loop below reapplies on/off handling for every tab, so labels and display are set even
        // if this toggle was already on.
        transform.Find("Toggles/Toggle" + nToggleIndex).GetComponent<Toggle>().isOn = true;

        for (int i = 0; i < k_nDisplayCount; i++)
        {
            if (i == nToggleIndex)
            {
                OnChangeLeftToggleValue(i);
            }
            else
            {
                OffChangeLeftToggleValue(i);
            }
        }
    }

    /// <summary>
    /// Activates tab nDisplayIndex: restyles its label, swaps the display and hides any other-guild
    /// info view. For the list and invitation tabs it then asks for fresh data.
    /// </summary>
    void OnChangeLeftToggleValue(int nDisplayIndex)
    {
        Toggle toggle = transform.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
        ChangeToggleLabel(toggle);

        m_nDisplayIndex = nDisplayIndex;
        // ChangeDisplay must run before the switch. On the first visit to tab 1 it calls
        // InitGuildList, which assigns m_toggleAuto and the list transforms read in case 1.
        ChangeDisplay();

        // The info view from UpdateGuildInfoOther is shown in place of the tab layouts, so it is
        // hidden whenever a tab is picked.
        if (m_trnfGuildInfoDisplay != null)
        {
            m_trnfGuildInfoDisplay.gameObject.SetActive(false);
        }

        switch (nDisplayIndex)
        {
            case 0: // 길드 결성

                break;
            case 1: // 길드 리스트

                // The list request carries the current auto toggle state. The old selection, its
                // marker and its menu are cleared because the reply rebuilds the rows.
                m_guildControl.SendGuildRequestGuildList(m_toggleAuto.isOn);
                CloseGuildMenu();
                m_trnfGuildListSelectImage.gameObject.SetActive(false);
                m_selectedGuildCard = null;

                break;
            case 2: // 초대장
                m_guildControl.SendGuildRequestGuildInviteList();


                break;
        }
    }

    void OffChangeLeftToggleValue(int nDisplayIndex)
    {
        Toggle toggle = transform.Find("Toggles/Toggle" + nDisplayIndex).GetComponent<Toggle>();
        ChangeToggleLabel(toggle);
    }

    /// <summary>
    /// Styles a tab label from its toggle's isOn. On gives size 33, one color and an enabled
    /// Outline; off gives size 30, another color and no outline. resizeTextMaxSize is set alongside
    /// fontSize so best-fit text cannot grow past it.
    /// </summary>
    void ChangeToggleLabel(Toggle toggle)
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
    /// Hides all tab instances, then shows the one at m_nDisplayIndex. On the first visit the
    /// instance is made from the template and its Init method runs; later visits only reactivate
    /// it, so listeners added in the Init methods are attached once. Example: the first pick of tab
    /// 1 instantiates the list layout and calls InitGuildList, while picking it again only calls
    /// SetActive(true).
    /// </summary>
    void ChangeDisplay()
    {
        // 모두 비활성화
        for (int i = 0; i < m_trnfDisplay.Length; i++)
        {
            if (m_trnfDisplay[i] != null)
            {
                m_trnfDisplay[i].gameObject.SetActive(false);
            }
        }

        if (m_trnfDisplay[m_nDisplayIndex] == null)
        {
            if (m_objDisplay[m_nDisplayIndex] == null)
            {
                m_objDisplay[m_nDisplayIndex] = GetDisplayObject(m_nDisplayIndex);
            }

            m_trnfDisplay[m_nDisplayIndex] = Instantiate(m_objDisplay[m_nDisplayIndex]).transform;
            // SetParent keeps world placement by default, so position and scale are reset
            // afterwards to line the layout up inside this panel.
            m_trnfDisplay[m_nDisplayIndex].SetParent(transform);
            m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            m_trnfDisplay[m_nDisplayIndex].GetComponent<RectTransform>().localScale = Vector3.one;

            switch (m_nDisplayIndex)
            {
                case 0: InitGuildEstablish(); break;
                case 1: InitGuildList(); break;
                case 2: InitGuildInvitationList(); break;
            }
        }
        else
        {
            m_trnfDisplay[m_nDisplayIndex].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Fills the founding tab once: localized texts, requirement lines, the name field and the
    /// establish and auto toggle handlers.
    /// </summary>
    void InitGuildEstablish()
    {
        Transform trnfDisplay = m_trnfDisplay[0];

        m_guildNameInputField = trnfDisplay.Find("Display/ImageBg/InputField").GetComponent<InputField>();
        ArabicSwitcher.SetDummyText(m_textName, m_guildNameInputField);

        trnfDisplay.Find("Display/ImageBg/ImageBanner/TextProcess").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_001"];
        trnfDisplay.Find("Display/ImageBg/ImageProcessBg/TextProcess0").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_002"];
        trnfDisplay.Find("Display/ImageBg/ImageProcessBg/TextProcess1").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_003"];
        trnfDisplay.Find("Display/ImageBg/ImageProcessBg/TextProcess2").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_005"];
        trnfDisplay.Find("Display/ImageBg/ImageProcessBg/TextProcess3").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_006"];

        // Unmet requirements are wrapped in a red rich-text color tag with the Gradient effect
        // turned off; met ones use plain text with the Gradient on.
        string sFormat = "<color={0}>{1}</color>";
        string sColor = "#FF0000";
        Transform trnfGold = trnfDisplay.Find("Display/ImageBg/ImageProcessBg/TextProcess0/TextGold");
        // Checked only when the tab is first built. InitGuildEstablish runs once per instance, so
        // this state is not refreshed on later visits.
        if (Config.instance.SelectedPlayCharacter.OwnGold >= Config.instance.GameConfig.GuildMakeRequiredOwnGold)
        {
            trnfGold.GetComponent<Gradient>().enabled = true;
            // Format "#,###,##0" groups digits and always shows at least one digit: 1234567
            // becomes "1,234,567" and 0 becomes "0", using the current culture's separator.
            trnfGold.GetComponent<Text>().text = Config.instance.GameConfig.GuildMakeRequiredOwnGold.ToString("#,###,##0");
        }
        else
        {
            trnfGold.GetComponent<Gradient>().enabled = false;
            trnfGold.GetComponent<Text>().text = string.Format(sFormat, sColor, Config.instance.GameConfig.GuildMakeRequiredOwnGold.ToString("#,###,##0"));
        }

        Transform trnfLevel = trnfDisplay.Find("Display/ImageBg/ImageProcessBg/TextProcess1/TextLevel");
        if (Config.instance.SelectedPlayCharacter.TotalLevel >= Config.instance.GameConfig.GuildMakeRequiredHeroLevel)
        {
            trnfLevel.GetComponent<Gradient>().enabled = true;
            // Dic entry A27_TXT_004 is used as a format string that receives the required level as
            // its only argument.
            trnfLevel.GetComponent<Text>().text = string.Format(Config.instance.Dic["A27_TXT_004"], Config.instance.GameConfig.GuildMakeRequiredHeroLevel.ToString());
        }
        else
        {
            trnfLevel.GetComponent<Gradient>().enabled = false;
            trnfLevel.GetComponent<Text>().text = string.Format(sFormat, sColor, string.Format(Config.instance.Dic["A27_TXT_004"], Config.instance.GameConfig.GuildMakeRequiredHeroLevel.ToString()));
        }


        trnfDisplay.Find("Display/ImageBg/InputField/Placeholder").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_008"];

        trnfDisplay.Find("ButtonEstablish/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_009"];
        // The name is read from the field at click time and stored in m_sGuildName.
        // UpdateGuildCreate later uses that stored value, so typing after clicking does not change
        // the name given to the local Guild.
        m_trnfDisplay[0].Find("ButtonEstablish").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_sGuildName = trnfDisplay.Find("Display/ImageBg/InputField").GetComponent<InputField>().text;
            m_guildControl.SendGuildCreate(m_sGuildName, m_bAutoAcceptApplication);
        });

        trnfDisplay.Find("ToggleAuto/Label").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_007"];
        // Only changes are tracked and the toggle's starting state is never read, so
        // m_bAutoAcceptApplication stays at its initial true until the user flips it.
        trnfDisplay.Find("ToggleAuto").GetComponent<Toggle>().onValueChanged.AddListener((value) =>
        {
            m_bAutoAcceptApplication = value;
        });
    }

    /// <summary>
    /// Builds the list tab once. It loads the card and info-view assets, caches the menu, selection
    /// marker and content transforms, localizes headers, and wires search, apply, the menu buttons
    /// and the auto toggle.
    /// </summary>
    void InitGuildList()
    {
        Transform trnfDisplay = m_trnfDisplay[1];
        m_objGuildCard = Config.instance.LoadBundleAsset<GameObject>("gui_guild", "GuildUnit");
        m_objGuildInfoDisplay = Config.instance.LoadBundleAsset<GameObject>("gui_guild", "DisplayMyGuild");

        m_trnfGuildListMenuBg = trnfDisplay.Find("Display/ImageMenuBg");
        m_trnfGuildListSelectImage = trnfDisplay.Find("Display/ImageSelect");
        m_trnfGuildListContent = trnfDisplay.Find("Display/Viewport/Content");

        Transform trnfGuildNameBg = trnfDisplay.Find("Display/ImageTagBg");

        trnfGuildNameBg.Find("TextName").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_043"];
        trnfGuildNameBg.Find("TextMaster").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_044"];
        trnfGuildNameBg.Find("TextMemberCount").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_045"];
        trnfGuildNameBg.Find("TextBP").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_046"];
        trnfGuildNameBg.Find("TextLevel").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_047"];

        Transform trnfGuildMenuBg = trnfDisplay.Find("Display/ImageMenuBg");
        trnfGuildMenuBg.Find("ButtonInquiry/Text").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_056"];
        trnfGuildMenuBg.Find("ButtonWhisper/Text").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_057"];
        trnfGuildMenuBg.Find("ButtonExplore/Text").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_058"];

        trnfDisplay.Find("ButtonSearch/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_025"];
        trnfDisplay.Find("ButtonApplication/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_026"];

        trnfDisplay.Find("ToggleAuto/Label").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_049"];

        trnfDisplay.Find("ButtonSearch").GetComponent<Button>().onClick.AddListener(SearchGuild);
        trnfDisplay.Find("ButtonApplication").GetComponent<Button>().onClick.AddListener(ApplyGuild);
        // These menu buttons read m_selectedGuildCard.Value. The menu is opened only by
        // SelectGuildCard after a card is chosen, and it is closed whenever the selection is
        // cleared.
        trnfDisplay.Find("Display/ImageMenuBg/ButtonInquiry").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_guildControl.InquiryCharacter(m_selectedGuildCard.Value.MasterId);
        });
        trnfDisplay.Find("Display/ImageMenuBg/ButtonWhisper").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_guildControl.WhisperCharacter(m_selectedGuildCard.Value.MasterName);
        });
        trnfDisplay.Find("Display/ImageMenuBg/ButtonExplore").GetComponent<Button>().onClick.AddListener(ExploreGuild);

        m_toggleAuto = trnfDisplay.Find("ToggleAuto").GetComponent<Toggle>();
        // Flipping the auto toggle re-requests the list at once with the new value; the reply
        // arrives through UpdateGuildRequestGuildList.
        m_toggleAuto.onValueChanged.AddListener((value) =>
        {
            m_guildControl.SendGuildRequestGuildList(value);
        });
    }

    /// <summary>
    /// Syncs the content's children with m_guildCardList by index, one card per frame. Existing
    /// children are renamed, refilled and shown, and missing ones are created. Leftover children
    /// are hidden, not destroyed, so they can be reused. Example: 5 guilds and 3 children reuse 3
    /// and create 2 over 5 frames, while 2 guilds and 5 children refill 2 and hide 3.
    /// </summary>
    IEnumerator UpdateGuildCardList()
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
                // The child's name is set to the guild id because SelectGuildCard reads the
                // clicked object's name to find the guild.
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

        // Cleared last, so clicks stay blocked until every row is built. Callers that stop this
        // coroutine assign a new one to the field right away.
        m_updatingGuildList = null;
    }

    /// <summary>
    /// Instantiates a card under the list content and names it after the guild id. Position,
    /// rotation and scale are reset because SetParent keeps world placement.
    /// </summary>
    RectTransform CreateGuildCard(string sGuildId)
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
    /// Fills one row from guildCard, passing names through RTL.Convert when the language is "ar".
    /// Listeners are cleared first because rows are reused across refreshes and would otherwise
    /// stack click handlers.
    /// </summary>
    void AssembleGuildCard(Transform trnfCard, GuildCard guildCard)
    {
        if (Config.instance.Language == "ar")
        {
            trnfCard.Find("TextGuildName").GetComponent<Text>().text = RTL.Convert(guildCard.Name, RTL.NumberFormat.Keep, false);
            trnfCard.Find("TextLeaderName").GetComponent<Text>().text = RTL.Convert(guildCard.MasterName, RTL.NumberFormat.Keep, false);
        }
        else
        {
            trnfCard.Find("TextGuildName").GetComponent<Text>().text = guildCard.Name;
            trnfCard.Find("TextLeaderName").GetComponent<Text>().text = guildCard.MasterName;
        }

        // Member count is shown against GameConfig.GuildMemberMaxCount through format A27_TXT_048.
        trnfCard.Find("TextMemberCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A27_TXT_048"], guildCard.MemberCount, Config.instance.GameConfig.GuildMemberMaxCount);
        trnfCard.Find("TextBP").GetComponent<Text>().text = guildCard.BattlePower.ToString();
        trnfCard.Find("TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A27_TXT_051"], guildCard.Level);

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
    /// Handles a card click. The clicked card is the EventSystem's current selection, and its name
    /// is the guild id. Clicking the selected guild again only toggles its menu; clicking another
    /// guild moves the marker and menu to that card, stores it and opens the menu.
    /// </summary>
    void SelectGuildCard()
    {
        Transform trnfCard = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform;
        string SelectedGuildId = trnfCard.name;

        if (m_selectedGuildCard != null)
        {
            if (SelectedGuildId == m_selectedGuildCard.Value.GuildId)
            {
                // 선택하고자 하는 길드가 현재 선택된 길드와 같다면 밑에 출력했던 메뉴를 On/Off 하여 준다.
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

        // 선택한 길드 표기
        m_trnfGuildListSelectImage.SetParent(trnfCard);
        m_trnfGuildListSelectImage.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        m_trnfGuildListSelectImage.gameObject.SetActive(true);

        // 메뉴 Bg의 위치를 보정함.
        m_trnfGuildListMenuBg.SetParent(trnfCard);
        m_guildControl.SetMenuPosition(m_trnfGuildListMenuBg, m_guildControl.CheckOverMenu(m_trnfGuildListContent, m_trnfGuildListMenuBg, trnfCard));
        m_trnfGuildListMenuBg.SetParent(m_trnfGuildListContent.parent);

        // List.Find returns default(GuildCard) when no entry has this id, so the field then holds
        // a default value rather than null.
        m_selectedGuildCard = m_guildCardList.Find(gc => gc.GuildId == SelectedGuildId);

        OpenGuildMenu();
    }

    void OpenGuildMenu()
    {
        m_trnfGuildListMenuBg.gameObject.SetActive(true);
    }

    void CloseGuildMenu()
    {
        m_trnfGuildListMenuBg.gameObject.SetActive(false);
    }

    /// <summary>
    /// Needs a selected card; without one it shows toast A27_TXT_205 instead of sending. The
    /// outcome comes back through UpdateGuildApply.
    /// </summary>
    void ApplyGuild()
    {
        if (!m_selectedGuildCard.HasValue)
        {
            m_guildControl.DisplayToasting(Config.instance.Dic["A27_TXT_205"]);
            return;
        }

        m_guildControl.SendGuildApply(m_selectedGuildCard.Value.GuildId);
    }

    /// <summary>
    /// Opens the search popup with a localized title, body and button, passing
    /// SendGuildSearchByName as the callback; its result arrives in UpdateGuildSearchByName.
    /// </summary>
    void SearchGuild()
    {
        m_guildControl.OpenSearchPopup(Config.instance.Dic["A27_NAME_011"], Config.instance.Dic["A27_TXT_102"], Config.instance.Dic["A27_BTN_047"], m_guildControl.SendGuildSearchByName);
    }

    /// <summary>
    /// Uses the same guard as ApplyGuild; the returned guild is shown by UpdateGuildInfoOther.
    /// </summary>
    void ExploreGuild()
    {
        if (!m_selectedGuildCard.HasValue)
        {
            m_guildControl.DisplayToasting(Config.instance.Dic["A27_TXT_205"]);
            return;
        }

        m_guildControl.SendGuildInfoOther(m_selectedGuildCard.Value.GuildId);
    }

    /// <summary>
    /// Creates the info view once and keeps it, so later calls return at once. It is parented to
    /// this panel and its static labels are localized here, while AssembleGuildInfoDisplay fills
    /// the values each time.
    /// </summary>
    void CreateGuildInfoDisplay()
    {
        if (m_trnfGuildInfoDisplay != null)
        {
            return;
        }

        if (m_objGuildInfoDisplay == null)
        {
            m_objGuildInfoDisplay = Config.instance.LoadBundleAsset<GameObject>("gui_guild", "DisplayMyGuild");
        }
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
    /// Writes one guild's details into the info view, which must already exist. The layout is the
    /// "DisplayMyGuild" asset, so its input, apply, cancel and break buttons are hidden here, and
    /// gold and water each appear in two places. A disbanding guild shows the countdown and starts
    /// UpdateTime; otherwise the countdown is hidden.
    /// </summary>
    void AssembleGuildInfoDisplay(Guild guild)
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

        if (guild.IsDisbanding)
        {
            m_trnfGuildInfoDisplay.Find("Section1/RemainingTime/Text").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_236"];

            m_trnfGuildInfoDisplay.Find("Section1/RemainingTime").gameObject.SetActive(true);
            SetTime(guild);

            m_updateTime = StartCoroutine(UpdateTime(guild));
        }
        else
        {
            m_trnfGuildInfoDisplay.Find("Section1/RemainingTime").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Refreshes the countdown once per frame and treats DisbandRemainingTime as an end point on
    /// the Time.realtimeSinceStartup clock. It stops when the info view is gone or inactive, when
    /// the guild is null or no longer disbanding, or when the end point is reached; each exit
    /// leaves m_updateTime null.
    /// </summary>
    IEnumerator UpdateTime(Guild guild)
    {
        while (true)
        {
            if (m_trnfGuildInfoDisplay == null
                || !m_trnfGuildInfoDisplay.gameObject.activeInHierarchy)
            {
                if (m_updateTime != null)
                {
                    Debug.Log("#1");
                    StopCoroutine(m_updateTime);
                    m_updateTime = null;
                }
                yield break;
            }

            // 업데이트
            if (guild != null && guild.IsDisbanding)
            {
                SetTime(guild);
                if (guild.DisbandRemainingTime - Time.realtimeSinceStartup <= 0.0f)
                {
                    if (m_updateTime != null)
                    {
                        Debug.Log("#2");
                        StopCoroutine(m_updateTime);
                        m_updateTime = null;
                    }
                    yield break;
                }
            }
            else
            {
                if (m_updateTime != null)
                {
                    Debug.Log("#3");
                    StopCoroutine(m_updateTime);
                    m_updateTime = null;
                }
                yield break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Splits the seconds left into hours, minutes and seconds for format A27_TXT_245, each padded
    /// to two digits. Example: an end of 5000 at realtime 1274.5 leaves 3725.5, which is cast to
    /// 3725 and gives "01", "02", "05". A negative remainder is clamped to 0 and shows "00" three
    /// times, and more than 99 hours shows three digits because D2 is only a minimum width.
    /// </summary>
    void SetTime(Guild guild)
    {
        if (guild.IsDisbanding && m_trnfGuildInfoDisplay != null)
        {
            int nRemainingTime = (int)(guild.DisbandRemainingTime - Time.realtimeSinceStartup);
            if (nRemainingTime <= 0)
            {
                nRemainingTime = 0;
            }

            int nHour = nRemainingTime / 3600;
            nRemainingTime %= 3600;
            int nMin = nRemainingTime / 60;
            int nSec = nRemainingTime % 60;

            // Found once and cached. This holds because the info view is created only once and
            // never replaced.
            if (m_textRemainingTime == null)
            {
                m_textRemainingTime = m_trnfGuildInfoDisplay.Find("Section1/RemainingTime/Value").GetComponent<Text>();
                m_textRemainingTime.text = string.Format(Config.instance.Dic["A27_TXT_245"], nHour.ToString("D2"), nMin.ToString("D2"), nSec.ToString("D2"));
            }
            else
            {
                m_textRemainingTime.text = string.Format(Config.instance.Dic["A27_TXT_245"], nHour.ToString("D2"), nMin.ToString("D2"), nSec.ToString("D2"));
            }
        }
    }

    /// <summary>
    /// Clears the guild selection: hides the menu and marker and nulls m_selectedGuildCard, which
    /// the apply and explore guards check.
    /// </summary>
    void RelieveSelectGuild()
    {
        CloseGuildMenu();
        m_trnfGuildListSelectImage.gameObject.SetActive(false);
        m_selectedGuildCard = null;
    }

    /// <summary>
    /// Builds the invitation tab once. It caches the marker and content, localizes headers and
    /// buttons, hides the tab's auto toggle, and wires refuse-all and inquiry.
    /// </summary>
    void InitGuildInvitationList()
    {
        Transform trnfDisplay = m_trnfDisplay[2];
        m_trnfGuildInvitationSelectImage = trnfDisplay.Find("Display/ImageSelect");
        m_trnfGuildInvitationListContent = trnfDisplay.Find("Display/Viewport/Content");

        trnfDisplay.Find("Display/ImageTagBg/TextName").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_026"];
        trnfDisplay.Find("Display/ImageTagBg/TextMemberCount").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_027"];
        trnfDisplay.Find("Display/ImageTagBg/TextLevel").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_028"];
        trnfDisplay.Find("Display/ImageTagBg/TextApply").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_029"];

        trnfDisplay.Find("ButtonAllCancel/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_019"];
        trnfDisplay.Find("ButtonInquiry/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_020"];
        trnfDisplay.Find("ToggleAuto").gameObject.SetActive(false);

        trnfDisplay.Find("ButtonAllCancel").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_guildControl.SendGuildInviteRefuseAll();
        });
        trnfDisplay.Find("ButtonInquiry").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Inquiry needs a selected invitation; otherwise toast A27_TXT_205 is shown.
            if (m_selectedInvitation != null)
            {
                m_guildControl.SendGuildInfoOther(m_selectedInvitation.Value.GuildId);
            }
            else
            {
                m_guildControl.DisplayToasting(Config.instance.Dic["A27_TXT_205"]);
                return;
            }
        });
    }

    void DisplayGuildInvitationList()
    {

    }

    /// <summary>
    /// Uses the same index-based reuse as UpdateGuildCardList for invitation rows. One row is built
    /// per frame, missing rows are created, extra rows are hidden, and m_updatingInviteList is
    /// cleared at the end.
    /// </summary>
    IEnumerator UpdateGuildInvitationDisplay()
    {
        for (int i = 0; i < m_guildInvitationList.Count; i++)
        {
            RectTransform trnfInvitation;

            if (i >= m_trnfGuildInvitationListContent.childCount)
            {
                trnfInvitation = CreateGuildInvitationCard(m_guildInvitationList[i].GuildId);
                AssembleGuildInvitationCard(trnfInvitation, m_guildInvitationList[i]);
            }
            else
            {
                trnfInvitation = m_trnfGuildInvitationListContent.GetChild(i).GetComponent<RectTransform>();
                // Named after the guild id so RemoveInvitationCard can find the row by name.
                trnfInvitation.name = m_guildInvitationList[i].GuildId;
                AssembleGuildInvitationCard(trnfInvitation, m_guildInvitationList[i]);
                trnfInvitation.gameObject.SetActive(true);
            }

            yield return new WaitForEndOfFrame();
        }

        if (m_guildInvitationList.Count < m_trnfGuildInvitationListContent.childCount)
        {
            for (int i = m_guildInvitationList.Count; i < m_trnfGuildInvitationListContent.childCount; i++)
            {
                m_trnfGuildInvitationListContent.GetChild(i).gameObject.SetActive(false);
            }
        }

        m_updatingInviteList = null;
    }

    /// <summary>
    /// Loads the invitation row asset on first use, then instantiates, names and resets the row the
    /// same way CreateGuildCard does.
    /// </summary>
    RectTransform CreateGuildInvitationCard(string sGuildId)
    {
        if (m_objGuildInvitationCard == null)
        {
            m_objGuildInvitationCard = Config.instance.LoadBundleAsset<GameObject>("gui_guild", "GuildInvitation");
        }
        RectTransform trnfCard = Instantiate(m_objGuildInvitationCard).GetComponent<RectTransform>();
        trnfCard.transform.SetParent(m_trnfGuildInvitationListContent);
        trnfCard.name = sGuildId;
        trnfCard.anchoredPosition3D = Vector3.zero;
        trnfCard.rotation = Quaternion.Euler(Vector3.zero);
        trnfCard.localScale = Vector3.one;

        return trnfCard;
    }

    /// <summary>
    /// Fills one invitation row and rewires its three buttons, clearing listeners first because
    /// rows are reused. Accept and refuse store this row's guildCard in m_selectedInvitation before
    /// sending, since UpdateGuildInviteAccept and UpdateGuildInviteRefuse read that field when the
    /// reply comes back.
    /// </summary>
    void AssembleGuildInvitationCard(Transform trnf, GuildCard guildCard)
    {
        if (Config.instance.Language == "ar")
        {
            trnf.Find("TextName").GetComponent<Text>().text = RTL.Convert(guildCard.Name, RTL.NumberFormat.Keep, false);
        }
        else
        {
            trnf.Find("TextName").GetComponent<Text>().text = guildCard.Name;
        }
        trnf.Find("TextMemberCount").GetComponent<Text>().text = string.Format(Config.instance.Dic["A27_TXT_030"], guildCard.MemberCount, Config.instance.GameConfig.GuildMemberMaxCount);
        trnf.Find("TextLevel").GetComponent<Text>().text = string.Format(Config.instance.Dic["A27_TXT_031"], guildCard.Level);
        trnf.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_018"];
        trnf.Find("ButtonCancel/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_017"];

        trnf.GetComponent<Button>().onClick.RemoveAllListeners();
        trnf.GetComponent<Button>().onClick.AddListener(() =>
        {
            // Row clicks are silently ignored while rows are being rebuilt.
            if (m_updatingInviteList == null)
            {
                SelectInvitation();
            }
        });

        trnf.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        trnf.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_selectedInvitation = guildCard;
            m_guildControl.SendGuildInviteAccept(guildCard.GuildId);
        });

        trnf.Find("ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
        trnf.Find("ButtonCancel").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_selectedInvitation = guildCard;
            m_guildControl.SendGuildInviteRefuse(guildCard.GuildId);
        });
    }

    /// <summary>
    /// The id comes from m_guildControl.SearchObjectName(), while the marker is moved under the
    /// EventSystem's current selection. Clicking the invitation that is already selected does
    /// nothing, unlike guild cards, which toggle their menu.
    /// </summary>
    void SelectInvitation()
    {
        string sGuildId = m_guildControl.SearchObjectName();
        if (m_selectedInvitation != null)
        {
            if (sGuildId == m_selectedInvitation.Value.GuildId)
            {
                return;
            }
        }

        m_trnfGuildInvitationSelectImage.SetParent(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform);
        m_trnfGuildInvitationSelectImage.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        m_trnfGuildInvitationSelectImage.gameObject.SetActive(true);

        // As with guild cards, List.Find yields default(GuildCard) when the id is absent.
        m_selectedInvitation = m_guildInvitationList.Find(gi => gi.GuildId == sGuildId);
    }

    /// <summary>
    /// Hides the first child named sGuildId instead of destroying it. The next
    /// UpdateGuildInvitationDisplay run reassigns rows by index and can reuse it.
    /// </summary>
    void RemoveInvitationCard(string sGuildId)
    {
        m_trnfGuildInvitationListContent.Find(sGuildId).gameObject.SetActive(false);
    }

    void AddInvitationCard()
    {

    }

    /// <summary>
    /// Hides the invitation marker and clears m_selectedInvitation, which the inquiry button
    /// checks.
    /// </summary>
    void RelieveSelectInvitation()
    {
        m_trnfGuildInvitationSelectImage.gameObject.SetActive(false);
        m_selectedInvitation = null;
    }

    /// <summary>
    /// Maps a tab index to its layout name for m_guildControl.GetGuildObject; any index other than
    /// 0, 1 or 2 returns null.
    /// </summary>
    GameObject GetDisplayObject(int nDisplayIndex)
    {
        switch (nDisplayIndex)
        {
            case 0:   // 길드 결성
                return m_guildControl.GetGuildObject("DisplayGuildEstablish");

            case 1: // 길드 리스트
                return m_guildControl.GetGuildObject("DisplayGuildList");

            case 2: // 초대장
                return m_guildControl.GetGuildObject("DisplayGuildInvitation");

            default:
                return null;
        }
    }

    /// <summary>
    /// Takes the new guild's id and builds the character's Guild locally from m_sGuildName and the
    /// character's own id and name. The guild gets one member, zero gold and water and member grade
    /// 1, and then SwitchGuild(10) is called.
    /// </summary>
    public void UpdateGuildCreate(string sGuildId)
    {
        Character character = Config.instance.SelectedPlayCharacter;

        character.Guild = new Guild(sGuildId);
        character.Guild.Name = m_sGuildName;
        character.Guild.MasterId = character.CharacterAccountId;
        character.Guild.MasterName = character.Name;
        character.Guild.MemberCount = 1;
        character.Guild.Water = 0;
        character.Guild.Gold = 0;
        character.Guild.GuildMemberGrade = 1;
        character.Guild.Message = string.Empty;

        m_guildControl.SwitchGuild(10);
    }

    /// <summary>
    /// Shows another guild's details: creates the info view if needed, hides the guild list tab and
    /// fills the view. The view stays until a left tab is picked, which hides it again.
    /// </summary>
    public void UpdateGuildInfoOther(Guild guild)
    {
        if (m_trnfGuildInfoDisplay == null)
        {
            CreateGuildInfoDisplay();
        }
        if (m_trnfDisplay[1] != null)
        {
            m_trnfDisplay[1].gameObject.SetActive(false);
        }
        m_trnfGuildInfoDisplay.gameObject.SetActive(true);

        AssembleGuildInfoDisplay(guild);
    }

    /// <summary>
    /// Replaces the list with the search result. An empty GuildId adds nothing, so the list becomes
    /// empty and UpdateGuildCardList hides every row. Any running rebuild is stopped and restarted
    /// from the first row.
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
    /// Rebuilds m_guildCardList from the reply, clears the selection and restarts the row rebuild;
    /// an empty array leaves zero cards and hides all rows.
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
    /// True calls SwitchGuild(10); false shows toast A27_TXT_215 and keeps this panel.
    /// </summary>
    public void UpdateGuildApply(bool bIsMember)
    {
        if (bIsMember)
        {
            m_guildControl.SwitchGuild(10);
        }
        else
        {
            m_guildControl.DisplayToasting(Config.instance.Dic["A27_TXT_215"]);
        }
    }

    /// <summary>
    /// Rebuilds m_guildInvitationList from the reply, clears the invitation selection and restarts
    /// the row rebuild from the first row.
    /// </summary>
    public void UpdateGuildRequestGuildInviteList(PDGuild[] guilds)
    {
        m_guildInvitationList.Clear();
        for (int i = 0; i < guilds.Length; i++)
        {
            m_guildInvitationList.Add(new GuildCard(guilds[i]));
        }
        RelieveSelectInvitation();

        if (m_updatingInviteList != null)
        {
            StopCoroutine(m_updatingInviteList);
        }
        m_updatingInviteList = StartCoroutine(UpdateGuildInvitationDisplay());

        Debug.Log("길드 초대장 조회");
    }

    /// <summary>
    /// Uses the m_selectedInvitation stored by the accept button in AssembleGuildInvitationCard to
    /// give the character a Guild with that id and name before switching.
    /// </summary>
    public void UpdateGuildInviteAccept()
    {
        Config.instance.SelectedPlayCharacter.Guild = new Guild(m_selectedInvitation.Value.GuildId);
        Config.instance.SelectedPlayCharacter.Guild.Name = m_selectedInvitation.Value.Name;
        m_guildControl.SwitchGuild(10);
    }

    /// <summary>
    /// Drops the refused invitation stored by the cancel button. It hides the row by name, removes
    /// the first equal list entry and clears the selection, but rows are not rebuilt, so the hidden
    /// row stays in place until the next refresh.
    /// </summary>
    public void UpdateGuildInviteRefuse()
    {
        RemoveInvitationCard(m_selectedInvitation.Value.GuildId);
        m_guildInvitationList.Remove(m_selectedInvitation.Value);
        RelieveSelectInvitation();
    }

    /// <summary>
    /// Empties the list and reruns the rebuild, which with zero entries hides every row.
    /// </summary>
    public void UpdateGuildInviteRefuseAll()
    {
        m_guildInvitationList.Clear();
        RelieveSelectInvitation();

        if (m_updatingInviteList != null)
        {
            StopCoroutine(m_updatingInviteList);
        }
        m_updatingInviteList = StartCoroutine(UpdateGuildInvitationDisplay());
    }

    /// <summary>
    /// Stores the negation of m_bUserAutoJoin, so with its initial false GuildAutoJoinRefused
    /// becomes true.
    /// </summary>
    public void UpdateGuildChangeAutoJoinRefused()
    {
        Config.instance.SelectedPlayCharacter.GuildAutoJoinRefused = !m_bUserAutoJoin;
        Debug.Log("변경 성공");
    }

    public void UpdateGuildApplicationAcceptEvent()
    {
        m_guildControl.SwitchGuild(10);
    }

    /// <summary>
    /// Switches only when the character already has a Guild; otherwise nothing happens.
    /// </summary>
    public void UpdateGuildInvitedEvent()
    {
        if (Config.instance.SelectedPlayCharacter.Guild != null)
        {
            m_guildControl.SwitchGuild(10);
        }
    }
}
