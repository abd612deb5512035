/*
 * Builds, wires and tears down the settings, config, notice and guild popups on the main canvas,
 * and forwards the user's choices to _controller as requests. Each Open method loads a prefab from
 * an asset bundle, parents it to m_trnfCanvas, caches its control component in a field and
 * subscribes GameUI handlers to that control's events. The cached field doubles as an "is open"
 * flag, and each Close method undoes exactly the subscriptions its Open made before destroying the
 * object and nulling the field. Every popup also adds its close method to the shared PopupClear
 * delegate, so one invocation of PopupClear closes all open popups. Guild traffic is paired: Send*
 * methods pass popup events to _controller, and Update* methods pass server results back into the
 * open guild popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ClientCommon;
using LitJson;
using ClientCommon.PacketData;
using DG.Tweening;

public partial class GameUI : MonoBehaviour
{
    #region PopupGameSetting
    /// <summary>
    /// Opens the battle settings popup, hides the main camera while it is up, and marks m_nPopup as
    /// 1000 until it is closed with its own button.
    /// </summary>
    public void OpenGameSettingPopup()
    {
        // A non-null control means the popup is already on screen, so a second call does nothing
        // rather than stacking a duplicate.
        if (m_popGameSettingCtrl != null)
            return;

        // Paired with ToggleMainCamera(true) in CloseGameSettingPopup, so every path that closes
        // this popup turns the camera back on.
        ToggleMainCamera(false);

        Debug.Log("OpenGameSettingPopup");
        GameObject obj = (GameObject)GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_system", "PanelPopupGameSetting"));
        RectTransform taskPopupTransform = obj.transform.GetComponent<RectTransform>();
        taskPopupTransform.name					= "PanelPopupGameSetting";
        taskPopupTransform.SetParent(m_trnfCanvas);
        // Zero position, zero offsets, unit scale and zero rotation reset whatever SetParent
        // carried over, so the panel fills the canvas when its anchors stretch.
        taskPopupTransform.anchoredPosition3D	= new Vector3(0, 0, 0);
        taskPopupTransform.offsetMax			= new Vector2(0, 0);
        taskPopupTransform.offsetMin			= new Vector2(0, 0);
        taskPopupTransform.localScale			= new Vector3(1, 1, 1);

        taskPopupTransform.localEulerAngles		= new Vector3(0, 0, 0);
        // Only this popup gets SetBackground; the config, notice and guild popups skip it.
        SetBackground(taskPopupTransform);
        
        m_popGameSettingCtrl = taskPopupTransform.GetComponent<PopupGameSettingControl>();
        // RemoveAllListeners clears any listener already on the prefab's button, so one click runs
        // only OnCloseGameSettingPopup.
        Button closeButton = taskPopupTransform.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        closeButton.onClick.RemoveAllListeners();
        closeButton.onClick.AddListener(OnCloseGameSettingPopup);
        // Registering here lets a PopupClear invocation close this popup too; that path skips
        // OnCloseGameSettingPopup, so it leaves m_nPopup as it is.
        PopupClear												+= CloseGameSettingPopup;
        m_popGameSettingCtrl.PotionAutoRateBattleSetting		+= OnPotionAutoRateBattleSetting;
        m_popGameSettingCtrl.LootingBattleSetting				+= OnLootingBattleSetting;

        // The explicit close button resets this to 0 in OnCloseGameSettingPopup.
        m_nPopup												= 1000;
    }

    /// <summary>
    /// Close-button path: clears the popup marker first, then tears the popup down.
    /// </summary>
    public void OnCloseGameSettingPopup()
    {
        m_nPopup		= 0;
        CloseGameSettingPopup();
    }

    /// <summary>
    /// Must only run while the popup is open, because it dereferences m_popGameSettingCtrl; it
    /// removes itself from PopupClear, so the same popup is never closed twice through that
    /// delegate.
    /// </summary>
    public void CloseGameSettingPopup()
    {
        // Unsubscribing before Destroy keeps the destroyed control from holding references back
        // into GameUI.
        m_popGameSettingCtrl.LootingBattleSetting				-= OnLootingBattleSetting;
        m_popGameSettingCtrl.PotionAutoRateBattleSetting		-= OnPotionAutoRateBattleSetting;
        PopupClear												-= CloseGameSettingPopup;
        
        // Destroy takes effect at the end of the frame, so detaching first takes the panel out of
        // the canvas hierarchy at once.
        m_popGameSettingCtrl.transform.SetParent(null);
        Destroy(m_popGameSettingCtrl.transform.gameObject);
        m_popGameSettingCtrl									= null;
        
        ToggleMainCamera(true);

        UnloadUnusedAssets(false);
    }

    /// <summary>
    /// Passes the potion auto-use rate from the popup straight to the controller; no range check is
    /// done here.
    /// </summary>
    public void OnPotionAutoRateBattleSetting(int nPer)
    {
        _controller.SendPotionAutoRateBattleSetting(nPer);
    }

    public void OnLootingBattleSetting(List<bool> list)
    {
        _controller.SendLootingBattleSetting(list);
    }
    #endregion


    #region Popup Config
    /// <summary>
    /// Opens the config popup; unlike the other popups here, it first closes every popup registered
    /// on PopupClear.
    /// </summary>
    public void OpenConfigPopup()
    {
        if (m_popConfigCtrl != null)
            return;

        Debug.Log("OpenConfigPopup");
        GameObject obj	= (GameObject)GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_system", "PanelPopupConfig"));
        RectTransform taskPopupTransform = obj.transform.GetComponent<RectTransform>();
        taskPopupTransform.name					= "PanelPopupConfig";
        taskPopupTransform.SetParent(m_trnfCanvas);
        taskPopupTransform.anchoredPosition3D	= new Vector3(0, 0, 0);
        taskPopupTransform.offsetMax			= new Vector2(0, 0);
        taskPopupTransform.offsetMin			= new Vector2(0, 0);
        taskPopupTransform.localScale			= new Vector3(1, 1, 1);
        
        taskPopupTransform.localEulerAngles		= new Vector3(0, 0, 0);
            
        
        // Five events are wired here and CloseConfigPopup removes the same five, including
        // ClosePopupEvent, which lets the popup close itself.
        m_popConfigCtrl = taskPopupTransform.GetComponent<PopupConfigControl>();
        m_popConfigCtrl.MuteBGMSound				+= MuteBGM;
        m_popConfigCtrl.GamePreferencesSetting		+= OnGamePreferencesSetting;
        m_popConfigCtrl.AccountPreferencesSetting	+= OnAccountPreferencesSetting;
        m_popConfigCtrl.GoLink						+= OnGoLink;
        m_popConfigCtrl.ClosePopupEvent				+= CloseConfigPopup;
        
        // The close button only gets CloseConfigPopup, so closing this popup never touches
        // m_nPopup.
        Button configPopupCloseButton 				= taskPopupTransform.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        configPopupCloseButton.onClick.RemoveAllListeners();
        configPopupCloseButton.onClick.AddListener(CloseConfigPopup);   

        // PopupClear is invoked before this popup adds itself, so the new config popup survives
        // the clear. Handlers remove themselves from PopupClear while it runs, but the call uses
        // the invocation list as it was, so every registered popup still closes. m_nPopup is reset
        // because those close methods do not reset it.
        if (PopupClear != null) {
            m_nPopup = 0;
            PopupClear();
        }
        PopupClear										+= CloseConfigPopup;
    }

    /// <summary>
    /// Removes every event subscription made in OpenConfigPopup, then destroys the panel; it
    /// assumes m_popConfigCtrl is not null.
    /// </summary>
    public void CloseConfigPopup()
    {
        m_popConfigCtrl.GoLink						-= OnGoLink;
        m_popConfigCtrl.AccountPreferencesSetting	-= OnAccountPreferencesSetting;
        m_popConfigCtrl.GamePreferencesSetting		-= OnGamePreferencesSetting;
        m_popConfigCtrl.ClosePopupEvent				-= CloseConfigPopup;
        
        PopupClear									-= CloseConfigPopup;

        m_popConfigCtrl.MuteBGMSound 				-= MuteBGM;
        m_popConfigCtrl.transform.SetParent(null);
        Destroy(m_popConfigCtrl.transform.gameObject);
        m_popConfigCtrl								= null;

        UnloadUnusedAssets(false);
    }

    /// <summary>
    /// The config popup is always closed before dispatching. For example, nDv 3 closes the config
    /// popup and opens the coupon popup, while a value outside 1 to 3 only closes it.
    /// </summary>
    public void OnGoLink(int nDv)
    {
        CloseConfigPopup();
        
        switch (nDv) {
            case 1: Homepage();					break;
            case 2: OpenCustomServicePopup();	break;
            case 3: OpenCouponPopup();			break;
        }
    }

    /// <summary>
    /// nType picks which preference is changed and bValue is its new state; both go to the server
    /// unchanged.
    /// </summary>
    public void OnGamePreferencesSetting(int nType, bool bValue)
    {
        _controller.SendGamePreferencesSetting(nType, bValue);
    }

    public void OnAccountPreferencesSetting(List<bool> list)
    {
        _controller.SendAccountPreferencesSetting(list);
    }
    #endregion

    #region Notice
    /// <summary>
    /// Shows the notice popup, except in one service mode, where the controller's OpenEvent handles
    /// it and no popup is created.
    /// </summary>
    public void OpenNoticePopup()
    {
        // The tracking event is sent before either check, so it fires even when the popup is
        // already open or the event path is taken.
        Config.instance.SendTrackEvent("open_event", null);

        if (Config.instance.ServiceMode == EnServiceMode.Calraro) {
            _controller.OpenEvent();
            return;
        }

        // This open-check sits after the service-mode branch, so in that mode OpenEvent runs on
        // every call.
        if (m_popNoticeCtrl != null)
            return;

        Debug.Log("OpenNoticePopup");
        GameObject obj = (GameObject)GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("popup", "PanelPopupNotice"));
        RectTransform taskPopupTransform = obj.transform.GetComponent<RectTransform>();
        taskPopupTransform.name					= "PanelPopupNotice";
        taskPopupTransform.SetParent(m_trnfCanvas);
        taskPopupTransform.anchoredPosition3D	= new Vector3(0, 0, 0);
        taskPopupTransform.offsetMax			= new Vector2(0, 0);
        taskPopupTransform.offsetMin			= new Vector2(0, 0);
        taskPopupTransform.localScale			= new Vector3(1, 1, 1);
        taskPopupTransform.localEulerAngles		= new Vector3(0, 0, 0);

        m_popNoticeCtrl = taskPopupTransform.GetComponent<PopupNoticeControl>();
        m_popNoticeCtrl.ClosePopupEvent			+= CloseNoticePopup;

        Button closeButton = taskPopupTransform.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        closeButton.onClick.RemoveAllListeners();
        closeButton.onClick.AddListener(CloseNoticePopup);

        // The notice popup neither changes m_nPopup nor toggles the camera.
        PopupClear								+= CloseNoticePopup;
    }

    /// <summary>
    /// Unsubscribes from PopupClear and the control's close event first, so either path can trigger
    /// this teardown only once.
    /// </summary>
    public void CloseNoticePopup()
	{
        PopupClear								-= CloseNoticePopup;

        m_popNoticeCtrl.ClosePopupEvent			-= CloseNoticePopup;
        // The control's web view is closed before the GameObject is destroyed.
        m_popNoticeCtrl.CloseWebView();
        
        m_popNoticeCtrl.transform.SetParent(null);
        Destroy(m_popNoticeCtrl.transform.gameObject);
        m_popNoticeCtrl							= null;

        UnloadUnusedAssets(false);
	}
    #endregion

    #region Customer Service/1:1문의
    /// <summary>
    /// Opens the device's mail client with a fixed support address; no popup object is created, so
    /// m_popCustomerServiceCtrl stays untouched.
    /// </summary>
    public void OpenCustomServicePopup()
	{
        Application.OpenURL("mailto:support@publisher.example");
	}

    /// <summary>
    /// Tears down the customer service popup the same way as the notice popup: drop registrations,
    /// close the web view, detach, destroy, clear the field.
    /// </summary>
    public void CloseCustomerServicePopup()
	{
        PopupClear													-= CloseCustomerServicePopup;

        m_popCustomerServiceCtrl.ClosePopupEvent					-= CloseCustomerServicePopup;
        m_popCustomerServiceCtrl.CloseWebView();
        
        m_popCustomerServiceCtrl.transform.SetParent(null);
        Destroy(m_popCustomerServiceCtrl.transform.gameObject);
        m_popCustomerServiceCtrl									= null;

        UnloadUnusedAssets(false);
	}
    #endregion

    

    #region Right Top Menu
    /// <summary>
    /// Keeps the right-top menu in step with its toggle: when on, the grid of menu buttons is shown
    /// and the toggle's background image is hidden, and when off, the reverse. Both children are
    /// found by name on every call.
    /// </summary>
    public void OnValueChangedRightTopMenu()
	{
		Toggle toggle		= m_trnfPanelMenuRightTop.Find("Toggle").GetComponent<Toggle>();
		if (toggle.isOn) {
			toggle.transform.Find("Background/Image").gameObject.SetActive(false);
			m_trnfPanelMenuRightTop.Find("Grid").gameObject.SetActive(true);
		} else {
			toggle.transform.Find("Background/Image").gameObject.SetActive(true);
			m_trnfPanelMenuRightTop.Find("Grid").gameObject.SetActive(false);
		}
	}
    #endregion

    #region Guild
	/// <summary>
	/// Only writes a log line.
	/// </summary>
	public void OpenEventPopup()
    {
        Debug.Log("OpenEventPopup");
    }

    /// <summary>
    /// Opens the guild popup on page 10, wires every guild request event to a Send* method, and
    /// hides the bottom-grid guild notice.
    /// </summary>
    public void OpenGuildPopup()
    {
        if (m_popGuildCtrl != null) {
            return;
        }

        Debug.Log("OpenGuildPopup");
        GameObject obj = (GameObject)GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_guild", "PanelPopupGuild"));
        RectTransform taskPopupTransform = obj.transform.GetComponent<RectTransform>();
        taskPopupTransform.name					= "PanelPopupGuild";
        taskPopupTransform.SetParent(m_trnfCanvas);
        taskPopupTransform.anchoredPosition3D	= new Vector3(0, 0, 0);
        taskPopupTransform.offsetMax			= new Vector2(0, 0);
        taskPopupTransform.offsetMin			= new Vector2(0, 0);
        taskPopupTransform.localScale			= new Vector3(1, 1, 1);
        taskPopupTransform.localEulerAngles		= new Vector3(0, 0, 0);

        m_popGuildCtrl							= taskPopupTransform.GetComponent<PopupGuildControl>();
        m_popGuildCtrl.GuildCreateEvent						+= SendGuildCreate;
        m_popGuildCtrl.GuildMessageRegisterEvent			+= SendGuildMessageRegister;
        m_popGuildCtrl.GuildDisbandCancellationEvent		+= SendGuildDisbandCancellation;
        m_popGuildCtrl.GuildDisbandEvent					+= SendGuildDisband;
        m_popGuildCtrl.GuildExitEvent						+= SendGuildExit;
        m_popGuildCtrl.GuildBanishEvent						+= SendGuildBanish;
        m_popGuildCtrl.GuildInfoEvent						+= SendGuildInfo;
        m_popGuildCtrl.GuildInfoOtherEvent					+= SendGuildInfoOther;
        m_popGuildCtrl.GuildSearchByNameEvent				+= SendGuildSearchByName;
        m_popGuildCtrl.GuildRequestGuildListEvent			+= SendGuildRequestGuildList;
        m_popGuildCtrl.GuildRequestGuildMemberListEvent		+= SendGuildRequestGuildMemberList;
        m_popGuildCtrl.GuildRequestApplyUserListEvent		+= SendGuildRequestApplyUserList;
        m_popGuildCtrl.GuildRequestGuildInviteListEvent		+= SendGuildRequestGuildInviteList;
        m_popGuildCtrl.GuildApplyEvent						+= SendGuildApply;
        m_popGuildCtrl.GuildApplyAcceptEvent				+= SendGuildApplyAccept;
        m_popGuildCtrl.GuildApplyRefuseEvent				+= SendGuildApplyRefuse;
        m_popGuildCtrl.GuildApplyRefuseAllEvent				+= SendGuildApplyRefuseAll;
        m_popGuildCtrl.GuildInviteEvent						+= SendGuildInvite;
        m_popGuildCtrl.GuildInviteByNameEvent				+= SendGuildInviteByName;
        m_popGuildCtrl.GuildInviteAcceptEvent				+= SendGuildInviteAccept;
        m_popGuildCtrl.GuildInviteRefuseEvent				+= SendGuildInviteRefuse;
        m_popGuildCtrl.GuildInviteRefuseAllEvent			+= SendGuildInviteRefuseAll;
        m_popGuildCtrl.GuildActiveJournalEvent				+= SendGuildActiveJournal;
        m_popGuildCtrl.GuildChangeAutoJoinEvent				+= SendGuildChangeAutoJoin;
        m_popGuildCtrl.GuildChangeAutoJoinRefusedEvent		+= SendGuildChangeAutoJoinRefused;
        m_popGuildCtrl.GuildChangeMemberGradeEvent			+= SendGuildChangeMemberGrade;
        m_popGuildCtrl.GuildMandateEvent					+= SendGuildMandate;
        m_popGuildCtrl.GuildDonationInfoEvent				+= SendGuildDonationInfo;
        m_popGuildCtrl.GuildDonationWaterOfLifeEvent		+= SendGuildDonationWaterOfLife;
        m_popGuildCtrl.GuildDonationUnOwnGoldEvent			+= SendGuildDonationUnOwnGold;
        m_popGuildCtrl.GuildOwnBuffInfoEvent				+= SendGuildOwnBuffInfo;
        m_popGuildCtrl.GuildOwnBuffReceiveEvent				+= SendGuildOwnBuffReceive;
        m_popGuildCtrl.GuildOwnBuffLevelUpEvent				+= SendGuildOwnBuffLevelUp;
        m_popGuildCtrl.GuildDungeonListEvent				+= SendGuildDungeonList;
        m_popGuildCtrl.GuildDungeonInfoEvent				+= SendGuildDungeonInfo;
        m_popGuildCtrl.GuildDungeonEnterEvent				+= SendGuildDungeonEnter;
        m_popGuildCtrl.GuildProductListEvent				+= SendGuildProductList;
        m_popGuildCtrl.GuildProductBuyEvent					+= SendGuildProductBuy;
        m_popGuildCtrl.ToastingEvent						+= DisplayToastMessage;
        // These last five events are routed to general UI helpers rather than to server requests.
        m_popGuildCtrl.PlaySoundEvent						+= PlaySound;
        m_popGuildCtrl.InquiryCharacterEvent				+= InquiryCharacter;
		m_popGuildCtrl.GoWhisperEvent						+= GoWhisper;
        m_popGuildCtrl.SetPopupPageEvent					+= SetPopupPage;

        // Listeners run in the order they are added, so the button sound plays before the popup is
        // torn down.
        Button taskPopupCloseButton			= taskPopupTransform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        taskPopupCloseButton.onClick.RemoveAllListeners();
        taskPopupCloseButton.onClick.AddListener(PlayButtonSound);
        taskPopupCloseButton.onClick.AddListener(OnCloseGuildPopup);

        PopupClear += CloseGuildPopup;

        // Turns off the guild marker on the bottom grid once the popup has been opened.
        TurnBottomGridButton(ContentsNotice.Guild, false);

        // The current culling mask is saved while the popup is open.
        m_nPopup	= 2200;
        m_nCurMask	= Camera.main.cullingMask;

        // A newly opened popup always starts on page 10; ShortCutGuild then moves it to another
        // page.
        m_popGuildCtrl.OpenGuild(10, 0);
    }

    /// <summary>
    /// Close-button path: resets m_nPopup from 2200 to 0, which the PopupClear path does not do.
    /// </summary>
    public void OnCloseGuildPopup()
    {
        m_nPopup		= 0;
        CloseGuildPopup();
    }

    /// <summary>
    /// Every += in OpenGuildPopup has a matching -= here, so when an event is added to the popup,
    /// both lists must be edited together.
    /// </summary>
    void CloseGuildPopup()
    {
        PopupClear											-= CloseGuildPopup;
        
        m_popGuildCtrl.GuildCreateEvent						-= SendGuildCreate;
        m_popGuildCtrl.GuildMessageRegisterEvent			-= SendGuildMessageRegister;
        m_popGuildCtrl.GuildDisbandCancellationEvent		-= SendGuildDisbandCancellation;
        m_popGuildCtrl.GuildDisbandEvent					-= SendGuildDisband;
        m_popGuildCtrl.GuildExitEvent						-= SendGuildExit;
        m_popGuildCtrl.GuildBanishEvent						-= SendGuildBanish;
        m_popGuildCtrl.GuildInfoEvent						-= SendGuildInfo;
        m_popGuildCtrl.GuildInfoOtherEvent					-= SendGuildInfoOther;
        m_popGuildCtrl.GuildSearchByNameEvent				-= SendGuildSearchByName;
        m_popGuildCtrl.GuildRequestGuildListEvent			-= SendGuildRequestGuildList;
        m_popGuildCtrl.GuildRequestGuildMemberListEvent		-= SendGuildRequestGuildMemberList;
        m_popGuildCtrl.GuildRequestApplyUserListEvent		-= SendGuildRequestApplyUserList;
        m_popGuildCtrl.GuildRequestGuildInviteListEvent		-= SendGuildRequestGuildInviteList;
        m_popGuildCtrl.GuildApplyEvent						-= SendGuildApply;
        m_popGuildCtrl.GuildApplyAcceptEvent				-= SendGuildApplyAccept;
        m_popGuildCtrl.GuildApplyRefuseEvent				-= SendGuildApplyRefuse;
        m_popGuildCtrl.GuildApplyRefuseAllEvent				-= SendGuildApplyRefuseAll;
        m_popGuildCtrl.GuildInviteEvent						-= SendGuildInvite;
        m_popGuildCtrl.GuildInviteByNameEvent				-= SendGuildInviteByName;
        m_popGuildCtrl.GuildInviteAcceptEvent				-= SendGuildInviteAccept;
        m_popGuildCtrl.GuildInviteRefuseEvent				-= SendGuildInviteRefuse;
        m_popGuildCtrl.GuildInviteRefuseAllEvent			-= SendGuildInviteRefuseAll;
        m_popGuildCtrl.GuildActiveJournalEvent				-= SendGuildActiveJournal;
        m_popGuildCtrl.GuildChangeAutoJoinEvent				-= SendGuildChangeAutoJoin;
        m_popGuildCtrl.GuildChangeAutoJoinRefusedEvent		-= SendGuildChangeAutoJoinRefused;
        m_popGuildCtrl.GuildChangeMemberGradeEvent			-= SendGuildChangeMemberGrade;
        m_popGuildCtrl.GuildMandateEvent					-= SendGuildMandate;
        m_popGuildCtrl.GuildDonationInfoEvent				-= SendGuildDonationInfo;
        m_popGuildCtrl.GuildDonationWaterOfLifeEvent		-= SendGuildDonationWaterOfLife;
        m_popGuildCtrl.GuildDonationUnOwnGoldEvent			-= SendGuildDonationUnOwnGold;
        m_popGuildCtrl.GuildOwnBuffInfoEvent				-= SendGuildOwnBuffInfo;
        m_popGuildCtrl.GuildOwnBuffReceiveEvent				-= SendGuildOwnBuffReceive;
        m_popGuildCtrl.GuildOwnBuffLevelUpEvent				-= SendGuildOwnBuffLevelUp;
        m_popGuildCtrl.GuildDungeonListEvent				-= SendGuildDungeonList;
        m_popGuildCtrl.GuildDungeonInfoEvent				-= SendGuildDungeonInfo;
        m_popGuildCtrl.GuildDungeonEnterEvent				-= SendGuildDungeonEnter;
        m_popGuildCtrl.GuildProductListEvent				-= SendGuildProductList;
        m_popGuildCtrl.GuildProductBuyEvent					-= SendGuildProductBuy;
        m_popGuildCtrl.ToastingEvent						-= DisplayToastMessage;
        m_popGuildCtrl.PlaySoundEvent						-= PlaySound;
        m_popGuildCtrl.InquiryCharacterEvent				-= InquiryCharacter;
		m_popGuildCtrl.GoWhisperEvent						-= GoWhisper;
        m_popGuildCtrl.SetPopupPageEvent					-= SetPopupPage;

        m_popGuildCtrl.transform.SetParent(null);
        Destroy(m_popGuildCtrl.gameObject);
        m_popGuildCtrl										= null;

        // Turns the main camera back on when the guild popup closes.
        ToggleMainCamera(true);
        UnloadUnusedAssets(false);
    }

    /// <summary>
    /// If the popup is already open, OpenGuildPopup returns at once and only the page changes.
    /// Otherwise the popup opens on page 10 and then switches to pageNo.
    /// </summary>
    void ShortCutGuild(int pageNo)
    {
        OpenGuildPopup();
        m_popGuildCtrl.OpenGuild(pageNo, 0);
    }
    
#region Create Guild
    /// <summary>
    /// Names that contain a word from the name ban list are rejected on the client: a centred toast
    /// shows the localized text for that key and no request is sent.
    /// </summary>
    public void SendGuildCreate(string sGuildName, bool bAutoAcceptApplication)
    {
		if (ContainsBanWord(Config.instance.NameBanWordList, sGuildName)) {
            DisplayToastMessage(Config.instance.Dic["A27_TXT_222"], ToastType.Normal, ToastPosition.Center);
            return;
        }

        _controller.SendGuildCreate(sGuildName, bAutoAcceptApplication);
    }

    /// <summary>
    /// Handles the server's create result: the popup gets the new guild id and the player HUD is
    /// refreshed. The popup must be open.
    /// </summary>
    public void UpdateGuildCreate(string sGuildId)
    {
        m_popGuildCtrl.UpdateGuildCreate(sGuildId);
        UpdatePlayerHUD();
    }
#endregion

#region Register Message (Repeat common)
    /// <summary>
    /// The message text is sent as typed; no ban-word check is done here, unlike at guild creation.
    /// </summary>
    public void SendGuildMessageRegister(string sMessage)
    {
        _controller.SendGuildMessageRegister(sMessage);
    }

    public void UpdateGuildMessageRegister()
    {
        m_popGuildCtrl.UpdateGuildMessageRegister();
    }
#endregion

#region Disband Cancellation
    public void SendGuildDisbandCancellation()
    {
        _controller.SendGuildDisbandCancellation();
    }

    /// <summary>
    /// The null check lets this server reply arrive after the popup has closed without throwing.
    /// </summary>
    public void UpdateGuildDisbandCancellation()
    {
        if (m_popGuildCtrl != null) {
            m_popGuildCtrl.UpdateGuildDisbandCancellation();
        }
    }
#endregion

#region Disband
    public void SendGuildDisband()
    {
        _controller.SendGuildDisband();
    }

    public void UpdateGuildDisband()
    {
        if (m_popGuildCtrl != null) {
            m_popGuildCtrl.UpdateGuildDisband();
        }
    }
#endregion

#region Exit
    public void SendGuildExit()
    {
        _controller.SendGuildExit();
    }

    /// <summary>
    /// The HUD refresh runs even when the popup is closed, so leaving the guild is shown on the
    /// player's HUD either way.
    /// </summary>
    public void UpdateGuildExit()
    {
        if (m_popGuildCtrl != null) {
            m_popGuildCtrl.UpdateGuildExit();
        }
        UpdatePlayerHUD();
    }
#endregion

#region Banish
    /// <summary>
    /// nAccountHeroId names the member to remove and is passed on unchecked.
    /// </summary>
    public void SendGuildBanish(int nAccountHeroId)
    {
        _controller.SendGuildBanish(nAccountHeroId);
    }

    /// <summary>
    /// Unlike the guarded Update methods, this one requires the guild popup to be open when the
    /// reply arrives.
    /// </summary>
    public void UpdateGuildBanish()
    {
        m_popGuildCtrl.UpdateGuildBanish();
    }
#endregion

#region Detail info
    public void SendGuildInfo()
    {
        _controller.SendGuildInfo();
    }

    public void UpdateGuildInfo()
    {
        if(m_popGuildCtrl != null) {
            m_popGuildCtrl.UpdateGuildInfo();
        }
    }
#endregion

#region Other Guild Detail info
    public void SendGuildInfoOther(string sGuildId)
    {
        _controller.SendGuildInfoOther(sGuildId);
    }

    /// <summary>
    /// Gives another guild's details to the open popup. The popup must be open, since there is no
    /// null check.
    /// </summary>
    public void UpdateGuildInfoOther(Guild guild)
    {
        m_popGuildCtrl.UpdateGuildInfoOther(guild);
    }
#endregion

#region 이름으로 길드 찾기
    public void SendGuildSearchByName(string sGuildName)
    {
        _controller.SendGuildSearchByName(sGuildName);
    }

    public void UpdateGuildSearchByName(GuildCard guildCard)
    {
        m_popGuildCtrl.UpdateGuildSearchByName(guildCard);
    }
#endregion

#region 길드 목록
    /// <summary>
    /// With bOnlyAutoJoinGuild true, the request asks for guilds that admit members automatically.
    /// </summary>
    public void SendGuildRequestGuildList(bool bOnlyAutoJoinGuild)
    {
        _controller.SendGuildRequestGuildList(bOnlyAutoJoinGuild);
    }

    /// <summary>
    /// Gives the server's guild array to the popup unchanged; the popup must be open.
    /// </summary>
    public void UpdateGuildRequestGuildList(PDGuild[] guilds)
    {
        m_popGuildCtrl.UpdateGuildRequestGuildList(guilds);
    }
#endregion

#region 길드원 목록
    public void SendGuildRequestGuildMemberList()
    {
        _controller.SendGuildRequestGuildMemberList();
    }

    /// <summary>
    /// This refresh is skipped when the popup has already closed.
    /// </summary>
    public void UpdateGuildRequestGuildMemberList()
    {
        if (m_popGuildCtrl != null) {
            m_popGuildCtrl.UpdateGuildRequestGuildMemberList();
        }
    }
#endregion

#region 가입 신청 목록
    /// <summary>
    /// Sends the request to list users who have applied to join; the reply is handled elsewhere.
    /// </summary>
    public void SendGuildRequestApplyUserList()
    {
        _controller.SendGuildRequestApplyUserList();
    }
#endregion
    #endregion
}
