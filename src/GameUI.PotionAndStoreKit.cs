/*
 * A slice of the main game UI that turns player actions and server results into popups, HUD
 * updates and outgoing requests. After death, a pending tip entry is turned into one shortcut
 * popup and then cleared. The HP potion widgets keep the selected character's potion IDs, the
 * right-menu toggle and button, and the server settings in step. In the service mode that uses the
 * store kit, store setup runs in order: init once, then fetch products, then refresh whichever
 * shop popups are open. Small helpers build a web view, a VIP effect, a countdown alert and a hero
 * advance result panel from bundle prefabs.
 */
using ClientCommon;
using ClientCommon.PacketData;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class GameUI : MonoBehaviour
{
    /// <summary>
    /// Runs the shortcut stored in the pending low-level death tip, then clears the entry so the
    /// tip acts only once. Several IDs share a target: 2 to 7 all open the Potential refinery
    /// route, and 10 and 11 both open the Elemental page. An ID outside 1 to 36 opens nothing, but
    /// the entry is still cleared.
    /// </summary>
    void ShowDeadTipLowLevel()
    {
        if (m_DeadTipLowLevelEntry != null)
        {
            switch (m_DeadTipLowLevelEntry.EntryId)
            {
                case 1:
                    OpenCharacterPopup((int)EnPopupCharacterPage.Equipment);
                    break;
                case 2:
                    ShortCutRefinery((int)EnRefineryRoute.Potential);
                    break;
                case 3:
                    ShortCutRefinery((int)EnRefineryRoute.Potential);
                    break;
                case 4:
                    ShortCutRefinery((int)EnRefineryRoute.Potential);
                    break;
                case 5:
                    ShortCutRefinery((int)EnRefineryRoute.Potential);
                    break;
                case 6:
                    ShortCutRefinery((int)EnRefineryRoute.Potential);
                    break;
                case 7:
                    ShortCutRefinery((int)EnRefineryRoute.Potential);
                    break;
                case 8:
                    ShortCutRefinery((int)EnRefineryRoute.RefinementStone);
                    break;
                case 9:
                    ShortCutRefinery((int)EnRefineryRoute.ItemCraft);
                    break;
                case 10:
                    OpenCharacterPopup((int)EnPopupCharacterPage.Elemental);
                    break;
                case 11:
                    OpenCharacterPopup((int)EnPopupCharacterPage.Elemental);
                    break;
                case 12:
                    ShortCutRefinery((int)EnRefineryRoute.Upgrade);
                    break;
                case 13:
                    ShortCutRefinery((int)EnRefineryRoute.Enhancement);
                    break;
                case 14:
                    OpenCharacterPopup((int)EnPopupCharacterPage.Pet);
                    break;
                case 15:
                    OpenGachaMarketPopup(0);
                    break;
                case 16:
                    OpenPetPopup();
                    // Opens the pet popup first, because the inventory is opened through its
                    // controller.
                    m_popPetCtrl.OpenPetInventory();
                    break;
                case 17:
                    OpenCharacterPopup((int)EnPopupCharacterPage.Tarot);
                    break;
                case 18:
                    OpenHonorPopup();
                    break;
                case 19:
                    OpenAchievePopup(0);
                    break;
                case 20:
                    OpenCharacterPopup(0);
                    break;
                case 21:
                    OpenCharacterPopup((int)EnPopupCharacterPage.Equipment);
                    break;
                case 22:
                    OpenIllustedPopup();
                    break;
                case 23:
                    SendVarietyMarketLimitedProduct(-1);
                    break;
                case 24:
                    OpenDungeonPopup(0);
                    break;
                case 25:
                    OpenDungeonPopup(3);
                    break;
                case 26:
                    OpenDailyExchangeShopPopup(0);
                    break;
                case 27:
                    OpenDungeonPopup(1);
                    break;
                case 28:
                    OpenTrainingPopup((int)EnTeacherbook.Silver);
                    break;
                case 29:
                    OpenTrainingPopup((int)EnTeacherbook.Silver);
                    break;
                case 30:
                    OpenQuestPopup((int)QuestType.Daily);
                    break;
                case 31:
                    OpenQuestPopup((int)QuestType.Weekly);
                    break;
                case 32:
                    OpenTrainingPopup((int)EnTeacherbook.Bronze);
                    break;
                case 33:
                    OpenTrainingPopup((int)EnTeacherbook.Silver);
                    break;
                case 34:
                    OpenTrainingPopup((int)EnTeacherbook.Gold);
                    break;
                case 35:
                    GoToLastTaskReward();
                    break;
                case 36:
                    OpenExchangeEssencePopup();
                    break;
            }
            // The entry is cleared whatever the ID, so a later call does nothing until a new entry
            // is assigned.
            m_DeadTipLowLevelEntry = null;
        }
    }

    /// <summary>
    /// The high-level tip has one destination whatever the entry holds; clearing it makes the tip
    /// act once.
    /// </summary>
    void ShowDeadTipHighLevel()
    {
        if (m_DeadTipHighLevelEntry != null)
        {
            OpenGrowthPopup();
            m_DeadTipHighLevelEntry = null;
        }
    }

    public void UpdateInventorySlots(PDInventorySlot[] changedInventorySlots, List<HeroGear> gearList = null, bool bUsePopup = true)
    {
        _controller.UpdateInventorySlots(changedInventorySlots, gearList, bUsePopup);
    }

    #region WebView
    /// <summary>
    /// Builds a web view popup from the bundle prefab and stretches it over the main canvas. The
    /// URL is passed to the popup's control only after its layout is set.
    /// </summary>
    public void OpenWebView(string sUrl)
    {
        GameObject goWebviewTemp = Config.instance.LoadBundleAsset<GameObject>("popup", "PanelPopupWebview");
        GameObject goWebview = Instantiate(goWebviewTemp);
        goWebview.transform.SetParent(m_trnfCanvas);
        RectTransform rtWebview = goWebview.transform.GetComponent<RectTransform>();
        rtWebview.name = "PanelPopupWebview";
        rtWebview.SetParent(m_trnfCanvas);
        rtWebview.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        // Zero offsets with the parent set to the canvas make the popup fill the canvas exactly.
        rtWebview.offsetMax = new Vector2(0f, 0f);
        rtWebview.offsetMin = new Vector2(0f, 0f);
        rtWebview.localScale = new Vector3(1f, 1f, 1f);
        rtWebview.localEulerAngles = new Vector3(0f, 0f, 0f);

        rtWebview.GetComponent<PopupWebviewControl>().Init(sUrl);
    }
    #endregion

    #region VIPEffect
    /// <summary>
    /// Shows the VIP level-up banner for the level passed in; the instance destroys itself after
    /// two seconds.
    /// </summary>
    public void ShowVipLevelUpEffect(int nVip)
    {
        GameObject goEffectTemp = Config.instance.LoadBundleAsset<GameObject>("gui_vip", "LevelUpEffect");
        GameObject goEffect = Instantiate(goEffectTemp);
        RectTransform rtEffect = goEffect.transform.GetComponent<RectTransform>();
        rtEffect.name = "LevelUpEffect";
        rtEffect.SetParent(canvas.transform);
        rtEffect.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        rtEffect.localScale = new Vector3(1f, 1f, 1f);
        rtEffect.localEulerAngles = new Vector3(0f, 0f, 0f);

        goEffect.transform.Find("TextTitle").GetComponent<Text>().text = Config.instance.Dic["A23_TXT_071"];
        goEffect.transform.Find("TextVip").GetComponent<Text>().text = string.Format(Config.instance.Dic["A23_TXT_001"], nVip.ToString());

        Destroy(goEffect.gameObject, 2f);

        if (Config.instance.SelectedPlayCharacter.VIPLevel > 0)
        {
            // The tracking event reads the level stored on the selected character, not nVip, and
            // is sent only when that level is above zero.
            Config.instance.SendTapjoyTracking("Become VIP" + Config.instance.SelectedPlayCharacter.VIPLevel.ToString(), false);
        }
    }
    #endregion

    #region HpPotion
    void SendPotionSetting(int nManualHpPotionId)
    {
        _controller.SendPotionSetting(nManualHpPotionId);
    }

    /// <summary>
    /// Handles changes of the auto-potion toggle. Turning it on with no automatic potion set, or
    /// with none left in the inventory, shows a toast and switches the toggle back off, then
    /// returns without telling the server. Turning it off, or on with stock, sends the new state.
    /// </summary>
    void OnValueChangedAutoPotionToggle(bool bIsOn)
    {
        m_trnfPanelMenuRight.Find("ToggleAutoPotion/ImageEffect").gameObject.SetActive(bIsOn);
        if (bIsOn)
        {
            if (Config.instance.SelectedPlayCharacter.AutomaticHpPotionId == 0 || Config.instance.SelectedPlayCharacter.GetInventoryItemCount(Config.instance.SelectedPlayCharacter.AutomaticHpPotionId) <= 0)
            {
                DisplayToastMessage(Config.instance.Dic["A02_TXT_178"], (int)ToastType.Normal);
                // Switching the toggle off raises its value change again with false, so the off
                // state can be sent on that second pass.
                SetHpPotionUseAutomatic(false);
                return;
            }
        }
        _controller.SendAutomaticUseHpPotion(bIsOn);
    }

    /// <summary>
    /// Uses one manual potion. It is refused with a toast when no manual potion is set, none is in
    /// the inventory, or the player is dead.
    /// </summary>
    void OnClickManualPotionButton()
    {
        if (Config.instance.SelectedPlayCharacter.ManualHpPotionId <= 0 || Config.instance.SelectedPlayCharacter.GetInventoryItemCount(Config.instance.SelectedPlayCharacter.ManualHpPotionId) <= 0)
        {
            DisplayToastMessage(Config.instance.Dic["A02_TXT_179"], (int)ToastType.Normal);
            return;
        }
        if (InGameController.Inst.FindPlayer().GetComponent<PlayerControl>().Dead)
        {
            DisplayToastMessage(Config.instance.Dic["A02_TXT_183"], (int)ToastType.Normal);
            return;
        }
        // Uses the slot number of the first inventory entry holding the manual potion item, with a
        // quantity of 1.
        OnUseHeroItem(Config.instance.SelectedPlayCharacter.InventoryList.Find(item => item.SlotItemId == Config.instance.SelectedPlayCharacter.ManualHpPotionId).SlotNo, 1);
    }

    /// <summary>
    /// Stores both potion IDs on the selected character and redraws the two potion widgets. A
    /// widget hides its icon and count when its ID is 0 or less, and shows the dim overlay when
    /// there is no ID or the count is 0.
    /// </summary>
    public void SetHpPotionSlot(int nAutomaticHpPotionId, int nManualHpPotionId)
    {
        // Counts are read for the new IDs before they are stored, so every check below works on
        // the new setting.
        int nAutomaticPotionCount = Config.instance.SelectedPlayCharacter.GetInventoryItemCount(nAutomaticHpPotionId);
        int nManualPotionCount = Config.instance.SelectedPlayCharacter.GetInventoryItemCount(nManualHpPotionId);
        int nBeforeManualPotionId = Config.instance.SelectedPlayCharacter.ManualHpPotionId;
        Config.instance.SelectedPlayCharacter.AutomaticHpPotionId = nAutomaticHpPotionId;
        Config.instance.SelectedPlayCharacter.ManualHpPotionId = nManualHpPotionId;

        m_trnfPanelMenuRight.Find("ToggleAutoPotion/ImagePotion").gameObject.SetActive(nAutomaticHpPotionId > 0);
        m_trnfPanelMenuRight.Find("ToggleAutoPotion/TextCount").gameObject.SetActive(nAutomaticHpPotionId > 0);
        m_trnfPanelMenuRight.Find("ToggleAutoPotion/ImageDim").gameObject.SetActive(nAutomaticHpPotionId <= 0 || nAutomaticPotionCount == 0);
        m_trnfPanelMenuRight.Find("ButtonPotion/ImagePotion").gameObject.SetActive(nManualHpPotionId > 0);
        m_trnfPanelMenuRight.Find("ButtonPotion/TextCount").gameObject.SetActive(nManualHpPotionId > 0);
        m_trnfPanelMenuRight.Find("ButtonPotion/ImageDim").gameObject.SetActive(nManualHpPotionId <= 0 || nManualPotionCount == 0);

        if (nAutomaticHpPotionId > 0)
        {
            m_trnfPanelMenuRight.Find("ToggleAutoPotion/ImagePotion").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + nAutomaticHpPotionId.ToString("0000"));
            m_trnfPanelMenuRight.Find("ToggleAutoPotion/TextCount").GetComponent<Text>().text = nAutomaticPotionCount.ToString();
        }

        if (nManualHpPotionId > 0)
        {
            m_trnfPanelMenuRight.Find("ButtonPotion/ImagePotion").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + nManualHpPotionId.ToString("0000"));
            m_trnfPanelMenuRight.Find("ButtonPotion/TextCount").GetComponent<Text>().text = nManualPotionCount.ToString();
        }

        // Sends the setting again only when a previous manual potion existed, it changed to a
        // different positive ID, and the new one has no stock. Example: previous 101, new 102 with
        // count 0 sends 102; a first-time set from 0, or keeping 101, sends nothing.
        if (nBeforeManualPotionId > 0 && nBeforeManualPotionId != nManualHpPotionId && nManualHpPotionId > 0 && nManualPotionCount <= 0)
        {
            SendPotionSetting(Config.instance.SelectedPlayCharacter.ManualHpPotionId);
        }
    }

    /// <summary>
    /// Sets the auto-potion toggle without sending anything itself. It returns early when the
    /// toggle already matches, which avoids a redundant value change.
    /// </summary>
    public void SetHpPotionUseAutomatic(bool bUseAutomatic)
    {
        Toggle toggle = m_trnfCanvas.Find("PanelMenuRight/ToggleAutoPotion").GetComponent<Toggle>();
        if (toggle.isOn == bUseAutomatic)
            return;

        // The toggle cannot be turned on with no automatic potion or none in stock; in that case
        // it is forced off whatever is asked.
        if (Config.instance.SelectedPlayCharacter.AutomaticHpPotionId == 0 || Config.instance.SelectedPlayCharacter.GetInventoryItemCount(Config.instance.SelectedPlayCharacter.AutomaticHpPotionId) <= 0)
            toggle.isOn = false;
        else
            toggle.isOn = bUseAutomatic;
    }
    #endregion

    #region Alert
    /// <summary>
    /// Builds a two-button alert on the main canvas. When flTime is above 0, sText is used as a
    /// format string with the seconds in slot 0, and a coroutine counts down and then closes the
    /// popup. Each button first removes old listeners, then runs the caller's action, plays the
    /// click sound and destroys the popup, in that order. The close button acts like cancel.
    /// </summary>
    void AlertPopupWithCountdown(string sText, UnityEngine.Events.UnityAction applyEvent, UnityEngine.Events.UnityAction cancelEvent, float flTime)
    {
        RectTransform trnfAlert = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_party", "PopupAlert")).GetComponent<RectTransform>();
        trnfAlert.name = "PopupAlert";
        trnfAlert.SetParent(m_trnfCanvas);
        trnfAlert.anchoredPosition3D = Vector3.zero;
        trnfAlert.localScale = Vector3.one;
        trnfAlert.offsetMin = Vector2.zero;
        trnfAlert.offsetMax = Vector2.zero;

        trnfAlert.Find("PopupBackground/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A17_NAME_003"];
        trnfAlert.Find("PopupBackground/ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_036"];
        trnfAlert.Find("PopupBackground/ButtonCancel/Text").GetComponent<Text>().text = Config.instance.Dic["A17_BTN_037"];

        if (flTime <= 0f)
            trnfAlert.Find("PopupBackground/Display/Text").GetComponent<Text>().text = sText;
        else
        {
            // The first frame shows the full flTime as given, e.g. 5 shows "5". The coroutine then
            // shows whole seconds.
            trnfAlert.Find("PopupBackground/Display/Text").GetComponent<Text>().text = string.Format(sText, flTime);
            StartCoroutine(CountdownAlertPopup(trnfAlert.gameObject, trnfAlert.Find("PopupBackground/Display/Text").GetComponent<Text>(), sText, flTime));
        }

        trnfAlert.Find("PopupBackground/ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfAlert.Find("PopupBackground/ButtonApply").GetComponent<Button>().onClick.AddListener(applyEvent);
        trnfAlert.Find("PopupBackground/ButtonApply").GetComponent<Button>().onClick.AddListener(PlayButtonSound);
        trnfAlert.Find("PopupBackground/ButtonApply").GetComponent<Button>().onClick.AddListener(() =>
        {
            Destroy(trnfAlert.gameObject);
        });
        trnfAlert.Find("PopupBackground/ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfAlert.Find("PopupBackground/ButtonCancel").GetComponent<Button>().onClick.AddListener(cancelEvent);
        trnfAlert.Find("PopupBackground/ButtonCancel").GetComponent<Button>().onClick.AddListener(PlayButtonSound);
        trnfAlert.Find("PopupBackground/ButtonCancel").GetComponent<Button>().onClick.AddListener(() =>
        {
            Destroy(trnfAlert.gameObject);
        });
        trnfAlert.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfAlert.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.AddListener(cancelEvent);
        trnfAlert.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.AddListener(PlayButtonSound);
        trnfAlert.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            Destroy(trnfAlert.gameObject);
        });
    }

    /// <summary>
    /// Counts down once per frame by deltaTime and rewrites the text with the remaining whole
    /// seconds. (int) truncates, so 2.7 shows "2" and the last shown value is "0". The loop stops
    /// early when the text has been destroyed, for example by a button. The popup object is
    /// destroyed when the loop ends.
    /// </summary>
    IEnumerator CountdownAlertPopup(GameObject goPopup, Text text, string format, float flTime)
    {
        float flRemainingTime = flTime;
        while (text != null && flRemainingTime > 0f)
        {
            yield return null;
            flRemainingTime -= Time.deltaTime;
            // Clamping keeps the last shown value at 0 rather than a negative number.
            if (flRemainingTime < 0f)
                flRemainingTime = 0f;

            if (text != null)
                text.text = string.Format(format, (int)flRemainingTime);
        }
        Destroy(goPopup);
    }
    #endregion

    #region StoreKit
    /// <summary>
    /// In Gala mode the product list is refreshed through the store kit chain (init if needed, then
    /// fetch). In other modes the open shop popups are refreshed directly.
    /// </summary>
    public void UpdatePurchaseProductList()
    {
        if (Config.instance.ServiceMode == EnServiceMode.Gala)
        {
            SendStoreKitInit();
        }
        else
        {
            UpdatePurchasePopup();
        }
    }

    /// <summary>
    /// Does nothing outside Gala mode. The first call runs store init with the public key from
    /// system settings for Android or ONESTORE, and with no key on other platforms. Once
    /// StorekitInitialized is true, it goes straight to product fetch.
    /// </summary>
    public void SendStoreKitInit()
    {
        if (Config.instance.ServiceMode == EnServiceMode.Gala)
        {
            if (Config.instance.StorekitInitialized == false)
            {
                if (Config.instance.PlatformID == EnPlatformID.ANDROID)
                    SendStoreKitInitNACommand(Config.instance.SystemSettingList["googlePublicKey"]);
                else if (Config.instance.PlatformID == EnPlatformID.ONESTORE)
                    SendStoreKitInitNACommand(Config.instance.SystemSettingList["oneStorePublicKey"]);
                else
                    SendStoreKitInitNACommand();
            }
            else
            {
                StoreKitGetProductBegin();
            }
        }
    }

    /// <summary>
    /// Downloads an image and places it on the banner. The sprite covers the whole texture, with
    /// its pivot at the bottom-left and 100 pixels per unit. On a download error it only logs, and
    /// the banner keeps its old sprite.
    /// </summary>
    public IEnumerator LoadingBannerImageCoroutine(Image banner, string url)
    {
        WWW www = new WWW(url);

        yield return www;

        if (www.error != null)
        {
            Debug.Log("www.error ::: " + www.error);
        }
        else
        {
            Sprite temp = new Sprite();
            temp = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0), 100.0f);
            banner.sprite = temp;
        }
    }

    /// <summary>
    /// The public key is set only when one is given, so a null key leaves the command's own value
    /// untouched.
    /// </summary>
    void SendStoreKitInitNACommand(string sPublicKey = null)
    {
        var storeKitInitNACommand = new StoreKitInitNACommand();
        storeKitInitNACommand.Finished += StoreKitInitNACommand_Finished;
        if (sPublicKey != null)
            storeKitInitNACommand.PublicKey = sPublicKey;
        storeKitInitNACommand.Run();
    }

    /// <summary>
    /// Handles the init result. Failure is checked at two levels, the command and then the server
    /// response, and either one shows an alert with ClosePurchasePopup and stops. Only success
    /// marks the store kit as initialized and starts product fetch, so a failed init is tried again
    /// on the next SendStoreKitInit.
    /// </summary>
    void StoreKitInitNACommand_Finished(object sender, System.EventArgs e)
    {
        Debug.Log("StoreKitInitNACommand_Finished");

        var command = (StoreKitInitNACommand)sender;

        if (!command.isOK)
        {
            Alert(command.error.Message, Config.instance.Dic["A03_BTN_011"], ClosePurchasePopup);
            return;
        }
        var response = (StoreKitInitNAResponse)command.response;

        if (!response.isOK)
        {
            Alert(response.errorMessage, Config.instance.Dic["A03_BTN_011"], ClosePurchasePopup);
            return;
        }

        Config.instance.StorekitInitialized = true;

        StoreKitGetProductBegin();
    }

    /// <summary>
    /// Resets the fetch round counter before the first round. The completion handler compares its
    /// rounds against this counter.
    /// </summary>
    void StoreKitGetProductBegin()
    {
        m_nStoreKitGetProductCount = 0;
        SendStoreKitGetProduct();
    }

    /// <summary>
    /// A fetch round here only refreshes the open popups; no product request is sent from this
    /// method.
    /// </summary>
    void SendStoreKitGetProduct()
    {
        UpdatePurchasePopup();
    }

    /// <summary>
    /// Handles one product fetch round, with the same two-level error handling as init. Rounds
    /// continue until the count reaches InAppProductList.Count / 20 + 1, one round per started
    /// block of 20. Example: 45 products gives 45 / 20 + 1 = 3 rounds, so rounds 1 and 2 fetch
    /// again and round 3 refreshes the popups.
    /// </summary>
    public void StoreKitGetPurchaseNACommand_Finished(object sender, System.EventArgs e)
    {
        var command = (StoreKitGetProductsNACommand)sender;

        if (!command.isOK)
        {
            Alert(command.error.Message, Config.instance.Dic["A03_BTN_011"], ClosePurchasePopup);
            return;
        }
        var response = (StoreKitGetProductsNAResponse)command.response;

        if (!response.isOK)
        {
            Alert(response.errorMessage, Config.instance.Dic["A03_BTN_011"], ClosePurchasePopup);
            return;
        }

        m_nStoreKitGetProductCount++;
        if (m_nStoreKitGetProductCount < Config.instance.InAppProductList.Count / 20 + 1)
        {
            SendStoreKitGetProduct();
        }
        else
        { 
            UpdatePurchasePopup();
        }
    }

    /// <summary>
    /// Refreshes whichever shop popups are open; more than one can be handled in one call. The
    /// luxury shop requests limited product master info with 1. The reward and special event popups
    /// are re-initialized and clear the loading state.
    /// </summary>
    void UpdatePurchasePopup()
    {
        if (m_popLuxuryShopCtrl != null)
        {
            SendLimitedProductMasterInfo(1);
        }
        if (m_popRewardCtrl != null)
        {
            m_popRewardCtrl.Init();
            SetLoading(false);
        }
        if (m_popSpecialEvent != null)
        {
            m_popSpecialEvent.Init();
            // A pending special event tab index is applied once and then reset to -1, so a later
            // refresh keeps the user's current tab.
            if (m_nSpecialEventPopupToggleIndex > -1)
            {
                m_popSpecialEvent.SetToggle("Toggle" + m_nSpecialEventPopupToggleIndex);
                m_nSpecialEventPopupToggleIndex = -1;
            }
            SetLoading(false);
        }
    }

    /// <summary>
    /// Used as the alert action after a store kit failure. It clears the loading state first and
    /// then closes every shop popup that is open.
    /// </summary>
    void ClosePurchasePopup()
    {
        SetLoading(false);
        if (m_popLuxuryShopCtrl != null)
        {
            OnCloseLuxuryMarketPopup();
        }
        if (m_popRewardCtrl != null)
        {
            OnCloseRewardPopup();
        }
        if (m_popSpecialEvent != null)
        {
            CloseSpecialEventPopup();
        }
    }
    #endregion

    #region AdvanceHero
    public void SendSmallPotionPreferenceBattleSetting()
    {
        _controller.SendSmallPotionPreferenceBattleSetting();
    }

    public void SendAccountHeroAdvance(int nAdvanceHeroId)
    {
        _controller.SendAccountHeroAdvance(nAdvanceHeroId);
    }

    /// <summary>
    /// Applies a finished hero advance. It shows the menu button that depends on the advanced
    /// state, refreshes the quest button, notices and skill popup, and closes the advance quest
    /// popup. It then shows a result panel on the second canvas with a fixed position and size.
    /// </summary>
    public void UpdateAccountHeroAdvance()
    {
        m_trnfPanelMenuBottom.Find("Grid/ButtonMenuUltimateRefinery").gameObject.SetActive(Config.instance.SelectedPlayCharacter.IsAdvanced);

        UpdateAdvanceQuestButton();
        OnCloseAdvanceQuestPopup();
        CheckAdvanceNotice();
        UpdateSkillPopup();

        Transform trResult = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "ImageResult")).transform;
        trResult.SetParent(m_trnfCanvas2);
        RectTransform rect = trResult.GetComponent<RectTransform>();
        rect.anchoredPosition3D = new Vector3(3f, -37.5f, 0f);
        rect.localScale = new Vector3(1f, 1f, 1f);
        rect.sizeDelta = new Vector2(2200f, 1300f);
        rect.Find("Image/Text1").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_230"];
        // The character name comes from the default character entry whose CharacterId matches the
        // selected character.
        rect.Find("Image/Text2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_491"], Config.instance.DefaultCharacterList.Find(character => character.CharacterId == Config.instance.SelectedPlayCharacter.CharacterId).Name);
        rect.Find("ButtonClose/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_099"];
        trResult.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        // Closing the result panel destroys it before the menu activation refresh, so the refresh
        // runs without the panel on screen.
        trResult.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            Destroy(trResult.gameObject);
            m_menuActivationCtrl.UpdateMenuActivationAdvance();
        });
    }

    /// <summary>
    /// The advance quest button is visible only for a character that is not yet advanced and whose
    /// total level is at least the configured activation level. Example: activation 100 and total
    /// level 100 shows the button; level 99, or an advanced hero, hides it.
    /// </summary>
    public void UpdateAdvanceQuestButton()
    {
        m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuAdvanceQuest").gameObject.SetActive(!Config.instance.SelectedPlayCharacter.IsAdvanced && Config.instance.SelectedPlayCharacter.TotalLevel >= Config.instance.GameConfig.HeroAdvanceActivationLevel);
    }
    #endregion
}
