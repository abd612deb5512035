/*
 * Manages the event popups shown from the main screen and relays event reward and info calls
 * between the popups and `_controller`. A stack of banner popups is gated by three PlayerPrefs
 * keys per banner. The special event, new-server and new-server event popups are each built by
 * instantiating a bundle prefab, stretching it over `m_trnfCanvas`, setting `m_nPopup` and adding
 * the matching Close method to `PopupClear`. Each Close method reverses those steps and nulls the
 * popup field, so the Open guard lets the popup be built again. Most response methods return early
 * when their popup field is null, and several of them then open the marble popup when
 * `MarbleInventorySlotList` is not empty.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Text;
using LitJson;
using DG.Tweening;
using ClientCommon;
using ClientCommon.CommandBody;

public partial class GameUI : MonoBehaviour
{
    /// <summary>
    /// Walks `BannersList` from the last entry to the first and opens at most 10 banners. Per
    /// banner it keeps three PlayerPrefs strings: id+"count" holds the lifetime show count,
    /// id+"dailyCount" holds "date_count", and the bare id holds the date on which the user chose
    /// to hide it. A banner opens only when it is not hidden today, its lifetime count is below
    /// `MaxRepetitionCount` and today's count is below `DailyRepetitionCount`.
    /// </summary>
    public void OpenBannerPopup()
    {
        if (Config.instance.BannersList.Count <= 0)
            return;

        int nPopupCnt = 0;
        string strNowDate = DateTime.Now.ToString("yyyy-MM-dd");

        for (int i = Config.instance.BannersList.Count - 1; i >= 0; --i)
        {
		    // The check runs before any work for the banner. After the tenth popup, `nPopupCnt` is
		    // 10, so the loop ends at the next banner.
		    if (nPopupCnt > 9){
                break;
	        }

            string strBannerId = Config.instance.BannersList[i].BannerId;
        	string strBannerShowCntKey = strBannerId + "count";
		    string strBannerDailyShowCntKey = strBannerId + "dailyCount";
		    int nBannerDailyShowCnt = 0;

		    // A daily value stored as "D_3", where D is today, gives a count of 3. If D is an
		    // older date, the key is deleted and the count restarts at 0. The deleted key then
		    // makes the daily check below pass.
		    if (PlayerPrefs.HasKey(strBannerDailyShowCntKey)){
			    string[] cntValues = PlayerPrefs.GetString(strBannerDailyShowCntKey).Split('_');
			    if (cntValues[0].Equals(DateTime.Now.ToString("yyyy-MM-dd")))
				    nBannerDailyShowCnt = Convert.ToInt32(cntValues[1]);
			    else{
				    PlayerPrefs.DeleteKey(strBannerDailyShowCntKey);
				    PlayerPrefs.Save();
				    nBannerDailyShowCnt = 0;
			    }
		    }

		    // `OnCloseBannerPopup` writes today's date under the bare id when its toggle is on,
		    // which hides the banner until the date changes. An older date does not skip the
		    // banner; it is removed further down when the banner opens.
		    if (PlayerPrefs.HasKey(strBannerId)){
			    if (PlayerPrefs.HasKey(strBannerId) && PlayerPrefs.GetString(strBannerId).Equals(DateTime.Now.ToString("yyyy-MM-dd")))
				    continue;
		    }

		    // A missing lifetime key passes without comparing, so the first show is never blocked
		    // by `MaxRepetitionCount`. For example, a stored "3" with a maximum of 3 skips the
		    // banner for good.
		    if (!PlayerPrefs.HasKey(strBannerShowCntKey) || (PlayerPrefs.HasKey(strBannerShowCntKey) && Convert.ToInt32(PlayerPrefs.GetString(strBannerShowCntKey)) < Config.instance.BannersList[i].MaxRepetitionCount)){
			    // As with the lifetime limit, a missing daily key passes whatever the daily limit
			    // is, including a key deleted just above because its date was stale.
			    if (!PlayerPrefs.HasKey(strBannerDailyShowCntKey) || (PlayerPrefs.HasKey(strBannerDailyShowCntKey) && nBannerDailyShowCnt < Config.instance.BannersList[i].DailyRepetitionCount))
			    {
			        // Both counters are incremented and saved when the popup is built, not when it
			        // is closed, so an open popup counts as a show even if the user never reacts
			        // to it.
			        nPopupCnt++;
				    if (!PlayerPrefs.HasKey(strBannerShowCntKey)){
					    PlayerPrefs.SetString(strBannerShowCntKey, 1.ToString());
					    PlayerPrefs.Save();
				    }else{
					    PlayerPrefs.SetString(strBannerShowCntKey,(Convert.ToInt32(PlayerPrefs.GetString(strBannerShowCntKey))+1).ToString());
					    PlayerPrefs.Save();
				    }

				    // Any key still present here carries today's date, because a stale key was
				    // deleted above. So a value of "D_2" becomes "D_3".
				    if (!PlayerPrefs.HasKey(strBannerDailyShowCntKey)){
					    PlayerPrefs.SetString(strBannerDailyShowCntKey, strNowDate+"_"+1.ToString());
					    PlayerPrefs.Save();
				    }else{
					    string[] cntValues = PlayerPrefs.GetString(strBannerDailyShowCntKey).Split('_');
					    PlayerPrefs.SetString(strBannerDailyShowCntKey, strNowDate+"_"+(Convert.ToInt32(cntValues[1])+1).ToString());
					    PlayerPrefs.Save();
				    }

				    // Only an older hide date can reach this point, because a hide date equal to
				    // today was skipped by the `continue`.
				    if (PlayerPrefs.HasKey(strBannerId)){
					    PlayerPrefs.DeleteKey(strBannerId);
					    PlayerPrefs.Save();
				    }

				    // Each banner gets its own instance, named with its list index so sibling
				    // banners have distinct names. Zero `offsetMin` and `offsetMax` make the rect
				    // fill its anchors on the canvas.
				    GameObject loadBanner = Config.instance.LoadBundleAsset<GameObject>("popup", "PanelPopupBanner");
                    GameObject insBanner = (GameObject)Instantiate(loadBanner);
                    RectTransform trnfBanner = insBanner.transform.GetComponent<RectTransform>();
                    trnfBanner.name = "PanelPopupBanner" + i;
                    trnfBanner.SetParent(m_trnfCanvas);
                    trnfBanner.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
                    trnfBanner.offsetMax = new Vector2(0f, 0f);
                    trnfBanner.offsetMin = new Vector2(0f, 0f);
                    trnfBanner.localScale = new Vector3(1f, 1f, 1f);
                    trnfBanner.localEulerAngles = new Vector3(0f, 0f, 0f);
                    // Each new banner is drawn above the earlier ones. Because the loop runs from
                    // the end of the list, the lowest-indexed banner ends up on top.
                    trnfBanner.SetAsLastSibling();

                    StartCoroutine(LoadingBannerImageCoroutine(insBanner.transform.Find("BannerImage").GetComponent<Image>(), Config.instance.BannersList[i].ImageUrl));

                    Text txtToggle = trnfBanner.transform.Find("Toggle/Label").GetComponent<Text>();
                    txtToggle.text = Config.instance.Dic["A01_TXT_096"];

                    Button btnClose = trnfBanner.transform.Find("ButtonClose").GetComponent<Button>();
                    btnClose.onClick.RemoveAllListeners();
                    btnClose.onClick.AddListener(() => PlayButtonSound());
                    // `trnfBanner` and `strBannerId` are declared inside the loop, so each
                    // banner's close lambda captures its own values, not the last iteration's.
                    btnClose.onClick.AddListener(() => OnCloseBannerPopup(trnfBanner, strBannerId));

				    // One value covers every open banner. `OnCloseBannerPopup` resets it to 0 when
				    // any single banner closes, even if others are still open.
				    m_nPopup = (int)Popup.Banner;
			    }
		    }
        }
    }

    /// <summary>
    /// If the popup's Toggle is on, stores today's date under the banner id, which makes
    /// `OpenBannerPopup` skip this banner for the rest of the day.
    /// </summary>
    private void OnCloseBannerPopup(Transform trnf, string bannerId)
    {
        if (trnf.Find("Toggle").GetComponent<Toggle>().isOn)
        {
            Debug.Log("BannerId ::: " + bannerId);
            PlayerPrefs.SetString(bannerId, DateTime.Now.ToString("yyyy-MM-dd"));
	        PlayerPrefs.Save();
        }

        // Detaching first takes the object out of the canvas hierarchy at once, because Unity's
        // `Destroy` completes only at the end of the frame.
        trnf.SetParent(null);
        Destroy(trnf.gameObject);

        m_nPopup = 0;
	    UnloadUnusedAssets(false);
    }

    /// <summary>
    /// Closes the package popup before opening the special event popup, so the two are not shown
    /// together.
    /// </summary>
    private void OnOpenSpecialEventPopup()
    {
        OnClosePackagePopup();
        OpenSpecialEventPopup();
    }

    /// <summary>
    /// Closes the package popup before the purchase begins, in the same order as
    /// `OnOpenSpecialEventPopup`.
    /// </summary>
    private void OnSendPurchaseProductBegin(int productId, int nInAppProductKey, int productType)
    {
        OnClosePackagePopup();
        SendPurchaseProductBegin(productId, nInAppProductKey, productType);
    }

    /// <summary>
    /// The index is stored even when the popup is already open. In that case the
    /// `OpenSpecialEventPopup` guard returns and the open popup is not rebuilt.
    /// </summary>
    public void OpenSpecialEventPopup(int nIdx)
    {
        m_nSpecialEventPopupToggleIndex = nIdx;
        OpenSpecialEventPopup();
    }

    // 메인화면 스페셜이벤트 팝업 오픈
    public void OpenSpecialEventPopup()
    {
        // The guard prevents a second instance while one is open.
        if (m_popSpecialEvent != null) return;

        // Load resource
        SetLoading(true, true);
        GameObject res = Config.instance.LoadBundleAsset<GameObject>("gui_newserver", "PanelPopupSpecialEvent");
        RectTransform trnfSpecialEvent = ((GameObject)Instantiate(res)).GetComponent<RectTransform>();

        // Set UI
        Text txtTitle = trnfSpecialEvent.Find("PopupBackground/ImageTitle/Text").GetComponent<Text>();
        txtTitle.text = Config.instance.Dic["A35_NAME_001"];

        // Bind gameobject
        trnfSpecialEvent.SetParent(m_trnfCanvas);
        trnfSpecialEvent.anchoredPosition3D = Vector3.zero;
        trnfSpecialEvent.localEulerAngles = Vector3.zero;
        trnfSpecialEvent.localScale = Vector3.one;
        trnfSpecialEvent.name = "PanelPopupSpecialEvent";
        trnfSpecialEvent.offsetMax = Vector2.zero;
        trnfSpecialEvent.offsetMin = Vector2.zero;

        // Every `+=` below has a matching `-=` in `CloseSpecialEventPopup`; adding a handler here
        // requires adding its removal there too.
        m_popSpecialEvent = trnfSpecialEvent.GetComponent<PopupSpecialEventControl>();
        m_popSpecialEvent.Confirm += Confirm;
        m_popSpecialEvent.OpenLuxuryMarketPopup += OpenLuxuryMarketPopup;
        // The popup's own close event, the close button and `PopupClear` all lead to the same
        // Close method.
        m_popSpecialEvent.CloseSpecialEventPopup += CloseSpecialEventPopup;
        m_popSpecialEvent.SendFirstChargeEventRewardReceive += SendFirstChargeEventRewardReceive;
        m_popSpecialEvent.SendLuckyBagEventRewardReceive += SendLuckyBagEventRewardReceive;
        m_popSpecialEvent.SendDungeonKingEventRewardReceive += SendDungeonKingEventRewardReceive;
        m_popSpecialEvent.SendLevelUpPackageEventRewardReceive += SendLevelUpPackageEventRewardReceive;
        m_popSpecialEvent.SendLevelUpPackageEvent2RewardReceive += SendLevelUpPackageEvent2RewardReceive;
        m_popSpecialEvent.SendLevelUpPackageEvent3RewardReceive += SendLevelUpPackageEvent3RewardReceive;
        m_popSpecialEvent.SendPurchaseProductBegin += SendPurchaseProductBegin;
        m_popSpecialEvent.SendPackageProductList += SendPackageProductList;
        m_popSpecialEvent.AlertEvent += Alert;

        m_nPopup = (int)Popup.SpecialEvent;

        Button btnClose = trnfSpecialEvent.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        btnClose.onClick.RemoveAllListeners();
        btnClose.onClick.AddListener(() => CloseSpecialEventPopup());

        // Invoking `PopupClear` now also closes this popup. `CloseSpecialEventPopup` removes the
        // subscription again.
        PopupClear += CloseSpecialEventPopup;

        // After building the popup, the only request sent from here is the lucky bag event info.
        SendLuckybagEventInfo();
    }

    public void CloseSpecialEventPopup()
    {
        // The null check turns repeated calls into no-ops, for example a button click followed by
        // a `PopupClear` invocation.
        if (m_popSpecialEvent != null)
        {
            // Removing the handler during a `PopupClear` invocation does not disturb that
            // invocation, because C# delegates are immutable.
            PopupClear -= CloseSpecialEventPopup;
            m_popSpecialEvent.Confirm -= Confirm;
            m_popSpecialEvent.OpenLuxuryMarketPopup -= OpenLuxuryMarketPopup;
            m_popSpecialEvent.CloseSpecialEventPopup -= CloseSpecialEventPopup;
            m_popSpecialEvent.SendFirstChargeEventRewardReceive -= SendFirstChargeEventRewardReceive;
            m_popSpecialEvent.SendLuckyBagEventRewardReceive -= SendLuckyBagEventRewardReceive;
            m_popSpecialEvent.SendDungeonKingEventRewardReceive -= SendDungeonKingEventRewardReceive;
            m_popSpecialEvent.SendLevelUpPackageEventRewardReceive -= SendLevelUpPackageEventRewardReceive;
            m_popSpecialEvent.SendLevelUpPackageEvent2RewardReceive -= SendLevelUpPackageEvent2RewardReceive;
            m_popSpecialEvent.SendLevelUpPackageEvent3RewardReceive -= SendLevelUpPackageEvent3RewardReceive;
            m_popSpecialEvent.SendPurchaseProductBegin -= SendPurchaseProductBegin;
            m_popSpecialEvent.SendPackageProductList -= SendPackageProductList;
            m_popSpecialEvent.AlertEvent -= Alert;

            // The field is nulled after `Destroy` so that the open guard lets a later call build
            // the popup again.
            m_popSpecialEvent.transform.SetParent(null);
            Destroy(m_popSpecialEvent.gameObject);
            m_popSpecialEvent = null;

            UnloadUnusedAssets(false);
            m_nPopup = 0;
        }
    }

    // 신규서버 이벤트 팝업 오픈
    public void OpenNewServerPopup()
    {
        // The guard prevents a second new-server popup while one is open.
        if (m_popNewServer != null) return;

        // Load resource
        GameObject res = Config.instance.LoadBundleAsset<GameObject>("gui_newserver", "PanelPopupNewServer");
        RectTransform trnfNewServer = ((GameObject)Instantiate(res)).GetComponent<RectTransform>();

        // Set UI
        Text txtTitle = trnfNewServer.Find("PopupBackground/ImageTitle/Text").GetComponent<Text>();
        txtTitle.text = Config.instance.Dic["A34_NAME_001"];

        // Bind gameobject
        trnfNewServer.SetParent(m_trnfCanvas);
        trnfNewServer.anchoredPosition3D = Vector3.zero;
        trnfNewServer.localEulerAngles = Vector3.zero;
        trnfNewServer.localScale = Vector3.one;
        trnfNewServer.name = "PanelPopupNewServer";
        trnfNewServer.offsetMax = Vector2.zero;
        trnfNewServer.offsetMin = Vector2.zero;

        // These ten subscriptions mirror the ten removals in `CloseNewServerPopup`.
        m_popNewServer = trnfNewServer.GetComponent<PopupNewServerControl>();
        m_popNewServer.SendLevelUpMasterEventEntryRewardReceiveEvent += SendLevelUpMasterEventEntryRewardReceive;
        m_popNewServer.SendBossSlayerEventRewardReceiveEvent += SendBossSlayerEventRewardReceive;
        m_popNewServer.SendChargeMasterEventRewardReceiveEvent += SendChargeMasterEventRewardReceive;
        m_popNewServer.SendConsumeMasterEventRewardReceiveEvent += SendConsumeMasterEventRewardReceive;
        m_popNewServer.SendSuperCashbackEventRewardReceiveEvent += SendSuperCashbackEventRewardReceive;
        m_popNewServer.SendLevelUpMasterEventInfoEvent += SendLevelUpMasterEventInfo;
        m_popNewServer.SendBossSlayerEventInfoEvent += SendBossSlayerEventInfo;
        m_popNewServer.SendChargeMasterEventInfoEvent += SendChargeMasterEventInfo;
        m_popNewServer.SendConsumeMasterEventInfoEvent += SendConsumeMasterEventInfo;
        m_popNewServer.SendSuperCashbackEventInfoEvent += SendSuperCashbackEventInfo;

        // Set popup
        m_nPopup = (int)Popup.NewServer;

        // Selects the first tab right after the event handlers are attached.
        m_popNewServer.SetToggle(0);

        Button btnClose = trnfNewServer.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        btnClose.onClick.RemoveAllListeners();
        btnClose.onClick.AddListener(() => CloseNewServerPopup());

        PopupClear += CloseNewServerPopup;
    }

    /// <summary>
    /// The same teardown order as `CloseSpecialEventPopup`: unsubscribe, detach, destroy, null the
    /// field, then reset `m_nPopup`.
    /// </summary>
    public void CloseNewServerPopup()
    {
        if (m_popNewServer != null)
        {
            PopupClear -= CloseNewServerPopup;
            m_popNewServer.SendLevelUpMasterEventEntryRewardReceiveEvent -= SendLevelUpMasterEventEntryRewardReceive;
            m_popNewServer.SendBossSlayerEventRewardReceiveEvent -= SendBossSlayerEventRewardReceive;
            m_popNewServer.SendChargeMasterEventRewardReceiveEvent -= SendChargeMasterEventRewardReceive;
            m_popNewServer.SendConsumeMasterEventRewardReceiveEvent -= SendConsumeMasterEventRewardReceive;
            m_popNewServer.SendSuperCashbackEventRewardReceiveEvent -= SendSuperCashbackEventRewardReceive;
            m_popNewServer.SendLevelUpMasterEventInfoEvent -= SendLevelUpMasterEventInfo;
            m_popNewServer.SendBossSlayerEventInfoEvent -= SendBossSlayerEventInfo;
            m_popNewServer.SendChargeMasterEventInfoEvent -= SendChargeMasterEventInfo;
            m_popNewServer.SendConsumeMasterEventInfoEvent -= SendConsumeMasterEventInfo;
            m_popNewServer.SendSuperCashbackEventInfoEvent -= SendSuperCashbackEventInfo;

            m_popNewServer.transform.SetParent(null);
            Destroy(m_popNewServer.gameObject);
            m_popNewServer = null;

            UnloadUnusedAssets(false);
            m_nPopup = 0;
        }
    }

    /// <summary>
    /// `&amp;&amp;` binds tighter than `||`, so the check reads as (no activated hero and past the
    /// activation window) or (an activated hero and past the event end). For example, with an
    /// activation window of 7 days from open day D, a player with no activated hero on day D+8 gets
    /// the toast. Comparing `.Date` values ignores the time of day, so the last day itself still
    /// passes.
    /// </summary>
    public void OpenNewServerEventPopup()
    {
        // `Convert.ToDateTime` parses the string with the current culture and throws
        // `FormatException` if it cannot be parsed.
        System.DateTime serverOpenDate = System.Convert.ToDateTime(Config.instance.SelectedServerOpenTime);
        System.DateTime availableActivateDate = serverOpenDate.AddDays(Config.instance.GameConfig.NewServerEventActivationAvailableDay);
        DateTime nowDate = Config.instance.GameConfig.GetCurrentServerTime();
        DateTime availableJoinDate = Config.instance.NewServerEvent.NewServerEventEndDate;

        // The dates are computed before this guard, so they are also evaluated when the popup is
        // already open.
        if (m_popNewServerEventCtrl != null) return;
        
        // 활성화된 계정 없이 활성화 가능 기간이 지났거나, 활성화된 계정의 이벤트 기간이 끝났으면 닫힘
        if (Config.instance.NewServerEvent.ActivateAccountHeroId == 0 && nowDate.Date.CompareTo(availableActivateDate.Date) > 0 || Config.instance.NewServerEvent.ActivateAccountHeroId != 0 && nowDate.Date.CompareTo(availableJoinDate.Date) > 0)
        {
            DisplayToastMessage(Config.instance.Dic["A02_TXT_212"], 0, ToastPosition.Center);
            return;
        }

        // The main camera is turned off here and turned back on only in
        // `CloseNewServerEventPopup`.
        ToggleMainCamera(false);

        // Load resource
        GameObject res = Config.instance.LoadBundleAsset<GameObject>("gui_newserver", "PanelPopupNewServerEvent");
        RectTransform trnfNewServerEvent = ((GameObject)Instantiate(res)).GetComponent<RectTransform>();

        // Bind gameobject
        trnfNewServerEvent.SetParent(m_trnfCanvas);
        trnfNewServerEvent.name = "PanelPopupNewServerEvent";
        trnfNewServerEvent.anchoredPosition3D = Vector3.zero;
        trnfNewServerEvent.localEulerAngles = Vector3.zero;
        trnfNewServerEvent.localScale = Vector3.one;
        trnfNewServerEvent.offsetMax = Vector2.zero;
        trnfNewServerEvent.offsetMin = Vector2.zero;

		SetBackground(trnfNewServerEvent);

        m_popNewServerEventCtrl = trnfNewServerEvent.GetComponent<PopupNewServerEventControl>();

        // The popup has two display pages, each with its own close button, and both buttons run
        // the same sound-then-close sequence.
        Button btnClose1 = trnfNewServerEvent.transform.Find("PopupBackground/Display1/ButtonClose").GetComponent<Button>();
        Button btnClose2 = trnfNewServerEvent.transform.Find("PopupBackground/Display2/ButtonClose").GetComponent<Button>();

        btnClose1.onClick.RemoveAllListeners();
        btnClose1.onClick.AddListener(() => PlayButtonSound());
        btnClose1.onClick.AddListener(() => CloseNewServerEventPopup());

        btnClose2.onClick.RemoveAllListeners();
        btnClose2.onClick.AddListener(() => PlayButtonSound());
        btnClose2.onClick.AddListener(() => CloseNewServerEventPopup());

        PopupClear += CloseNewServerEventPopup;

        m_nPopup = (int)Popup.NewServerEvent;
    }

    /// <summary>
    /// Besides the usual teardown, re-enables the main camera that `OpenNewServerEventPopup`
    /// disabled.
    /// </summary>
    public void CloseNewServerEventPopup()
    {
        if (m_popNewServerEventCtrl != null)
        {
            PopupClear -= CloseNewServerEventPopup;

            m_popNewServerEventCtrl.transform.SetParent(null);
            Destroy(m_popNewServerEventCtrl.gameObject);
            m_popNewServerEventCtrl = null;

            UnloadUnusedAssets(false);
            m_nPopup = 0;

            ToggleMainCamera(true);
        }
    }

    public void SendActivateNewServerEvent()
    {
        _controller.SendActivateNewServerEvent();
    }

    /// <summary>
    /// Shows the new-server event button after the server confirms activation.
    /// </summary>
    public void ResponseAtivateNewServerEvent()
    {
        SetVisibleNewServerEventButton(true);
    }

    public void SendNewServerEventRewardReceive(int nDay)
    {
        _controller.SendNewServerEventRewardReceive(nDay);
    }

    /// <summary>
    /// Unlike the other responses this has no null guard, so it expects the new-server event popup
    /// to be open.
    /// </summary>
    public void ResponseNewServerEventRewardReceive()
    {
        m_popNewServerEventCtrl.ResponseNewServerEventRewardReceive();
    }

    /// <summary>
    /// These private relays are the handlers subscribed to the new-server popup. They pass the
    /// entry id to `_controller` unchanged.
    /// </summary>
    private void SendLevelUpMasterEventEntryRewardReceive(int entryId)
    {
        _controller.SendLevelUpMasterEventEntryRewardReceive(entryId);
    }

    private void SendBossSlayerEventRewardReceive(int entryId)
    {
        _controller.SendBossSlayerEventRewardReceive(entryId);
    }

    private void SendChargeMasterEventRewardReceive(int entryId)
    {
        _controller.SendChargeMasterEventRewardReceive(entryId);
    }

    private void SendConsumeMasterEventRewardReceive(int entryId)
    {
        _controller.SendConsumeMasterEventRewardReceive(entryId);
    }

    private void SendSuperCashbackEventRewardReceive(int entryId)
    {
        _controller.SendSuperCashbackEventRewardReceive(entryId);
    }

    /// <summary>
    /// These info relays are likewise subscribed to the new-server popup's info events and take no
    /// arguments.
    /// </summary>
    private void SendLevelUpMasterEventInfo()
    {
        _controller.SendLevelUpMasterEventInfo();
    }
    
    private void SendBossSlayerEventInfo()
    {
        _controller.SendBossSlayerEventInfo();
    }

    private void SendChargeMasterEventInfo()
    {
        _controller.SendChargeMasterEventInfo();
    }

    private void SendConsumeMasterEventInfo()
    {
        _controller.SendConsumeMasterEventInfo();
    }

    private void SendSuperCashbackEventInfo()
    {
        _controller.SendSuperCashbackEventInfo();
    }

    // 레벨 업 마스터 이벤트 보상 수령 응답
    public void ReceiveLevelUpMasterEventEntryRewardReceive(bool isRewarded)
    {
        // A response that arrives after the popup has closed is dropped, and the marble check
        // below is skipped with it.
        if (m_popNewServer == null) return;

        m_popNewServer.ReceiveLevelUpMasterEventEntryRewardReceive(isRewarded);
        // The marble popup opens only after the event popup has processed the reward result.
        if(MarbleInventorySlotList.Count > 0)
        {
            // 마블
            OpenMarblePopup();
        }
    }

    // 보스 슬레이어 이벤트 보상 수령 응답
    public void ReceiveBossSlayerEventRewardReceive(bool isRewarded)
    {
        if (m_popNewServer == null) return;

        m_popNewServer.ReceiveBossSlayerEventRewardReceive(isRewarded);
        if(MarbleInventorySlotList.Count > 0)
        {
            // 마블
            OpenMarblePopup();
        }
    }

    // 충전 마스터 이벤트 보상 수령 응답
    public void ReceiveChargeMasterEventRewardReceive(bool isRewarded)
    {
        if (m_popNewServer == null) return;

        m_popNewServer.ReceiveChargeMasterEventRewardReceive(isRewarded);
        if(MarbleInventorySlotList.Count > 0)
        {
            // 마블
            OpenMarblePopup();
        }
    }

    // 소비 마스터 이벤트 보상 수령 응답
    public void ReceiveConsumeMasterEventRewardReceive(bool isRewarded)
    {
        if (m_popNewServer == null) return;

        m_popNewServer.ReceiveConsumeMasterEventRewardReceive(isRewarded);
        if(MarbleInventorySlotList.Count > 0)
        {
            // 마블
            OpenMarblePopup();
        }
    }

    // 최강 캐시백 이벤트 보상 수령 응답
    public void ReceiveSuperCashbackEventRewardReceive(bool isRewarded)
    {
        // Unlike the other reward responses, super cashback does not check for marbles.
        if (m_popNewServer == null) return;
        m_popNewServer.ReceiveSuperCashbackEventRewardReceive(isRewarded);
    }


    /// <summary>
    /// The info responses only forward the response body, and only while the new-server popup
    /// exists.
    /// </summary>
    public void ReceiveLevelUpMasterEventInfo(LevelUpMasterEventInfoResponseBody body)
    {
        if (m_popNewServer == null) return;

        m_popNewServer.ReceiveLevelUpMasterEventInfo(body);
    }

    public void ReceiveBossSlayerEventInfo(BossSlayerEventInfoResponseBody body)
    {
        if (m_popNewServer == null) return;

        m_popNewServer.ReceiveBossSlayerEventInfo(body);
    }

    public void ReceiveChargeMasterEventInfo(ChargeMasterEventInfoResponseBody body)
    {
        if (m_popNewServer == null) return;

        m_popNewServer.ReceiveChargeMasterEventInfo(body);
    }

    public void ReceiveConsumeMasterEventInfo(ConsumeMasterEventInfoResponseBody body)
    {
        if (m_popNewServer == null) return;

        m_popNewServer.ReceiveConsumeMasterEventInfo(body);
    }

    public void ReceiveSuperCashbackEventInfo(SuperCashbackEventInfoResponseBody body)
    {
        if (m_popNewServer == null) return;

        m_popNewServer.ReceiveSuperCashbackEventInfo(body);
    }

	// 이용자 지급 우편물 정보 획득 이벤트 연결
	public void SetReceive()
	{
        // Forwards only when the gacha shop popup is open.
        if (m_popGachaShopCtrl == null) return;

        m_popGachaShopCtrl.SetReceive();
	}

    public void SetToggleMark(int toggleIndex)
    {
        if (m_popNewServer == null) return;
        m_popNewServer.SetToggleMark(toggleIndex);
    }

    // 게임 시작 시 포커싱
    public void GameStartingFocus()
    {
		// Expects a camera tagged MainCamera that carries `CameraControl`, and a player that
		// `FindPlayer` can return.
		Camera.main.GetComponent<CameraControl>().FocusAction(InGameController.Inst.FindPlayer().transform);
    }

	public void SendContinuationChargeRewardReceive(int entryID)
	{
		_controller.SendContinuationChargeRewardReceive(entryID);
	}

	public void ReceiveContinuationChargeRewardReceive()
	{
		// `CheckEventNotice` runs before the null check, so notices are refreshed even when the
		// reward popup is closed.
		CheckEventNotice();

		if (m_popRewardCtrl == null)
			return;

		m_popRewardCtrl.ReceiveContinuationChargeRewardReceive();
        if(MarbleInventorySlotList.Count > 0)
        {
            // 마블
            OpenMarblePopup();
        }
	}

	public void SendDailyChargeRewardReceive(int entryID)
	{
		_controller.SendDailyChargeRewardReceive(entryID);
	}

	public void ReceiveDailyChargeRewardReceive()
	{
		CheckEventNotice();

		if (m_popRewardCtrl == null)
			return;

		m_popRewardCtrl.ReceiveDailyChargeRewardReceive();
        if(MarbleInventorySlotList.Count > 0)
        {
            // 마블
            OpenMarblePopup();
        }
	}

	public void SendAccumulateChargeRewardReceive(int entryID)
	{
		_controller.SendAccumulateChargeRewardReceive(entryID);
	}

	public void ReceiveAccumulateChargeRewardReceive()
	{
		CheckEventNotice();

		if (m_popRewardCtrl == null)
			return;

		m_popRewardCtrl.ReceiveAccumulateChargeRewardReceive();
        if(MarbleInventorySlotList.Count > 0)
        {
            // 마블
            OpenMarblePopup();
        }
	}

	public void SendAccumulateConsumeRewardReceive(int entryID)
	{
		_controller.SendAccumulateConsumeRewardReceive(entryID);
	}

	public void ReceiveAccumulateConsumeRewardReceive()
	{
		CheckEventNotice();

		if (m_popRewardCtrl == null)
			return;

		m_popRewardCtrl.ReceiveAccumulateConsumeRewardReceive();
        if(MarbleInventorySlotList.Count > 0)
        {
            // 마블
            OpenMarblePopup();
        }
	}

	/// <summary>
	/// Does nothing unless `bChg` is true and the character popup is open. GameUI's own battle
	/// power and HP are updated before the popup's battle point and gear page.
	/// </summary>
	public void UpdateGearSkillDegreeChangedEvent(bool bChg)
	{
		if (m_popCharcCtrl != null)
		{
			if(bChg)
			{
				DisplayBattlePower();
				SetBattlePower();
				SetHP();
				m_popCharcCtrl.Display1BattlePoint();
				m_popCharcCtrl.UpdatePageHeroGear();
			}
		}
	}

	public bool IsItemUsePopup(int nItemType)
	{
		return _controller.IsItemUsePopup(nItemType);
	}

	/// <summary>
	/// Returns a `UseCountType` as an int. The 11 item types listed map to All, `SOUL_BAG` maps to
	/// One, and every other type maps to None; for example, `TREASURE_CHEST` gives All.
	/// </summary>
	private int GetItemUseCountType(int nItemType)
	{
		if (nItemType == (int)ITEM_TYPE.VIP_BAG || nItemType == (int)ITEM_TYPE.TREASURE_CHEST || nItemType == (int)ITEM_TYPE.CHARACTER_TICKET ||
            nItemType == (int)ITEM_TYPE.EQUIPMENT_TICKET || nItemType == (int)ITEM_TYPE.WANDERERS_TOP_BOX || nItemType == (int)ITEM_TYPE.WANDERERS_MIDDLE_BOX ||
            nItemType == (int)ITEM_TYPE.WANDERERS_LOW_BOX || nItemType == (int)ITEM_TYPE.UNKNOWN_BOX || nItemType == (int)ITEM_TYPE.SHIMMERING_BOX_W_KEY ||
            nItemType == (int)ITEM_TYPE.SHIMMERING_BOX_WO_KEY || nItemType == (int)ITEM_TYPE.POWER_BAG)
			return (int)UseCountType.All;
		else if (nItemType == (int)ITEM_TYPE.SOUL_BAG)
			return (int)UseCountType.One;

		return (int)UseCountType.None;
	}
}
