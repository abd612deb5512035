using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.PacketData;
using LitJson;
using RTLService;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class GameUI : MonoBehaviour {

    #region Contents Notice Mark

    /*
     획득가능한 업적이 있는지 체크
     */
    public void NoticeAcquirableAchieve()
    {
        List<Achieve> achieveList = Config.instance.AchieveList.FindAll(achieve => { return achieve.CharacterId == Config.instance.SelectedPlayCharacter.CharacterId; });
        Achieve tmpAchieve = achieveList.Find(achieve => { return achieve.AchieveId == Config.instance.SelectedPlayCharacter.AchieveId; });

        bool bCheckAchieve = false;
        if (tmpAchieve == null)
        {
            for (int i = 0; i < achieveList.Count; i++)
            {
                if (achieveList[i].Point <= Config.instance.SelectedPlayCharacter.AchievePoint)
                {
                    bCheckAchieve = true;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < achieveList.Count; i++)
            {
                if (achieveList[i].Point <= Config.instance.SelectedPlayCharacter.AchievePoint && achieveList[i].AchieveId > tmpAchieve.AchieveId)
                {
                    bCheckAchieve = true;
                    break;
                }
            }
        }

        // 1단계 이상 진행된 업적 트로피 중 무료 강화 횟수를 넘지 않는 경우 체크
        AchieveTrophy preAscendAchieve = null;
        if (Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy == null || Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Count <= 0)
            preAscendAchieve = Config.instance.AchieveTrophyList.Find(a => { return a.TrophyId == 1; });
        else
            preAscendAchieve = Config.instance.AchieveTrophyList.Find(a => { return a.TrophyId == Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy[Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Count - 1].AchieveTrophyId; });

        if (Config.instance.GameConfig.AchieveTrophyFreeEnchantCount > Config.instance.SelectedPlayCharacter.TotalEnchantCountAchieveTrophy
            && Config.instance.SelectedPlayCharacter.AchieveId >= preAscendAchieve.RequiredAchieveId
            && Config.instance.SelectedPlayCharacter.CompleteAchieveTrophyId < Config.instance.AchieveTrophyList.Count)
            bCheckAchieve = true;

        m_trnfPanelMenuBottom.Find("Grid/ButtonMenuAchieve/Menu/ContentsNoticeMark").gameObject.SetActive(bCheckAchieve);
        _isShowingNotice[System.Convert.ToInt32(ContentsNotice.Achieve)] = bCheckAchieve;
    }

    /*
     파티 가입 신청 있는지 체크
     */
    public void NoticePartyTransition(bool bTransition)
    {
        m_trnfPanelCharacterInfo.Find("ButtonParty/ContentsNoticeMark").gameObject.SetActive(bTransition);
    }

    /*
    판매된 상품이 있는지 체크 쪽지에서 연동됨.
    */
    public void NoticeProductSold(bool bTransition)
    {
        m_trnfPanelMenuRightBottom1.Find("Grid/ButtonMenuExchange/ContentsNoticeMark").gameObject.SetActive(bTransition);
        m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuExchange/ContentsNoticeMark").gameObject.SetActive(bTransition);
    }

    #endregion

    #region PacketData from else

    // 이 함수는 Result_Item등과 연동되어 있기 때문에 별도로 사용하지 않음.
    public void SetChangedInventorySlots(PDInventorySlot[] changedInventorySlots)
    {
        _controller.UpdateInventorySlots(changedInventorySlots, null, true);
    }

    #endregion

    #region GC
    void UnloadUnusedAssets(bool bForceUnloadInAndroid = false)
    {
#if UNITY_EDITOR
        bForceUnloadInAndroid = false;
#endif
        if (bForceUnloadInAndroid == true)
        {
            Resources.UnloadUnusedAssets();
        }
    }
    #endregion

    #region Popup
    void OpenPanelPopup(bool isTranslucence = false)
    {
        if (isTranslucence == true)
            m_trnfPanelPopup.GetComponent<Image>().color = new Color32(0, 0, 0, 107);
        else
            m_trnfPanelPopup.GetComponent<Image>().color = new Color32(0, 0, 0, 255);

        for (int i = 0; i < m_trnfCanvas.childCount; i++)
            m_trnfCanvas.GetChild(i).gameObject.SetActive(false);

        m_trnfPanelPopup.gameObject.SetActive(true);
    }

    void ClosePanelPopup()
    {
    }
    #endregion

    #region Dungeon
    void SendFallenCityCreate(bool autoStart, int requiredBattlePower)
    {
        _controller.SendFallenCityCreate(autoStart, requiredBattlePower);
    }

    void SendFallenCityEnter(long instanceId)
    {
        _controller.SendFallenCityEnter(instanceId);
    }

    void SendFallenCityExit()
    {
        _controller.SendFallenCityExit();
    }

    void SendFallenCityList()
    {
        _controller.SendFallenCityList();
    }

    void SendSecretChamberCreate(bool autoStart, int requiredBattlePower)
    {
        _controller.SendSecretChamberCreate(autoStart, requiredBattlePower);
    }

    void SendSecretChamberEnter(long instanceId)
    {
        _controller.SendSecretChamberEnter(instanceId);
    }

    void SendSecretChamberExit()
    {
        _controller.SendSecretChamberExit();
    }

    void SendSecretChamberList()
    {
        _controller.SendSecretChamberList();
    }

    void SendSkyDungeonList(int nDungeonID)
    {
        _controller.SendSkyDungeonList(nDungeonID);
    }

    void SendSkyDungeonEnter(long instanceId, int nDungeonId)
    {
        _controller.SendSkyDungeonEnter(instanceId, nDungeonId);
    }

    void SendSkyDungeonCreate(bool autoStart, int requiredBattlePower, int nDungeonId)
    {
        _controller.SendSkyDungeonCreate(autoStart, requiredBattlePower, nDungeonId);
    }

    void SendSkyDungeonExit()
    {
        _controller.SendSkyDungeonExit();
    }

    public void UpdateFallenCityCreate(FallenCityCreateResponseBody body, int returnCode)
    {
        m_popDungeonCtrl.UpdateFallenCityCreate(body, returnCode);
    }

    public void UpdateFallenCityEnter(FallenCityEnterResponseBody body, int returnCode)
    {
        m_popDungeonCtrl.UpdateFallenCityEnter(body, returnCode);
    }

    public void UpdateFallenCityExit(FallenCityExitResponseBody body, int returnCode)
    {
        string sceneName = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString("0#");
        StartCoroutine("LoadScene", sceneName);
    }

    public void UpdateFallenCityList(FallenCityListResponseBody body, int returnCode)
    {
        m_popDungeonCtrl.UpdateFallenCityList(body, returnCode);
    }

    public void UpdateSecretChamberCreate(SecretChamberCreateResponseBody body, int returnCode)
    {
        m_popDungeonCtrl.UpdateSecretChamberCreate(body, returnCode);
    }

    public void UpdateSecretChamberEnter(SecretChamberEnterResponseBody body, int returnCode)
    {
        m_popDungeonCtrl.UpdateSecretChamberEnter(body, returnCode);
    }

    public void UpdateSecretChamberExit(SecretChamberExitResponseBody body, int returnCode)
    {
        string sceneName = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString("0#");
        StartCoroutine("LoadScene", sceneName);
    }

    public void UpdateSecretChamberList(SecretChamberListResponseBody body, int returnCode)
    {
        m_popDungeonCtrl.UpdateSecretChamberList(body, returnCode);
    }

    public void UpdateSkyDungeonList(SkyDungeon dungeon)
    {
        m_popDungeonCtrl.UpdateSkyDungeonList(dungeon);
    }

    public void UpdateSkyDungeonEnter(SkyDungeonEnterResponseBody body)
    {
        m_popDungeonCtrl.UpdateSkyDungeonEnter(body);
    }

    public void UpdateSkyDungeonCreate(SkyDungeonCreateResponseBody body)
    {
        m_popDungeonCtrl.UpdateSkyDungeonCreate(body);
    }

    public void UpdateSkyDungeonExit(SkyDungeonExitResponseBody body)
    {
        string sceneName = body.continentId == 0 ? "Town" : "Region_" + body.continentId.ToString("0#");
        StartCoroutine("LoadScene", sceneName);
    }

    public void UpdateSkyDungeonStart()
    {
        SetFP();
        StartCoroutine(LoadScene(Config.instance.SkyDungeonList.Find(a => a.DungeonId == Config.instance.SelectedPlayCharacter.SkyDungeonId).SceneName));
    }

    void OnDisplayMessage(string sMsg)
    {
        DisplayToastMessage(sMsg, 0, ToastPosition.Center);
    }
    #endregion Dungeon

    #region Auto Reconnect

    /// <summary>
    /// 재접접 횟수 카운트
    /// </summary>
    public int ReConnTryCount
    {
        get;
        set;
    }

    /// <summary>
    /// 팝업창 자동 접속 재시도 횟수 카운트
    /// </summary>
    public int ReConnAutoTryCount
    {
        get;
        set;
    }

    public void ReconnectForPurchase()
    {
        if (m_AutoReconnectCoroutine != null)
        {
            StopCoroutine(m_AutoReconnectCoroutine);
        }
        if (m_coroutineServerLogin != null)
        {
            StopCoroutine(m_coroutineServerLogin);
        }

        ReConnTryCount = 0; //처음은 0
        ReConnAutoTryCount = 0;
        m_bAutoReconn = true;

        Reconnect();
    }

    public void Reconnect()
    {
        Debug.Log("=========================> Reconnect <=============================");

        //기타팝업들 파괴
        if (m_popPackageCtrl != null)
        {
            OnClosePackagePopup();
        }

        if (ReConnTryCount >= 5)
        {
            ModalPanel.Instance().ClosePanel();
            GotoLogin();
        }
        else
        {
            PhotonEngine.Instance.Initialize();
            m_bAutoReconn = false;
            ReConnTryCount++;

            m_coroutineServerLogin = StartServerLogin();
            StartCoroutine(m_coroutineServerLogin);
            ModalPanel.Instance().ClosePanel();
        }
    }

    IEnumerator StartServerLogin()
    {
        WaitForSeconds loginDelay = new WaitForSeconds(0.1f);

        while (true)
        {
            if (PhotonEngine.Instance.State.ToString() == "Connected")
            {
                Debug.Log("=========================> SendLogin <=============================");
                _controller.HealthCheckServer();
                break;
            }
            yield return loginDelay;
        }
    }

    public void ReStatrt(string sState)
    {
        if (sState == "Disconnect")
        {
            if (Config.instance.isTransform_CharacterSelect)
            {
                return;
            }

            if (Config.instance.isTransform_Logout)
            {
                return;
            }

            Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.None;

            m_bAutoReconn = true; //최초는 자동 접근임.

            Alert(string.Format(Config.instance.Dic["A02_TXT_134"], AUTO_RECON_SEC), Config.instance.Dic["A02_BTN_065"], new UnityAction(Reconnect));

            if (m_AutoReconnectCoroutine != null)
            {
                StopCoroutine(m_AutoReconnectCoroutine);
            }
            m_AutoReconnectCoroutine = StartAutoReconnect();
            StartCoroutine(m_AutoReconnectCoroutine);

            if (m_coroutineServerLogin != null)
            {
                StopCoroutine(m_coroutineServerLogin);
            }
        }
    }

    private IEnumerator StartAutoReconnect()
    {
        ModalPanel.Instance().SetButton1(false);

        if (ReConnAutoTryCount >= 1)
        {
            ModalPanel.Instance().ClosePanel();

            GotoLogin();
            yield break;
        }

        for (int i = 0; i < AUTO_RECON_SEC; i++)
        {
            if (i == 3)
            {
                ModalPanel.Instance().SetButton1(true);
            }

            string str = string.Format(Config.instance.Dic["A02_TXT_134"], AUTO_RECON_SEC - i);
            ModalPanel.Instance().SetQuestion(str);
            yield return delay;

            if (m_bAutoReconn == false)
            {
                break;
            }
        }

        if (m_bAutoReconn == true)
        {
            Debug.Log("=========================> StartAutoReconnect <=============================");

            ModalPanel.Instance().ClosePanel();
            ReConnAutoTryCount++;

            PhotonEngine.Instance.Initialize();

            StartCoroutine(StartServerLogin());
        }
        else
        {
            m_bAutoReconn = true;
            Debug.Log("XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX");
        }
    }

    public void GotoLogin()
    {
        UpdateCharacter();

        Config.instance.isTransform_Logout = true;

        PhotonEngine.Instance.Disconnect();
        StartLoadScene();
    }

    public void DestroyTarget(GameObject obj)
    {
        Destroy(obj);
    }
    #endregion Auto Reconnect

    #region Word Check
    public bool ContainsBanWord(List<BanWord> list, string sWord)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (sWord.ToLower().IndexOf(list[i].Word.ToLower()) > -1)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region Update Character
    public void UpdateCharacter()
    {
        Character character = Config.instance.CharacterList.Find(a => { return a.CharacterAccountId == Config.instance.SelectedPlayCharacter.CharacterAccountId; });
        character.Tradition = Config.instance.SelectedPlayCharacter.Tradition;
        character.Level = Config.instance.SelectedPlayCharacter.Level;

        character.EquippedHeroGearList.Clear();
        for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
        {
            EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i];
            character.EquippedHeroGearList.Add(new EquippedHeroGear()
            {
                SlotId = equippedHeroGear.SlotId,
                HeroGear = new HeroGear()
                {
                    AccountHeroGearId = equippedHeroGear.HeroGear.AccountHeroGearId,
                    GearId = equippedHeroGear.HeroGear.GearId,
                    EnchantLevel = equippedHeroGear.HeroGear.EnchantLevel,
                    ElementalId = equippedHeroGear.HeroGear.ElementalId,
                    ElementalLevel = equippedHeroGear.HeroGear.ElementalLevel
                }
            });
        }
    }
    #endregion

    #region Menu
    public void LinkAccount()
    {
        _controller.Linking();
    }

    public void ExitGame()
    {
        _controller.ExitPopup();

		Config.instance.SendTrackEvent("exit popup", null);
    }


    void Homepage()
    {
        Config.instance.SendTrackEvent("open_homepage", null);

        if (Config.instance.ServiceMode == EnServiceMode.Calraro)
        {
            _controller.OpenHomepage();
        }
        else if (Config.instance.SystemSettingList["homepage"] != null && Config.instance.SystemSettingList["homepage"].Length > 0)
        {
            OpenWebView(Config.instance.SystemSettingList["homepage"]);
        }
    }

    void SendCoupon()
    {
        Debug.Log("OpenCoupon");
        Transform tf = m_trnfCanvas2.Find("PanelCoupon/PopupBackground");
        InputField inputField = tf.Find("ImageBg/ImageInput").GetComponent<InputField>();
        if (inputField.text.Trim() == string.Empty)
        {
            DisplayToastMessage(Config.instance.Dic["A33_TXT_004"], 0, ToastPosition.Center);
            return;
        }

        _controller.Coupon(RTL.Convert(inputField.text));

        inputField.text = string.Empty;

        CloseCouponPopup();
    }

    public void OpenCouponPopup()
    {
        if (Config.instance.PlatformID == EnPlatformID.IOS)
        {
            if (Config.instance.SystemSettingList.ContainsKey("iOSTicketUrl"))
            {
                Application.OpenURL(Config.instance.SystemSettingList["iOSTicketUrl"]);
            }
        }
        else
        {
            m_trnfCanvas2.Find("PanelCoupon").gameObject.SetActive(true);
        }
    }

    void CloseCouponPopup()
    {
        Transform trnfPanelCoupon = m_trnfCanvas2.transform.Find("PanelCoupon");
        InputField inputfield = trnfPanelCoupon.Find("PopupBackground/ImageBg/ImageInput").GetComponent<InputField>();
        inputfield.text = string.Empty;
        trnfPanelCoupon.gameObject.SetActive(false);
    }

    void SendHeroName(int nSlotNo)
    {
        Transform tf = m_trnfCanvas2.Find("PanelChangeHeroName/PopupBackground");
        InputField inputField = tf.Find("ImageBg/ImageInput").GetComponent<InputField>();
        if (inputField.text.IndexOf("\u3000") > -1 || inputField.text.IndexOf(" ") > -1)
        {
            DisplayToastMessage(Config.instance.Dic["A01_TXT_071"], 0, ToastPosition.Center);
            return;
        }

        string sTemp = inputField.text.Replace(" ", string.Empty);
        if (ContainsBanWord(Config.instance.NameBanWordList, sTemp))
        {
            DisplayToastMessage(Config.instance.Dic["A01_TXT_060"], 0, ToastPosition.Center);
            return;
        }

        Regex r = new Regex(Config.instance.GameConfig.NameRegex);
        Regex sr = null;
        if (!string.IsNullOrEmpty(Config.instance.GameConfig.SubNameRegex))
        {
            sr = new Regex(Config.instance.GameConfig.SubNameRegex);
        }

        int nLastLCBarcePos = Config.instance.GameConfig.NameRegex.LastIndexOf("{");
        int nLastMCBarcePos = Config.instance.GameConfig.NameRegex.LastIndexOf(",");
        int nLastMBarcePos = Config.instance.GameConfig.NameRegex.LastIndexOf("}");

        string sNameRegex = Config.instance.GameConfig.NameRegex;
        string sMinLength = sNameRegex.Substring(nLastLCBarcePos + 1, nLastMCBarcePos - nLastLCBarcePos - 1);
        string sMaxLength = sNameRegex.Substring(nLastMCBarcePos + 1, nLastMBarcePos - nLastMCBarcePos - 1);
        if (string.IsNullOrEmpty(Config.instance.GameConfig.SubNameRegex))
        {
            if (r.IsMatch(sTemp) == false)
            {
                DisplayToastMessage(string.Format(Config.instance.Dic["A01_TXT_094"], sMinLength, sMaxLength), 0, ToastPosition.Center);
                return;
            }
        }
        else
        {
            if (r.IsMatch(sTemp) == false && (sr == null || sr.IsMatch(sTemp) == false))
            {
                DisplayToastMessage(string.Format(Config.instance.Dic["A01_TXT_094"], sMinLength, sMaxLength), 0, ToastPosition.Center);
                return;
            }
        }

        m_sTempHeroName = sTemp;
        _controller.SendChangeHeroName(sTemp, nSlotNo);
    }

    public void OpenChangeHeroNamePopup(int nSlotNo)
    {
        m_trnfCanvas2.Find("PanelChangeHeroName").gameObject.SetActive(true);
        m_trnfCanvas2.Find("PanelChangeHeroName").SetAsFirstSibling();
        Button tmpButton = GameObject.Find("Canvas2").transform.Find("PanelChangeHeroName/PopupBackground/Buttons/Button0").GetComponent<Button>();
        tmpButton.onClick.RemoveAllListeners();
        tmpButton.onClick.AddListener(delegate { SendHeroName(nSlotNo); });
    }

    public void UpdateChangeHeroName()
    {
        CloseChangeHeroNamePopup();
        GotoLogin();
    }

    void CloseChangeHeroNamePopup()
    {
        Transform trnfPanel = m_trnfCanvas2.transform.Find("PanelChangeHeroName");
        InputField inputfield = trnfPanel.Find("PopupBackground/ImageBg/ImageInput").GetComponent<InputField>();
        inputfield.text = string.Empty;
        trnfPanel.gameObject.SetActive(false);
    }

    public void WithDrawalAccount()
    {
        if (Config.instance.SelectedPlayCharacter.Guild != null && Config.instance.SelectedPlayCharacter.Guild.GuildMemberGrade == 1)
        {
            DisplayToastMessage(Config.instance.Dic["A18_TXT_055"], 0, ToastPosition.Center);
            return;
        }

        CloseConfigPopup();
        _controller.SendUserWithdrawalCheck();
    }

    public void ShowAchievement()
    {
        Debug.Log("ShowAchievementSample");
        ShowAchievementNACommand c = new ShowAchievementNACommand();
        c.Finished += OnShowAchievementNACommand_Finished;
        c.Run();
    }

    private void OnShowAchievementNACommand_Finished(object sender, System.EventArgs e)
    {
        Debug.Log("ShowAchievementNA");
        ShowAchievementNACommand c = (ShowAchievementNACommand)sender;

        if (!c.isOK)
        {
            return;
        }

        ShowAchievementNAResponse r = (ShowAchievementNAResponse)c.response;
        if (!r.isOK)
        {
            return;
        }
    }
    #endregion

    #region Field Boss
    public void SendContinentBossInfo(int continentId)
    {
        _controller.SendContinentBossInfo(continentId);
    }
    public void UpdateContinentBossInfo(ContinentBossInfoResponseBody body)
    {
        Config.instance.ContinentList.Find(match => match.ContinentId == body.continentId).IsSpawned = body.spawned;
        if (m_popTrainingCtrl != null)
            m_popTrainingCtrl.UpdateContinetnBossInfo(body);
        UpdateTrainingNotice();
    }
    public void ChangeFieldBossStatus(bool isSpawned, int continentId)
    {
        Config.instance.ContinentList.Find(match => match.ContinentId == continentId).IsSpawned = isSpawned;
        if (m_popTrainingCtrl != null)
            m_popTrainingCtrl.ChangeFieldBossStatus(isSpawned, continentId);
        UpdateTrainingNotice();
    }
    #endregion

    #region Reward Package
    public void ResponseRewardPick(PDInventorySlot[] changedInventorySlots, int dia, int pickedPickEntryId, PDAccountHeroGearEx heroGearEx)
    {
        m_DungeonUI.UpdateRewardPick(changedInventorySlots, dia, pickedPickEntryId, heroGearEx);

    }

    public void ResponseRewardPickAll(PDInventorySlot[] changedInventorySlots, int dia, PDAccountHeroGearEx[] heroGearExs)
    {
        m_DungeonUI.UpdateRewardPickAll(changedInventorySlots, dia, heroGearExs);
    }
    #endregion

    #region FlyingTeam Progress Bar
    public void StartFlyingProgress(float duration)
    {
        if (_progressFlyingCoroutine != null)
            StopCoroutine(_progressFlyingCoroutine);
        _progressFlyingCoroutine = StartCoroutine(flyingProgress(duration));
    }

    IEnumerator flyingProgress(float duration)
    {
        for (float t = 0.001f; t < duration; t += Time.deltaTime)
        {
            DisplayFlyingProgress(t / duration);
            yield return null;
        }

        InGameController.Inst.SendStartTakeOff();
        ClearFlyingProgress();
    }

    public void DisplayFlyingProgress(float progress)
    {
        if (m_trnfFlyingGauge == null)
            return;
        m_trnfFlyingGauge.gameObject.SetActive(true);
        m_sliderGauge.value = progress;
    }

    public void ClearFlyingProgress()
    {
        if (m_trnfFlyingGauge != null)
            m_trnfFlyingGauge.gameObject.SetActive(false);
        StopCoroutine(_progressFlyingCoroutine);
    }
    #endregion

    #region Package System

    public void OpenPackagePopup()
    {
        if (m_popPackageCtrl != null)
            return;
        // 패키지 팝업 리소스 로딩
        GameObject objPrefab = Config.instance.LoadBundleAsset<GameObject>("gui_newserver", "PanelPackage");

        // 패키지 팝업 리소스 생성
        GameObject obj = Instantiate(objPrefab);
        RectTransform rt = obj.transform.GetComponent<RectTransform>();
        rt.name = "PanelPackage";
        rt.SetParent(m_trnfCanvas);
        rt.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        rt.offsetMax = new Vector2(0f, 0f);
        rt.offsetMin = new Vector2(0f, 0f);
        rt.localScale = new Vector3(1, 1, 1);
        rt.localEulerAngles = new Vector3(0, 0, 0);

        m_popPackageCtrl = rt.GetComponent<PopupPackageControl>();

        // 패키지 팝업 함수 설정
        Button btn = rt.transform.Find("ButtonClose").GetComponent<Button>();
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(PlayButtonSound);
        btn.onClick.AddListener(OnClosePackagePopup);

        m_popPackageCtrl.OpenPackageItems += new PopupPackageControl.OpenPackageItemsDelegate(OnOpenSpecialEventPopup);
        m_popPackageCtrl.SendPurchaseProductBegin += new PopupPackageControl.SendPurchaseProductBeginDelegate(OnSendPurchaseProductBegin);

        // 팝업 열때 서버에 패키지 상품 목록 요청
        SendPackageProductList(2);

        m_nPopup = (int)Popup.Package;

    }

    void OnClosePackagePopup()
    {
        m_popPackageCtrl.OpenPackageItems -= new PopupPackageControl.OpenPackageItemsDelegate(OnOpenSpecialEventPopup);
        m_popPackageCtrl.SendPurchaseProductBegin -= new PopupPackageControl.SendPurchaseProductBeginDelegate(SendPurchaseProductBegin);

        m_popPackageCtrl.transform.SetParent(null);
        Destroy(m_popPackageCtrl.transform.gameObject);
        m_popPackageCtrl = null;

        m_nPopup = 0;

        UnloadUnusedAssets();
    }
    #endregion
}
