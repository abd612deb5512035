/*
 * Drives a tabbed settings window with four panels: account and session actions, sound and
 * graphics, refusal and display options, and push notifications. Awake seeds missing PlayerPrefs
 * defaults, sets the labels, wires the tab toggles and turns on the first tab. Each tab change
 * goes through OnValueChangedMenu, which hides the other panels and calls InstantiateMenu; that
 * method builds a panel from the "gui_system" bundle on its first visit and reactivates it
 * afterwards. Local choices are saved to PlayerPrefs, character and account choices go out through
 * the public events, and account linking and the server push flag use command objects whose
 * Finished handlers update the UI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Panel and sub-popup transforms are kept in fields that stay null until they are found or
/// instantiated. The null checks throughout this class use that to decide whether to build an
/// object or reactivate it.
/// </summary>
public class PopupConfigControl : MonoBehaviour
{
    /// <summary>
    /// Raised with the inverse of the background-music toggle, so true means mute. It is raised
    /// only when the stored state really changes.
    /// </summary>
    public event MuteSoundDelegate MuteBGMSound;
    public delegate void MuteSoundDelegate(bool isOn);

    /// <summary>
    /// Carries the character refusal choices. nType 0, 1, 2 and 3 come from refusal toggles
    /// Toggle0, Toggle1, Toggle2 and Toggle4, in that order.
    /// </summary>
    public event GamePreferencesSettingDelegate GamePreferencesSetting;
    public delegate void GamePreferencesSettingDelegate(int nType, bool bValue);

    /// <summary>
    /// Carries four push flags in a fixed order: the master toggle first, then child toggles 0, 1
    /// and 2, as built by SetAccountPreferencesSetting.
    /// </summary>
    public event AccountPreferencesSettingDelegate AccountPreferencesSetting;
    public delegate void AccountPreferencesSettingDelegate(List<bool> list);

    /// <summary>
    /// Carries 1, 2 or 3 from the homepage, customer-centre and coupon link buttons.
    /// </summary>
    public event GoLinkDelegate GoLink;
    public delegate void GoLinkDelegate(int nDv);

    /// <summary>
    /// Raised every time the account-link login popup is destroyed, whether linking succeeded or
    /// failed.
    /// </summary>
    public event ClosePopupDelegate ClosePopupEvent;
    public delegate void ClosePopupDelegate();

	/// <summary>
	/// Root that holds the tab list; each panel instance is parented under it.
	/// </summary>
	private Transform m_trnfBg = null;
    /// <summary>
    /// Parent for the leave and alarm sub-popups created on demand.
    /// </summary>
    private Transform m_trnfPopup = null;

    private GameUI m_GameUI = null;
    /// <summary>
    /// Login popup opened most recently for linking. DestroyLoginPopup destroys whatever object
    /// this field refers to.
    /// </summary>
    private GameObject m_goLogin = null;

	/// <summary>
	/// Panels for tabs 0 to 3. Each stays null until Awake finds it under the background or
	/// InstantiateDisplay creates it, and OnValueChangedMenu hides only the ones that exist.
	/// </summary>
	private Transform m_trnfLogOut = null;
	private Transform m_trnfSoundGraphic = null;
	private Transform m_trnfDeny = null;
    private Transform m_trnfPushAlarm = null;
    /// <summary>
    /// Background children of the lazily created sub-popups. Showing and hiding acts on their
    /// parent frame, not on these transforms.
    /// </summary>
    private Transform m_trnfPopupLeave = null;
    private Transform m_trnfPopupAlarm = null;

    /// <summary>
    /// Index of the visible tab. InitParameter sets it to -1, so the first tab selection always
    /// differs from it and builds a panel.
    /// </summary>
    private int m_nMenu = 0;
    /// <summary>
    /// Confirmation code the player must type in the leave popup. It is shown in that popup and
    /// compared in WithDrawalAccountAceepted.
    /// </summary>
    private string KeyCode = string.Empty;
    /// <summary>
    /// Engine quality level clamped to 0..3, because the stored level is used directly as the index
    /// of graphics toggles Toggle0 to Toggle3. For example, an engine level of 5 becomes 3.
    /// </summary>
    private int m_nQualityLevel = 0;

    private Text m_textLeavePanel = null;

	private void Awake()
	{
		// Any panel not found here stays null and is created from the bundle the first time its
		// tab is selected.
		m_trnfBg = transform.Find("PopupBackground");
        m_trnfPopup = transform.Find("Popup");
        m_trnfLogOut = m_trnfBg.Find("Display0");
        m_trnfSoundGraphic = m_trnfBg.Find("Display1");
        m_trnfDeny = m_trnfBg.Find("Display2");
        m_trnfPushAlarm = m_trnfBg.Find("Display3");
        m_GameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        // Clamped before SetPlayerPrefsSettting runs, because that method stores this value as the
        // default quality.
        m_nQualityLevel = Mathf.Clamp(QualitySettings.GetQualityLevel(), 0, 3);

        InitParameter();
        SetPlayerPrefsSettting();
        InitString();
        InitButton();

        // Turning the first tab on fires its listener. With m_nMenu at -1, that selects tab 0 and
        // builds or shows the account panel.
        m_trnfBg.Find("MenuList/Menu0").GetComponent<Toggle>().isOn = true;
    }

    /// <summary>
    /// Writes the window title and the four tab labels from the Config dictionary.
    /// OnValueChangedMenu later rewrites the tab labels with colour tags.
    /// </summary>
    private void InitString()
    {
        m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A18_NAME_004"];
        Transform trnf = null;

        trnf = m_trnfBg.Find("MenuList");
        trnf.Find("Menu0/Text").GetComponent<Text>().text = Config.instance.Dic["A18_BTN_005"];
        trnf.Find("Menu1/Text").GetComponent<Text>().text = Config.instance.Dic["A18_BTN_006"];
        trnf.Find("Menu2/Text").GetComponent<Text>().text = Config.instance.Dic["A18_BTN_007"];
        trnf.Find("Menu3/Text").GetComponent<Text>().text = Config.instance.Dic["A18_BTN_008"];
    }

    private void InitParameter()
    {
        m_nMenu = -1;
        // The code is read once here, so it stays fixed for the life of this component.
        KeyCode = Config.instance.Dic["QUITCODE_0001"];
    }

	/// <summary>
	/// Each tab toggle forwards both on and off changes together with its own index.
	/// OnValueChangedMenu ignores the off events.
	/// </summary>
	private void InitButton()
	{
		Transform trnf = null;

        trnf = m_trnfBg.Find("MenuList");

		trnf.Find("Menu0").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value)
		{
			OnValueChangedMenu(value, 0);
		});
 
		trnf.Find("Menu1").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value)
		{
			OnValueChangedMenu(value, 1);
		});
 
		trnf.Find("Menu2").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value)
		{
			OnValueChangedMenu(value, 2);
		});
		
		trnf.Find("Menu3").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value)
		{
			OnValueChangedMenu(value, 3);
		});

        // The fourth tab has a listener but its toggle is hidden, so this tab list cannot open the
        // push panel unless the toggle is activated again.
        trnf.Find("Menu3").gameObject.SetActive(false);
	}

    /// <summary>
    /// Writes a default only for keys that are missing, so saved choices survive every start. Both
    /// sound keys default to ON, quality defaults to the clamped engine level, and the three hide
    /// options and ShowHelp default to OFF.
    /// </summary>
    private void SetPlayerPrefsSettting()
    {
        if (!PlayerPrefs.HasKey("BackgroundSoundId"))
        {
            PlayerPrefs.SetInt("BackgroundSoundId", (int)EnGamePreferencesSetting.ON);
        }

        if (!PlayerPrefs.HasKey("SfxSoundId"))
        {
            PlayerPrefs.SetInt("SfxSoundId", (int)EnGamePreferencesSetting.ON);
        }

        if (!PlayerPrefs.HasKey("QualityLevelId"))
        {
            PlayerPrefs.SetInt("QualityLevelId", m_nQualityLevel);
        }

        if (!PlayerPrefs.HasKey("NotLoadingEffectId"))
        {
            PlayerPrefs.SetInt("NotLoadingEffectId", (int)EnGamePreferencesSetting.OFF);
        }

        if (!PlayerPrefs.HasKey("NotLoadingUserId"))
        {
            PlayerPrefs.SetInt("NotLoadingUserId", (int)EnGamePreferencesSetting.OFF);
        }

        if (!PlayerPrefs.HasKey("NotLoadingMyPetId"))
        {
            PlayerPrefs.SetInt("NotLoadingMyPetId", (int)EnGamePreferencesSetting.OFF);
        }

        if (!PlayerPrefs.HasKey("ShowHelp"))
        {
            PlayerPrefs.SetInt("ShowHelp", (int)EnGamePreferencesSetting.OFF);
        } 
    }

	/// <summary>
	/// Refreshes the sound and graphics toggles from stored values on every visit. The listeners
	/// stay attached, which causes no echo: the music listener raises MuteBGMSound only on a real
	/// change, and each quality listener acts only when the stored level differs from its own.
	/// </summary>
	private void GetPlayerPrefsSetting_SoundGraphic()
	{
		Transform trnf = null;

		trnf = m_trnfSoundGraphic.Find("ImageSound/Toggles");
		trnf.Find("Toggle0").GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("BackgroundSoundId") == (int)EnGamePreferencesSetting.ON ? true : false;
		trnf.Find("Toggle1").GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("SfxSoundId") == (int)EnGamePreferencesSetting.ON ? true : false;

		trnf = m_trnfSoundGraphic.Find("ImageGraphic/Toggles");
		// The stored level becomes the toggle suffix, so it must stay within Toggle0 to Toggle3.
		// MEDIUM is used only when the key is missing.
		trnf.Find("Toggle" + PlayerPrefs.GetInt("QualityLevelId", (int)EnGamePreferencesSetting.MEDIUM)).GetComponent<Toggle>().isOn = true;//저장된값으로 표출
	}

    /// <summary>
    /// Rebuilds the listeners on every visit. Removing them first keeps the restored values from
    /// being sent back out as changes; they are added again at the end.
    /// </summary>
    private void GetPlayerPrefsSetting_Deny()
    {
        Transform trnf = null;

        trnf = m_trnfDeny.Find("Toggles");

        trnf.Find("Toggle0").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnf.Find("Toggle1").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnf.Find("Toggle2").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnf.Find("Toggle3").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnf.Find("Toggle4").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnf.Find("Toggle5").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnf.Find("Toggle6").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        trnf.Find("Toggle7").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();

        // Toggles 0, 1, 2 and 4 mirror flags on the selected character. Toggles 3, 5, 6 and 7
        // mirror PlayerPrefs entries, where ON counts as checked.
        trnf.Find("Toggle0").GetComponent<Toggle>().isOn = Config.instance.SelectedPlayCharacter.PartyInviteRefused;//파티초대 거부
        trnf.Find("Toggle1").GetComponent<Toggle>().isOn = Config.instance.SelectedPlayCharacter.WhisperRefused;//귓속말 초대거부
        trnf.Find("Toggle2").GetComponent<Toggle>().isOn = Config.instance.SelectedPlayCharacter.TradeRequestRefused;//거래 초대 거부
        trnf.Find("Toggle3").GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("NotLoadingEffectId") == (int)EnGamePreferencesSetting.ON ? true : false;//UI 이펙트 표출 OFF
        trnf.Find("Toggle4").GetComponent<Toggle>().isOn = Config.instance.SelectedPlayCharacter.DualRequestRefused;//듀얼 초대 거부
        trnf.Find("Toggle5").GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("NotLoadingUserId") == (int)EnGamePreferencesSetting.ON ? true : false;//외형 표시 OFF
        trnf.Find("Toggle6").GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("NotLoadingMyPetId") == (int)EnGamePreferencesSetting.ON ? true : false;//펫 표시 OFF
        trnf.Find("Toggle7").GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("ShowHelp") == (int)EnGamePreferencesSetting.ON ? true : false;//구경하기 허용

        // The type numbers are sequential while the toggle indices skip 3, so Toggle4 sends type
        // 3. Toggles 3 and 7 only save. Toggles 5 and 6 also update the running game.
        trnf.Find("Toggle0").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value) { SetGameConfig(0, value); });
        trnf.Find("Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value) { SetGameConfig(1, value); });
        trnf.Find("Toggle2").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value) { SetGameConfig(2, value); });
        trnf.Find("Toggle3").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value) { PlayerPrefs.SetInt("NotLoadingEffectId", value == true ? 1 : 0); });
        trnf.Find("Toggle4").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value) { SetGameConfig(3, value); });
        trnf.Find("Toggle5").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value) { OnValueChangedNotLoadingUsers(value); });
        trnf.Find("Toggle6").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value) { OnValueChangedNotLoadingMyPet(value); });
        trnf.Find("Toggle7").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value) { PlayerPrefs.SetInt("ShowHelp", value == true ? 1 : 0); });
    }

    /// <summary>
    /// Forwards the caller's type and value unchanged to GamePreferencesSetting.
    /// </summary>
    public void SetGameConfig(int nType, bool bValue)
    {
        GamePreferencesSetting(nType, bValue);
    }

    /// <summary>
    /// Follows the same remove, restore and re-add pattern as the refusal panel. The three child
    /// toggles are usable only while the master toggle is on.
    /// </summary>
    private void GetPlayerPrefsSetting_PushAlarm()
    {
        Transform ToggleParent = m_trnfPushAlarm.Find("Toggles");

        m_trnfPushAlarm.Find("Toggle").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        // Clearing the listeners first means restoring the character's flags below does not
        // trigger SetAccountPreferencesSetting.
        ToggleParent.Find("Toggle0").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        ToggleParent.Find("Toggle1").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        ToggleParent.Find("Toggle2").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();

        ToggleParent.Find("Toggle0").GetComponent<Toggle>().isOn = Config.instance.SelectedPlayCharacter.TrainingTimePushEnabled;
        ToggleParent.Find("Toggle1").GetComponent<Toggle>().isOn = Config.instance.SelectedPlayCharacter.FieldOfHonorRankingChangePushEnabled;
        ToggleParent.Find("Toggle2").GetComponent<Toggle>().isOn = Config.instance.SelectedPlayCharacter.ReceiveMailPushEnabled;
        m_trnfPushAlarm.Find("Toggle").GetComponent<Toggle>().isOn = Config.instance.SelectedPlayCharacter.PushEnabled;

        // Locks the children whenever the restored master flag is off, without changing their
        // stored values.
        if(m_trnfPushAlarm.Find("Toggle").GetComponent<Toggle>().isOn == false)
        {
            ToggleParent.Find("Toggle0").GetComponent<Toggle>().interactable = false;
            ToggleParent.Find("Toggle1").GetComponent<Toggle>().interactable = false;
            ToggleParent.Find("Toggle2").GetComponent<Toggle>().interactable = false;
        }
        else
        {
            ToggleParent.Find("Toggle0").GetComponent<Toggle>().interactable = true;
            ToggleParent.Find("Toggle1").GetComponent<Toggle>().interactable = true;
            ToggleParent.Find("Toggle2").GetComponent<Toggle>().interactable = true;
        }

        // The master listener drops the child listeners first, so forcing all three children on or
        // off does not send AccountPreferencesSetting once per child. After the listeners are
        // re-added, one report follows. For example, switching the master off clears and locks the
        // children and sends false, false, false, false once.
        m_trnfPushAlarm.Find("Toggle").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value)
        {
            ToggleParent.Find("Toggle0").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
            ToggleParent.Find("Toggle1").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
            ToggleParent.Find("Toggle2").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();

            if (value == false)
            {
                m_trnfPushAlarm.Find("Toggles/Toggle0").GetComponent<Toggle>().interactable = false;
                m_trnfPushAlarm.Find("Toggles/Toggle1").GetComponent<Toggle>().interactable = false;
                m_trnfPushAlarm.Find("Toggles/Toggle2").GetComponent<Toggle>().interactable = false;
                m_trnfPushAlarm.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn = false;
                m_trnfPushAlarm.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = false;
                m_trnfPushAlarm.Find("Toggles/Toggle2").GetComponent<Toggle>().isOn = false;
            }
            else
            {
                // Turning the master on switches all three children on, not back to their earlier
                // values, before unlocking them.
                m_trnfPushAlarm.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
                m_trnfPushAlarm.Find("Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
                m_trnfPushAlarm.Find("Toggles/Toggle2").GetComponent<Toggle>().isOn = true;
                m_trnfPushAlarm.Find("Toggles/Toggle0").GetComponent<Toggle>().interactable = true;
                m_trnfPushAlarm.Find("Toggles/Toggle1").GetComponent<Toggle>().interactable = true;
                m_trnfPushAlarm.Find("Toggles/Toggle2").GetComponent<Toggle>().interactable = true;
            }

            ToggleParent.Find("Toggle0").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool a) { SetAccountPreferencesSetting(); });
            ToggleParent.Find("Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool a) { SetAccountPreferencesSetting(); });
            ToggleParent.Find("Toggle2").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool a) { SetAccountPreferencesSetting(); });

            SetAccountPreferencesSetting();
        });

        // Initial child listeners. Any single change reports the full four-flag list.
        ToggleParent.Find("Toggle0").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool value) { SetAccountPreferencesSetting(); });
        ToggleParent.Find("Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool value) { SetAccountPreferencesSetting(); });
        ToggleParent.Find("Toggle2").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool value) { SetAccountPreferencesSetting(); });
    }

    /// <summary>
    /// Reads every toggle at call time, so the list reflects the whole panel no matter which toggle
    /// changed. The list order is the master, then Toggle0, Toggle1 and Toggle2.
    /// </summary>
    public void SetAccountPreferencesSetting()
    {
        List<bool> list = new List<bool>();
        
        Transform ToggleParent = m_trnfPushAlarm.Find("Toggles");
        
        list.Add(m_trnfPushAlarm.Find("Toggle").GetComponent<Toggle>().isOn);
        list.Add(ToggleParent.Find("Toggle0").GetComponent<Toggle>().isOn);
        list.Add(ToggleParent.Find("Toggle1").GetComponent<Toggle>().isOn);
        list.Add(ToggleParent.Find("Toggle2").GetComponent<Toggle>().isOn);
        
        AccountPreferencesSetting(list);
    }

	/// <summary>
	/// Runs once, when the account panel is first created. It fills the version text, the account
	/// area, the four action buttons and the link buttons.
	/// </summary>
	private void InitLogOut()
	{
        // Left text shows the numeric version code and right text shows the version string, both
        // from Config.
        m_trnfLogOut.Find("TextLeft").GetComponent<Text>().text = Config.instance.VersionCode.ToString();
        m_trnfLogOut.Find("TextRight").GetComponent<Text>().text = Config.instance.Version;

		Transform trnf = null;

        trnf = m_trnfLogOut.Find("RightPanel/Buttons");
        trnf.Find("Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_081"];
        trnf.Find("Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A18_BTN_010"];
        trnf.Find("Button2/Text").GetComponent<Text>().text = Config.instance.Dic["A18_BTN_011"];
        trnf.Find("Button3/Text").GetComponent<Text>().text = Config.instance.Dic["A18_BTN_012"];

        // In Calraro mode the link button is always shown and the server change button is hidden.
        // Otherwise the link button is shown only for UID accounts, and linked accounts see their
        // ID and provider icon instead.
        if (Config.instance.ServiceMode == EnServiceMode.Calraro)
        {
            trnf.Find("Button0").gameObject.SetActive(true);
            m_trnfLogOut.Find("RightPanel/ImageIdBackground").gameObject.SetActive(false);
            m_trnfLogOut.Find("RightPanel").GetComponent<VerticalLayoutGroup>().childAlignment = TextAnchor.MiddleCenter;

            trnf.Find("Button1").gameObject.SetActive(false);
        }
        else
        {
            // Outside Calraro mode, guests see the link button with the ID area hidden and the
            // buttons centred. Linked accounts see their user ID and left-aligned content instead.
            if(Config.instance.CurrentUser.userType == UserType.kType_Guest)
            {
                trnf.Find("Button0").gameObject.SetActive(true);
                m_trnfLogOut.Find("RightPanel/ImageIdBackground").gameObject.SetActive(false);
                m_trnfLogOut.Find("RightPanel").GetComponent<VerticalLayoutGroup>().childAlignment = TextAnchor.MiddleCenter;
            }
            else
            {
                trnf.Find("Button0").gameObject.SetActive(false);
                m_trnfLogOut.Find("RightPanel").GetComponent<VerticalLayoutGroup>().childAlignment = TextAnchor.MiddleLeft;
                m_trnfLogOut.Find("RightPanel/ImageIdBackground/ImageName/TextName").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_181"];
                m_trnfLogOut.Find("RightPanel/ImageIdBackground/GameObjectId/TextId").GetComponent<Text>().text = Config.instance.CurrentUser.userId.ToString();
                // Only the Facebook and Google account types swap the icon sprite. Other linked
                // types keep the icon from the asset.
                if (Config.instance.CurrentUser.userType == UserType.kType_Facebook)
                {
                    m_trnfLogOut.Find("RightPanel/ImageIdBackground/GameObjectId/ImageIcon").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_system", "ico_setfacebook_01");   
                } else if(Config.instance.CurrentUser.userType == UserType.kType_Google)
                {
                    m_trnfLogOut.Find("RightPanel/ImageIdBackground/GameObjectId/ImageIcon").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_system", "ico_setgoogle_01");
                }

                m_trnfLogOut.Find("RightPanel/ImageIdBackground").gameObject.SetActive(true);
            }
        }

        // Buttons that the branches above hid still get listeners, so showing them later needs no
        // extra wiring.
        trnf.Find("Button0").GetComponent<Button>().onClick.AddListener(delegate() { LinkAccount(); });
		trnf.Find("Button1").GetComponent<Button>().onClick.AddListener(delegate() { SelectOtherServer(); });
		trnf.Find("Button2").GetComponent<Button>().onClick.AddListener(delegate() { SelectOtherCharacter(); });
		trnf.Find("Button3").GetComponent<Button>().onClick.AddListener(delegate() { ExitGame(); });

		trnf = m_trnfLogOut.Find("Links");
		trnf.Find("ButtonHompage/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_069"];
		trnf.Find("ButtonCsCenter/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_028"];
		trnf.Find("ButtonCoupon/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_070"];

		// Listeners are cleared before adding, so each link button raises exactly one GoLink per
		// click.
		trnf.Find("ButtonHompage").GetComponent<Button>().onClick.RemoveAllListeners();
		trnf.Find("ButtonHompage").GetComponent<Button>().onClick.AddListener(delegate() { OnGoLink(1); });
		trnf.Find("ButtonCsCenter").GetComponent<Button>().onClick.RemoveAllListeners();
		trnf.Find("ButtonCsCenter").GetComponent<Button>().onClick.AddListener(delegate() { OnGoLink(2); });

		trnf.Find("ButtonCoupon").GetComponent<Button>().onClick.RemoveAllListeners();
		trnf.Find("ButtonCoupon").GetComponent<Button>().onClick.AddListener(delegate() { OnGoLink(3); });

        // The coupon button's visibility comes from a per-platform system setting: useTicketIOSYn
        // on iOS and useTicketAOSYn on every other platform. The value is lower-cased and compared
        // to "y", and a missing key hides the button. For example, "Y" becomes "y", CompareTo
        // returns 0 and the button shows, while "N" or "yes" hides it.
        if (Config.instance.PlatformID == EnPlatformID.IOS)
        {
            if (Config.instance.SystemSettingList.ContainsKey("useTicketIOSYn"))
            {
                trnf.Find("ButtonCoupon").gameObject.SetActive(Config.instance.SystemSettingList["useTicketIOSYn"].ToLower().CompareTo("y") == 0 ? true : false);
            }
            else
            {
                trnf.Find("ButtonCoupon").gameObject.SetActive(false);
            }
        }
        else
        {
            if (Config.instance.SystemSettingList.ContainsKey("useTicketAOSYn"))
            {
                trnf.Find("ButtonCoupon").gameObject.SetActive(Config.instance.SystemSettingList["useTicketAOSYn"].ToLower().CompareTo("y") == 0 ? true : false);
            }
            else
            {
                trnf.Find("ButtonCoupon").gameObject.SetActive(false);
            }
        }
    }

	/// <summary>
	/// Raises GoLink with the number the clicked link button passed in.
	/// </summary>
	private void OnGoLink(int nDv)
	{
		GoLink(nDv);
	}

	/// <summary>
	/// Runs once, when the sound and graphics panel is first created. It sets the labels and
	/// attaches listeners that stay for the life of the panel.
	/// </summary>
	private void InitSoundGraphic()
	{
		m_trnfSoundGraphic.Find("ImageSound/Text").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_031"];
		m_trnfSoundGraphic.Find("ImageGraphic/Text").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_034"];

		Transform trnf = null;

		trnf = m_trnfSoundGraphic.Find("ImageSound/Toggles");
		trnf.Find("Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_032"];
		trnf.Find("Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_033"];

        // Reads the previous music state before saving the new one, with ON as the default when
        // the key is missing. MuteBGMSound fires only when the two differ and carries the inverse.
        // For example, stored ON and the player turning music off gives value false and isOnPre
        // true, so MuteBGMSound(true) is raised.
        trnf.Find("Toggle0").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value)
        {
            bool isOnPre = PlayerPrefs.GetInt("BackgroundSoundId", (int)EnGamePreferencesSetting.ON) == (int)EnGamePreferencesSetting.ON ? true : false;
            PlayerPrefs.SetInt("BackgroundSoundId", value == true ? (int)EnGamePreferencesSetting.ON : (int)EnGamePreferencesSetting.OFF);
            if (value != isOnPre)
            {
                MuteBGMSound(!value);
            }
        });
		// The effects toggle only saves its state and raises no event.
		trnf.Find("Toggle1").GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value) { PlayerPrefs.SetInt("SfxSoundId", value == true ? (int)EnGamePreferencesSetting.ON : (int)EnGamePreferencesSetting.OFF); });

		trnf = m_trnfSoundGraphic.Find("ImageGraphic/Toggles");
		trnf.Find("Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_036"];
		trnf.Find("Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_052"];
		trnf.Find("Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_035"];
		trnf.Find("Toggle3/Label").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_053"];

		// Each quality listener ignores its bool and acts only when the stored level differs from
		// its own. It then saves the level, opens the alarm popup and sets the message. The
		// message is set after OpenAlarmPopup because the first open runs InitPopupAlarm, which
		// writes its default message and would otherwise overwrite this one. The level is only
		// stored; this code does not call QualitySettings.
		trnf.Find("Toggle" + (int)EnGamePreferencesSetting.VERY_LOW).GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value) { if (PlayerPrefs.GetInt("QualityLevelId") != (int)EnGamePreferencesSetting.VERY_LOW) { PlayerPrefs.SetInt("QualityLevelId", (int)EnGamePreferencesSetting.VERY_LOW); OpenAlarmPopup(); m_trnfPopupAlarm.Find("ImageBg/Text").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_050"]; } });
		trnf.Find("Toggle" + (int)EnGamePreferencesSetting.LOW).GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value) { if (PlayerPrefs.GetInt("QualityLevelId") != (int)EnGamePreferencesSetting.LOW) { PlayerPrefs.SetInt("QualityLevelId", (int)EnGamePreferencesSetting.LOW); OpenAlarmPopup(); m_trnfPopupAlarm.Find("ImageBg/Text").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_050"]; } });
		trnf.Find("Toggle" + (int)EnGamePreferencesSetting.MEDIUM).GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value) { if (PlayerPrefs.GetInt("QualityLevelId") != (int)EnGamePreferencesSetting.MEDIUM) { PlayerPrefs.SetInt("QualityLevelId", (int)EnGamePreferencesSetting.MEDIUM); OpenAlarmPopup(); m_trnfPopupAlarm.Find("ImageBg/Text").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_050"]; } });
		trnf.Find("Toggle" + (int)EnGamePreferencesSetting.VERY_HIGH).GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool value) { if (PlayerPrefs.GetInt("QualityLevelId") != (int)EnGamePreferencesSetting.VERY_HIGH) { PlayerPrefs.SetInt("QualityLevelId", (int)EnGamePreferencesSetting.VERY_HIGH); OpenAlarmPopup(); m_trnfPopupAlarm.Find("ImageBg/Text").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_050"]; } });
	}

	/// <summary>
	/// Runs once, when the refusal panel is first created. It sets the labels and makes the panel's
	/// button open the leave popup.
	/// </summary>
	private void InitDeny()
	{
		m_trnfDeny.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A18_BTN_020"];
		m_trnfDeny.Find("Button").GetComponent<Button>().onClick.AddListener(delegate() { OpenLeavePopup(); });

		Transform trnf = null;

		trnf = m_trnfDeny.Find("Toggles");
		trnf.Find("Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_037"];
		trnf.Find("Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_038"];
		trnf.Find("Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_039"];
		trnf.Find("Toggle3/Label").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_040"];
		trnf.Find("Toggle4/Label").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_041"];
		trnf.Find("Toggle5/Label").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_042"];
		trnf.Find("Toggle6/Label").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_054"];
		trnf.Find("Toggle7/Label").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_057"];
	}

	/// <summary>
	/// Runs once, when the push panel is first created. In Calraro mode it also reveals
	/// ToggleEnter; in other modes that toggle keeps its asset state.
	/// </summary>
	private void InitPushAlarm()
	{
        m_trnfPushAlarm.Find("Toggle/Label").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_046"];

        Transform trnf = m_trnfPushAlarm.Find("Toggles");
		trnf.Find("Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_047"];
		trnf.Find("Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_048"];
        trnf.Find("Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_049"];

        if(Config.instance.ServiceMode == EnServiceMode.Calraro)
        {
            m_trnfPushAlarm.Find("ToggleEnter/Label").GetComponent<Text>().text = Config.instance.Dic["A18_BTN_022"];

            // GetPush runs asynchronously, so ToggleEnter gets the server's value only when
            // OnGetPushNACommand_Finished runs.
            GetPush();
            m_trnfPushAlarm.Find("ToggleEnter").gameObject.SetActive(true);
        }
	}


	/// <summary>
	/// Runs once, on the first opening of the leave popup. It shows KeyCode for the player to type
	/// back and wires the three buttons.
	/// </summary>
	private void InitPopupLeave()
	{
        m_trnfPopupLeave.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A18_NAME_005"];
        m_trnfPopupLeave.Find("ImageBg/TextContent").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_043"];
		m_trnfPopupLeave.Find("ImageBg/TextDetail").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_044"];
		m_trnfPopupLeave.Find("ImageBg/Text").GetComponent<Text>().text = KeyCode;
        ArabicSwitcher.SetDummyText(m_textLeavePanel, m_trnfPopupLeave.Find("ImageBg/Image").GetComponent<InputField>());
        m_trnfPopupLeave.Find("Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A18_BTN_014"];
		m_trnfPopupLeave.Find("Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A18_BTN_015"];

		// Confirm checks the typed code. Cancel and the close button both clear the input and hide
		// the popup.
		m_trnfPopupLeave.Find("Buttons/Button0").GetComponent<Button>().onClick.AddListener(delegate() { WithDrawalAccountAceepted(); });
		m_trnfPopupLeave.Find("Buttons/Button1").GetComponent<Button>().onClick.AddListener(delegate() { CloseLeavePopup(); });
		m_trnfPopupLeave.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(delegate() { CloseLeavePopup(); });
	}

	/// <summary>
	/// Writes the default message once. Callers such as the quality listeners may overwrite it
	/// after opening the popup.
	/// </summary>
	private void InitPopupAlarm()
	{
		m_trnfPopupAlarm.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A18_NAME_006"];
		m_trnfPopupAlarm.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A18_BTN_016"];
		m_trnfPopupAlarm.Find("ImageBg/Text").GetComponent<Text>().text = Config.instance.Dic["A18_TXT_045"];

		m_trnfPopupAlarm.Find("Button").GetComponent<Button>().onClick.AddListener(delegate() { CloseAlarmPopup(); });
		m_trnfPopupAlarm.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(delegate() { CloseAlarmPopup(); });
	}

    /// <summary>
    /// The unregister track event is sent on every opening. The popup object itself is built only
    /// on the first call.
    /// </summary>
    private void OpenLeavePopup()
    {
        Config.instance.SendTrackEvent("unregister");

        if (m_trnfPopupLeave == null)
        {
            GameObject popup = Config.instance.LoadBundleAsset<GameObject>("gui_system", "LeavePopup");

            //  팝업 생성
            popup = Instantiate(popup);
            m_trnfPopupLeave = popup.transform.Find("PopupBackground");

            // The frame is the prefab root. It is parented under the popup holder with zero
            // offsets so its edges sit on its anchors, at unit scale and with no rotation. This
            // frame is what later closes and reopens hide and show.
            RectTransform rtFrame = m_trnfPopupLeave.parent.GetComponent<RectTransform>();
            rtFrame.SetParent(m_trnfPopup);
            rtFrame.name = "LeavePopup";
            rtFrame.anchoredPosition3D = new Vector3(0f, 0f, 0f);
            rtFrame.offsetMin = new Vector2(0f, 0f);
            rtFrame.offsetMax = new Vector2(0f, 0f);
            rtFrame.localScale = new Vector3(1f, 1f, 1f);
            rtFrame.localEulerAngles = new Vector3(0f, 0f, 0f);

            InitPopupLeave();
        }
        else
        {
            m_trnfPopupLeave.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Same lazy build-or-show pattern as OpenLeavePopup, without a track event.
    /// </summary>
    private void OpenAlarmPopup()
	{
		if (m_trnfPopupAlarm == null)
		{
			GameObject popup = Config.instance.LoadBundleAsset<GameObject>("gui_system", "AlarmPopup");

			//  팝업 생성
			popup = Instantiate(popup);
			m_trnfPopupAlarm = popup.transform.Find("PopupBackground");
		
			RectTransform rtFrame = m_trnfPopupAlarm.parent.GetComponent<RectTransform>();
			rtFrame.SetParent(m_trnfPopup);
			rtFrame.name = "AlarmPopup";
			rtFrame.anchoredPosition3D = new Vector3(0f, 0f, 0f);
			rtFrame.offsetMin = new Vector2(0f, 0f);
			rtFrame.offsetMax = new Vector2(0f, 0f);
			rtFrame.localScale = new Vector3(1f, 1f, 1f);
			rtFrame.localEulerAngles = new Vector3(0f, 0f, 0f);

			InitPopupAlarm();
		}
		else
		{
			m_trnfPopupAlarm.parent.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Clears the typed code so the next opening starts empty.
	/// </summary>
	private void CloseLeavePopup()
	{
		m_trnfPopupLeave.Find("ImageBg/Image").GetComponent<InputField>().text = string.Empty;
        m_trnfPopupLeave.parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// Also clears the leave popup's input when that popup exists, so after a wrong code the player
	/// must type it again. The leave popup itself stays open.
	/// </summary>
	private void CloseAlarmPopup()
	{
        if(m_trnfPopupLeave != null)
        {
            m_trnfPopupLeave.Find("ImageBg/Image").GetComponent<InputField>().text = string.Empty;
        }
		m_trnfPopupAlarm.parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// Saves character state first, then sets the logout flag before disconnecting and starting the
	/// scene load.
	/// </summary>
	private void GoToLogIn()
	{
        m_GameUI.UpdateCharacter();

        Config.instance.isTransform_Logout = true;
		PhotonEngine.Instance.Disconnect();
        m_GameUI.StartLoadScene();
	}

	/// <summary>
	/// Follows exactly the same steps as GoToLogIn, including the same logout flag.
	/// </summary>
	private void SelectOtherServer()
	{
        m_GameUI.UpdateCharacter();

        Config.instance.isTransform_Logout = true;
		PhotonEngine.Instance.Disconnect();
        m_GameUI.StartLoadScene();
	}

	/// <summary>
	/// Differs from SelectOtherServer only in setting the character-select flag instead of the
	/// logout flag.
	/// </summary>
	private void SelectOtherCharacter()
	{
        m_GameUI.UpdateCharacter();

        Config.instance.isTransform_CharacterSelect = true;
        PhotonEngine.Instance.Disconnect();
        m_GameUI.StartLoadScene();
	}

	/// <summary>
	/// Only outside Calraro mode is the Logout event tracked before Application.Quit. In Calraro mode
	/// GameUI handles the exit.
	/// </summary>
	private void ExitGame()
	{
        if (Config.instance.ServiceMode == EnServiceMode.Calraro)
        {
            m_GameUI.ExitGame();
        }
        else
        {
            Config.instance.SendTrackEvent("Logout");
            Application.Quit();
        }
	}
 
	/// <summary>
	/// In Calraro mode linking is handed to GameUI; in other modes this component opens its own
	/// login popup.
	/// </summary>
	private void LinkAccount()
	{
        if(Config.instance.ServiceMode == EnServiceMode.Calraro)
        {
            m_GameUI.LinkAccount();
        }
        else
        {
            OpenPopupLinkAccount();
        }
	}

	/// <summary>
	/// Builds a new login popup under the GameUI canvas on every call and hides its guest button.
	/// Close, Google and Facebook listeners are cleared before this component's handlers are
	/// attached, so only these handlers run.
	/// </summary>
	private void OpenPopupLinkAccount()
	{
		m_goLogin = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_system", "Login"));
		RectTransform rtFrame = m_goLogin.GetComponent<RectTransform>();
		rtFrame.SetParent(m_GameUI.canvas.transform);

		rtFrame.name = "Login";
		rtFrame.anchoredPosition3D = new Vector3(0f, 0f, 0f);
		rtFrame.localScale = new Vector3(1f, 1f, 1f);
		rtFrame.localEulerAngles = new Vector3(0f, 0f, 0f);

		m_goLogin.SetActive(true);

		rtFrame.Find("Group/ButtonGuest").gameObject.SetActive(false);

		rtFrame.Find("FirstLoginText").gameObject.SetActive(true);
		Text firstLoginText = rtFrame.Find("FirstLoginText").GetComponent<Text>();
		firstLoginText.text = Config.instance.Dic["A01_TXT_081"];

		Button closeButton = rtFrame.Find("CloseButton").GetComponent<Button>();
		closeButton.onClick.RemoveAllListeners();
		closeButton.onClick.AddListener(DestroyLoginPopup);

		Button googleButton = rtFrame.Find("Group/ButtonGoogle").GetComponent<Button>();
		googleButton.onClick.RemoveAllListeners();
		googleButton.onClick.AddListener(GoogleLoginButton_OnClicked);

		Button facebookButton = rtFrame.Find("Group/ButtonFacebook").GetComponent<Button>();
		facebookButton.onClick.RemoveAllListeners();
		facebookButton.onClick.AddListener(FacebookLoginButton_OnClicked);

		rtFrame.Find("CurrLoginText").gameObject.SetActive(true);
		// Two dictionary strings are joined with a newline into one label.
		rtFrame.Find("CurrLoginText").GetComponent<Text>().text = Config.instance.Dic["A01_TXT_084"] + "\n" + Config.instance.Dic["A01_TXT_085"];
	}

	/// <summary>
	/// Destroys the popup and then raises ClosePopupEvent. Every linking outcome that closes the
	/// popup goes through here.
	/// </summary>
	private void DestroyLoginPopup()
	{
		Debug.Log("DestroyLoginPopup");
		Destroy(m_goLogin);

		ClosePopupEvent();
	}

	/// <summary>
	/// Starts the Google login. The result arrives in OnLoginWithGoogleNACommand_Finished.
	/// </summary>
	public void GoogleLoginButton_OnClicked()
	{
		Debug.Log("GoogleLogin");
		LoginWithGoogleNACommand command = new LoginWithGoogleNACommand();
		command.Finished += OnLoginWithGoogleNACommand_Finished;
		command.Run();
	}

	/// <summary>
	/// Checks two failure layers: the command itself, which is also logged, and then the response.
	/// Each failure shows an alert whose dismissal destroys the login popup.
	/// </summary>
	private void OnLoginWithGoogleNACommand_Finished(object sender, System.EventArgs e)
	{
		Debug.Log("GoogleLoginNA");

		LoginWithGoogleNACommand command = (LoginWithGoogleNACommand)sender;

		if (!command.isOK)
		{
			Util.LogError(command.TraceError());

			m_GameUI.Alert(command.error.Message, Config.instance.Dic["A03_BTN_011"], delegate
			{
                DestroyLoginPopup();
			});
			return;
		}

		LoginWithGoogleNAResponse response = (LoginWithGoogleNAResponse)command.response;

		if (!response.isOK)
		{
			m_GameUI.Alert(response.errorMessage, Config.instance.Dic["A03_BTN_011"], delegate
			{
				DestroyLoginPopup();
			});
			return;
		}

        // On success, the Google user ID and the current user's access token are passed to the
        // link command.
        LinkGoogleAccountASCommand newCommand = new LinkGoogleAccountASCommand();
        newCommand.Finished += LinkGoogleAccountASCommand_Finished;
        newCommand.googleUserId = response.googleUserId;
        newCommand.userAccessToken = Config.instance.CurrentUser.accessToken;
        newCommand.Run();
	}

    private void LinkGoogleAccountASCommand_Finished(object sender, System.EventArgs e)
    {
        Debug.Log("LinkGoogleAccountNA");
        LinkGoogleAccountASCommand command = (LinkGoogleAccountASCommand)sender;

        if (!command.isOK)
        {
            Util.LogError(command.TraceError());

            m_GameUI.Alert("LinkGoogleAccountASCommand Error", Config.instance.Dic["A03_BTN_011"], delegate
            {
                DestroyLoginPopup();
            });
            return;
        }

        LinkGoogleAccountASResponse response = (LinkGoogleAccountASResponse)command.response;

        if (!response.isOK)
        {
            // Results 1 and 101 each get their own alert, and 101 uses a localised message.
            // Dismissing either alert closes the login popup.
            if(response.result == 1)
            {
                m_GameUI.Alert("LinkGoogleAccountASResponse Error", Config.instance.Dic["A03_BTN_011"], delegate
                {
                    DestroyLoginPopup();
                });
            }
            else if (response.result == 101)
            {
                m_GameUI.Alert(Config.instance.Dic["A01_TXT_089"], Config.instance.Dic["A03_BTN_011"], delegate
                {
                    DestroyLoginPopup();
                });
            }

            return;
        }

        // Records the new account type on the current user, then closes the popup, which raises
        // ClosePopupEvent. The confirmation alert that follows has no callback.
        Config.instance.CurrentUser.userType = UserType.kType_Google;
        DestroyLoginPopup();
        m_GameUI.Alert(Config.instance.Dic["A01_TXT_088"], Config.instance.Dic["A03_BTN_011"], null);
    }

	/// <summary>
	/// Starts the Facebook login. The result arrives in OnLoginWithFacebookNACommand_Finished.
	/// </summary>
	public void FacebookLoginButton_OnClicked()
	{
		LoginWithFacebookNACommand command = new LoginWithFacebookNACommand();
		command.Finished += OnLoginWithFacebookNACommand_Finished;
		command.Run();
	}

	/// <summary>
	/// Mirrors the Google handler, but the link command receives the Facebook app ID and user ID.
	/// </summary>
	private void OnLoginWithFacebookNACommand_Finished(object sender, System.EventArgs e)
	{
		LoginWithFacebookNACommand command = (LoginWithFacebookNACommand)sender;

		if (!command.isOK)
		{
			Util.LogError(command.TraceError());
			m_GameUI.Alert(command.error.Message, Config.instance.Dic["A03_BTN_011"], delegate
			{
                DestroyLoginPopup();
			});
			return;
		}

		LoginWithFacebookNAResponse response = (LoginWithFacebookNAResponse)command.response;

		if (!response.isOK)
		{
			m_GameUI.Alert(response.errorMessage, Config.instance.Dic["A03_BTN_011"], delegate
			{
				DestroyLoginPopup();
			});
			return;
		}

        LinkFacebookAccountASCommand newCommand = new LinkFacebookAccountASCommand();
        newCommand.Finished += LinkFacebookAccountASCommand_Finished;
        newCommand.facebookAppId = response.facebookAppId;
        newCommand.facebookUserId = response.facebookUserId;
        newCommand.userAccessToken = Config.instance.CurrentUser.accessToken;
        newCommand.Run();
	}

    /// <summary>
    /// Handles results 1 and 101 and the success case the same way as
    /// LinkGoogleAccountASCommand_Finished, but records the Facebook account type.
    /// </summary>
    private void LinkFacebookAccountASCommand_Finished(object sender, System.EventArgs e)
    {
        Debug.Log("LinkFacebookAccountNA");
        LinkFacebookAccountASCommand command = (LinkFacebookAccountASCommand)sender;

        if (!command.isOK)
        {
            Util.LogError(command.TraceError());

            m_GameUI.Alert("LinkFacebookAccountASCommand Error", Config.instance.Dic["A03_BTN_011"], delegate
            {
                DestroyLoginPopup();
            });
            return;
        }

        LinkFacebookAccountASResponse response = (LinkFacebookAccountASResponse)command.response;

        if (!response.isOK)
        {
            if (response.result == 1)
            {
                m_GameUI.Alert("LinkFacebookAccountASResponse Error", Config.instance.Dic["A03_BTN_011"], delegate
                {
                    DestroyLoginPopup();
                });
            }
            else if (response.result == 101)
            {
                m_GameUI.Alert(Config.instance.Dic["A01_TXT_089"], Config.instance.Dic["A03_BTN_011"], delegate
                {
                    DestroyLoginPopup();
                });
            }

            return;
        }

        Config.instance.CurrentUser.userType = UserType.kType_Facebook;
        DestroyLoginPopup();
        m_GameUI.Alert(Config.instance.Dic["A01_TXT_088"], Config.instance.Dic["A03_BTN_011"], null);
    }

	/// <summary>
	/// The typed text goes through RTL.Convert with the English number format, then is compared
	/// with KeyCode using ==, which is exact and case-sensitive. A match asks GameUI to withdraw
	/// the account; a mismatch opens the alarm popup.
	/// </summary>
	private void WithDrawalAccountAceepted()
	{
        string inputString = m_trnfPopupLeave.Find("ImageBg/Image").GetComponent<InputField>().text;
        string keyCode = RTLService.RTL.Convert(inputString, RTLService.RTL.NumberFormat.English, false);
        if (keyCode == KeyCode)
        {
            m_GameUI.WithDrawalAccount();
        }
        else
        {
            OpenAlarmPopup();
        }
	}

	/// <summary>
	/// Panel content is built only on a tab's first visit. The account panel stays as built, while
	/// tabs 1 to 3 refresh from stored values on every visit. Any m_nMenu outside 0..3 does
	/// nothing.
	/// </summary>
	private void InstantiateMenu()
	{
		switch (m_nMenu)
		{
			case 0:

				if (m_trnfLogOut == null)
				{
					InstantiateDisplay();
					InitLogOut();
				}
				else
				{
					m_trnfLogOut.gameObject.SetActive(true);
				}
				
			break;

			case 1:

				if (m_trnfSoundGraphic == null)
				{
					InstantiateDisplay();
					InitSoundGraphic();
				}
				else
				{
					m_trnfSoundGraphic.gameObject.SetActive(true);
				}

				GetPlayerPrefsSetting_SoundGraphic();
				
			break;

			case 2:
				
				if (m_trnfDeny == null)
				{
					InstantiateDisplay();
					InitDeny();
				}
				else
				{
					m_trnfDeny.gameObject.SetActive(true);
				}
				
				GetPlayerPrefsSetting_Deny();
				
				break;

			case 3:
				
				if (m_trnfPushAlarm == null)
				{
					InstantiateDisplay();
					InitPushAlarm();
				}
				else
				{
					m_trnfPushAlarm.gameObject.SetActive(true);
				}

				GetPlayerPrefsSetting_PushAlarm();

				break;
		}
	}

	/// <summary>
	/// Creates the selected panel at anchored position (0, 345) under the background and stores it
	/// in its field, so later visits take the reactivation branch in InstantiateMenu. Values
	/// outside 0..3 create nothing.
	/// </summary>
	private void InstantiateDisplay()
	{
		RectTransform rtFrame = null;
		switch (m_nMenu)
		{
			case 0:

				m_trnfLogOut = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_system", "Display0")).transform;

				rtFrame = m_trnfLogOut.GetComponent<RectTransform>();
				rtFrame.name = "Display0";
				rtFrame.SetParent(m_trnfBg);
				rtFrame.anchoredPosition3D = new Vector3(0f, 345f, 0f);
				rtFrame.localScale = new Vector3(1f, 1f, 1f);
				rtFrame.localEulerAngles = new Vector3(0f, 0f, 0f);

				break;
			
			case 1:
				
				m_trnfSoundGraphic = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_system", "Display1")).transform;

				rtFrame = m_trnfSoundGraphic.GetComponent<RectTransform>();
				rtFrame.name = "Display1";
				rtFrame.SetParent(m_trnfBg);
				rtFrame.anchoredPosition3D = new Vector3(0f, 345f, 0f);
				rtFrame.localScale = new Vector3(1f, 1f, 1f);
				rtFrame.localEulerAngles = new Vector3(0f, 0f, 0f);
				
				break;

			case 2:
				
				m_trnfDeny = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_system", "Display2")).transform;

				rtFrame = m_trnfDeny.GetComponent<RectTransform>();
				rtFrame.name = "Display2";
				rtFrame.SetParent(m_trnfBg);
				rtFrame.anchoredPosition3D = new Vector3(0f, 345f, 0f);
				rtFrame.localScale = new Vector3(1f, 1f, 1f);
				rtFrame.localEulerAngles = new Vector3(0f, 0f, 0f);

				break;

			case 3:
				
				m_trnfPushAlarm = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_system", "Display3")).transform;

				rtFrame = m_trnfPushAlarm.GetComponent<RectTransform>();
				rtFrame.name = "Display3";
				rtFrame.SetParent(m_trnfBg);
				rtFrame.anchoredPosition3D = new Vector3(0f, 345f, 0f);
				rtFrame.localScale = new Vector3(1f, 1f, 1f);
				rtFrame.localEulerAngles = new Vector3(0f, 0f, 0f);

				break;
		}
	}

	/// <summary>
	/// Ignores off events and reselection of the current tab. m_nMenu is set before the switch and
	/// before InstantiateMenu because both switch on it. Each case hides the other existing panels,
	/// then marks tab labels with rich-text colour tags: #6D3C1EFF for the chosen tab and #EFB76EFF
	/// for the rest, with Outline components switched along with them.
	/// </summary>
	private void OnValueChangedMenu(bool value, int index)
	{
		if (value == true && m_nMenu != index)
		{
			m_nMenu = index;

			switch (index)
			{
				case 0:
	
					if (m_trnfSoundGraphic != null)
					{
						m_trnfSoundGraphic.gameObject.SetActive(false);
					}

					if (m_trnfDeny != null)
					{
						m_trnfDeny.gameObject.SetActive(false);
					}

					if (m_trnfPushAlarm != null)
					{
						m_trnfPushAlarm.gameObject.SetActive(false);
					}

					m_trnfBg.Find("MenuList/Menu0/Text").GetComponent<Text>().text = "<color=#6D3C1EFF>" + Config.instance.Dic["A18_BTN_005"] + "</color>";
                    m_trnfBg.Find("MenuList/Menu0/Text").GetComponent<Outline>().enabled = true;

                    m_trnfBg.Find("MenuList/Menu1/Text").GetComponent<Text>().text = "<color=#EFB76EFF>" + Config.instance.Dic["A18_BTN_006"] + "</color>";
                    m_trnfBg.Find("MenuList/Menu1/Text").GetComponent<Outline>().enabled = false;

                    m_trnfBg.Find("MenuList/Menu2/Text").GetComponent<Text>().text = "<color=#EFB76EFF>" + Config.instance.Dic["A18_BTN_007"] + "</color>";
                    m_trnfBg.Find("MenuList/Menu3/Text").GetComponent<Outline>().enabled = false;

                    m_trnfBg.Find("MenuList/Menu3/Text").GetComponent<Text>().text = "<color=#EFB76EFF>" + Config.instance.Dic["A18_BTN_008"] + "</color>";
                    m_trnfBg.Find("MenuList/Menu3/Text").GetComponent<Outline>().enabled = false;
				
				break;

				case 1:
					
					if (m_trnfLogOut != null)
					{
						m_trnfLogOut.gameObject.SetActive(false);
					}

					if (m_trnfDeny != null)
					{
						m_trnfDeny.gameObject.SetActive(false);
					}

					if (m_trnfPushAlarm != null)
					{
						m_trnfPushAlarm.gameObject.SetActive(false);
					}

					m_trnfBg.Find("MenuList/Menu0/Text").GetComponent<Text>().text = "<color=#EFB76EFF>" + Config.instance.Dic["A18_BTN_005"] + "</color>";
                    m_trnfBg.Find("MenuList/Menu0/Text").GetComponent<Outline>().enabled = false;

                    m_trnfBg.Find("MenuList/Menu1/Text").GetComponent<Text>().text = "<color=#6D3C1EFF>" + Config.instance.Dic["A18_BTN_006"] + "</color>";
                    m_trnfBg.Find("MenuList/Menu1/Text").GetComponent<Outline>().enabled = true;

                    m_trnfBg.Find("MenuList/Menu2/Text").GetComponent<Text>().text = "<color=#EFB76EFF>" + Config.instance.Dic["A18_BTN_007"] + "</color>";
                    m_trnfBg.Find("MenuList/Menu3/Text").GetComponent<Outline>().enabled = false;

                    m_trnfBg.Find("MenuList/Menu3/Text").GetComponent<Text>().text = "<color=#EFB76EFF>" + Config.instance.Dic["A18_BTN_008"] + "</color>";
                    m_trnfBg.Find("MenuList/Menu3/Text").GetComponent<Outline>().enabled = false;

                    break;

				case 2:
					
					if (m_trnfLogOut != null)
					{
						m_trnfLogOut.gameObject.SetActive(false);
					}

					if (m_trnfSoundGraphic != null)
					{
						m_trnfSoundGraphic.gameObject.SetActive(false);
					}
					
					if (m_trnfPushAlarm != null)
					{
						m_trnfPushAlarm.gameObject.SetActive(false);
					}

					m_trnfBg.Find("MenuList/Menu0/Text").GetComponent<Text>().text = "<color=#EFB76EFF>" + Config.instance.Dic["A18_BTN_005"] + "</color>";
                    m_trnfBg.Find("MenuList/Menu0/Text").GetComponent<Outline>().enabled = false;

                    m_trnfBg.Find("MenuList/Menu1/Text").GetComponent<Text>().text = "<color=#EFB76EFF>" + Config.instance.Dic["A18_BTN_006"] + "</color>";
                    m_trnfBg.Find("MenuList/Menu1/Text").GetComponent<Outline>().enabled = false;

                    m_trnfBg.Find("MenuList/Menu2/Text").GetComponent<Text>().text = "<color=#6D3C1EFF>" + Config.instance.Dic["A18_BTN_007"] + "</color>";
                    m_trnfBg.Find("MenuList/Menu3/Text").GetComponent<Outline>().enabled = true;

                    m_trnfBg.Find("MenuList/Menu3/Text").GetComponent<Text>().text = "<color=#EFB76EFF>" + Config.instance.Dic["A18_BTN_008"] + "</color>";
                    m_trnfBg.Find("MenuList/Menu3/Text").GetComponent<Outline>().enabled = false;
				
				break;

				case 3:
					
					if (m_trnfLogOut != null)
					{
						m_trnfLogOut.gameObject.SetActive(false);
					}

					if (m_trnfSoundGraphic != null)
					{
						m_trnfSoundGraphic.gameObject.SetActive(false);
					}

					if (m_trnfDeny != null)
					{
						m_trnfDeny.gameObject.SetActive(false);
					}

					m_trnfBg.Find("MenuList/Menu0/Text").GetComponent<Text>().text = "<color=#EFB76EFF>" + Config.instance.Dic["A18_BTN_005"] + "</color>";
                    m_trnfBg.Find("MenuList/Menu0/Text").GetComponent<Outline>().enabled = false;

                    m_trnfBg.Find("MenuList/Menu1/Text").GetComponent<Text>().text = "<color=#EFB76EFF>" + Config.instance.Dic["A18_BTN_006"] + "</color>";
                    m_trnfBg.Find("MenuList/Menu1/Text").GetComponent<Outline>().enabled = false;

                    m_trnfBg.Find("MenuList/Menu2/Text").GetComponent<Text>().text = "<color=#EFB76EFF>" + Config.instance.Dic["A18_BTN_007"] + "</color>";
                    m_trnfBg.Find("MenuList/Menu3/Text").GetComponent<Outline>().enabled = false;

                    m_trnfBg.Find("MenuList/Menu3/Text").GetComponent<Text>().text = "<color=#6D3C1EFF>" + Config.instance.Dic["A18_BTN_008"] + "</color>";
                    m_trnfBg.Find("MenuList/Menu3/Text").GetComponent<Outline>().enabled = true;
				
				break;
			}

			InstantiateMenu();
		}
	}

	/// <summary>
	/// Saves the choice, then applies it to the running game at once.
	/// </summary>
	private void OnValueChangedNotLoadingUsers(bool value)
	{
		PlayerPrefs.SetInt("NotLoadingUserId", value == true ? (int)EnGamePreferencesSetting.ON : (int)EnGamePreferencesSetting.OFF);

		InGameController.Inst.UpdateNotLoadingUsers(value);
	}
 
	/// <summary>
	/// Saves the choice, then applies the pet visibility to the running game at once.
	/// </summary>
	private void OnValueChangedNotLoadingMyPet(bool value)
	{
		PlayerPrefs.SetInt("NotLoadingMyPetId", value == true ? (int)EnGamePreferencesSetting.ON : (int)EnGamePreferencesSetting.OFF);
 
		InGameController.Inst.UpdateNotLoadingMyPet(value);
	}

    /// <summary>
    /// Requests the server's push flag. The reply arrives in OnGetPushNACommand_Finished.
    /// </summary>
    public void GetPush()
    {
        Debug.Log("GetPush");
        GetPushNACommand command = new GetPushNACommand();
        command.Finished += OnGetPushNACommand_Finished;
        command.Run();
    }

    /// <summary>
    /// Either failure returns quietly, leaving ToggleEnter in its asset state without a listener.
    /// </summary>
    private void OnGetPushNACommand_Finished(object sender, System.EventArgs e)
    {
        Debug.Log("GetPushNA");

        GetPushNACommand command = (GetPushNACommand)sender;

        if (!command.isOK)
        {
            return;
        }

        GetPushNAResponse response = (GetPushNAResponse)command.response;

        if (!response.isOK)
        {
            return;
        }

        Toggle accountPreferences = m_trnfPushAlarm.Find("ToggleEnter").GetComponent<Toggle>();
        // isOn is assigned before the listener is attached, so showing the server's value does not
        // send a TogglePush request.
        accountPreferences.isOn = response.pushEnabled;
        accountPreferences.onValueChanged.RemoveAllListeners();
        accountPreferences.onValueChanged.AddListener(delegate (bool value) { TogglePush(); });
    }

    /// <summary>
    /// The request carries no value from the toggle. The Finished handler only checks for success
    /// and does not change the UI.
    /// </summary>
    public void TogglePush()
    {
        Debug.Log("TogglePush");

        TogglePushNACommand command = new TogglePushNACommand();
        command.Finished += OnTogglePushNACommand_Finished;
        command.Run();
    }

    private void OnTogglePushNACommand_Finished(object sender, System.EventArgs e)
    {
        Debug.Log("TogglePushNA");

        TogglePushNACommand command = (TogglePushNACommand)sender;

        if (!command.isOK)
        {
            return;
        }

        TogglePushNAResponse response = (TogglePushNAResponse)command.response;

        if (!response.isOK)
        {
            return;
        }
    }
}
