/*
 * Runs the player-to-player trade flow, the overhead name plates and floating combat text, and a
 * few HUD popups for a partial UI class. Trade actions come in pairs: a Send method passes the
 * request to _controller, and the matching Update method applies the server's reply to the deal
 * popup. The Event methods react to what the other player does. The deal popup lives in
 * m_popDealCtrl, is created once by OpenDealPopup and is removed by CloseDealPopup, and the Update
 * and Event methods use it without a null check, so they expect it to be open. m_nSlotNo and
 * m_lGold keep the last value sent so that the reply handlers can reuse it, and queued combat text
 * is shown by a coroutine at one entry every 0.05 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public partial class GameUI : MonoBehaviour {

    #region Popup Control

    /// <summary>
    /// Closes the target menu first and then opens chat straight into a whisper addressed to the
    /// hero held in m_selectedAccountHero.
    /// </summary>
    public void OpenPlayerWhisper() {
        Debug.Log("OpenPlayerWhisper");
        CloseTargetPlayerMenu();
        OpenChatPopup();
        m_popChatCtrl.GoDirectWhisper(m_selectedAccountHero.Name);
    }

    public void OpenPlayerInviteParty() {
        Debug.Log("OpenPlayerInviteParty");
        // The invite goes out by account hero id, and the menu closes after it is sent.
        SendPartyInvite(m_selectedAccountHero.AccountHeroId);
        CloseTargetPlayerMenu();
    }

    public void OpenPlayerTrading() {

        // Trading is checked in this order: the global switch, then the location, then the levels
        // of both sides.
        if (Config.instance.GameConfig.IsTradeAvailable == false) {
            DisplayToastMessage(Config.instance.Dic["A02_TXT_061"], 0, ToastPosition.Center); // 현재 거래가 비활성화 중입니다.
            return;
        }

        // Only the Town location allows trading, and every other location falls through to the
        // restriction toast below.
        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location == PlayerLocation.Town) {
            // Your own level is checked first, so when both heroes are too low only your own
            // message shows. Example with TradeAvailableLevel 20: your level 19 shows A24_TXT_068
            // formatted with 20, while your 25 against a target at 15 shows A24_TXT_069.
            if (Config.instance.SelectedPlayCharacter.TotalLevel < Config.instance.GameConfig.TradeAvailableLevel) {
                DisplayToastMessage(string.Format(Config.instance.Dic["A24_TXT_068"], Config.instance.GameConfig.TradeAvailableLevel), 0, ToastPosition.Center); //{0}레벨 이상 거래가 가능합니다.
            } else if (m_selectedAccountHero.TotalLevel < Config.instance.GameConfig.TradeAvailableLevel) {
                DisplayToastMessage(string.Format(Config.instance.Dic["A24_TXT_069"], Config.instance.GameConfig.TradeAvailableLevel), 0, ToastPosition.Center); // 상대방이 거래 가능 최소 레벨이 아닙니다..
            } else {
                // The popup does not open here; it opens when the server answers through
                // UpdateTradeBegin.
                SendTradeBegin(m_selectedAccountHero.AccountHeroId);
            }
        }
        else {
            DisplayToastMessage(Config.instance.Dic["A22_TXT_035"], 0, ToastPosition.Center);   // 던전에서는 거래가 제한됩니다.
            // In the restricted case the menu is closed here, and the detail popup's camera is
            // restored only if that popup exists.
            CloseTargetPlayerMenu();
            if (m_popDetailCtrl != null) {
                m_popDetailCtrl.RevivalCamera();
            }
        }
    }

    public void OpenDealPopup() {

        // Returns early so that a second open call keeps the existing popup and does not create
        // another.
        if( m_popDealCtrl != null ) {
            return;
        }

        Debug.Log("OpenPlayerTrading");
        // The prefab is loaded from the gui_deal bundle, put under the canvas, and stretched to
        // fill it by zeroing both offsets.
        GameObject go = Instantiate<GameObject>(Config.instance.LoadBundleAsset<GameObject>("gui_deal", "PanelPopupDeal"));
        RectTransform rt = go.transform.GetComponent<RectTransform>();
        rt.name = "PanelPopupDeal";
        rt.SetParent(m_trnfCanvas);
        rt.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
        rt.offsetMax = new Vector2(0.0f, 0.0f);
        rt.offsetMin = new Vector2(0.0f, 0.0f);
        rt.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        rt.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        m_popDealCtrl = rt.GetComponent<PopupDealControl>();
        // CloseDealPopup removes these same three handlers, so both lists must change together.
        m_popDealCtrl.ArrangeInventory += OnArrangeInventory;
        m_popDealCtrl.ExtendInvenSlots += OnExtendSlots;
        m_popDealCtrl.PlaySound += PlaySound;

        // PopupClear is fired before ClosePlayerTrading is added, so clearing the other popups
        // cannot close the trade popup that was just made. The next clear then closes the trade as
        // well.
        m_nPopup = 0;
        if( PopupClear != null ) PopupClear();
        PopupClear += ClosePlayerTrading;

        CloseTargetPlayerMenu();
    }

    public void ClosePlayerTrading() {

        // Picks what to tell the server from whichever child panel is present at this moment.
        Transform trnf = m_popDealCtrl.transform.Find("PopupDealInventory"); // 거래 UI
        Transform trnfDealRequest = m_popDealCtrl.transform.Find( "PopupDealRequest" ); // 거래 요청 UI
        Transform trnfDealRequested = m_popDealCtrl.transform.Find("PopupDealRequested"); // 거래 요청됨 UI

        // Both an open deal and an outgoing request send a cancel, and the server's cancel reply
        // then closes the popup through UpdateTradeCancel.
        if( trnf != null || trnfDealRequest != null ) {
            // 거래중, 거래 요청중 거래 취소시 
            SendTradeCancel( );
        }
        else if( trnfDealRequested != null ) {
            // 거래 받았을시 거래 거절
            SendTradeReject();
        }
        else {
            // When none of the three panels exists, nothing is pending on the server, so the popup
            // is closed locally.
            CloseDealPopup();
        }

    }

    public void CloseDealPopup() {

        // Undoes the setup in OpenDealPopup and needs m_popDealCtrl to be non-null.
        PopupClear -= ClosePlayerTrading;

        m_popDealCtrl.ArrangeInventory -= OnArrangeInventory;
        m_popDealCtrl.ExtendInvenSlots -= OnExtendSlots;
        m_popDealCtrl.PlaySound -= PlaySound;

        // Destroy only takes effect at the end of the frame, so detaching first removes the popup
        // from the canvas hierarchy at once.
        m_popDealCtrl.transform.SetParent(null);
        Destroy(m_popDealCtrl.transform.gameObject);

        // Clearing the field lets the next OpenDealPopup call build a new popup.
        m_popDealCtrl = null;

        UnloadUnusedAssets();
    }

    public void SendTradeBegin( int nHeroId ) {

        _controller.SendTradeBegin( nHeroId );
    }

    public void UpdateTradeBegin() {

        // This is the reply to our own request: auto play stops, the popup opens, and it shows the
        // waiting view with the target's name.
        InGameController.Inst.FindPlayer().playerControl.StopAuto();
        OpenDealPopup();
        m_popDealCtrl.SelectedPlayerName(m_selectedAccountHero.Name);
        m_popDealCtrl.DisplayRequest();
    }

    public void SendTradeAccept() {

        _controller.SendTradeAccept();
    }

    public void UpdateTradeAccept() {

        InGameController.Inst.FindPlayer().playerControl.StopAuto();
        // Once the request is accepted, both UpdateTradeAccept and UpdateEventTradeAccept switch
        // the existing popup to the deal window.
        m_popDealCtrl.DisplayDealWindow();
    }

    public void SendTradeReject() {

        _controller.SendTradeReject();
    }

    public void UpdateTradeReject() {

        CloseDealPopup();
    }
 
    public void SendTradeRegisterInventory( int nCount, int nSlotNo ) {

        // The slot number is saved for UpdateTradeRegisterInventory, and a second send before the
        // reply arrives overwrites it.
        m_nSlotNo = nSlotNo;
        _controller.SendTradeRegisterInventory(nCount, nSlotNo);
    }

    public void UpdateTradeRegisterInventory( InventorySlot invenSlot, int nSlotNo, bool isRegisterd ) {

        // The slot number from the reply goes to the deal-side call, while the number saved at
        // send time marks the inventory side.
        m_popDealCtrl.UpdateDealMyInventorySlot( invenSlot, nSlotNo );
        m_popDealCtrl.UpdateInventorySlot(m_nSlotNo, isRegisterd);
    }
    
    public void SendTradeRegisterGold( long gold ) {

        // The reply carries no amount, so the gold sent is kept here and shown by
        // UpdateTradeRegisterGold.
        m_lGold = gold;
        _controller.SendTradeRegisterGold(gold);
    }

    public void UpdateTradeRegisterGold() {

        m_popDealCtrl.UpdateInputGold(m_lGold);
    }
 
    public void SendTradeDeleteInventory(int nSlotNo) {

        m_nSlotNo = nSlotNo;
        _controller.SendTradeDeleteInventory( nSlotNo );
    }

    public void UpdateTradeDeleteInventory( int nSlotNo ) {
            
        // The reply's slot number clears the inventory-side mark, and the number saved by
        // SendTradeDeleteInventory clears the deal-side slot.
        m_popDealCtrl.UpdateInventorySlot(nSlotNo, false);
        m_popDealCtrl.UpdateDealMyInventorySlot( null, m_nSlotNo );
    }

    public void SendTradeCancel() {

        _controller.SendTradeCancel();
    }

    public void UpdateTradeCancel() {

        CloseDealPopup();
    }

    public void SendTradeLock() {

        _controller.SendTradeLock();
    }

    public void UpdateTradeLock() {

        m_popDealCtrl.UpdateLockDeal();
    }

    public void SendTradeConfirm() {

        _controller.SendTradeConfirm();
    }

    public void UpdateTradeConfirm() {

        m_popDealCtrl.UpdateOnDeal();
    }

    public void SendTradeConfirmCancel() {

        _controller.SendTradeConfirmCancel();
    }

    public void UpdateTradeConfirmCancel() {

        m_popDealCtrl.UpdateOnDealCancel();
    }

    public void EventTradeBegin(string name) {

        // Called when another player asks to trade. Their name is set as both the other and the
        // selected player, and the popup shows the incoming request view.
        InGameController.Inst.FindPlayer().playerControl.StopAuto();
        OpenDealPopup();

        m_popDealCtrl.OtherPlayerName(name);
        m_popDealCtrl.SelectedPlayerName(name);
        m_popDealCtrl.DisplayRequested();
    }

    public void UpdateEventTradeAccept() {

        InGameController.Inst.FindPlayer().playerControl.StopAuto();
        m_popDealCtrl.DisplayDealWindow();
    }

    public void UpdateEventTradeReject() {

        // The popup is closed before the toast is shown.
        CloseDealPopup();
        DisplayToastMessage(Config.instance.Dic["A22_TXT_037"], 0, ToastPosition.Center);   // 상대방이 거래를 거절하였습니다.
    }

    public void UpdateEventTradeRegisterInventory( InventorySlot invenSlot, int nTradeSlotNo ) {

        // Fills the other player's trade slot, while UpdateEventDeleteInventory passes null to
        // empty it.
        m_popDealCtrl.UpdateDealTargetInventorySlot(invenSlot, nTradeSlotNo);
    }

    public void UpdateEventTradeRegisterGold( long gold ) {

        m_popDealCtrl.UpdateOtherInputGold( gold );
    }

    public void UpdateEventDeleteInventory( int nTradeSlotNo ) {

        m_popDealCtrl.UpdateDealTargetInventorySlot(null, nTradeSlotNo);
    }

    public void UpdateEventTradeCancel() {

        CloseDealPopup();
    }

    public void UpdateEventTradeLock() {
        
        m_popDealCtrl.OnTargetLockDeal();
    }

    public void UpdateEventTradeComplete() {

        DisplayToastMessage(Config.instance.Dic["A22_TXT_017"], 0, ToastPosition.Center);   // 거래가 성사되었습니다.
        // After a finished trade, the marble popup opens only if MarbleInventorySlotList has
        // entries.
        CloseDealPopup();

        if( MarbleInventorySlotList.Count > 0 ) {
            OpenMarblePopup();
        }
    }

    #endregion Popup Control

    #region HUD

    public Transform CreateHUD(int nAccountHeroId) {

        // The plate is named with the account hero id, so UpdatePlayerHUD can find it later with
        // Find on that id's string.
        Transform hud = Instantiate(m_trnfHUDPref, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as Transform;
        hud.name = nAccountHeroId.ToString();
        hud.SetParent(m_trnfPanelHUD);
        hud.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        hud.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        hud.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        // Only your own plate opens the game settings when clicked; on every other plate the
        // AutoBattle button is hidden.
        if( nAccountHeroId == InGameController.Inst.PlayerId ) {
            hud.GetComponent<HUDControl>().OnClickedHud += OpenGameSettingPopup;
        }
        else {
            hud.Find("AutoBattle/HUDButton").gameObject.SetActive(false);
        }

        return hud;
    }

    public void ClearHUDs() {

        // Destroy is deferred, so childCount does not change during the loop and every index stays
        // valid. Pooled combat text parented to this panel is destroyed as well.
        for( int i = 0; i < m_trnfPanelHUD.childCount; i++ ) {

            Destroy(m_trnfPanelHUD.GetChild(i).gameObject);
        }
    }

    public void UpdatePlayerHUD() {
        Character myCharacter = Config.instance.SelectedPlayCharacter;
        // Looks up your own plate by CharacterAccountId and does nothing if it is not found.
        Transform hud = m_trnfPanelHUD.Find(myCharacter.CharacterAccountId.ToString());
        if ( hud != null ) {
            HUDControl hudCtrl = hud.GetComponent<HUDControl>();
            // The two branches differ only in the guild name, which the Arabic branch runs through
            // RTL conversion with Farsi digits. An empty string is passed when there is no guild.
            if (Config.instance.Language == "ar") {
                hudCtrl.SetHUD(myCharacter.ColoredName, myCharacter.FameId, myCharacter.FameTitle, myCharacter.Tradition,
                    (myCharacter.Guild == null) ? string.Empty : (RTLService.RTL.Convert(myCharacter.Guild.Name, RTLService.RTL.NumberFormat.Farsi)),
                    myCharacter.AchieveId, myCharacter.AchieveTitle, myCharacter.IsGM, 
                    myCharacter.CharacterAccountId == myCharacter.ArenaWinnerId,
                    myCharacter.CharacterAccountId == myCharacter.TournamentArenaWinnerId,
                    myCharacter.FullMoonBuffId);
            }
            else {
                hudCtrl.SetHUD(myCharacter.ColoredName, myCharacter.FameId, myCharacter.FameTitle, myCharacter.Tradition,
                    (myCharacter.Guild == null) ? string.Empty : (myCharacter.Guild.Name),
                    myCharacter.AchieveId, myCharacter.AchieveTitle, myCharacter.IsGM,
                    myCharacter.CharacterAccountId == myCharacter.ArenaWinnerId,
                    myCharacter.CharacterAccountId == myCharacter.TournamentArenaWinnerId,
                    myCharacter.FullMoonBuffId);
            }
        }
    }

    public Transform CreateNPCHUD() {
        // NPC plates are left with the prefab's name and are not keyed by an id.
        Transform hud = Instantiate(m_trnfNPCHUDPref, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as Transform;
        hud.SetParent(m_trnfPanelHUD);
        hud.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        hud.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        hud.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        return hud;
    }

    public void PlayerDisplayHUDText(Vector3 position, string sType, string sText = "") {
        // Discards the transform returned by DisplayHUDText.
        DisplayHUDText(position, sType, sText);
    }

    public Transform DisplayHUDText(Vector3 position, string sType, string sText = "") {

        // BLOCK text sits 0.5 higher than the other types, for a total lift of 2.8 above the given
        // point.
        if (sType == "BLOCK")
        {
            position.y += 0.5f;
        }

        position.y += 2.3f;
        // Without a main camera no text is made and null is returned.
        if (Camera.main == null)
        {
            return null;
        }

        // The screen point is turned into a 0..1 fraction of the screen and later scaled to a
        // 1920x1080 layout. Example: x 960 on a 1280-wide screen gives 0.75, which becomes 1440.
        float fX = Camera.main.WorldToScreenPoint(position).x / Screen.width;
        float fY = Camera.main.WorldToScreenPoint(position).y / Screen.height;

        Transform hudText = null;

        // EVASION and BLOCK replace the text with a localized word, while CRITICAL, ATTACKED and
        // the default keep the sText passed in. The colours are given as start, end and outline.
        switch (sType) {
            case "EVASION":
                sText = Config.instance.Dic["A02_TXT_017"];
                hudText = CreateHUDText(sText, new Color32(255, 252, 005, 255), new Color32(255, 174, 000, 255), new Color32(088, 015, 013, 255), sType);
                break;
            case "BLOCK":
                sText = Config.instance.Dic["A02_TXT_018"];
                hudText = CreateHUDText(sText, new Color32(169, 241, 238, 255), new Color32(015, 213, 255, 255), new Color32(044, 040, 037, 255), sType);
                break;
            case "CRITICAL":
                hudText = CreateHUDText(sText, new Color32(169, 241, 238, 255), new Color32(015, 213, 255, 255), new Color32(044, 040, 037, 255), sType);
                break;
            case "ATTACKED":
                hudText = CreateHUDText(sText, new Color32(255, 176, 005, 255), new Color32(255, 000, 000, 255), new Color32(044, 040, 037, 255), sType);
                break;
            default: //ATTACK
                hudText = CreateHUDText(sText, new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(044, 040, 037, 255), sType);
                break;
        }

        // CreateHUDText returns null when there is no object pool.
        if (hudText == null) {
            return null;
        }

        hudText.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(1920 * fX, 1080 * fY, 0.0f);

        return hudText;
    }

    private IEnumerator DisplayHUDCoroutine() {

        // Creating the wait once lets it be reused on every pass of the loop.
        WaitForSeconds hudDelay = new WaitForSeconds(0.05f);

        // The loop never ends: it waits until the queue has an entry, shows exactly one entry, and
        // then pauses 0.05 seconds. This caps the rate at 20 per second, so five queued hits take
        // about 0.25 seconds to appear.
        while (true) {

            yield return new WaitUntil(() => { return m_queueHUD.Count > 0; });
            HUDText hudText = m_queueHUD.Dequeue();
            DisplayHUDText(hudText.position, hudText.Type, hudText.Text);
            yield return hudDelay;
        }

    }

    private Transform CreateHUDText(string sText, Color32 startColor, Color32 endColor, Color32 effectColor, string sType = "") {
        Transform hudText = null;
        if (m_gameUIObjectPool == null) {
            return null;
        }

        // Only CRITICAL and EVASION have their own pooled prefab; BLOCK, ATTACKED and any other
        // type use AttackText.
        switch (sType) {
            case "CRITICAL":
                hudText = m_gameUIObjectPool.PopObject("gui_game:CriticalText").transform;
                break;
            case "EVASION":
                hudText = m_gameUIObjectPool.PopObject("gui_game:EvasionText").transform;
                break;
            default:
                hudText = m_gameUIObjectPool.PopObject("gui_game:AttackText").transform;
                break;
        }
        
        if (hudText == null) {
            return null;
        }
        hudText.SetParent(m_trnfPanelHUD);
        hudText.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        hudText.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        hudText.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        // Each prefab has DamageText either under TweenObject or directly under its root, so both
        // places are checked.
        Transform damageText = hudText.Find("TweenObject/DamageText");
        if (damageText == null) {
            damageText = hudText.Find("DamageText");
        }

        // The gradient and outline colours are set on every pop, because a pooled object keeps the
        // values from its last use.
        Gradient gradient = damageText.GetComponent<Gradient>();
        gradient.StartColor = startColor;
        gradient.EndColor = endColor;
        damageText.GetComponent<Outline>().effectColor = effectColor;
        damageText.GetComponent<Text>().text = sText;

        return hudText;
    }

    #endregion HUD

    public void SetActionButton(int nId) {

        // Makes active only the child named "Talk" plus the id and hides the rest. With nId 3 only
        // Talk3 is shown, and if no child matches, all of them are hidden.
        Transform trnfButtonAction = m_trnfPanelMenuRightBottom1.Find("ButtonAction");

        for( int i = 0; i < trnfButtonAction.childCount; i++ ) {

            if( trnfButtonAction.GetChild(i).name == ("Talk" + nId.ToString()) ) {

                trnfButtonAction.GetChild(i).gameObject.SetActive(true);
            }
            else {

                trnfButtonAction.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    public void OnValueChangedRightButtom1Menu() {

        Toggle toggle = m_trnfPanelMenuRightBottom1.Find("Toggle").GetComponent<Toggle>();
        // When on, the toggle hides its background image, shows the grid, and closes the target
        // player info. When off, it does the reverse but leaves the target info alone.
        if( toggle.isOn ) {

            toggle.transform.Find("Background/Image").gameObject.SetActive(false);
            m_trnfPanelMenuRightBottom1.Find("Grid").gameObject.SetActive(true);

            CloseTargetPlayerInfo();
        }
        else {

            toggle.transform.Find("Background/Image").gameObject.SetActive(true);
            m_trnfPanelMenuRightBottom1.Find("Grid").gameObject.SetActive(false);
        }
    }

    public void OpenStartAdventurePopup() {
        // CloseStartAdventurePopup never clears m_opendStartAdventure, so once the popup has
        // opened, later calls return here.
        if (m_trnfStartAdventure != null || m_opendStartAdventure) {

            return;
        }
        // UICamera1 stays off while this popup is open and is turned back on when it closes.
        UICamera1.enabled = false;
        m_opendStartAdventure = true;
            
        m_trnfStartAdventure = Config.instance.LoadBundleAsset<GameObject>("gui_game", "PopupStartAdventure").transform;
        // The field first holds the loaded prefab and is then replaced by its instance.
        m_trnfStartAdventure = Instantiate(m_trnfStartAdventure) as Transform;
        m_trnfStartAdventure.SetParent(GameObject.Find("Canvas2").transform);
        // As the first sibling, the popup is drawn behind the other children of Canvas2.
        m_trnfStartAdventure.SetAsFirstSibling();
        m_trnfStartAdventure.position = Vector3.zero;
        m_trnfStartAdventure.localScale = Vector3.one;
        m_trnfStartAdventure.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

        // Only the Calraro service mode picks a background by service code; every other mode, and
        // any other code, uses img_start_01.
        if (Config.instance.ServiceMode == EnServiceMode.Calraro) {
            switch (Config.instance.ServiceCode) {
                case EnServiceCode.KR:
                    m_trnfStartAdventure.Find("Background").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_intro", "img_start_kr");
                    break;
                case EnServiceCode.TW:
                    m_trnfStartAdventure.Find("Background").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_intro", "img_start_tw");
                    break;
                default:
                    m_trnfStartAdventure.Find("Background").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_intro", "img_start_01");
                    break;
            }
        } else {
            m_trnfStartAdventure.Find("Background").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_intro", "img_start_01");
        }

        Debug.Log("Start Adventure Transform : " + m_trnfStartAdventure);
        if (m_trnfStartAdventure != null ){
            Debug.Log("Position : " + m_trnfStartAdventure.GetComponent<RectTransform>().anchoredPosition);
        }

        Text m_textMessage1 = m_trnfStartAdventure.Find("Background/Text1").GetComponent<Text>();
        m_textMessage1.text = Config.instance.Dic["A02_TXT_085"];
        Text m_textMessage2 = m_trnfStartAdventure.Find("Background/Text2").GetComponent<Text>();
        m_textMessage2.text = Config.instance.Dic["A02_TXT_086"];

        Button   m_btnOk = m_trnfStartAdventure.Find("Background/Button").GetComponent<Button>();
        m_btnOk.transform.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_054"];
        // Existing listeners are removed so the close handler is attached only once.
        m_btnOk.onClick.RemoveAllListeners();
        m_btnOk.onClick.AddListener(CloseStartAdventurePopup);
    }

    public void CloseStartAdventurePopup() {


        Config.instance.SendTrackEvent("Start_Adventure", null);
        m_trnfStartAdventure.transform.gameObject.SetActive(false);
        m_trnfStartAdventure.SetParent(null);
        Destroy(m_trnfStartAdventure.gameObject);
        m_trnfStartAdventure = null;

        // The camera is enabled again only after the popup has been destroyed, and the NPC talk
        // popup opens only when AutoQuestBaseSetting is on.
        UnloadUnusedAssets();
        UICamera1.enabled = true;

        if (Config.instance.GameConfig.AutoQuestBaseSetting)
        {
            OpenNpcTalkPopup();
        }
    }

    private IEnumerator StartOpenContinuationPopup() {

        // Waits one frame before turning the camera on and opening both popups.
        yield return null;
        UICamera1.enabled = true;

        OpenContinuationPopup();
        OpenPackagePopup();
    }

    public void OpenDeadPopup(string sNm) {
        // The tracking event is sent before the scene check, so deaths in the exhibition scene are
        // still counted.
        Config.instance.SendTrackEvent("Character Die", null);
        string sActiveSceneName = SceneManager.GetActiveScene().name;
        // 전시회 사망처리 안하도록 함.
        if(sActiveSceneName == Config.instance.FOH.SceneName)
        {
            return;
        }

        // The three battlefield scenes share one path: the killer is stored, movement is blocked,
        // and the battlefield popup follows after 2 seconds.
        if ( sActiveSceneName.CompareTo(Config.instance.Arena.SceneName) == 0 ||
            sActiveSceneName.CompareTo(Config.instance.TeamBattlefield.SceneName) == 0 ||
            sActiveSceneName.CompareTo(Config.instance.GuildBattlefield.SceneName) == 0 ) {

            m_sKillerName = sNm;
            IsMovable = false;

            if (m_popTrainingCtrl != null) {

                m_popTrainingCtrl.SleepFieldOfHonor();
            }

			// Tutorial Close Process
			if (m_tutorialCtrl != null) {

				CloseQuestTutorial();
			}

            Invoke("OpenBattlefieldDeadPopup", 2.0f);
        }
        else if (sActiveSceneName.CompareTo(Config.instance.TournamentArenaTrial.SceneName) == 0 ||
            sActiveSceneName.CompareTo(Config.instance.TournamentArenaFinal.SceneName) == 0) {

            // Each death in either tournament scene raises the tournament revival count before its
            // popup opens after 2 seconds.
            Config.instance.SelectedPlayCharacter.TournamentArenaRevivalCount++;

            m_sKillerName = sNm;
            IsMovable = false;

            if (m_popTrainingCtrl != null) {

                m_popTrainingCtrl.SleepFieldOfHonor();
            }

            // Tutorial Close Process
            if (m_tutorialCtrl != null) {

                CloseQuestTutorial();
            }

            Invoke("OpenPopupProcessInTournamentArena", 2.0f);
        }
        else {

            m_sKillerName = sNm;
            IsMovable = false;

            VIPLevel vipLevel = Config.instance.SelectedPlayCharacter.GetMyVIPLevel();
            // The limit stays 0 when there is no VIP level, so the VIP condition below can never
            // hold in that case.
            int nMaxRevivalCount = 0;
            if (vipLevel != null) {
                nMaxRevivalCount = vipLevel.ResurrectionCount;
            }

            // Auto revive defaults to off (0) the first time.
            if (!PlayerPrefs.HasKey("AutoReviveId")) {
                PlayerPrefs.SetInt("AutoReviveId", 0);
            }

            //현재 부활초혼패가 1개이상이거나 다이아가 부활 비용 이상이거나, VIP옵션 부활 횟수가 남아 있을 때 바로 부활 시킴.
            if (PlayerPrefs.GetInt("AutoReviveId") == 1) {

                InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(match => (match.SlotItem is HeroItem && (match.SlotItem as HeroItem).ItemId == 41001));
                // Any one of three conditions is enough: holding item 41001, enough Dia, or VIP
                // revivals left. Example: Dia 50 with ResurrectionUnOwnDia 30 revives after 4
                // seconds and returns, which skips the training and tutorial cleanup and the dead
                // popup.
                if (invenSlot != null || Config.instance.SelectedPlayCharacter.Dia >= Config.instance.GameConfig.ResurrectionUnOwnDia || nMaxRevivalCount > Config.instance.SelectedPlayCharacter.GetRevivalCount()) {
                    Invoke("GoToRevive", 4.0f); 
                    return;
                }
                else {
                    // When none of the conditions holds, the toast is shown and the normal death
                    // flow continues.
                    DisplayToastMessage(Config.instance.Dic["A02_TXT_062"], 0, ToastPosition.Center);
                }
            }

            //디지털훈련소 - 알림 초기화.
            if (m_popTrainingCtrl != null) {

                m_popTrainingCtrl.SleepFieldOfHonor();
            }

			// Tutorial Close Process
			if (m_tutorialCtrl != null) {

				CloseQuestTutorial();
			}

            //바로 부활시킬 수 없는 경우 사망 팝업 표시.
            Invoke("OpenPopupProcess", 2.0f);
        }
    }

    public void CloseDeadPopup() {

        // Cancelling the pending call keeps a popup that was still within its 2-second delay from
        // appearing. Stopping by name only stops coroutines that were started by name.
        CancelInvoke("OpenPopupProcess");
        StopCoroutine("StartDeadCountDown");
        m_trnfPanelDead.gameObject.SetActive(false);
    }

    public void CloseTournamentArenaDeadPopup() {

        // The tournament version of the same teardown, with its own pending call and countdown.
        CancelInvoke("OpenPopupProcessInTournamentArena");
        StopCoroutine("StartDeadCountDownInTournamentArena");
        m_trnfPanelDead.gameObject.SetActive(false);
    }

    private void OpenBattlefieldDeadPopup() {

        // The battlefield countdown starts from 3 seconds, and that value is shown in the timer
        // text.
        m_nDeadSec = 3;

        Text textTitle = m_trnfPanelDeadInBattlefield.Find("Title/TextMon").GetComponent<Text>();
        // The killer name stored by OpenDeadPopup goes through RTL conversion for this title.
        textTitle.text = RTLService.RTL.Convert(m_sKillerName, RTLService.RTL.NumberFormat.Farsi);

        Text textDead = m_trnfPanelDeadInBattlefield.Find("ImageTimer/Text").GetComponent<Text>();
        textDead.text = string.Format(Config.instance.Dic["A28_TXT_167"], m_nDeadSec);

        m_trnfPanelDeadInBattlefield.gameObject.SetActive(true);
        PlaySound("DEAD");

        // The countdown is started by name so that it can also be stopped by name.
        StartCoroutine("StartDeadCountDownInBattlefield");
    }
}
