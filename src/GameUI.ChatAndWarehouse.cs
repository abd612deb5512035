/*
 * Opens and closes the VIP alert, chat, warehouse and refinery popups. Each is a prefab loaded
 * from an asset bundle, stretched over a canvas, and wired to handlers on this class. A popup's
 * controller field doubles as its open flag: the open methods return early when it is set, and the
 * close methods remove the handlers they added, destroy the object and clear the field. Handlers
 * added to PopupClear let a single call close every open popup, which JoinParty uses before
 * opening the dungeon popup. Send methods pass requests straight to _controller, and Update
 * methods apply results to the open chat or warehouse view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using ClientCommon;
using ClientCommon.PacketData;
using System.Collections.Generic;

public partial class GameUI : MonoBehaviour {
    /// <summary>
    /// Holds the pending ForcedJoinParty wait so a later JoinParty can stop it before starting its
    /// own, keeping at most one join waiting.
    /// </summary>
    private Coroutine m_coForcedJoinPartyWait;

    /// <summary>
    /// Builds a two-button alert under the object named Canvas2. No field tracks this alert, so
    /// calling the method twice shows two alerts, and each button destroys only its own instance.
    /// </summary>
    public void openVIPPopupAlert()
    {
        GameObject popupAlert = Config.instance.LoadBundleAsset<GameObject>("gui_vip", "PopupAlert");
        GameObject goPopupAlert = Instantiate(popupAlert) as GameObject;
        // A local despite its m_ prefix; the button lambdas capture it, so each one destroys the
        // alert it was created with.
        Transform m_trnfAlertPopup = goPopupAlert.transform;
        m_trnfAlertPopup.name = "PopupAlert";
        // GameObject.Find looks the canvas up by name on every call. The zero offsets and unit
        // scale below make the alert fill that canvas.
        m_trnfAlertPopup.SetParent(GameObject.Find("Canvas2").transform);
        (m_trnfAlertPopup.GetComponent<RectTransform>()).anchoredPosition3D = Vector3.zero;
        (m_trnfAlertPopup.GetComponent<RectTransform>()).localScale = Vector3.one;
        (m_trnfAlertPopup.GetComponent<RectTransform>()).offsetMin = Vector2.zero;
        (m_trnfAlertPopup.GetComponent<RectTransform>()).offsetMax = Vector2.zero;

        (m_trnfAlertPopup.Find("PopupBackground/ImageBoard/Text").GetComponent<Text>()).text = Config.instance.Dic["A23_TXT_067"];
        (m_trnfAlertPopup.Find("PopupBackground/ImageTitle/Text").GetComponent<Text>()).text = Config.instance.Dic["A03_NAME_005"];
        (m_trnfAlertPopup.Find("PopupBackground/ButtonApply/Text").GetComponent<Text>()).text = Config.instance.Dic["A05_BTN_018"];
        (m_trnfAlertPopup.Find("PopupBackground/ButtonCancel/Text").GetComponent<Text>()).text = Config.instance.Dic["A05_BTN_019"];

        // RemoveAllListeners clears any listeners the prefab carries, so only the lambda below
        // runs on click.
        Button button = m_trnfAlertPopup.Find("PopupBackground/ButtonApply").GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(
            () => 
            {
                // A dead player only gets a toast, and the alert stays open so the choice can be
                // made again.
                if (InGameController.Inst.FindPlayer().GetComponent<PlayerControl>().Dead)
                {
                    DisplayToastMessage(Config.instance.Dic["A02_TXT_167"], 0, ToastPosition.Center);
                }
                else
                {
                    // From a Region the player teleports to town. From any location other than
                    // Town, AuctionHouse or PartyDungeon the dungeon is exited. In those three
                    // locations no move is requested.
                    if (InGameController.Inst.Location == PlayerLocation.Region)
                    {
                        TeleportTownDelay();
                    }
                    else if (InGameController.Inst.Location != PlayerLocation.Town && InGameController.Inst.Location != PlayerLocation.AuctionHouse && InGameController.Inst.Location != PlayerLocation.PartyDungeon)
                    {
                        m_DungeonUI.DungeonExit();
                    }

                    // Set in every living case, including when no move was requested because the
                    // player is already in Town.
                    m_bGoToVarietyMarket = true;
                    Destroy(m_trnfAlertPopup.gameObject);

                    // Also closes the VIP popup behind the alert when it is open.
                    if (m_popVipCtrl != null)
                    {
                        CloseVipPopup();
                    }
                }
            }
        );

        // Cancel and close behave the same: they destroy the alert and change no state.
        button = m_trnfAlertPopup.Find("PopupBackground/ButtonCancel").GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(
            () =>
            {
                Destroy(m_trnfAlertPopup.gameObject);
            }
        );

        button = m_trnfAlertPopup.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(
            () =>
            {
                Destroy(m_trnfAlertPopup.gameObject);
            }
        );
    }

    /// <summary>
    /// m_popChatCtrl being non-null means the chat popup is open, so a second call returns at once.
    /// GoWhisper depends on this when the popup is already showing.
    /// </summary>
    public void OpenChatPopup()
    {
        if (m_popChatCtrl != null)
        {
            return;
        }
        Debug.Log("OpenChatPopup");
        GameObject popupChat = Config.instance.LoadBundleAsset<GameObject>("gui_chat", "PanelPopupChat");
        GameObject goPopupChat = Instantiate(popupChat) as GameObject;
        RectTransform m_trnfPopChat = goPopupChat.transform.GetComponent<RectTransform>();
        m_trnfPopChat.name = "PanelPopupChat";
        m_trnfPopChat.SetParent(m_trnfCanvas);
        m_trnfPopChat.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        m_trnfPopChat.offsetMax = new Vector2(0f, 0f);
        m_trnfPopChat.offsetMin = new Vector2(0f, 0f);
        m_trnfPopChat.localScale = new Vector3(1f, 1f, 1f);
        m_trnfPopChat.localEulerAngles = new Vector3(0f, 0f, 0f);
        // From this assignment on, EventChat and UpdateChattingMessage also forward messages to
        // the popup, and UpdateAccountHeroGearInfo routes gear to it instead of the main chat
        // window.
        m_popChatCtrl = m_trnfPopChat.GetComponent<PopupChatControl>();
        InitializePopChat();

        Button button = m_trnfPopChat.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(PlayButtonSound);
        // The close button goes through OnCloseChatPopup, which also resets m_nPopup. PopupClear
        // calls CloseChatPopup directly and leaves m_nPopup as it is.
        button.onClick.AddListener(OnCloseChatPopup);

        PopupClear += CloseChatPopup;

        // Each subscription here has a matching unsubscription in CloseChatPopup. A handler added
        // here without being removed there would stay on the destroyed controller.
        m_popChatCtrl.SendChatMessage += SendSendingChatMessage;
        m_popChatCtrl.SendWhisperMessage += SendSendingWhisperMessage;
        m_popChatCtrl.SendAccountHeroGearInfoEvent += SendAccountHeroGearInfo;
        m_popChatCtrl.SendFriendListEvent += SendFriendList;
        m_popChatCtrl.JoinPartyEvent += JoinParty;
        m_popChatCtrl.ToastingEvent += DisplayToastMessage;
        m_popChatCtrl.PlaySound += PlaySound;
        m_popChatCtrl.InquiryCharacter += InquiryCharacter;
        m_popChatCtrl.AlertEvent += Alert;
        // m_nPopup is 2500 while chat is open and 1900 for the refinery. The On-close methods
        // reset it to 0, and SetPopupPage lets other code set it.
        m_nPopup = 2500;
        // The popup starts on the main chat window's filter, and CloseChatPopup copies the popup's
        // choice back.
        m_popChatCtrl.SetToggle(m_chatCtrl.ChatType);
    }

    public void OnCloseChatPopup()
    {
        m_nPopup = 0;
        CloseChatPopup();
    }

    /// <summary>
    /// May only run while the popup is open, because m_popChatCtrl is read without a null check.
    /// </summary>
    public void CloseChatPopup()
    {
        m_chatCtrl.ChatType = m_popChatCtrl.ChatFilterIndex;
        m_chatCtrl.ChattingFilter();
        // Removing itself from PopupClear here keeps a later PopupClear call from reaching this
        // handler once the popup is gone.
        PopupClear -= CloseChatPopup;

        Transform bg = m_trnfCanvas.Find("PanelPopupChat/PopupBackground");
        bg.Find("DropDown").gameObject.SetActive(false);

        m_popChatCtrl.SendChatMessage -= SendSendingChatMessage;
        m_popChatCtrl.SendWhisperMessage -= SendSendingWhisperMessage;
        m_popChatCtrl.SendAccountHeroGearInfoEvent -= SendAccountHeroGearInfo;
        m_popChatCtrl.SendFriendListEvent -= SendFriendList;
        m_popChatCtrl.JoinPartyEvent -= JoinParty;
        m_popChatCtrl.ToastingEvent -= DisplayToastMessage;
        m_popChatCtrl.PlaySound -= PlaySound;
        m_popChatCtrl.InquiryCharacter -= InquiryCharacter;
        m_popChatCtrl.AlertEvent -= Alert;

        // Destroy takes effect only at the end of the frame. Detaching first means a Find for
        // "PanelPopupChat" under m_trnfCanvas no longer sees the dying popup.
        m_popChatCtrl.transform.SetParent(null);
        Destroy(m_popChatCtrl.gameObject);
        m_popChatCtrl = null;
        UnloadUnusedAssets(false);
    }

    /// <summary>
    /// Closes every popup through PopupClear, then allows joining only from Town or Region, as read
    /// from the character's saved InDungeonInfo. It then opens the dungeon popup on the chosen
    /// dungeon and waits for SetForcedJoinPartyDungeon(true) before entering.
    /// </summary>
    public void JoinParty(int nDungeonIndex, int nDungeonType, long nInstanceId)
    {
        if (PopupClear != null)
        {
            PopupClear();
        }

        if (Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.Town && Config.instance.SelectedPlayCharacter.InDungeonInfo.Location != PlayerLocation.Region)
        {
            DisplayToastMessage(Config.instance.Dic["A04_TXT_025"], 0, ToastPosition.Center);
            return;
        }

        OpenDungeonPopup(nDungeonIndex);
        m_popDungeonCtrl.SelectPartDungeon(nDungeonType);
        // Clears any true left over from an earlier join, so the new wait is not released at once.
        m_bForcedJoin = false;
        if (m_coForcedJoinPartyWait != null)
        {
            StopCoroutine(m_coForcedJoinPartyWait);
        }
        m_coForcedJoinPartyWait = StartCoroutine(ForcedJoinParty(nDungeonType, nInstanceId));
    }

    /// <summary>
    /// Sets the flag polled by ForcedJoinParty. Passing true releases the pending join on the next
    /// frame check.
    /// </summary>
    public void SetForcedJoinPartyDungeon(bool bSet)
    {
        m_bForcedJoin = bSet;
    }

    private IEnumerator ForcedJoinParty(int nDungeonType, long nInstanceId)
    {
        // WaitUntil checks the flag once per frame with no timeout. The wait ends only when the
        // flag is set, when another JoinParty stops it, or when this component stops running
        // coroutines.
        yield return new WaitUntil(() => m_bForcedJoin == true);
        m_bForcedJoin = false;
        Debug.Log("ReachReachReachReachReach" + nInstanceId);
        // The party instance id is stored before any enter request. A dungeon type that is none of
        // the three below stores the id but sends nothing.
        Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId = nInstanceId;

        if (nDungeonType == (int)DUNGEON_TYPE.CURSED_DOCK)
        {
            SendCursedDockEnter(nInstanceId);
        }
        else if(nDungeonType == (int)DUNGEON_TYPE.FALLEN_CITY)
        {
            SendFallenCityEnter(nInstanceId);
        }
        else if(nDungeonType == (int)DUNGEON_TYPE.SECRET_CHAMBER)
        {
            SendSecretChamberEnter(nInstanceId);
        }
    }

    /// <summary>
    /// A chat cooldown: ChatDelay starts at ChattingDelayTime and drops by 100 after each yield of
    /// delay. For example, 250 goes to 150, 50 and then -50, and the loop ends and is clamped to 0.
    /// </summary>
    private IEnumerator ChatDelayCoroutine()
    {
        Config.instance.ChatDelay = Config.instance.GameConfig.ChattingDelayTime;
        while(Config.instance.ChatDelay > 0)
        {
            yield return delay;
            Config.instance.ChatDelay -= 100;
        }
        Config.instance.ChatDelay = 0;
    }

    //보내기.
    public void SendSendingChatMessage(byte chatType, string sMessage, PDChatItem[] chatItemList)
    {
        // Sends the message, then starts the cooldown whatever the send's outcome. The whisper
        // send below does the same.
        _controller.SendChat(chatType, sMessage, chatItemList);
        StartCoroutine(ChatDelayCoroutine());
    }

    public void SendSendingWhisperMessage(int nTargetAccountHeroId, string sTargetNickname, string sMessage, PDChatItem[] chatItemList)
    {
        _controller.SendWhisperChat(nTargetAccountHeroId, sTargetNickname, sMessage, chatItemList);
        StartCoroutine(ChatDelayCoroutine());
    }

    public void SendAccountHeroGearInfo(int nAccountHeroId, string sAccountHeroGearId)
    {
        _controller.SendAccountHeroGearInfo(nAccountHeroId, sAccountHeroGearId);
    }

    //받기.
    public void EventChat(Chat chat)
    {
        // Incoming chat always goes to the main chat window, and also to the popup when it is
        // open.
        Transform m_trnfChat = m_trnfPanelChat.Find("Image");
        m_chatCtrl.UpdateChattingMessage(chat);
        if (m_popChatCtrl != null)
        {
            m_popChatCtrl.UpdateChattingMessage(chat);
        }
    }

    private void InitializePopChat()
    {
        _controller.InitializePopChat();
    }

    /// <summary>
    /// Unlike EventChat, this updates only the popup and does nothing when the popup is closed.
    /// </summary>
    public void UpdateChattingMessage(Chat chat)
    {
        if (m_popChatCtrl != null)
        {
            m_popChatCtrl.UpdateChattingMessage(chat);
        }
    }

    /// <summary>
    /// Shows requested gear in the popup when it is open, otherwise in the main chat window.
    /// Identified gear gets its detail view, and unidentified gear opens the undefined-item popup.
    /// </summary>
    public void UpdateAccountHeroGearInfo(HeroGear heroGear)
    {
        if(m_popChatCtrl != null)
        {
            if (heroGear.Identified)
            {
                m_popChatCtrl.UpdateRequestGearInfo(heroGear);
            }
            else
            {
                m_popChatCtrl.OpenUndefinedPopup(heroGear);
            }
        }
        else
        {
            if (heroGear.Identified)
            {
                m_chatCtrl.UpdateRequestGearInfo(heroGear);
            }
            else
            {
                m_chatCtrl.OpenUndefinedPopup(heroGear);
            }
        }
    }

    /// <summary>
    /// Wires the main chat window to a smaller set of handlers than the popup: no chat, whisper,
    /// friend-list or alert sends. RemoveEventChatControl removes exactly these five.
    /// </summary>
    private void AddEventChatControl()
    {
        m_chatCtrl.SendAccountHeroGearInfoEvent += SendAccountHeroGearInfo;
        m_chatCtrl.JoinPartyEvent += JoinParty;
        m_chatCtrl.ToastingEvent += DisplayToastMessage;
        m_chatCtrl.PlaySound += PlaySound;
        m_chatCtrl.InquiryCharacter += InquiryCharacter;
    }

    private void RemoveEventChatControl()
    {
        m_chatCtrl.SendAccountHeroGearInfoEvent -= SendAccountHeroGearInfo;
        m_chatCtrl.JoinPartyEvent -= JoinParty;
        m_chatCtrl.ToastingEvent -= DisplayToastMessage;
        m_chatCtrl.PlaySound -= PlaySound;
        m_chatCtrl.InquiryCharacter -= InquiryCharacter;
    }

    /// <summary>
    /// Refuses to whisper to the player's own name with a toast. Otherwise it closes any open
    /// detail, friend, party or guild popup, opens chat, and switches chat to a direct whisper to
    /// sName. If chat is already open, the existing popup is reused.
    /// </summary>
    public void GoWhisper(string sName)
    {
        if(sName == Config.instance.SelectedPlayCharacter.Name)
        {
            DisplayToastMessage(Config.instance.Dic["A04_TXT_023"], 0, ToastPosition.Center);
            return;
        }

        if (m_popDetailCtrl != null)
        {
            CloseDetailPopup();
        }
        if(m_popFriendCtrl != null)
        {
            OnCloseFriendsPopup();
        }
        if(m_popPartyCtrl != null)
        {
            ClosePartyPopup();
        }
        if(m_popGuildCtrl != null)
        {
            OnCloseGuildPopup();
        }

        OpenChatPopup();
        m_popChatCtrl.GoDirectWhisper(sName);
    }

    //창고.
    public void OpenWarehousePopup()
    {
        // Opens only once at a time. The main camera is turned off while the warehouse shows, and
        // CloseWarehousePopup turns it back on.
        if (m_popWarehouseCtrl != null)
        {
            return;
        }

        Debug.Log("OpenWarehousePopup");
        ToggleMainCamera(false);
        GameObject popupWarehouse = Config.instance.LoadBundleAsset<GameObject>("gui_warehouse", "PanelPopupWarehouse");
        GameObject goPopupWarehouse = Instantiate(popupWarehouse) as GameObject;
        RectTransform m_trnfPopWarehouse = goPopupWarehouse.transform.GetComponent<RectTransform>();
        m_trnfPopWarehouse.name = "PanelPopupWarehouse";
        m_trnfPopWarehouse.SetParent(m_trnfCanvas);
        m_trnfPopWarehouse.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        m_trnfPopWarehouse.offsetMax = new Vector2(0f, 0f);
        m_trnfPopWarehouse.offsetMin = new Vector2(0f, 0f);
        m_trnfPopWarehouse.localScale = new Vector3(1f, 1f, 1f);
        m_trnfPopWarehouse.localEulerAngles = new Vector3(0f, 0f, 0f);
        // The panel's Image loses its sprite and becomes opaque black, so the screen behind it
        // stays covered while the camera is off.
        Image image = m_trnfPopWarehouse.GetComponent<Image>();
        image.sprite = null;
        image.color = new Color(0f, 0f, 0f, 1f);
        m_popWarehouseCtrl = m_trnfPopWarehouse.GetComponent<PopupWarehouseControl>();

        Button button = m_trnfPopWarehouse.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(PlayButtonSound);
        button.onClick.AddListener(CloseWarehousePopup);
        // Closing through PopupClear takes the same path as the close button. This popup does not
        // change m_nPopup.
        PopupClear += CloseWarehousePopup;

        m_popWarehouseCtrl.ExtendSlots += OnExtendWarehouseSlots;
        m_popWarehouseCtrl.ExtendInvenSlots += OnExtendSlots;
        m_popWarehouseCtrl.ArrangeInventory += OnArrangeInventory;
        m_popWarehouseCtrl.PlaySound += PlaySound;
    }

    /// <summary>
    /// Must only run while the warehouse is open, since m_popWarehouseCtrl is used without a null
    /// check. The order is: unsubscribe, detach, destroy, clear the field, then restore the camera.
    /// </summary>
    public void CloseWarehousePopup()
    {
        PopupClear -= CloseWarehousePopup;
        m_popWarehouseCtrl.ExtendSlots -= OnExtendWarehouseSlots;
        m_popWarehouseCtrl.ExtendInvenSlots -= OnExtendSlots;
        m_popWarehouseCtrl.ArrangeInventory -= OnArrangeInventory;
        m_popWarehouseCtrl.PlaySound -= PlaySound;

        m_popWarehouseCtrl.transform.SetParent(null);
        Destroy(m_popWarehouseCtrl.gameObject);
        m_popWarehouseCtrl = null;
        ToggleMainCamera(true);
        UnloadUnusedAssets(false);
    }

    public void SendWarehouseDepositItem(int nItemCnt, int nSlotNo)
    {
        _controller.SendWarehouseDepositItem(nItemCnt, nSlotNo);
    }

    /// <summary>
    /// When isShortage is true, a toast is shown and the error slot is refreshed; false does
    /// nothing here. Like the other warehouse Update methods, it assumes the popup is open.
    /// </summary>
    public void UpdateWarehouseDepositItem(bool isShortage)
    {
        if (isShortage)
        {
            m_popWarehouseCtrl.DisplayToast(Config.instance.Dic["A06_TXT_014"]);
            m_popWarehouseCtrl.UpdateErrorSlot();
        }
    }

    public void SendWarehouseWithdrawItem(int nItemCnt, int nSlotNo)
    {
        _controller.SendWarehouseWithdrawItem(nItemCnt, nSlotNo);
    }

    /// <summary>
    /// Same pattern as the deposit result, with its own toast text.
    /// </summary>
    public void UpdateWarehouseWithdrawItem(bool isShortage)
    {
        if (isShortage)
        {
            m_popWarehouseCtrl.DisplayToast(Config.instance.Dic["A06_TXT_015"]);
            m_popWarehouseCtrl.UpdateErrorSlot();
        }
    }

    public void UpdateWarehouseInvenSlot(int nSlotNo)
    {
        m_popWarehouseCtrl.UpdateInventorySlot(nSlotNo);
    }

    public void UpdateWarehouseSlot(int nSlotNo)
    {
        m_popWarehouseCtrl.UpdateWarehouseSlot(nSlotNo);
    }

    /// <summary>
    /// The amount and the isOwn flag are forwarded unchanged; no range check is made here.
    /// </summary>
    public void SendWarehouseDepositGold(long nCost, bool isOwn)
    {
        _controller.SendWarehouseDepositGold(nCost, isOwn);
    }

    /// <summary>
    /// The deposit and withdraw gold results both only refresh the shown gold.
    /// </summary>
    public void UpdateWarehouseDepositGold()
    {
        m_popWarehouseCtrl.UpdateUserGold();
    }

    public void SendWarehouseWithdrawGold(long nCost, bool isOwn)
    {
        _controller.SendWarehouseWithdrawGold(nCost, isOwn);
    }

    public void UpdateWarehouseWithdrawGold()
    {
        m_popWarehouseCtrl.UpdateUserGold();
    }

    public void SendArrangeWarehouse()
    {
        _controller.SendArrangeWarehouse();
    }

    /// <summary>
    /// Redraws every warehouse slot after an arrange, rather than single slots as the slot updates
    /// above do.
    /// </summary>
    public void UpdateArrangeWarehouse()
    {
        m_popWarehouseCtrl.UpdateWarehouseSlotAll();
    }

    /// <summary>
    /// Exposed to the refinery popup through SetPopupPageEvent so it can change m_nPopup while
    /// open.
    /// </summary>
    public void SetPopupPage(int nPg)
    {
        m_nPopup = nPg;
    }

    /// <summary>
    /// Opens only once at a time and subscribes the refinery's requests and UI callbacks to
    /// handlers here. UpdateBattlePowerEvent has three handlers, which run in the order added:
    /// DisplayBattlePower, SetBattlePower, then SetHP.
    /// </summary>
    public void OpenRefineryPopup()
    {
        if (m_popRefineryCtrl != null)
        {
            return;
        }

        GameObject popupRefinery = Config.instance.LoadBundleAsset<GameObject>("gui_refinery", "PanelPopupRefinery");
        GameObject goPopupRefinery = Instantiate(popupRefinery) as GameObject;
        RectTransform m_trnfPopRefinery = goPopupRefinery.transform.GetComponent<RectTransform>();
        m_trnfPopRefinery.name = "PanelPopupRefinery";
        m_trnfPopRefinery.SetParent(m_trnfCanvas);
        m_trnfPopRefinery.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        m_trnfPopRefinery.offsetMax = new Vector2(0f, 0f);
        m_trnfPopRefinery.offsetMin = new Vector2(0f, 0f);
        m_trnfPopRefinery.localScale = new Vector3(1f, 1f, 1f);
        m_trnfPopRefinery.localEulerAngles = new Vector3(0f, 0f, 0f);
        m_popRefineryCtrl = m_trnfPopRefinery.GetComponent<PopupRefineryControl>();

        m_popRefineryCtrl.SendEnchantGearEvent += SendEnchantGear;
        m_popRefineryCtrl.SendUltimateGearNormalEnchantEvent += SendUltimateGearNormalEnchant;
        m_popRefineryCtrl.SendEnchantGearElementalEvent += SendGearAttributeEnchant;
        m_popRefineryCtrl.SendComposeGearEvent += SendComposeGear;
        m_popRefineryCtrl.SendInheritGearEnchantLevelEvent += SendInheritGearEnchantLevel;
        m_popRefineryCtrl.SendInheritGearAttrEnchantLevelEvent += SendInheritGearAttrEnchantLevel;
        m_popRefineryCtrl.SendInheritGearRuneEvent += SendInheritGearRune;
        m_popRefineryCtrl.SendCreateJewelEvent += SendCreateJewel;
        m_popRefineryCtrl.SendCreateShiningOrichalcumEvent += SendCreateShiningOrichalcum;
        m_popRefineryCtrl.SendCreateMarbleEvent += SendCreateMarble;
        m_popRefineryCtrl.IsMenuActivateEvent += IsMenuActivated;
        m_popRefineryCtrl.ToggleMainCameraEvent += ToggleMainCamera;
        m_popRefineryCtrl.PlaySound += PlaySound;
        m_popRefineryCtrl.ToastingEvent += DisplayToastMessage;
        m_popRefineryCtrl.OpenGetWayEvent += OpenGetWayPopup;
        m_popRefineryCtrl.UpdateBattlePowerEvent += DisplayBattlePower;
        m_popRefineryCtrl.UpdateBattlePowerEvent += SetBattlePower;
        m_popRefineryCtrl.UpdateBattlePowerEvent += SetHP;
        m_popRefineryCtrl.SetPopupPageEvent += SetPopupPage;
        m_popRefineryCtrl.SendEnchantRuneEvent += SendGearRuneEnchant;
        m_popRefineryCtrl.GoUltimateRefinery += OnGoUltimateRefinery;
        // The front menu is activated on every open, whatever state the prefab was saved in.
        m_trnfPopRefinery.Find("PopupBackground/ImageFrontMenu").gameObject.SetActive(true);

        // m_bEnchantable is copied into the popup before InitButton runs.
        m_popRefineryCtrl.Enchantable = m_bEnchantable;
        m_popRefineryCtrl.InitButton();

        Button button = m_trnfPopRefinery.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(PlayButtonSound);
        button.onClick.AddListener(OnCloseRefineryPopup);
        // The close button resets m_nPopup through OnCloseRefineryPopup, while PopupClear calls
        // CloseRefineryPopup directly.
        PopupClear += CloseRefineryPopup;

        Button goUltimate = m_trnfPopRefinery.Find("PopupBackground/ButtonUltimateRefinery").GetComponent<Button>();
        goUltimate.onClick.RemoveAllListeners();
        goUltimate.onClick.AddListener(PlayButtonSound);
        goUltimate.onClick.AddListener(DirectOpenUltimateRefineryPopup);
        m_trnfPopRefinery.Find("PopupBackground/ButtonUltimateRefinery/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_452"];

        // The ultimate refinery button is shown only for characters whose IsAdvanced is true.
        if(Config.instance.SelectedPlayCharacter.IsAdvanced)
        {
            goUltimate.gameObject.SetActive(true);
        }
        else
        {
            goUltimate.gameObject.SetActive(false);
        }

        m_nPopup = 1900;
        // Records the main camera's culling mask as it is when the refinery opens.
        m_nCurMask = Camera.main.cullingMask;
    }

    /// <summary>
    /// Closes the normal refinery first, which resets m_nPopup to 0, then opens the ultimate one.
    /// </summary>
    public void DirectOpenUltimateRefineryPopup()
    {
        OnCloseRefineryPopup();
        OpenUltimateRefineryPopup();
    }

    public void OnCloseRefineryPopup()
    {
        m_nPopup = 0;
        CloseRefineryPopup();
    }
}
