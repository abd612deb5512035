using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.ClientEventBody;
using ClientCommon.ServerEventBody;
using UnityEngine.Events;
using ClientCommon.PacketData;

public partial class GameUIController
{
    /// <summary>
    /// 충전 행운왕 이벤트 순위 보상 받기 요청
    /// </summary>
    /// <param name="entryId">순위</param>
    public void SendChargeMasterEventRewardReceive(int entryId)
    {
        ChargeMasterEventRewardReceiveCommandBody body = new ChargeMasterEventRewardReceiveCommandBody();
        body.ranking = entryId;

        SendGenericCommand(body, ClientCommandName.ChargeMasterEventRewardReceive);
    }

    /// <summary>
    /// 소비 행운왕 이벤트 순위 보상 받기 요청
    /// </summary>
    /// <param name="entryId">순위</param>
    public void SendConsumeMasterEventRewardReceive(int entryId)
    {
        ConsumeMasterEventRewardReceiveCommandBody body = new ConsumeMasterEventRewardReceiveCommandBody();
        body.ranking = entryId;

        SendGenericCommand(body, ClientCommandName.ConsumeMasterEventRewardReceive);
    }

    /// <summary>
    /// 슈퍼 캐쉬백 이벤트 순위 보상 받기 요청
    /// </summary>
    /// <param name="entryId">보상 대상의 이벤트 엔트리 ID</param>
    public void SendSuperCashbackEventRewardReceive(int entryId)
    {
        SuperCashbackEventRewardReceiveCommandBody body = new SuperCashbackEventRewardReceiveCommandBody();
        body.ranking = entryId;

        SendGenericCommand(body, ClientCommandName.SuperCashbackEventRewardReceive);
    }

    /// <summary>
	/// CA011 - 레벨 업 행운왕 이벤트 정보 요청
	/// </summary>
    public void SendLevelUpMasterEventInfo()
    {
        LevelUpMasterEventInfoCommandBody body = new LevelUpMasterEventInfoCommandBody();

        SendGenericCommand(body, ClientCommandName.LevelUpMasterEventInfo);
    }

    /// <summary>
     /// CA013 - 보스 처치왕 이벤트 정보 요청
     /// </summary>
    public void SendBossSlayerEventInfo()
    {
        BossSlayerEventInfoCommandBody body = new BossSlayerEventInfoCommandBody();

        SendGenericCommand(body, ClientCommandName.BossSlayerEventInfo);
    }

    /// <summary>
	/// CA015 - 충전 행운왕 이벤트 정보 요청
	/// </summary>
    public void SendChargeMasterEventInfo()
    {
        ChargeMasterEventInfoCommandBody body = new ChargeMasterEventInfoCommandBody();

        SendGenericCommand(body, ClientCommandName.ChargeMasterEventInfo);
    }

    /// <summary>
     /// CA017 - 소비 행운왕 이벤트 정보 요청
     /// </summary>
    public void SendConsumeMasterEventInfo()
    {
        ConsumeMasterEventInfoCommandBody body = new ConsumeMasterEventInfoCommandBody();

        SendGenericCommand(body, ClientCommandName.ConsumeMasterEventInfo);
    }

    /// <summary>
    /// 슈퍼 캐쉬백 이벤트 정보 요청
    /// </summary>
    public void SendSuperCashbackEventInfo()
    {
        SuperCashbackEventInfoCommandBody body = new SuperCashbackEventInfoCommandBody();

        SendGenericCommand(body, ClientCommandName.SuperCashbackEventInfo);
    }

    //=============================================================================

    /// <summary>
    /// 레벨 업 행운왕 이벤트 순위 보상 받기 응답
    /// </summary>
    public void ReceiveLevelUpMasterEventEntryRewardReceive(LevelUpMasterEventEntryRewardReceiveResponseBody body)
    {
        if (body == null)
        {
            _view.ReceiveLevelUpMasterEventEntryRewardReceive(false);
            return;
        }

        UpdateInventorySlots(body.changedInventorySlots);

        // The marble popup opens only when at least one slot changed. A null changedInventorySlots
        // array would throw here.
        if (body.changedInventorySlots.Length > 0) _view.OpenMarblePopup();

        _view.ReceiveLevelUpMasterEventEntryRewardReceive(true);
    }

    /// <summary>
    /// 보스 처치왕 이벤트 순위 보상 받기 응답
    /// </summary>
    public void ReceiveBossSlayerEventRewardReceive(BossSlayerEventRewardReceiveResponseBody body)
    {
        if (body == null)
        {
            _view.ReceiveBossSlayerEventRewardReceive(false);
            return;
        }

        UpdateInventorySlots(body.changedInventorySlots);

        if (body.changedInventorySlots.Length > 0) _view.OpenMarblePopup();

        _view.ReceiveBossSlayerEventRewardReceive(true);
    }

    /// <summary>
    /// 충전 행운왕 이벤트 순위 보상 받기 응답
    /// </summary>
    public void ReceiveChargeMasterEventRewardReceive(ChargeMasterEventRewardReceiveResponseBody body)
    {
        if (body == null)
        {
            _view.ReceiveChargeMasterEventRewardReceive(false);
            return;
        }

        UpdateInventorySlots(body.changedInventorySlots);

        if (body.changedInventorySlots.Length > 0) _view.OpenMarblePopup();

        _view.ReceiveChargeMasterEventRewardReceive(true);
    }

    /// <summary>
    /// 소비 행운왕 이벤트 순위 보상 받기 응답
    /// </summary>
    public void ReceiveConsumeMasterEventRewardReceive(ConsumeMasterEventRewardReceiveResponseBody body)
    {
        if (body == null)
        {
            _view.ReceiveConsumeMasterEventRewardReceive(false);
            return;
        }

        UpdateInventorySlots(body.changedInventorySlots);

        if (body.changedInventorySlots.Length > 0) _view.OpenMarblePopup();

        _view.ReceiveConsumeMasterEventRewardReceive(true);
    }

    /// <summary>
    /// 슈퍼 캐쉬백 이벤트 순위 보상 받기 응답
    /// </summary>
    public void ReceiveSuperCashbackEventRewardReceive(SuperCashbackEventRewardReceiveResponseBody body)
    {
        if (body == null)
        {
            _view.ReceiveSuperCashbackEventRewardReceive(false);
            return;
        }

        // Only the dia total changes for this reward; inventory is not touched.
        Config.instance.SelectedPlayCharacter.SetDia(body.dia);

        _view.ReceiveSuperCashbackEventRewardReceive(true);
    }

    //=============================================================================

    /// <summary>
    /// CA012 - 레벨 업 행운왕 이벤트 정보 응답
    /// </summary>
    /// <param name="body">응답 body</param>
    public void ReceiveLevelUpMasterEventInfo(LevelUpMasterEventInfoResponseBody body)
    {
        _view.ReceiveLevelUpMasterEventInfo(body);
    }

    /// <summary>
    /// CA014 - 보스 처치왕 이벤트 정보 응답
    /// </summary>
    /// <param name="body">응답 body</param>
    public void ReceiveBossSlayerEventInfo(BossSlayerEventInfoResponseBody body)
    {
        _view.ReceiveBossSlayerEventInfo(body);
    }

    /// <summary>
	/// CA016 - 충전 행운왕 이벤트 정보 응답
	/// </summary>
	/// <param name="body">응답 body</param>
    public void ReceiveChargeMasterEventInfo(ChargeMasterEventInfoResponseBody body)
    {
        _view.ReceiveChargeMasterEventInfo(body);
    }

    /// <summary>
    /// CA018 - 소비 행운왕 이벤트 정보 응답
    /// </summary>
    /// <param name="body">응답 body</param>
    public void ReceiveConsumeMasterEventInfo(ConsumeMasterEventInfoResponseBody body)
    {
        _view.ReceiveConsumeMasterEventInfo(body);
    }

    /// <summary>
    /// 슈퍼 캐쉬백 이벤트 정보 응답
    /// </summary>
    public void ReceiveSuperCashbackEventInfo(SuperCashbackEventInfoResponseBody body)
    {
        _view.ReceiveSuperCashbackEventInfo(body);
    }

    /// <summary>
    /// CA210 - 인앱결제 정보
    /// </summary>
   	public void SendPurchaseProductBegin(int productId, int nInAppProductId, int productType = 1)
    {
        // _productID is -1 only when no purchase is in flight. A second begin request while one is
        // pending is dropped without any callback, so the caller gets no signal that it was
        // ignored.
        if (_productID != -1)
            return;

        PurchaseProductBeginCommandBody body = new PurchaseProductBeginCommandBody();
        // These ids are kept in fields because the begin response, the store callback and the
        // complete request all read them later; each of those steps takes for granted that only
        // one purchase runs at a time.
        _productID = body.productId = productId;
        _produceType = body.productType = productType;
        m_nInAppProductId = nInAppProductId;
        body.storeType = Config.instance.GetStoreType();

        SendGenericCommand(body, ClientCommandName.PurchaseProductBegin);
    }

    /// <summary>
	/// CA210 - 인앱결제 정보 Response
	/// </summary>
    public void ReceivePurchaseProductBegin(int nReturnCode)
    {
        // This overload handles a begin request that came back with a return code. It always
        // releases the purchase lock, but it only notifies the view for productType 2, so type 1
        // callers see nothing here.
        _productID = -1;
        if(_produceType == 2)
        {
            _view.UpdatePurchaseProductBegin(nReturnCode);
        }        
    }

    /// <summary>
	/// CA210 - 인앱결제 정보 Response
	/// </summary>
    public void ReceivePurchaseProductBegin(PurchaseProductBeginResponseBody body)
	{
		if (body == null)
		{			
			// A null body means the begin step failed; clearing _productID lets the player try
			// again. The loading overlay has not been turned on yet, so there is nothing to turn
			// off.
			_productID = -1;
			// 다이아몬드 유추 실패 시 임시 예외 처리

			return;
		}

		// The loading overlay goes up before the store purchase starts. It is only taken down by
		// the complete, cancel or fail responses, so a path that reaches none of those leaves it
		// showing.
		_view.SetLoading(true, true);

		Config.instance.PurchaseProduct(m_nInAppProductId, body.logId);

		// The coroutine runs on the view's MonoBehaviour, so it stops if that view is destroyed
		// before the store result arrives.
		_view.StartCoroutine(WaitPurchaseProduct(body.logId.ToString()));
	}

    /// <summary>
    /// CA211 - 인앱결제 완료
    /// </summary>
    public void SendPurchaseProductComplete(string logId)
	{
		PurchaseProductCompleteCommandBody body = new PurchaseProductCompleteCommandBody();
		int nBuyCount = 0;
		// The try/finally makes sure the complete command is sent even if logId cannot be parsed
		// as a Guid. In that case body.logId keeps its default value, and the exception is
		// rethrown after the send.
		try
        {
			body.logId = new System.Guid(logId);
            if (_produceType == 1)
            {
                PurchaseProduct purchaseProduct = Config.instance.PurchaseProductList.Find(a => a.InAppProductId == this.m_nInAppProductId);
                if (purchaseProduct != null)
                {
                    // The local BuyCount is bumped before the server confirms the purchase, so
                    // that the purchase_count tracking event in the complete response can report
                    // it. The server response does not correct this value.
                    nBuyCount = ++purchaseProduct.BuyCount;
                    m_sPrice = purchaseProduct.PriceString;
                    m_nBuyCount = nBuyCount;
                }
            }
            else if(_produceType == 2)
            {
                // For package products the view owns the buy count and the price, so both are read
                // back from it by _productID.
                nBuyCount = _view.UpdatePackageProductBuyCount(_productID);
                m_sPrice = _view.GetPackageProductPrice(_productID);
                m_nBuyCount = nBuyCount;
            }
        }
		finally
		{
			SendGenericCommand(body, ClientCommandName.PurchaseProductComplete);
		}
    }

	/// <summary>
	/// CA211 - 인앱결제 완료 Response
	/// </summary>
	public void ReceivePurchaseProductComplete(PurchaseProductCompleteResponseBody body)
    {
		_view.SetLoading(false, true);
		ModalPanel.Instance().SetButton1(true);
		_view.Alert(Config.instance.Dic["A21_TXT_073"], Config.instance.Dic["A04_BTN_016"], null);

		if (body != null)
        {
			if (body.isFirstPurchase)
			{
				Config.instance.SendTrackEvent("first_InAppPurchase");
			}

            // 결제성공 이벤트
            Config.instance.SendTrackEvent("InAppPurchase-PurchaseSuccess");

            Config.instance.SendTrackEvent("purchase_count", m_nBuyCount.ToString());

			// The amount passed is the difference between the server total and the cached total.
			// For example, a server total of 1500 against a cached 1000 records 500 dia on the
			// purchase date. This must run before TotalPurchasedDia is overwritten below, or the
			// difference comes out as 0.
			Config.instance.SelectedPlayCharacter.UpdateChargeDia(body.purchaseTime.Date, body.totalPurchasedDia - Config.instance.SelectedPlayCharacter.TotalPurchasedDia);

			Config.instance.Day30RewardEvent.StartDate = body.day30StartDate;
			Config.instance.Day30RewardEvent.EndDate = body.day30EndDate;
			Config.instance.Day30DiaRewardEvent.StartDate = body.day30DiaStartDate;
			Config.instance.Day30DiaRewardEvent.EndDate = body.day30DiaEndDate;
			Config.instance.FirstChargeEvent.FirstChargeEventAccomplished = body.firstChargeEventAccomplished;
            // The server sends remaining seconds. Adding Time.realtimeSinceStartup turns that into
            // an absolute deadline on the local clock. For example, 3600 remaining at a realtime
            // of 120 stores 3720.
            Config.instance.LevelUpPackageEvent.LevelUpPackageRemainingTime = body.levelUpPackageRemainingTime + Time.realtimeSinceStartup;
			Config.instance.LevelUpPackageEvent2.LevelUpPackage2RemainingTime = body.levelUpPackage2RemainingTime + Time.realtimeSinceStartup;
			Config.instance.LevelUpPackageEvent3.LevelUpPackage3RemainingTime = body.levelUpPackage3RemainingTime + Time.realtimeSinceStartup;
			Config.instance.SelectedPlayCharacter.SetDia(body.dia);
			Config.instance.SelectedPlayCharacter.OwnDia = body.ownDia;
			Config.instance.SelectedPlayCharacter.TotalPurchasedDia = body.totalPurchasedDia;

            Config.instance.SelectedPlayCharacter.VIPPoint = body.vipPoint;

            // The VIP level is compared before it is overwritten, so that the effect and the
            // battle-power snapshot only happen on a real change. SaveCurrentBattlePower has to
            // run before VIPLevel and the buffs are updated, so the stored value is the power from
            // before the change.
            if (Config.instance.SelectedPlayCharacter.VIPLevel != body.vipLevel)
			{
				_view.ShowVipLevelUpEffect(body.vipLevel);

                _view.SaveCurrentBattlePower();

				Config.instance.SelectedPlayCharacter.VIPLevel = body.vipLevel;

				_view.SetVIPLevel();

                _view.UpdateBuffs();                
			}

			// Type 7 products widen the inventory at once on the client. The second Find repeats
			// the same lookup as the first.
			if (Config.instance.PurchaseProductList.Find(id => id.InAppProductId == m_nInAppProductId) != null && 
				Config.instance.PurchaseProductList.Find(id => id.InAppProductId == m_nInAppProductId).Type == 7)
			{
				// 10층 확장권일 경우 클라이언트 사이드에서도 받은 값으로 바로 셋팅해준다.
				// 다른 아이템들은 새로고침이 불필요하기 때문에 PresentController 를 이용하지 않아도 결과가 보여진다.
				// 하지만 10층 확장권의 경우 인벤토리가 변경된 결과를 보기 위해서는 새로고침을 누르거나, 로그인을 다시 해야한다.				
				Config.instance.SelectedPlayCharacter.InventorySlotCount = Config.instance.GameConfig.InventorySlotMaxCount;
				Config.instance.SelectedPlayCharacter.InventoryExtendLoginDuration = 0;
			}
		}

        // These refreshes run even when body is null, so the charge and reward screens redraw
        // after a failed completion too.
        _view.InitChargeDisplay();
		_view.UpdateSpecialEventPurchase();
        _view.UpdateRewardPopup();
    }
    
    /// <summary>
	/// CA212 - 인앱결제 취소
	/// </summary>
    public void SendPurchaseProductCancel(string logId)
	{
		PurchaseProductCancelCommandBody body = new PurchaseProductCancelCommandBody();
		// The cancel command is sent even if logId is not a valid Guid, with the default logId;
		// the parse exception is then rethrown after the send.
		try
        {
			body.logId = new System.Guid(logId);
		}
		finally
		{
			SendGenericCommand(body, ClientCommandName.PurchaseProductCancel);
		}
    }

    /// <summary>
	/// CA212 - 인앱결제 취소 Response
	/// </summary>
    public void ReceivePurchaseProductCancel(PurchaseProductCancelResponseBody body)
    {
		_view.SetLoading(false, true);
		ModalPanel.Instance().SetButton1(true);
		_view.Alert(Config.instance.Dic["A21_TXT_075"], Config.instance.Dic["A04_BTN_016"], null);
    }

    /// <summary>
	/// CA213 - 인앱결제 처리 실패
	/// </summary>
    public void SendPurchaseProductFail(string failReason, string logId)
	{
        PurchaseProductFailCommandBody body = new PurchaseProductFailCommandBody();
		// The failReason is assigned before the Guid parse, so it is sent even when the logId
		// cannot be parsed.
		try
        {
			body.failReason = failReason;
			body.logId = new System.Guid(logId);
		}
		finally
		{
			SendGenericCommand(body, ClientCommandName.PurchaseProductFail);
		}
    }

	/// <summary>
	/// CA213 - 인앱결제 처리 실패 Response
	/// </summary>
	public void ReceivePurchaseProductFail(PurchaseProductFailResponseBody body)
    {
		_view.SetLoading(false, true);
		ModalPanel.Instance().SetButton1(true);
		_view.Alert(Config.instance.Dic["A21_TXT_074"], Config.instance.Dic["A04_BTN_016"], null);
    }

	public IEnumerator WaitPurchaseProduct(string logId)
	{
		var purchaseProduct = Config.instance.PurchaseProductList.Find(a => a.InAppProductId == this.m_nInAppProductId);

		yield return new WaitUntil(() => Config.instance.LastestReturnValue != ReturnValue.None && Config.instance.LastestReturnValue != ReturnValue.Error_InventoryIsFull);

		// If the connection dropped while the store purchase was open, the log id is kept in
		// Config and the view reconnects, and nothing is reported to the server here. In that
		// branch _productID is not reset to -1, so SendPurchaseProductBegin stays blocked until
		// another path clears it.
		if (InGameController.Inst.IsConnected)
        {
            switch (Config.instance.LastestReturnValue)
            {
                case ReturnValue.Purchase_Complete:
                    SendPurchaseProductComplete(logId);
                    break;
                case ReturnValue.Purchase_Cancel:
                    SendPurchaseProductCancel(logId);

                    Config.instance.SendTrackEvent("Abandon IAP");
                    if (purchaseProduct != null)
                    {
                        if (purchaseProduct.Type == 1)
                        {
                            Config.instance.SendTrackEvent("Abandon Diamonds IAP");
                        }
                    }

                    break;
                case ReturnValue.Purchase_Fail:
                    SendPurchaseProductFail(Config.instance.LastestErrorMessage, logId);

                    // 결제 실패 이벤트
                    Config.instance.SendTrackEvent("InAppPurchase-ErrorPuchasing");
                    if (purchaseProduct != null)
                    {
                        if (purchaseProduct.Type == 1)
                        {
                            Config.instance.SendTrackEvent("Abandon Diamonds IAP");
                        }
                    }
                    break;
            }
            // LastestReturnValue goes back to None so the next WaitPurchaseProduct waits for a
            // fresh store result instead of acting on this one. _productID is cleared so a new
            // SendPurchaseProductBegin is accepted.
            Config.instance.LastestReturnValue = ReturnValue.None;
            _productID = -1;
        }
        else
        {
            Config.instance.LogId = logId;
            _view.ReconnectForPurchase();
        }
    }

    /// <summary>
	/// 보스 처치왕 이벤트 순위 확정
	/// </summary>
	/// <param name="nRanking">확정된 순위</param>
    public void EventBossSlayerEventRankingDetermined(int nRanking)
    {
		Config.instance.BossSlayerEvent.MyRanking = nRanking;

        _view.SetToggleMark((int)DailyEventType.BossSlayerEvent);
    }

    /// <summary>
	/// 충전 행운왕 이벤트 순위 확정
	/// </summary>
	/// <param name="nRanking">확정된 순위</param>
    public void EventChargeMasterEventRankingDetermined(int nRanking)
    {
		Config.instance.ChargeMasterEvent.MyRanking = nRanking;

        _view.SetToggleMark((int)DailyEventType.ChargeMasterEvent);
    }

    /// <summary>
	/// 소비 행운왕 이벤트 순위 확정
	/// </summary>
	/// <param name="nRanking">확정된 순위</param>
    public void EventConsumeMasterEventRankingDetermined(int nRanking)
    {
		Config.instance.ConsumeMasterEvent.MyRanking = nRanking;

        _view.SetToggleMark((int)DailyEventType.ConsumeMasterEvent);
    }

    /// <summary>
    /// 슈퍼 캐쉬백 이벤트 순위 확정
    /// </summary>
    /// <param name="nEntryId">확정된 보상의 이벤트 엔트리 ID</param>
    /// <param name="nRanking">확정된 순위</param>
    /// <param name="nCashbackBonusUnOwnDia">확정된 미소유 다이아</param>
    public void EventSuperCashbackEventRankingDetermined(int nEntryId, int nRanking, int nCashbackBonusUnOwnDia)
    {
        SuperCashbackEventEntry entry = Config.instance.SuperCashbackEvent.SuperCashbackEventEntryList.Find(a => a.EntryId == nEntryId);

        if (entry != null)
        {
            entry.MyRanking = nRanking;
            entry.CashbackBonusUnOwnDia = nCashbackBonusUnOwnDia;

            _view.SetToggleMark((int)DailyEventType.SuperCashbackEvent);
        }
    }

    /// <summary>
	/// CA375 - 연속 충전 보상 수령 요청
	/// </summary>
	/// <param name="entryID">보상 요청할 EntryID</param>
    public void SendContinuationChargeRewardReceive(int entryID)
	{
		// Only one continuation-charge claim may be in flight; repeat taps are ignored until the
		// response clears the entry.
		if(_continuationChargeEntry != null)
            return;

		ContinuationChargeRewardReceiveCommandBody body = new ContinuationChargeRewardReceiveCommandBody();

		_continuationChargeEntry = Config.instance.ContinuationChargeEntryList.Find(match => match.EntryId == entryID);

		body.entryId = entryID;
		SendGenericCommand(body, ClientCommandName.ContinuationChargeRewardReceive);
	}

	/// <summary>
	/// CA375 - 연속 충전 보상 수령 요청 Response
	/// </summary>
	public void ReceiveContinuationChargeRewardReceive(ContinuationChargeRewardReceiveResponseBody body)
	{
		// This handler assumes a request is pending. If the response arrives after
		// _continuationChargeEntry was cleared, or if Find returned null when the request was
		// sent, this line throws. IsRewarded is written as false when the body is null.
		_continuationChargeEntry.IsRewarded = (body == null) ? false : true;

		// Clearing the pending entry reopens SendContinuationChargeRewardReceive, which drops
		// calls while an entry is set.
		_continuationChargeEntry = null;

		if(body == null)
			return;

		UpdateInventorySlots(body.changedInventorySlots);

		if (body.changedInventorySlots.Length > 0) _view.OpenMarblePopup();

		_view.ReceiveContinuationChargeRewardReceive();
	}
	
	/// <summary>
	/// CA376 - 일간 충전 보상 수령 요청
	/// </summary>
	/// <param name="entryID">보상 요청할 EntryID</param>
	public void SendDailyChargeRewardReceive(int entryID)
	{
		// Only one daily-charge claim may be in flight at a time, in the same way as the
		// continuation claim.
		if(_dailyChargeEntry != null)
			return;

		DailyChargeRewardReceiveCommandBody body = new DailyChargeRewardReceiveCommandBody();

		_dailyChargeEntry = Config.instance.DailyChargeEntryList.Find(match => match.EntryId == entryID);

		body.entryId = entryID;
		SendGenericCommand(body, ClientCommandName.DailyChargeRewardReceive);
	}

	/// <summary>
	/// CA376 - 일간 충전 보상 수령 요청 Response
	/// </summary>
	public void ReceiveDailyChargeRewardReceive(DailyChargeRewardReceiveResponseBody body)
	{
		// This needs _dailyChargeEntry to be non-null, which means the send path found a matching
		// entry.
		_dailyChargeEntry.IsRewarded = (body == null) ? false : true;

		_dailyChargeEntry = null;

		if(body == null)
			return;

		// Only the day-of-month is compared. If the reward was dated a different day from the
		// current server time, the local daily accumulation is reset to 0. Dates with the same day
		// number in different months count as the same day.
		if(body.date.Day != Config.instance.GameConfig.GetCurrentServerTime().Day)
		{
			Config.instance.SelectedPlayCharacter.DailyAccumulateChargeDia = 0;
		}

		UpdateInventorySlots(body.changedInventorySlots);

		if (body.changedInventorySlots.Length > 0) _view.OpenMarblePopup();

		_view.ReceiveDailyChargeRewardReceive();
	}

	/// <summary>
	/// CA377 - 누적 충전 보상 수령 요청
	/// </summary>
	/// <param name="entryID">보상 요청할 EntryID</param>
	public void SendAccumulateChargeRewardReceive(int entryID)
	{
		// Only one accumulate-charge claim may be in flight at a time.
		if(_accumlateChargeEntry != null)
			return;

		AccumulateChargeRewardReceiveCommandBody body = new AccumulateChargeRewardReceiveCommandBody();

		_accumlateChargeEntry = Config.instance.AccumulateChargeEntryList.Find(match => match.EntryId == entryID);

		body.entryId = entryID;
		SendGenericCommand(body, ClientCommandName.AccumulateChargeRewardReceive);
	}

	/// <summary>
	/// CA377 - 누적 충전 보상 수령 Response
	/// </summary>
	public void ReceiveAccumulateChargeRewardReceive(AccumulateChargeRewardReceiveResponseBody body)
	{
		_accumlateChargeEntry.IsRewarded = (body == null) ? false : true;
		
		_accumlateChargeEntry = null;

		if(body == null)
			return;

		UpdateInventorySlots(body.changedInventorySlots);

		if (body.changedInventorySlots.Length > 0) _view.OpenMarblePopup();

		_view.ReceiveAccumulateChargeRewardReceive();
	}


	/// <summary>
	/// CA378 - 누적 소비 이벤트 보상 수령 요청
	/// </summary>
	/// <param name="entryID">보상 요청할 EntryID</param>
	public void SendAccumulateConsumeRewardReceive(int entryID)
	{
		// As with the charge claims, only one accumulate-consume claim may be in flight at a time.
		if(_accumulateConsumeEntry != null)
			return;

		AccumulateConsumeRewardReceiveCommandBody body = new AccumulateConsumeRewardReceiveCommandBody();

		_accumulateConsumeEntry = Config.instance.AccumulateConsumeEntryList.Find(match => match.EntryId == entryID);

		body.entryId = entryID;
		SendGenericCommand(body, ClientCommandName.AccumulateConsumeRewardReceive);
	}

	/// <summary>
	/// CA378 - 누적 소비 이벤트 보상 수령 Response
	/// </summary>
	public void ReceiveAccumulateConsumeRewardReceive(AccumulateConsumeRewardReceiveResponseBody body)
	{
		_accumulateConsumeEntry.IsRewarded = (body == null) ? false : true;

		_accumulateConsumeEntry = null;

		if (body == null)
			return;

		UpdateInventorySlots(body.changedInventorySlots);

        if (body.changedInventorySlots.Length > 0) _view.OpenMarblePopup();

        _view.ReceiveAccumulateConsumeRewardReceive();
	}

	/// <summary>
	/// 스킬 단계 변경 이벤트
	/// </summary>
	public void EventGearSkillDegreeChangedEvent(SEBGearSkillDegreeChangedEventBody eventBody)
	{
		// Gear is matched by comparing the string form of gearId with AccountHeroGearId; gear that
		// is not equipped is ignored.
		EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a => a.HeroGear.AccountHeroGearId == eventBody.gearId.ToString());

		if (equippedHeroGear != null)
		{
			// The battle power is saved before SkillDegree changes so that the view can show the
			// difference afterwards.
			_view.SaveCurrentBattlePower();

			int beforeStep = equippedHeroGear.HeroGear.GetSkillDegreeStep();
			equippedHeroGear.HeroGear.SkillDegree = eventBody.skillDegree;
			int stepNow = equippedHeroGear.HeroGear.GetSkillDegreeStep();
			bool showMessage = false;

			// The toast only appears when the derived step changes, not on every degree change.
			if (beforeStep != stepNow)
			{
				_view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_149"], stepNow), 0, ToastPosition.Center);
				showMessage = true;
			}

			_view.UpdateGearSkillDegreeChangedEvent(showMessage);
		}
	}

	/// <summary>
	/// CA392 - 첫 충전 이벤트 펫 받기 요청
	/// </summary>
	public void SendFirstChargeEventRewardReceive()
	{
		FirstChargeEventRewardReceiveCommandBody body = new FirstChargeEventRewardReceiveCommandBody();

		SendGenericCommand(body, ClientCommandName.FirstChargeEventRewardReceive);
	}

	/// <summary>
	/// CA392 - 첫 충전 이벤트 펫 받기 Response 
	/// </summary>
	public void ReceiveFirstChargeEventRewardReceive(FirstChargeEventRewardReceiveResponseBody body)
	{
		if (body == null)
		{
			_view.ReceiveFirstChargeEventRewardReceive(false);
			return;
		}

		// Each rewarded pet is wrapped in a new slot and appended, using the slot number from the
		// server; duplicate slot numbers are not checked.
		for (int i = 0; i < body.pets.Length; i++)
		{
			PDAccountHeroPetEx tempPet = body.pets[i];
			HeroPet pet = new HeroPet(tempPet);
			pet.SetAccountHeroId(Config.instance.SelectedPlayCharacter.CharacterAccountId);
			PetInventorySlot petInventorySlot = new PetInventorySlot(tempPet.inventorySlotNo, pet);
			Config.instance.SelectedPlayCharacter.PetInventorySlotList.Add(petInventorySlot);
		}
		Config.instance.FirstChargeEvent.FirstChargeEventRewardReceived = true;
		UpdateInventorySlots(body.changedInventorySlots);

        _view.OpenMarblePopup();

        _view.ReceiveFirstChargeEventRewardReceive(true);
	}

	/// <summary>
	/// 운수대통 이벤트 보상 받기 요청
	/// </summary>
	/// <param name="entryID">이벤트 EntryID</param>
	public void SendLuckyBagEventRewardReceive(int entryID)
	{
		LuckyBagEventRewardReceiveCommandBody body = new LuckyBagEventRewardReceiveCommandBody();
		body.entryId = entryID;

		// The entry id is held in a field so the response can bump that entry's RewardCount.
		// Overlapping requests would make the response bump the last id sent.
		m_nEntryId = entryID;

		SendGenericCommand(body, ClientCommandName.LuckyBagEventRewardReceive);
	}

	/// <summary>
	/// 운수대통 이벤트 보상 받기 Response
	/// </summary>
	/// <param name="body">ResponseBody</param>
	public void ReceiveLuckyBagEventRewardReceive(LuckyBagEventRewardReceiveResponseBody body)
	{
		if (body == null)
		{
			_view.ReceiveLuckyBagEventRewardReceive(false);
			return;
		}

		// A buff id of 0 or less means no full-moon buff came with the reward. When the id differs
		// from the current one, the old buff is cleared and the buffs refreshed before the new one
		// is set.
		if(body.fullMoonBuffId > 0)
        {
            if (Config.instance.SelectedPlayCharacter.FullMoonBuffId != body.fullMoonBuffId)
            {
                Config.instance.SelectedPlayCharacter.SetFullMonBuff(0, 0f);
                _view.UpdateBuffs();
            }

            Config.instance.SelectedPlayCharacter.SetFullMonBuff(body.fullMoonBuffId, body.fullMonnBuffRemainingTime);
        }
		   
		UpdateInventorySlots(body.changedInventorySlots);
		// Find returning null here throws after the inventory has already been updated.
		Config.instance.LuckyBagEvent.LuckyBagEventRewardEntryList.Find(entry => entry.EntryId == m_nEntryId).RewardCount++;

		_view.OpenMarblePopup();

        _view.ReceiveLuckyBagEventRewardReceive(true);
	}

	/// <summary>
	/// 던젼의 제왕 이벤트 보상 받기 요청
	/// </summary>
	/// <param name="entryID">이벤트 EntryID</param>
	public void SendDungeonKingEventRewardReceive(int entryID)
	{
		DungeonKingEventRewardReceiveCommandBody body = new DungeonKingEventRewardReceiveCommandBody();
		body.entryId = entryID;

		SendGenericCommand(body, ClientCommandName.DungeonKingEventRewardReceive);
	}

	/// <summary>
	/// 던젼의 제왕 이벤트 보상 받기 Response
	/// </summary>
	/// <param name="body">ResponseBody</param>
	public void ReceiveDungeonKingEventRewardReceive(DungeonKingEventRewardReceiveResponseBody body)
	{
		if (body == null)
		{
			_view.ReceiveDungeonKingEventRewardReceive(false);
			return;
		}

		// This response carries a single slot, so it is wrapped in an array to reuse
		// UpdateInventorySlots.
		PDInventorySlot[] changedInventorySlot = new PDInventorySlot[] { body.changedInventorySlot };

		UpdateInventorySlots(changedInventorySlot);

		_view.OpenMarblePopup();

		_view.ReceiveDungeonKingEventRewardReceive(true);
	}

	/// <summary>
	/// 레벨업 패키지 이벤트 보상 받기 요청
	/// </summary>
	/// <param name="entryID">이벤트 EntryID</param>
	public void SendLevelUpPackageEventRewardReceive(int entryID)
	{
		LevelUpPackageEventRewardReceiveCommandBody body = new LevelUpPackageEventRewardReceiveCommandBody();
		body.entryId = entryID;
		// All three level-up package sends share _entryID, so only the most recent request's id
		// survives until its response.
		_entryID = entryID;

		SendGenericCommand(body, ClientCommandName.LevelUpPackageEventRewardReceive);
	}


	/// <summary>
	/// 레벨업 패키지 Ⅱ 이벤트 보상 받기 요청
	/// </summary>
	/// <param name="entryID">이벤트 EntryID</param>
	public void SendLevelUpPackageEvent2RewardReceive(int entryID)
	{
		LevelUpPackageEvent2RewardReceiveCommandBody body = new LevelUpPackageEvent2RewardReceiveCommandBody();
		body.entryId = entryID;
		_entryID = entryID;

		SendGenericCommand(body, ClientCommandName.LevelUpPackageEvent2RewardReceive);
	}

	/// <summary>
	/// 레벨업 패키지 Ⅲ 이벤트 보상 받기 요청
	/// </summary>
	/// <param name="entryID">이벤트 EntryID</param>
	public void SendLevelUpPackageEvent3RewardReceive(int entryID)
	{
		LevelUpPackageEvent3RewardReceiveCommandBody body = new LevelUpPackageEvent3RewardReceiveCommandBody();
		body.entryId = entryID;
		_entryID = entryID;

		SendGenericCommand(body, ClientCommandName.LevelUpPackageEvent3RewardReceive);
	}


	/// <summary>
	/// 레벨업 패키지 이벤트 보상 받기 Response
	/// </summary>
	/// <param name="body">ResponseBody</param>
	public void ReceiveLevelUpPackageEventRewardReceive(LevelUpPackageEventRewardReceiveResponseBody body)
	{
		if (body == null)
		{
			_view.ReceiveLevelUpPackageEventRewardReceive(false);
			return;
		}

		Config.instance.SelectedPlayCharacter.SetDia(body.dia);
		Config.instance.SelectedPlayCharacter.OwnDia = body.ownDia;
		// This throws if no entry matches _entryID, after the dia values have already been
		// applied.
		Config.instance.LevelUpPackageEvent.LevelUpPackageEventEntryList.Find(match => match.EntryId == _entryID).IsRewarded = true;

		_view.ReceiveLevelUpPackageEventRewardReceive(true);
	}

	/// <summary>
	/// 레벨업 패키지 Ⅱ 이벤트 보상 받기 Response
	/// </summary>
	/// <param name="body">ResponseBody</param>
	public void ReceiveLevelUpPackageEvent2RewardReceive(LevelUpPackageEvent2RewardReceiveResponseBody body)
	{
		if (body == null)
		{
			// The II and III responses report through the same view callback as package I.
			_view.ReceiveLevelUpPackageEventRewardReceive(false);
			return;
		}

		Config.instance.SelectedPlayCharacter.SetDia(body.dia);
		Config.instance.SelectedPlayCharacter.OwnDia = body.ownDia;
		Config.instance.LevelUpPackageEvent2.LevelUpPackageEvent2EntryList.Find(match => match.EntryId == _entryID).IsRewarded = true;
        UpdateInventorySlots(body.changedInventorySlots);

		_view.ReceiveLevelUpPackageEventRewardReceive(true);
	}

	/// <summary>
	/// 레벨업 패키지 Ⅲ 이벤트 보상 받기 Response
	/// </summary>
	/// <param name="body">ResponseBody</param>
	public void ReceiveLevelUpPackageEvent3RewardReceive(LevelUpPackageEvent3RewardReceiveResponseBody body)
	{
		if (body == null)
		{
			_view.ReceiveLevelUpPackageEventRewardReceive(false);
			return;
		}

		Config.instance.SelectedPlayCharacter.SetDia(body.dia);
		Config.instance.SelectedPlayCharacter.OwnDia = body.ownDia;
		Config.instance.LevelUpPackageEvent3.LevelUpPackageEvent3EntryList.Find(match => match.EntryId == _entryID).IsRewarded = true;

		_view.ReceiveLevelUpPackageEventRewardReceive(true);
	}

	// CA393 - 운수대통 이벤트 획득 알림
	public void ReceiveLuckyBagAcquired(SEBLuckyBagAcquiredEventBody body)
	{
		if (body.isMail)
		{
			_view.DisplayToastMessage(Config.instance.Dic["A07_TXT_122"], 0, ToastPosition.Center);
		}

		UpdateInventorySlots(body.changedInventorySlots);
        
		_view.ReceiveLuckyBagAcquired();
	}

	/// <summary>
	/// CA394 - 던젼의 제왕 이벤트 보상 클리어 개수 변경 알림
	/// </summary>
	public void ReceiveDungeonKingEventClearCountChanged(SEBDungeonKingEventClearCountChangedEventBody body)
	{
		Config.instance.DungeonKingEvent.DungeonKingEventClearCount = body.clearCount;

		_view.ReceiveDungeonKingEventClearCountChanged();
	}

	/// <summary>
	/// SA010 - 로그인 이중 이벤트
	/// </summary>
	public void EventLoginDuplicatedEvent()
	{
		_view.Alert(Config.instance.Dic["A02_TXT_141"], Config.instance.Dic["A04_BTN_016"], _view.GotoLogin);
	}

	/// <summary>
	/// CA194 - 30일 보상 요청
	/// </summary>
	/// <param name="receiveDays">수령할 Day</param>
	public void SendDay30RewardReceive(int receiveDays)
	{
        Day30RewardReceiveCommandBody body = new Day30RewardReceiveCommandBody();
		body.receiveDays = receiveDays;
		// The Day30 and Day30Dia sends share _receiveDays, so overlapping requests of both kinds
		// overwrite each other's day.
		_receiveDays = receiveDays;

		SendGenericCommand(body, ClientCommandName.Day30RewardReceive);
	}

	/// <summary>
	/// CA194 - 30일 보상 요청 Response
	/// </summary>
	/// <param name="body">Response Body</param>
	public void ReceiveDay30RewardReceive(Day30RewardReceiveResponseBody body)
	{
		if (body == null)
		{
			_view.ReceiveDay30RewardReceive(false);
			return;
		}

		// Reward 수령 후에는 Reward Tab 이 사라지기 때문에 따로 이벤트를 보내서 업데이트하지는 않는다.
		Config.instance.Day30RewardEvent.Day30RewardList.Find(match => match.Day == _receiveDays).IsRewarded = true;

        UpdateInventorySlots(body.changedInventorySlots);

        _view.OpenMarblePopup();

        _view.ReceiveDay30RewardReceive(true);
	}

	/// <summary>
	/// CA195 - 30일 다이아 보상 요청
	/// </summary>
	/// <param name="receiveDays">수령할 Day</param>
	public void SendDay30DiaRewardReceive(int receiveDays)
	{
		Day30DiaRewardReceiveCommandBody body = new Day30DiaRewardReceiveCommandBody();
		body.receiveDays = receiveDays;
		_receiveDays = receiveDays;

		SendGenericCommand(body, ClientCommandName.Day30DiaRewardReceive);
	}

	/// <summary>
	/// CA195 - 30일 다이아 보상 요청 Response
	/// </summary>
	/// <param name="body">Response Body</param>
	public void ReceiveDay30DiaRewardReceive(Day30DiaRewardReceiveResponseBody body)
	{
		// Reward 수령 후 20 ~ 30 의 Day에 해당하는 경우 DB에서는 false 인 상태이지만 클라이언트에서 true 로 보여주어야 한다.
		Config.instance.Day30DiaRewardEvent.Day30DiaRewardList.Find(match => match.Day == _receiveDays).IsRewarded = true;

		// There is no null check on body here, unlike the other handlers, and IsRewarded is set
		// before body is read. In this response the unowned dia amount is what goes into SetDia.
		Config.instance.SelectedPlayCharacter.SetDia(body.unOwnDia);
		Config.instance.SelectedPlayCharacter.OwnDia = body.ownDia;
        
		_view.ReceiveDay30DiaRewardReceive();
	}

	/// <summary>
	/// CA001 - 작동 확인 이벤트
	/// </summary>
	public void EventHeartBeat()
	{
		CEBHeartBeatEventBody body = new CEBHeartBeatEventBody();

		// This is sent as a client event rather than a command, so no response handler is paired
		// with it.
		SendGenericEvent(body, ClientEventName.HeartBeat);
	}
}
