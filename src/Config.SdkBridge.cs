using System;
using System.Collections.Generic;
using TapjoyUnity;

/// <summary>
/// Config piece: calls into the phone's native layer (tracking, player info, logs, store) and the
/// Tapjoy placements.
/// </summary>
public partial class Config
{
    public TJPlacement PlacementGameLogin { get; set; }
    public TJPlacement PlacementPotionSlotExplanation { get; set; }
    public TJPlacement PlacementShop { get; set; }
    public TJPlacement PlacementEvent { get; set; }
    public TJPlacement PlacementGacha { get; set; }
    public TJPlacement PlacementOpenDungeonsMenu { get; set; }
    public TJPlacement PlacementOpenChallengeMenu { get; set; }
    public TJPlacement PlacementFreeCharge { get; set; }
    public bool TapjoySetUserIdSuccess { get; set; }

    /// <summary>
    /// 이름으로 만든 Tapjoy 플레이스먼트
    /// </summary>
    private Dictionary<string, TJPlacement> m_placements = new Dictionary<string, TJPlacement>();

    /// <summary>
    /// 추적 이벤트를 네이티브 계층으로 보낸다.
    /// </summary>
    public void SendTrackEvent(string sEventName, string sValue = null)
    {
        SendTrackingNACommand cmd = new SendTrackingNACommand();
        cmd.LocationId = sEventName;
        cmd.Value = sValue;
        cmd.Run();
    }

    /// <summary>
    /// 현재 캐릭터 정보를 네이티브 계층에 알린다. bUpdate가 false면 접속 시의 첫 알림이다.
    /// </summary>
    public void PlayerInfo(bool bUpdate)
    {
        Character character = SelectedPlayCharacter;
        PlayerInfoNACommand cmd = new PlayerInfoNACommand();
        cmd.playerId = character.CharacterAccountId.ToString();
        cmd.name = character.Name;
        cmd.serverId = SelectedServerId.ToString();
        cmd.level = character.TotalLevel.ToString();
        cmd.exp = character.Experience.ToString();
        cmd.vip = character.VIPLevel.ToString();
        cmd.dia = character.Dia.ToString();
        cmd.userData = bUpdate ? "update" : "login";
        cmd.Run();
    }

    public void SendLogCalraro(string sMessage)
    {
        SendLogNACommand cmd = new SendLogNACommand();
        cmd.LogName = sMessage;
        cmd.Run();
    }

    /// <summary>
    /// 스토어 결제를 시작한다. 결과는 LastestReturnValue로 돌아온다.
    /// </summary>
    public void PurchaseProduct(int nInAppProductId, Guid logId)
    {
        InAppProduct product = InAppProductList.Find(a => a.InAppProductId == nInAppProductId);
        StoreKitPurchaseNACommand cmd = new StoreKitPurchaseNACommand();
        cmd.ProductKey = product.InAppProductKey;
        cmd.LogId = logId.ToString();
        cmd.Finished += (sender, e) =>
        {
            LastestErrorMessage = cmd.response != null ? cmd.response.errorMessage : null;
            if (cmd.isAllOK)
                LastestReturnValue = ReturnValue.Purchase_Complete;
            else if (cmd.result == StoreKitInitNAResponse.kResult_Cancled)
                LastestReturnValue = ReturnValue.Purchase_Cancel;
            else
                LastestReturnValue = ReturnValue.Purchase_Fail;
        };
        cmd.Run();
    }

    // SDK 사용 여부: 네이티브 SDK와 함께 접속하고(WITH_SDK) 서버 설정이 "Y"일 때만 쓴다.
    public bool UseTapjoy() { return UseSdk("useTapjoy"); }
    public bool UseRaygunSDK() { return UseSdk("useRaygun"); }
    public bool UseHelpShift() { return UseSdk("useHelpShift"); }

    private bool UseSdk(string sSettingName)
    {
        string sValue;
        return ConnectMode == EnConnectMode.WITH_SDK && SystemSettingList.TryGetValue(sSettingName, out sValue) && sValue == "Y";
    }

    public void ShowHelpShift(int nHelpShiftType)
    {
        OpenHelpNACommand cmd = new OpenHelpNACommand();
        cmd.Run();
    }

    public void CreatePlacement(string sName)
    {
        if (!UseTapjoy() || m_placements.ContainsKey(sName))
            return;
        TJPlacement placement = TJPlacement.CreatePlacement(sName);
        m_placements.Add(sName, placement);
        RequestContent(placement);
    }

    public void RequestContent(TJPlacement placement)
    {
        if (placement != null && UseTapjoy())
            placement.RequestContent();
    }

    /// <summary>
    /// 준비된 콘텐츠가 있으면 보여주고 true, 없으면 다시 요청하고 false.
    /// </summary>
    public bool ShowTapjoyPlacement(TJPlacement placement)
    {
        if (placement == null || !UseTapjoy())
            return false;
        if (placement.IsContentReady())
        {
            placement.ShowContent();
            return true;
        }
        placement.RequestContent();
        return false;
    }

    /// <summary>
    /// 이름 있는 플레이스먼트(예: "Lv50")로 추적하고, bShow면 준비된 콘텐츠를 보여준다.
    /// </summary>
    public void SendTapjoyTracking(string sName, bool bShow = false)
    {
        if (!UseTapjoy())
            return;
        TJPlacement placement;
        if (!m_placements.TryGetValue(sName, out placement))
        {
            placement = TJPlacement.CreatePlacement(sName);
            m_placements.Add(sName, placement);
        }
        if (bShow)
            ShowTapjoyPlacement(placement);
        else
            placement.RequestContent();
    }

    /// <summary>
    /// 보여준 콘텐츠가 닫히면 다음 콘텐츠를 다시 요청한다.
    /// </summary>
    public void SetTapjoyPlacementEvent()
    {
        TJPlacement.OnContentDismiss += placement => placement.RequestContent();
    }
}
