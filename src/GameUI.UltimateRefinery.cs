using System.Collections.Generic;
using System.Linq;
using System.Security;
using System;
using LitJson;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.PacketData;
using WebCommon;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

public partial class GameUI : MonoBehaviour
{
    #region 울티메이트 정제

    public void OpenUltimateRefineryPopup()
    {
        if (!Config.instance.SelectedPlayCharacter.IsAdvanced)
        {
            DisplayToastMessage(Config.instance.Dic["A03_TXT_485"], 0, ToastPosition.Center);
            return;
        }

        if (m_popUltimateRefineryCtrl != null)
        {
            return;
        }

        Debug.Log("OpenUltimateRefineryPopup");

        ToggleMainCamera(false);

        GameObject result = (GameObject)Instantiate(Config.instance.LoadBundleAsset <GameObject>("gui_refinery", "PanelPopupUltimateRefinery"));
        RectTransform trnfCanvas = result.transform.GetComponent<RectTransform>();
        trnfCanvas.name = "PanelPopupUltimateRefinery";
        trnfCanvas.SetParent(m_trnfCanvas);

        // RectTransform이라서 좌표계가 다르므로 추가적인 위치 조정이 필요함
        trnfCanvas.anchoredPosition3D = new Vector3(0, 0, 0);
        trnfCanvas.offsetMax = new Vector2(0, 0);
        trnfCanvas.offsetMin = new Vector2(0, 0);

        trnfCanvas.localScale = new Vector3(1, 1, 1);
        trnfCanvas.localEulerAngles = new Vector3(0, 0, 0);

        m_popUltimateRefineryCtrl = trnfCanvas.GetComponent<PopupUltimateRefineryControl>();

        m_popUltimateRefineryCtrl.SendUltimateAwakeGearEvent += SendUltimateAwakeGear;
        m_popUltimateRefineryCtrl.SendUltimateGearEnchantEvent += SendUltimateGearEnchant;
        m_popUltimateRefineryCtrl.SendUltimateGearEnchantResultSaveEvent += SendUltimateGearEnchantResultSave;
        m_popUltimateRefineryCtrl.SendUltimateComposeGearEvent += SendUltimateComposeGear;
        m_popUltimateRefineryCtrl.SendInheritGearEnchantLevelEvent += SendInheritGearEnchantLevel;
        m_popUltimateRefineryCtrl.SendInheritGearAttrEnchantLevelEvent += SendInheritGearAttrEnchantLevel;
        m_popUltimateRefineryCtrl.SendInheritGearRuneEvent += SendInheritGearRune;
        m_popUltimateRefineryCtrl.SendGemExtractEvent += SendGemExtract;
        m_popUltimateRefineryCtrl.SendCreateShiningOrichalcumEvent += SendCreateShiningOrichalcum;
        m_popUltimateRefineryCtrl.SendCreateMarbleEvent += SendCreateMarble;


        m_popUltimateRefineryCtrl.IsMenuActivateEvent += IsMenuActivated;
        m_popUltimateRefineryCtrl.ToggleMainCameraEvent += ToggleMainCamera;
        m_popUltimateRefineryCtrl.PlaySound += PlaySound;
        m_popUltimateRefineryCtrl.ToastingEvent += DisplayToastMessage;
        m_popUltimateRefineryCtrl.OpenGetWayEvent += OpenGetWayPopup;
        m_popUltimateRefineryCtrl.UpdateBattlePowerEvent += DisplayBattlePower;
        m_popUltimateRefineryCtrl.UpdateBattlePowerEvent += SetBattlePower;
        m_popUltimateRefineryCtrl.UpdateBattlePowerEvent += SetHP;
        m_popUltimateRefineryCtrl.SetPopupPageEvent += SetPopupPage;

        m_popUltimateRefineryCtrl.SendUltimateGearGemEnchantEvent += SendUltimateGearGemEnchant;
        m_popUltimateRefineryCtrl.SendCreateGemEvent += SendCreateGem;

        m_popUltimateRefineryCtrl.GoRefinery += OnGoRefinery;
        m_popUltimateRefineryCtrl.GoUltimateRefinery += OnGoUltimateRefinery;

        trnfCanvas.Find("PopupBackground/ImageFrontMenu").gameObject.SetActive(true);

        m_popUltimateRefineryCtrl.Enchantable = m_bEnchantable;

        m_popUltimateRefineryCtrl.InitButton();

        SetBackground(trnfCanvas);

        Button btnClose = trnfCanvas.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        btnClose.onClick.RemoveAllListeners();
        btnClose.onClick.AddListener(PlayButtonSound);

        btnClose.onClick.AddListener(OnCloseUltimateRefineryPopup);

        PopupClear += OnCloseUltimateRefineryPopup;

        Button btnRefinery = trnfCanvas.transform.Find("PopupBackground/ButtonRefinery").GetComponent<Button>();
        btnRefinery.onClick.RemoveAllListeners();
        btnRefinery.onClick.AddListener(PlayButtonSound);
        btnRefinery.onClick.AddListener(DirectOpenRefineryPopup);
        trnfCanvas.transform.Find("PopupBackground/ButtonRefinery/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_006"];

        m_nPopup = 2700;
    }

    public void DirectOpenRefineryPopup()
    {
        OnCloseUltimateRefineryPopup();
        OpenRefineryPopup();
    }

    public void OnCloseUltimateRefineryPopup()
    {
        m_nPopup = 0;

        CloseUltimateRefineryPopup();
    }

    public void CloseUltimateRefineryPopup()
    {
        PopupClear -= OnCloseUltimateRefineryPopup;

        m_popUltimateRefineryCtrl.DestroyRefinery();

        m_popUltimateRefineryCtrl.SetPopupPageEvent -= SetPopupPage;

        m_popUltimateRefineryCtrl.SendUltimateAwakeGearEvent -= SendUltimateAwakeGear;
        m_popUltimateRefineryCtrl.SendUltimateGearEnchantEvent -= SendUltimateGearEnchant;
        m_popUltimateRefineryCtrl.SendUltimateGearEnchantResultSaveEvent -= SendUltimateGearEnchantResultSave;
        m_popUltimateRefineryCtrl.SendUltimateComposeGearEvent -= SendUltimateComposeGear;
        m_popUltimateRefineryCtrl.SendInheritGearEnchantLevelEvent -= SendInheritGearEnchantLevel;
        m_popUltimateRefineryCtrl.SendInheritGearAttrEnchantLevelEvent -= SendInheritGearAttrEnchantLevel;
        m_popUltimateRefineryCtrl.SendInheritGearRuneEvent -= SendInheritGearRune;
        m_popUltimateRefineryCtrl.SendGemExtractEvent -= SendGemExtract;               
        m_popUltimateRefineryCtrl.SendCreateShiningOrichalcumEvent -= SendCreateShiningOrichalcum;
        m_popUltimateRefineryCtrl.SendCreateMarbleEvent -= SendCreateMarble;

        m_popUltimateRefineryCtrl.IsMenuActivateEvent -= IsMenuActivated;
        m_popUltimateRefineryCtrl.ToggleMainCameraEvent -= ToggleMainCamera;
        m_popUltimateRefineryCtrl.PlaySound -= PlaySound;
        m_popUltimateRefineryCtrl.ToastingEvent -= DisplayToastMessage;
        m_popUltimateRefineryCtrl.OpenGetWayEvent -= OpenGetWayPopup;
        m_popUltimateRefineryCtrl.UpdateBattlePowerEvent -= DisplayBattlePower;
        m_popUltimateRefineryCtrl.UpdateBattlePowerEvent -= SetBattlePower;
        m_popUltimateRefineryCtrl.UpdateBattlePowerEvent -= SetHP;

        m_popUltimateRefineryCtrl.SendUltimateGearGemEnchantEvent -= SendUltimateGearGemEnchant;
        m_popUltimateRefineryCtrl.SendCreateGemEvent -= SendCreateGem;

        m_popUltimateRefineryCtrl.GoRefinery -= OnGoRefinery;
        m_popUltimateRefineryCtrl.GoUltimateRefinery -= OnGoUltimateRefinery;

        m_popUltimateRefineryCtrl.transform.SetParent(null);

        Destroy(m_popUltimateRefineryCtrl.transform.gameObject);
        m_popUltimateRefineryCtrl = null;

        ToggleMainCamera(true);
        UnloadUnusedAssets(false);
    }

    public void SendUltimateGearEnchant(string sAccountHeroGearID, bool bUseOwn, bool bUseGold)
    {
        _controller.SendUltimateGearEnchant(sAccountHeroGearID, bUseOwn, bUseGold);
    }

    public void UpdateUltimateGearEnchant(PDAccountHeroGearAttribute[] changedAttributes)
    {
        m_popUltimateRefineryCtrl.UpdateUltimateGearEnchant(changedAttributes);
    }

    public void SendUltimateGearEnchantResultSave(string sAccountHeroGearID, PDAccountHeroGearAttribute[] changedAttributes)
    {
        if (Config.instance.ListSendedCommands.Contains((short)ClientCommandName.UltimateGearEnchantResultSave))
        {
            return;
        }

        _controller.SendUltimateGearEnchantResultSave(sAccountHeroGearID, changedAttributes);
    }

    public void UpdateUltimateGearEnchantResultSave(PDAccountHeroGearEx accountHeroGear)
    {
        m_popUltimateRefineryCtrl.UpdateUltimateGearEnchantResultSave(accountHeroGear);
    }

    public void SendUltimateGearGemEnchant(string sAccountHeroGearID, int nUltimateGemId, bool bOwnFirstUse)
    {
        _controller.SendUltimateGearGemEnchant(sAccountHeroGearID, nUltimateGemId, bOwnFirstUse);
    }

    public void UpdateUltimateGearGemEnchant(PDAccountHeroGearEx heroGear)
    {
        m_popUltimateRefineryCtrl.UpdateUltimateGearGemEnchant(heroGear);
    }
    #endregion
    #region 영웅각성 퀘스트

    public void OpenAdvanceQuestPopup()
    {
        if (Config.instance.SelectedPlayCharacter.TotalLevel < Config.instance.GameConfig.HeroAdvanceActivationLevel ||
            Config.instance.SelectedPlayCharacter.IsAdvanced == true)
        {
            return;
        }

        if (m_popAdvanceQuest != null)
        {
            return;
        }

        Debug.Log("OpenAdvanceQuestPopup");

        ToggleMainCamera(false);

        GameObject result = (GameObject)Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_advance", "PanelAdvanceQuest"));
        m_popAdvanceQuest = result.GetComponent<PopupAdvanceQuest>();

        RectTransform trnfCanvas = result.transform.GetComponent<RectTransform>();
        trnfCanvas.name = "PanelPopupAdvanceQuest";
        trnfCanvas.SetParent(m_trnfCanvas);

        // RectTransform이라서 좌표계가 다르므로 추가적인 위치 조정이 필요함
        trnfCanvas.anchoredPosition3D = new Vector3(0, 0, 0);
        trnfCanvas.offsetMax = new Vector2(0, 0);
        trnfCanvas.offsetMin = new Vector2(0, 0);

        trnfCanvas.localScale = new Vector3(1, 1, 1);
        trnfCanvas.localEulerAngles = new Vector3(0, 0, 0);

        m_popAdvanceQuest.SendAccountHeroAdvanceQuestReceiveEvent += SendAccountHeroAdvanceQuestReceive;
        m_popAdvanceQuest.SendAccountHeroAdvanceEvent += SendAccountHeroAdvance;

        m_popAdvanceQuest.Alert += Alert;
        m_popAdvanceQuest.Confirm += Confirm;
        m_popAdvanceQuest.OpenGetWayPopup += OpenGetWayPopup;

        m_popAdvanceQuest.DisplayToastMessage += DisplayToastMessage;

        Button btnClose = trnfCanvas.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        btnClose.onClick.RemoveAllListeners();
        btnClose.onClick.AddListener(PlayButtonSound);
        btnClose.onClick.AddListener(OnCloseAdvanceQuestPopup);

        PopupClear += OnCloseAdvanceQuestPopup;

        m_nPopup = 2800;
    }

    public void OnCloseAdvanceQuestPopup()
    {
        m_nPopup = 0;

        CloseAdvanceQuestPopup();
    }

    public void CloseAdvanceQuestPopup()
    {
        PopupClear -= OnCloseAdvanceQuestPopup;

        if (m_popAdvanceQuest == null)
        {
            return;
        }

        m_popAdvanceQuest.SendAccountHeroAdvanceQuestReceiveEvent -= SendAccountHeroAdvanceQuestReceive;
        m_popAdvanceQuest.SendAccountHeroAdvanceEvent -= SendAccountHeroAdvance;

        m_popAdvanceQuest.Alert -= Alert;
        m_popAdvanceQuest.Confirm -= Confirm;
        m_popAdvanceQuest.OpenGetWayPopup -= OpenGetWayPopup;

        m_popAdvanceQuest.DisplayToastMessage -= DisplayToastMessage;

        Destroy(m_popAdvanceQuest.transform.gameObject);

        ToggleMainCamera(true);
        UnloadUnusedAssets(false);

        m_popAdvanceQuest = null;
    }

    public void SendAccountHeroAdvanceQuestReceive(int nAdvanceQuestId)
    {
        _controller.SendAccountHeroAdvanceQuestReceive(nAdvanceQuestId);
    }

    public void UpdateAccountHeroAdvanceQuestReceive(int nAdvanceQuestId)
    {
        if (m_popAdvanceQuest != null)
        {
            m_popAdvanceQuest.UpdateAccountHeroAdvanceQuestReceive(nAdvanceQuestId);
        }
    }
    #endregion
    #region 보석 추출

    public void SendGemExtract(List<InventorySlot> list)
    {
        _controller.SendGemExtract(list);
    }

    public void UpdateGemExtract()
    {
        if (m_popUltimateRefineryCtrl != null)
        {
            m_popUltimateRefineryCtrl.UpdateGemExtract();
        }
    }

    #endregion
    #region 보석 생성하기
    public void SendCreateGem(int nItemId, bool bUseOwn)
    {
        _controller.SendCreateGem(nItemId, bUseOwn);
    }

    public void UpdateCreateGem(bool bSuccess)
    {
        if (m_popUltimateRefineryCtrl != null)
        {
            m_popUltimateRefineryCtrl.UpdateCreateGem(bSuccess);
        }
    }

    #endregion
    #region 럭셔리 가드너스 - 귀환 상품
    public void SendBuyBackProductBuy(Guid productId) 
    {
        _controller.SendBuyBackProductBuy(productId);
    }

    public void UpdateBuyBackProductBuy()
    {
        if (MarbleInventorySlotList.Count > 0)
        {
            OpenMarblePopup();
        }
        if (m_popLuxuryShopCtrl != null)
        {
            m_popLuxuryShopCtrl.UpdateBuyBackProductBuy();
        }
    }

    public void SendBuyBackProductList(int nPage, DateTime dateTime)
    {
        SetLoading(true, true);

        _controller.SendBuyBackProductList(nPage, dateTime);
    }

    public void UpdateBuyBackProductList(BuybackProductListResponseBody response, int nReturnCode)
    {
        SetLoading(false, true);

        if (m_popLuxuryShopCtrl != null)
        {
            m_popLuxuryShopCtrl.UpdateBuyBackProductList(response, nReturnCode);
        }
    }
    #endregion
    #region 탈것 호흡 강화
    public void SendMountBreathEnchant(int nBreathId)
    {
        _controller.SendMountBreathEnchant(nBreathId);
    }
    public void UpdateMountBreathEnchant(int nBreathId)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateMountBreathEnchant(nBreathId);
        }

        DisplayBattlePower();
        SetBattlePower(); ;
        SetHP();
    }
    #endregion
    #region 탈것 호흡 진화
    public void SendMountBreathEvolve(int nBreathId)
    {
        _controller.SendMountBreathEvolve(nBreathId);
    }

    public void UpdateMountBreathEvolve(int nBreathId)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateMountBreathEvolve(nBreathId);
        }

        DisplayBattlePower();
        SetBattlePower(); ;
        SetHP();
    }
    #endregion
    #region 탈것 호흡 추가 강화
    public void SendMountAdditionalEnchant(int nEnchantId, int nRequiredGold)
    {
        if (Config.instance.SelectedPlayCharacter.TotalGold < nRequiredGold)
        {
            OpenGetWayPopup(ShortageItem.TotalGold, OnCloseCharacterPopup);
        }
        else if (Config.instance.SelectedPlayCharacter.OwnGold < nRequiredGold)
        {
            Confirm(Config.instance.Dic["A25_TXT_027"], Config.instance.Dic["A03_BTN_011"], Config.instance.Dic["A03_BTN_012"],
                () =>
                {
                    if (Config.instance.ListSendedCommands.Contains((short)ClientCommandName.MountAdditionalEnchant))
                    {
                        return;
                    }
                    _controller.SendMountAdditionalEnchant(nEnchantId);
                }, null);
        }
        else
        {
            if (Config.instance.ListSendedCommands.Contains((short)ClientCommandName.MountAdditionalEnchant))
            {
                return;
            }
            _controller.SendMountAdditionalEnchant(nEnchantId);
        }
    }

    public void UpdateMountAdditionalEnchant(int nEnchantId)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateMountAdditionalEnchant(nEnchantId);
        }

        DisplayBattlePower();
        SetBattlePower(); ;
        SetHP();
    }
    #endregion
    #region 감정
    public void OpenAppraisalPopup()
    {
        if (m_popAppraisalCtrl != null)
        {
            return;
        }

        GameObject result = (GameObject)Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_appraisal", "PanelPopupAppraisal"));
        RectTransform trnfCanvas = result.transform.GetComponent<RectTransform>();
        trnfCanvas.name = "PanelPopupAppraisal";
        trnfCanvas.SetParent(m_trnfCanvas);

        // RectTransform이라서 좌표계가 다르므로 추가적인 위치 조정이 필요함
        trnfCanvas.anchoredPosition3D = new Vector3(0, 0, 0);
        trnfCanvas.offsetMax = new Vector2(0, 0);
        trnfCanvas.offsetMin = new Vector2(0, 0);

        trnfCanvas.localScale = new Vector3(1, 1, 1);
        trnfCanvas.localEulerAngles = new Vector3(0, 0, 0);

        m_popAppraisalCtrl = trnfCanvas.GetComponent<PopupAppraisalControl>();

        PopupClear += OnCloseAppraisalPopup;

        m_nPopup = 3300;
    }

    public void OnCloseAppraisalPopup()
    {
        m_nPopup = 0;

        CloseAppraisalPopup();
    }

    public void CloseAppraisalPopup()
    {
        PopupClear -= OnCloseAppraisalPopup;

        if (m_popAppraisalCtrl == null)
        {
            return;
        }

        m_popAppraisalCtrl.transform.SetParent(null);

        Destroy(m_popAppraisalCtrl.transform.gameObject);
        m_popAppraisalCtrl = null;

        UnloadUnusedAssets(false);
    }
    #endregion
    #region 서비스 이관
    public void SendServiceRelocationInfo()
    {
        ServiceRelocationInfoASCommand cmdServiceRelocationInfo = new ServiceRelocationInfoASCommand();
        cmdServiceRelocationInfo.Finished += new EventHandler(ServiceRelocationInfoASCommand_Finished);
        cmdServiceRelocationInfo.userAccessToken = Config.instance.CurrentUser.accessToken;
        cmdServiceRelocationInfo.Run();
    }

    private void ServiceRelocationInfoASCommand_Finished(object sender, EventArgs e)
    {
        ServiceRelocationInfoASCommand cmdServiceRelocationInfo = (ServiceRelocationInfoASCommand)sender;

        if (!cmdServiceRelocationInfo.isOK)
        {
            Util.LogError(cmdServiceRelocationInfo.Trace());
            return;
        }

        ServiceRelocationInfoASResponse resServiceRelocationInfo = (ServiceRelocationInfoASResponse)cmdServiceRelocationInfo.response;

        if (!resServiceRelocationInfo.isOK && resServiceRelocationInfo.result != 101)
        {
            Util.LogError(resServiceRelocationInfo.Trace());
            return;
        }

        if (!resServiceRelocationInfo.requestCompleted || resServiceRelocationInfo.result == 101)
        {
            if (Config.instance.SystemSettingList["serviceRelocationAutoPopupYn"] == "Y" && Config.instance.SystemSettingList["serviceRelocationRequestBtnYn"] == "Y")
            {
                OpenServiceRelocationPopup();
            }
            else
            {
                return;
            }
        }
    }
    #endregion
    #region 유저 속성 저장
    public void SetUserProperty()
    {
        SetUserPropertyNACommand cmdSetUserProperty = new SetUserPropertyNACommand();
        cmdSetUserProperty.Finished += new EventHandler(SetUserPropertyNACommand_Finished);

        cmdSetUserProperty.UserLevel = Config.instance.SelectedPlayCharacter.TotalLevel.ToString();
        cmdSetUserProperty.CharacterAccountId = Config.instance.SelectedVirtualServerId + ":" + Config.instance.SelectedPlayCharacter.CharacterAccountId;
        cmdSetUserProperty.VipLevel = Config.instance.SelectedPlayCharacter.VIPLevel.ToString();
        cmdSetUserProperty.CharacterId = Config.instance.SelectedPlayCharacter.CharacterId.ToString();
        cmdSetUserProperty.BattlePower = Config.instance.SelectedPlayCharacter.BattlePower.ToString();
        cmdSetUserProperty.SelectedServerId = Config.instance.SelectedServerId.ToString();
        cmdSetUserProperty.SelectedServerTimeZone = Config.instance.SelectedServerTimeZone.ToString();
        cmdSetUserProperty.ServerRegionName = Config.instance.SelectedServerRegionName;
        cmdSetUserProperty.ServerGroupName = Config.instance.SelectedServerGroupName;
        cmdSetUserProperty.LoginTime = Config.instance.SelectedPlayCharacter.StartCharacterLoginTime.ToString();
        cmdSetUserProperty.Dia = Config.instance.SelectedPlayCharacter.Dia.ToString();

        cmdSetUserProperty.Run();
    }

    private void SetUserPropertyNACommand_Finished(object sender, EventArgs e)
    {
        SetUserPropertyNACommand cmdSetUserProperty = (SetUserPropertyNACommand)sender;

        if (!cmdSetUserProperty.isOK)
        {
            Util.LogError(cmdSetUserProperty.Trace());

            Alert("SetUserPropertyNACommand Error", "Close", Application.Quit);

            return;
        }

        SetUserPropertyNAResponse resSetUserProperty = (SetUserPropertyNAResponse)cmdSetUserProperty.response;

        if (!resSetUserProperty.isOK)
        {
            Util.LogError(resSetUserProperty.Trace());

            Alert("SetUserPropertyNAResponse Error", "Close", Application.Quit);

            return;
        }
    }
    #endregion

#if UNITY_ANDROID
    public void FirebaseDynamicLinkReceive()
    {
        FirebaseDynamicLinkReceiveNACommand cmdFirebaseDynamicLinkReceive = new FirebaseDynamicLinkReceiveNACommand();
        
        cmdFirebaseDynamicLinkReceive.EventId = Config.instance.SharingEventList[0].EventId;
        cmdFirebaseDynamicLinkReceive.GameServerId = Config.instance.SelectedServerId;
        cmdFirebaseDynamicLinkReceive.AccountHeroId = Config.instance.SelectedPlayCharacter.MyAccountHero.AccountHeroId;
        cmdFirebaseDynamicLinkReceive.AuthUrl = Config.instance.SystemSettingList["authUrl"];

        cmdFirebaseDynamicLinkReceive.Finished += new EventHandler(FirebaseDynamicLinkReceiveNACommand_Finished);

        cmdFirebaseDynamicLinkReceive.Run();
    }

    private void FirebaseDynamicLinkReceiveNACommand_Finished(object sender, EventArgs e)
    {
        FirebaseDynamicLinkReceiveNACommand cmdFirebaseDynamicLinkReceive = (FirebaseDynamicLinkReceiveNACommand)sender;

        if (!cmdFirebaseDynamicLinkReceive.isOK)
        {
            Util.LogError(cmdFirebaseDynamicLinkReceive.Trace());

            Alert("FirebaseDynamicLinkReceiveNACommand Error", "Close", null);

            return;
        }

        FirebaseDynamicLinkReceiveNAResponse resFirebaseDynamicLinkReceive = (FirebaseDynamicLinkReceiveNAResponse)cmdFirebaseDynamicLinkReceive.response;

        if (!resFirebaseDynamicLinkReceive.isOK)
        {
            Util.LogError(resFirebaseDynamicLinkReceive.Trace());

            Alert("FirebaseDynamicLinkReceiveNAResponse Error", "Close", null);

            return;
        }
    }
#endif

    #region 리뷰 등록
    public void OpenMarketReview()
    {
        OpenMarketReviewNACommand cmdOpenMarketReview = new OpenMarketReviewNACommand();
        cmdOpenMarketReview.Finished += new EventHandler(OpenMarketReviewNACommand_Finished);

        cmdOpenMarketReview.Run();
    }

    private void OpenMarketReviewNACommand_Finished(object sender, EventArgs e)
    {
        OpenMarketReviewNACommand cmdOpenMarketReview = (OpenMarketReviewNACommand)sender;

        if (!cmdOpenMarketReview.isOK)
        {
            Util.LogError(cmdOpenMarketReview.Trace());

            Alert("OpenMarketReviewNACommand Error", "Close", null);

            return;
        }

        OpenMarketReviewNAResponse resOpenMarketReview = (OpenMarketReviewNAResponse)cmdOpenMarketReview.response;

        if (!resOpenMarketReview.isOK)
        {
            Util.LogError(resOpenMarketReview.Trace());

            Alert("OpenMarketReviewNAResponse Error", "Close", null);

            return;
        }
    }

    public void SendReviewRegister(int nSatisfaction)
    {
        _controller.SendReviewRegister(nSatisfaction);
    }
    #endregion
    public partial class HeroDamageRanking
    {
        private string m_sHeroName = string.Empty;

        public int AccountHeroId;
        public int Damage;
        public DateTime LastDamageTime;

        public HeroDamageRanking(int id, int damage, DateTime lastDamageTime)
        {
            AccountHeroId = id;
            Damage = damage;
            LastDamageTime = lastDamageTime;
        }

        public HeroDamageRanking(HeroDamageRanking heroDamageRanking)
        {
            AccountHeroId = heroDamageRanking.AccountHeroId;
            m_sHeroName = heroDamageRanking.m_sHeroName;
            Damage = heroDamageRanking.Damage;
            LastDamageTime = heroDamageRanking.LastDamageTime;
        }
    }
}
