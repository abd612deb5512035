using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.CommandBody;
using WebCommon;
using System;
using System.Collections;
using System.Collections.Generic;
using TapjoyUnity;

public partial class GameUI : MonoBehaviour
{
    public Coroutine ButtonTimer { get { return _buttonTimer; } }
    // Help Help
    private void OpenHelpPopup()
    {
        if (m_popHelpCtrl != null)
            return;

        Debug.Log("OpenHelpPopup");

        GameObject objPopup = (GameObject)Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_system", "PanelPopupHelp"));
        RectTransform rTrnf = objPopup.transform.GetComponent<RectTransform>();

        rTrnf.name = "PanelPopupHelp";
        rTrnf.SetParent(m_trnfCanvas);
        rTrnf.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
        rTrnf.offsetMax = new Vector2(0.0f, 0.0f);
        rTrnf.offsetMin = new Vector2(0.0f, 0.0f);
        rTrnf.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        rTrnf.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

        // Init
        m_popHelpCtrl = rTrnf.GetComponent<PopupHelpControl>();
        m_popHelpCtrl.HelpConfirm += OnCloseHelpPopup;

        Button button = rTrnf.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(OnCloseHelpPopup);

        PopupClear += CloseConfigPopup;
    }

    private void OnCloseHelpPopup()
    {
        CloseHelpPopup();
        StopHelpCoroutine();

        m_nCurHelpEntryId = -1;
    }

    private void CloseHelpPopup()
    {
        m_popHelpCtrl.HelpConfirm -= OnCloseHelpPopup;
        PopupClear -= CloseConfigPopup;

        m_popHelpCtrl.transform.SetParent(null);
        Destroy(m_popHelpCtrl.transform.gameObject);
        m_popHelpCtrl = null;
        UnloadUnusedAssets();
    }


    public void DisplayHelpPopup()
    {
        int nHelpCheck = 0;
        
        if (!PlayerPrefs.HasKey("ShowHelp"))                           // 최초 체크시
            PlayerPrefs.SetInt("ShowHelp", nHelpCheck);
        else                                                           // 이미 저장 되어 있다면 
            nHelpCheck = PlayerPrefs.GetInt("ShowHelp");

        // Help 팝업
        if (nHelpCheck == 0 && m_nCurHelpEntryId > 0)
        {
            StopHelpCoroutine();
            CloseHelpMessage();
            
            OpenHelpPopup();
            m_popHelpCtrl.DisplayHelp(m_nCurHelpEntryId);
        }
    }

    public void StartHelpMessage(int nType)
    {
        int nHelpCheck = 0;
        
        if (!PlayerPrefs.HasKey("ShowHelp"))                           // 최초 체크시
            PlayerPrefs.SetInt("ShowHelp", nHelpCheck);
        else                                                           // 이미 저장 되어 있다면 
            nHelpCheck = PlayerPrefs.GetInt("ShowHelp");

        // Help 메시지 표시
        if (nHelpCheck == 0)
        {
            HelpEntry help = null;

            if (nType == 1)
            {
                help = Config.instance.HelpEntryList.Find(
                    delegate(HelpEntry a)
                    {
                        return (a.Type == nType) && (a.RequiredHeroLevel == Config.instance.SelectedPlayCharacter.TotalLevel);
                    });

                if (help != null)
                {
                    m_nCurHelpEntryId = help.EntryId;

                    if (m_nCurHelpEntryId > 0)
                    {
                        StopHelpAllCoroutine();
                        m_enumIntv = StartCoroutine(StartHelpInterval());
                    }    
                }
                else
                {
                    if (m_nCurHelpEntryId > 0)
                    {
                        HelpEntry entry = Config.instance.HelpEntryList.Find(
                            delegate(HelpEntry a)
                            {
                                return a.EntryId == m_nCurHelpEntryId;
                            });

                        if (entry != null)
                        {
                            if ((entry.Type == 1) && (entry.DisplayLimitHeroLevel == Config.instance.SelectedPlayCharacter.TotalLevel))
                            {
                                m_nCurHelpEntryId = -1;
                                StopHelpAllCoroutine();
                            }
                        }
                    }
                }
            }
            else if (nType == 2)
            {
                help = Config.instance.HelpEntryList.Find(
                    delegate(HelpEntry a)
                    {
                        return (a.Type == nType) && (a.RequiredMainQuestId == Config.instance.SelectedPlayCharacter.MainQuest.MainQuestId);
                    });

                if (help != null)
                {
                    m_nCurHelpEntryId = help.EntryId;
                    
                    if (m_nCurHelpEntryId > 0)
                    {
                        StopHelpAllCoroutine();
                        m_enumIntv = StartCoroutine(StartHelpInterval());
                    }
                }
                else
                {
                    if (m_nCurHelpEntryId > 0)
                    {
                        HelpEntry entry = Config.instance.HelpEntryList.Find(
                            delegate(HelpEntry a)
                            {
                                return a.EntryId == m_nCurHelpEntryId;
                            });

                        if (entry != null)
                        {
                            if ((entry.Type == 2) && (entry.DisplayLimitMainQuestId == Config.instance.SelectedPlayCharacter.MainQuest.MainQuestId))
                            {
                                m_nCurHelpEntryId = -1;
                                StopHelpAllCoroutine();
                            }
                        }
                    }
                }
            }
        }
        else
            StopHelpAllCoroutine();
    }

    private void StopHelpAllCoroutine()
    {
        StopHelpCoroutine();
        CloseHelpMessage();

        if (m_popHelpCtrl != null)
            CloseHelpPopup();
    }

    private void StopHelpCoroutine()
    {
        if (m_enumIntv != null)
        {
            StopCoroutine(m_enumIntv);
            m_enumIntv = null;
        }

        if (m_enumDur != null)
        {
            StopCoroutine(m_enumDur);
            m_enumDur = null;
        }
    }

    private IEnumerator StartHelpInterval()
    {
        while (true)
        {
            if (m_popHelpCtrl == null)
                m_enumDur = StartCoroutine(StartHelpDuration());

            yield return new WaitForSeconds(Config.instance.GameConfig.HelpDisplayInterval);
            
            int nHelpCheck = PlayerPrefs.GetInt("ShowHelp");

            // 설정에서 도움말 보지 않기 체크시 도움말 코루틴 종료 및 도움말 창 닫기
            if (nHelpCheck == 1)
            {
                StopHelpAllCoroutine();             
                break;
            }
        }
    }

    private IEnumerator StartHelpDuration()
    {
        DisplayHelpMessage();
        
        yield return new WaitForSeconds(Config.instance.GameConfig.HelpDisplayDuration);
        
        CloseHelpMessage();
    }

    private void DisplayHelpMessage()
    {
        HelpEntry help = Config.instance.HelpEntryList.Find
        (
            delegate (HelpEntry a)
            {
                return a.EntryId == m_nCurHelpEntryId;
            }
        );
        
        if (help != null)
        {
            Transform trnf = m_trnfPanelGame.Find("HelpMessage");
            int nRandom = UnityEngine.Random.Range(0, 2);
            string[] strPeng = { "Idle", "Hand" };

            // 도움말 텍스트 및 애니메이션 넣기
            m_trnfHelpText = trnf.Find("ImageMask/Text");
            m_trnfHelpText.GetComponent<Text>().text = help.Title;
            trnf.gameObject.SetActive(true);

            for (int i = 0; i < strPeng.Length; i++)
            {
                trnf.Find("InfoPeng").GetComponent<Animator>().SetBool(strPeng[i], nRandom == i);
            }
        }
        else
            // 도움말 정지
            StopHelpAllCoroutine();
    }

    private IEnumerator StartMarquee()
    {
        float fInitPosX = m_trnfHelpText.parent.GetComponent<RectTransform>().rect.width;

        RectTransform rTrnf = m_trnfHelpText.GetComponent<RectTransform>();
        float fSpeed = 1.5f;

        while (true)
        {
            if (rTrnf.localPosition.x > m_trnfHelpText.GetComponent<RectTransform>().rect.width * -1)
                rTrnf.localPosition = new Vector3(m_trnfHelpText.GetComponent<RectTransform>().localPosition.x - fSpeed, 0.0f, 0.0f);
            else
                rTrnf.localPosition = new Vector3(fInitPosX, 0.0f, 0.0f);

            yield return null;
        }
    }

    private void CloseHelpMessage()
    {   
        // 도움말 코루틴 정지
        if (m_enumDur != null)
        {
            StopCoroutine(m_enumDur);
            m_enumDur = null;
        }

        m_trnfPanelGame.Find("HelpMessage").gameObject.SetActive(false);
    }

    /////////////////////////////////////////////////////////////////////

    public void SetLoading(bool isActive, bool showIcon = true)
    {
        if (isActive)
        {
            if (_loading == null)
                _loading = StartCoroutine(RotateLoadingIcon(m_trnfCanvas2.Find("Loading/Icon"), showIcon));
        }
        else
        {
            if (_loading != null)
            {
                StopCoroutine(_loading);
                _loading = null;
            }
        }

        m_trnfCanvas2.Find("Loading").gameObject.SetActive(isActive);
    }

    private IEnumerator RotateLoadingIcon(Transform icon, bool showIcon)
    {
        icon.gameObject.SetActive(showIcon);

        while (true)
        {
            icon.Rotate(360 * Vector3.back * Time.deltaTime);
            yield return null;
        }
    }
    /////////////////////////////////////////////////////////////////////

    public void InitChargeDisplay()
    {
        if (m_popLuxuryShopCtrl != null)
        {
            m_popLuxuryShopCtrl.InitChargeDisplay();
            m_popLuxuryShopCtrl.InitPlayerProperty();
        }
    }

    public void UpdateSpecialEventPurchase()
    {
        if (m_popSpecialEvent != null)
            m_popSpecialEvent.UpdateDisplay();
    }
    /////////////////////////////////////////////////////////////////////

    public void UpdateRewardPopup()
    {
        if (m_popRewardCtrl != null)
            m_popRewardCtrl.UpdateDisplay();
    }


    //////////////////////////////////////////////////////////////////////
    //Packege

    public void SendFirstChargeEventRewardReceive(int entryID)
    {
        SetLoading(true);
        _controller.SendFirstChargeEventRewardReceive();
    }

    public void ReceiveFirstChargeEventRewardReceive(bool isSucceeded)
    {
        SetLoading(false);
        UpdateTogglesMark();

        if (m_popSpecialEvent == null)
            return;
        
        m_popSpecialEvent.ReceiveFirstChargeEventRewardReceive(isSucceeded);
    }

    public void SendLuckyBagEventRewardReceive(int entryID)
    {
        SetLoading(true);
        _controller.SendLuckyBagEventRewardReceive(entryID);
    }


    public void ReceiveLuckyBagEventRewardReceive(bool isSucceeded)
    {
        UpdateTogglesMark();

        if (m_popSpecialEvent == null)
            return;

        // 버프 표시 갱신
        if (isSucceeded)
            UpdateBuffs();

        m_popSpecialEvent.ReceiveLuckyBagEventRewardReceive(isSucceeded);
    }

    public void SendDungeonKingEventRewardReceive(int entryID)
    {
        SetLoading(true);
        _controller.SendDungeonKingEventRewardReceive(entryID);
    }


    public void ReceiveDungeonKingEventRewardReceive(bool isSucceeded)
    {
        UpdateTogglesMark();

        if (m_popSpecialEvent == null)
            return;
    
        m_popSpecialEvent.ReceiveDungeonKingEventRewardReceive(isSucceeded);
    }

    public void SendLevelUpPackageEventRewardReceive(int entryID)
    {
        SetLoading(true);
        _controller.SendLevelUpPackageEventRewardReceive(entryID);
    }

    public void SendLevelUpPackageEvent2RewardReceive(int entryID)
    {
        SetLoading(true);
        _controller.SendLevelUpPackageEvent2RewardReceive(entryID);
    }

    public void SendLevelUpPackageEvent3RewardReceive(int entryID)
    {
        SetLoading(true);
        _controller.SendLevelUpPackageEvent3RewardReceive(entryID);
    }

    public void ReceiveLevelUpPackageEventRewardReceive(bool isSucceeded)
    {
        UpdateTogglesMark();

        if (m_popSpecialEvent == null)
            return;
    
        m_popSpecialEvent.ReceiveLevelUpPackageEventRewardReceive(isSucceeded);
    }

    public void ReceiveLuckyBagAcquired()
    {
        UpdateTogglesMark();

        if (m_popSpecialEvent == null)
            return;

        m_popSpecialEvent.ReceiveLuckyBagAcquired();
    }

    public void ReceiveDungeonKingEventClearCountChanged()
    {
        UpdateTogglesMark();

        if (m_popSpecialEvent == null)
            return;
        
        m_popSpecialEvent.ReceiveDungeonKingEventClearCountChanged();
    }
    //////////////////////////////////////////////////////////////////////

    public void SendDay30RewardReceive(int receiveDays)
    {
        _controller.SendDay30RewardReceive(receiveDays);
    }

    public void ReceiveDay30RewardReceive(bool isSucceeded)
    {
        CheckEventNotice();
        if (m_popRewardCtrl == null)
            return;

        m_popRewardCtrl.ReceiveDay30RewardReceive(isSucceeded);
    }
    public void SendDay30DiaRewardReceive(int receiveDays)
    {
        _controller.SendDay30DiaRewardReceive(receiveDays);
    }

    public void ReceiveDay30DiaRewardReceive()
    {
        CheckEventNotice();
        if (m_popRewardCtrl == null)
            return;

        m_popRewardCtrl.ReceiveDay30DiaRewardReceive();
    }

    ///////////////////////////////////////////////////////////
    private void UpdateTogglesMark()
    {
        bool hasPackageContents = false;
        
        // Checks if First Charge rewards are not received but the conditions are already reached.
        if (Config.instance.FirstChargeEvent != null && Config.instance.FirstChargeEvent.FirstChargeEventRewardReceived == false &&
            Config.instance.FirstChargeEvent.FirstChargeEventAccomplished == true)
        {
            hasPackageContents = true;
        }

        if (Config.instance.LevelUpPackageEvent.LevelUpPackageRemainingTime - Time.realtimeSinceStartup > 0)
        {
            for (int i = 0; i < Config.instance.LevelUpPackageEvent.LevelUpPackageEventEntryList.Count; ++i)
            {
                LevelUpPackageEventEntry entry = Config.instance.LevelUpPackageEvent.LevelUpPackageEventEntryList.Find
                (
                    delegate (LevelUpPackageEventEntry match)
                    {
                        return match.EntryId == i + 1;
                    }
                );

                if (Config.instance.SelectedPlayCharacter.TotalLevel >= entry.RequiredHeroLevel && !entry.IsRewarded)
                {
                    hasPackageContents = true;
                }
            }
        }

        // Checks if Dungeon King rewards are not received but the conditions are already reached.
        for (int i = 0; Config.instance.DungeonKingEvent != null && i < Config.instance.DungeonKingEvent.DungeonKingEventEntryList.Count; ++i)
        {
            DungeonKingEventEntry entry = Config.instance.DungeonKingEvent.DungeonKingEventEntryList.Find
            (
                delegate (DungeonKingEventEntry match)
                {
                    return match.EntryId == i + 1;
                }
            );

            if (Config.instance.DungeonKingEvent.DungeonKingEventClearCount >= entry.RequiredClearCount &&
                entry.IsRewarded == false)
            {
                hasPackageContents = true;
            }
        }

#if UNITY_STANDALONE || UNITY_EDITOR
#else
        // 패키지 컨텐츠에 미확인 이벤트 표시
        m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuSpecialEvent/ContentsNoticeMark").gameObject.SetActive(hasPackageContents);
#endif
    }

    public void InitRewardDisplay()
    {
        if (m_popRewardCtrl == null)
            return;

        m_popRewardCtrl.InitDisplay0();
        m_popRewardCtrl.InitDisplay1();
    }

    void GetContinentBossInfo()
    {
        for (int i = 1; i <= 5; ++i)
        {
            SendContinentBossInfo(i);
        }
    }

    public void RetryPurchase()
    {
        SetLoading(false);
        ModalPanel.Instance().SetButton1(true);
        if (Config.instance.LastestReturnValue == ReturnValue.None)
        {
            return;
        }
        else
        {
            switch (Config.instance.LastestReturnValue)
            {
                case ReturnValue.Purchase_Cancel:
                    Alert(Config.instance.Dic["A21_TXT_075"], Config.instance.Dic["A04_BTN_016"]);   // 결제가 취소 되었습니다. : Payment has been cancelled.
                    break;
                case ReturnValue.Purchase_Complete:
                    Alert(Config.instance.Dic["A21_TXT_073"], Config.instance.Dic["A04_BTN_016"]);   // 결제가 완료 되었습니다. : Payment has been completed.
                    break;
                case ReturnValue.Purchase_Fail:
                    Alert(Config.instance.Dic["A21_TXT_074"], Config.instance.Dic["A04_BTN_016"]);   // 결제에 실패 하였습니다. Payment has failed.
                    break;
            }
        }

        InAppProduct inAppProduct = Config.instance.InAppProductList.Find(id => id.InAppProductId == _controller.m_nInAppProductId);
        string strINappPrice = inAppProduct.InAppProductPriceList.Find(store => store.StoreType == Config.instance.GetStoreType()).PriceString.Substring(1).Trim();
        strINappPrice = strINappPrice.Replace(",", string.Empty);
        strINappPrice = strINappPrice.Replace("、", string.Empty);
        // Apple에서는 transacrion id가 계속 변하고, Google은 변하지 않는다.
        if (Config.instance.UseTapjoy() && Tapjoy.IsConnected)
        {
            if (Config.instance.PlatformID == EnPlatformID.IOS)
            {
                if (!string.IsNullOrEmpty(Config.instance.TempTransactionId))
                {
                    Tapjoy.TrackPurchaseInAppleAppStore(inAppProduct.InAppProductKey, Config.instance.ServiceCode == EnServiceCode.JP ? "JPY" : "USD", double.Parse(strINappPrice), Config.instance.TempTransactionId);
                    Config.instance.TempTransactionId = string.Empty;
                }
            }
            else  // GOOGLE
            {
                if (!string.IsNullOrEmpty(Config.instance.TempSku))
                {
                    Tapjoy.TrackPurchaseInGooglePlayStore(Config.instance.TempSku);
                    Config.instance.TempSku = string.Empty;
                }
            }
        }
        if (!Config.instance.IsSendedAdjustRevenue)
        {
            Config.instance.SendTrackEvent("revenue", strINappPrice);
            Config.instance.SendTrackEvent("Buyer", null);
            Config.instance.IsSendedAdjustRevenue = true;
        }

        PurchaseProduct product = Config.instance.PurchaseProductList.Find(id => id.InAppProductId == _controller.m_nInAppProductId);
        if (product != null)
        {
            if (_controller._produceType == 1)
            {
                if(product.Type == 3)
                {
                    CloseSpecialEventPopup();
                    OpenSpecialEventPopup(1); // SpecialEvent
                } else if(product.Type == 4)
                {
                    CloseSpecialEventPopup();
                    OpenSpecialEventPopup(5); // x2
                } else if (product.Type == 5)
                {
                    CloseSpecialEventPopup();
                    OpenSpecialEventPopup(6); // +2
                }
                else {
                    OnCloseLuxuryMarketPopup();
                    OpenLuxuryMarketPopup();
                }
            }
            else if (_controller._produceType == 2)
            {
                CloseSpecialEventPopup();
                OpenSpecialEventPopup(); // SpecialEvent
            }
        }
        else
        {
            if (_controller._produceType == 1)
            {
                CloseSpecialEventPopup();
            }
            else if (_controller._produceType == 2)
            {
                CloseSpecialEventPopup();
            }
        }

        _controller._productID = -1;
        Config.instance.LastestReturnValue = ReturnValue.None;
    }

    /// <summary>
    /// 팀 배틀필드 정보 Update
    /// bDirect = true  : ButtonHandler StartTeamBattlefield
    /// bDirect = false : ToggleGame OnValueChanged : StartTeamBattlefieldInfoUpdate
    /// </summary>
    public void SendTeamBattlefieldInfo(bool bDirect = false)
    {
        m_bDirect = bDirect;

        _controller.SendTeamBattlefieldInfo();   
    }

    public void SendTeamBattlefieldEnter()
    {
        _controller.SendTeamBattlefieldEnter();
    }

    public void SendGuildBattlefieldInfo(bool bDirect = false)
    {
        m_bDirect = bDirect;

        _controller.SendGuildBattlefieldInfo();
    }

    public void SendGuildBattlefieldEnter()
    {
        _controller.SendGuildBattlefieldEnter();
    }

    public void UpdateTeamBattlefieldInfo(TeamBattlefieldInfoResponseBody body)
    {
        if (m_bDirect)
        {
            if (body.memberCount >= Config.instance.TeamBattlefield.MaxMemberCount)    // 팀배틀필드 인원이 [{0}/{1}] 가득차서 입장 할수 없습니다.
                DisplayToastMessage(Config.instance.Dic["A10_TXT_116"], 0, ToastPosition.Center);
            else if (Config.instance.TeamBattlefield.IsEnterAdmitted)           // 입장 가능 시간
            {
                if (Config.instance.TeamBattlefield.PlayCount < Config.instance.TeamBattlefield.MaxPlayCount)  // 배틀 장 입장 횟수
                {
                    EnterBattleField(1);            // 입장 가능
                }
                else
                    DisplayToastMessage(Config.instance.Dic["A10_TXT_033"], 0, ToastPosition.Center);
            }
            else
                DisplayToastMessage(Config.instance.Dic["A10_TXT_033"], 0, ToastPosition.Center);           // 입장 시간이 아닙니다.

            m_bDirect = false;
            return;
        }

        m_popTrainingCtrl.UpdateTeamBattlefieldInfo(body);
    }


    public void UpdateGuildBattlefieldInfo(GuildBattlefieldInfoResponseBody body)
    {
        if (m_bDirect)
        {
            if (Config.instance.SelectedPlayCharacter.Guild == null)
                DisplayToastMessage(Config.instance.Dic["A10_TXT_197"], 0, ToastPosition.Center);   // 길드에 가입 해주세요.
            else if (body.memberCount >= Config.instance.GuildBattlefield.MaxMemberCount)
                DisplayToastMessage(Config.instance.Dic["A10_TXT_116"], 0, ToastPosition.Center);   // 팀배틀필드 인원이 [{0}/{1}] 가득차서 입장 할수 없습니다.
            else if (body.campMemberCount >= Config.instance.GuildBattlefield.MaxMemberCountPerGuild)
                DisplayToastMessage(Config.instance.Dic["A10_TXT_198"], 0, ToastPosition.Center);   // 길드 인원이 [{0}/{1}] 가득차서 입장 할수 없습니다.
            else if (Config.instance.GuildBattlefield.IsEnterAdmitted)           // 입장 가능 시간
            {
                if (Config.instance.GuildBattlefield.PlayCount < Config.instance.GuildBattlefield.MaxPlayCount)  // 배틀 장 입장 횟수
                {
                    EnterBattleField(2);            // 입장 가능
                }
                else
                    DisplayToastMessage(Config.instance.Dic["A10_TXT_033"], 0, ToastPosition.Center);
            }
            else
                DisplayToastMessage(Config.instance.Dic["A10_TXT_033"], 0, ToastPosition.Center);           // 입장 시간이 아닙니다.

            m_bDirect = false;
            return;
        }

        m_popTrainingCtrl.UpdateGuildBattlefieldInfo(body);
    }


    public void UpdateBattleFieldMember(List<BattleFieldMember> battleFieldMemberList)
    {
        if (m_DungeonUI != null)
        {
            m_DungeonUI.UpdateBattleFieldMember(battleFieldMemberList);
        }
    }

    public void SendLuckybagEventInfo()
    {
        _controller.SendLuckybagEventInfo();
    }

    public void UpdateLuckybagEventInfo(ClientCommon.CommandBody.LuckyBagEventInfoResponseBody response)
    {
        if (response != null)
        {
            if (Config.instance.LuckyBagEvent == null)
                Config.instance.LuckyBagEvent = new LuckyBagEvent();

            Config.instance.LuckyBagEvent.StartTime = response.startTime.DateTime;
            Config.instance.LuckyBagEvent.EndTime = response.endTime.DateTime;
            Config.instance.LuckyBagEvent.RewardEndTime = response.rewardEndTime.DateTime;

            Config.instance.LuckyBagEvent.BuffDuration = response.buffDuration;
            Config.instance.LuckyBagEvent.LuckyBagItemId = response.luckyBagItemId;
            Config.instance.LuckyBagEvent.EventId = response.eventId;

            Config.instance.LuckyBagEvent.ImageFileName = response.imageFileName;

            Config.instance.LuckyBagEvent.LuckyBagEventRewardEntryList.Clear();
            for (int i = 0; i < response.lukcyBagEventRewardEntries.Length; ++i)
            {
                PDLuckyBagEventRewardEntry rewardEntry = response.lukcyBagEventRewardEntries[i];
                Config.instance.LuckyBagEvent.LuckyBagEventRewardEntryList.Add
                (
                    new LuckyBagEventRewardEntry(rewardEntry.entryId, rewardEntry.requiredLuckyBagCount, rewardEntry.type, rewardEntry.itemId, rewardEntry.itemCount, rewardEntry.exchangeableCount, rewardEntry.sortNo)
                );
            }

            for (int i = 0; i < response.receiveRewardEntries.Length; ++i)
            {
                LuckyBagEventRewardEntry entry = Config.instance.LuckyBagEvent.LuckyBagEventRewardEntryList.Find
                (
                    delegate(LuckyBagEventRewardEntry a)
                    {
                        return a.EntryId == response.receiveRewardEntries[i];
                    }
                );

                if (entry != null)
                {
                    entry.RewardCount = response.receiveRewardCounts[i];
                }
            }
            Config.instance.LuckyBagEvent.LuckyBagEventRewardEntryList.Sort(delegate (LuckyBagEventRewardEntry a, LuckyBagEventRewardEntry b)
            {
                if (a.SortNo > b.SortNo) return 1;
                else if (a.SortNo < b.SortNo) return -1;
                else
                {
                    if (a.EntryId > b.EntryId) return 1;
                    else if (a.EntryId < b.EntryId) return -1;
                    else
                        return 0;
                }
            });
        }
        else
        {
            Config.instance.LuckyBagEvent = null;
        }

        _controller.SendPurchaseProductList();
    }

    public void SendPackageProductList(int nDv)
    {
        _controller.SendPackageProductList(nDv);
    }

    public void SendPackageProductList()
    {
        _controller.SendPackageProductList(1);
    }

    public void UpdatePackageProductList(List<PackageProduct> list, int nDv)
    {
        if (nDv == 1) { 
            if (m_popSpecialEvent != null)
                m_popSpecialEvent.UpdatePackageProductList(list);

            if (m_popPackageCtrl != null)
            {
                PackageProduct package = list.Find(id => (id.BuyCount < id.BuyLimitCount));
                if (package == null) {
                    OnClosePackagePopup();
                }
                else
                    m_popPackageCtrl.DisplayPackage(list);
            }
        }
        else
        {
            PackageProduct package = list.Find(id => (id.BuyCount < id.BuyLimitCount));
            if (package == null)
            {
                OnClosePackagePopup();
            }
            else
                m_popPackageCtrl.DisplayPackage(list);
        }
    }
    public int UpdatePackageProductBuyCount(int productId)
    {
        if (m_popSpecialEvent != null)
            return m_popSpecialEvent.UpdatePackageProductBuyCount(productId);

        return -1;
    }

    public string GetPackageProductPrice(int productId)
    {
        if (m_popSpecialEvent != null)
            return m_popSpecialEvent.GetPackageProductPrice(productId);

        return null;
    }

    /// <summary>
    /// 아이콘 타이머(enumeratior)
    /// </summary>
    public void SendPartyDungeonAdvertise()
    {
        if (Config.instance.SelectedPlayCharacter.PartyDungeonAdvertiseTime.AddSeconds(Config.instance.GameConfig.PartyDungeonAdInterval).Subtract(Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds <= 0)
        {           
            _controller.SendPartyDungeonAdvertise();
            m_popDungeonCtrl.SetPartyDungeonAdvertiseButtonActivation(false);
        }
    }


    public void UpdatePartyDungeonAdvertise()
    {
        if (_buttonTimer != null)
        {
            StopCoroutine(_buttonTimer);
            _buttonTimer = null;
        }

        _buttonTimer = StartCoroutine(PartyDungoenAdvertiseButtonTimer());

        DisplayToastMessage(Config.instance.Dic["A07_TXT_140"], 0, ToastPosition.Center);
    }

    private IEnumerator PartyDungoenAdvertiseButtonTimer()
    {
        float interval = Convert.ToSingle(Config.instance.SelectedPlayCharacter.PartyDungeonAdvertiseTime.AddSeconds(Config.instance.GameConfig.PartyDungeonAdInterval).Subtract(Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds);
        yield return new WaitForSeconds(interval);
        _buttonTimer = null;
        m_popDungeonCtrl.SetPartyDungeonAdvertiseButtonActivation(true);
    }

    // 웹에게 로그 요청
    /// <summary>
    /// 로깅 요청
    /// </summary>
    /// <param name="sScnNm">화면명</param>
    /// <param name="nStep">로깅 스탭</param>
    public void SendLog(string sScnNm, int nStep)
    {
        if (Config.instance.SystemSettingList["loggingYn"] == "Y")
        {
            StartCoroutine(StartSendLog(sScnNm, nStep));
        }
    }

    private IEnumerator StartSendLog(string sScnNm, int nStep)
    {
        int nSvrId = Config.instance.SelectedServerId;
        int nAcntId = Config.instance.SelectedPlayCharacter.CharacterAccountId;
        string sParam = "SVR_ID=" + nSvrId + "&ACNT_ID=" + nAcntId + "&SCN_NM=" + sScnNm + "&STEP=" + nStep;
        string sUrl = Config.instance.SystemSettingList["loggingUrl"] + "?" + sParam;

        WWW www = new WWW(sUrl);
        yield return www;

        Debug.Log("StartSendLog : " + www.text);

        www.Dispose();
        www = null;
    }

    public void SendEssenceExchangeContinentInit(Continent continent)
    {
        if (continent == null)
        {
            Debug.Log("Continent is null");
            return;
        }

        // 정수 변경 비용이 보유 다이아보다 많으면 GetWay 팝업
        if (continent.EssenceExchangeResetUnOwnDia > Config.instance.SelectedPlayCharacter.Dia)
        {
            OpenGetWayPopup(ShortageItem.Dia, OnCloseExchangeEssencePopup);
        }
        else 
        {
            _controller.SendEssenceExchangeContinentInit(continent.ContinentId);
        }
    }

    public void UpdateEssenceExchangeContinentInit()
    {
        if (m_popExchangeEssenceCtrl != null)
            m_popExchangeEssenceCtrl.UpdateDetail();
    }

    public void SendEssenceExchangeNextRound(int nContinentId)
    {
        if (Config.instance.ContinentList.Find(a => a.ContinentId == nContinentId).GetCurrentEssenceExchangeRound().RequiredGold <= Config.instance.SelectedPlayCharacter.TotalGold)
        {
            _controller.SendEssenceExchangeNextRound(nContinentId);
        }
        else
        {
            OpenGetWayPopup(ShortageItem.OwnGold, OnCloseExchangeEssencePopup);
        }
    }

    public void UpdateEssenceExchangeNextRound()
    {
        m_popExchangeEssenceCtrl.UpdateDetail();
        // 클래스 교체성공
        DisplayToastMessage(Config.instance.Dic["A19_TXT_056"], 0, ToastPosition.Center);
    }
}
