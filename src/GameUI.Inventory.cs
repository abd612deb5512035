/*
 * Handles inventory actions for the selected play character: using, selling, splitting and
 * identifying items, extending inventory and warehouse slots, and arranging slots. Each On*
 * handler checks local state from Config.instance, such as slot contents, remaining caps, menu
 * activation, cooldowns and dia balance. It then either shows a toast or confirm dialog, or sends
 * a request through _controller. The Update* methods take a slot number and refresh whichever
 * popups are open, plus HUD values where the item affects them. Two fields carry state between a
 * request and its follow-up: m_nTempSlotNo holds the slot for confirm callbacks, and m_nDv records
 * which popup started an extend or arrange.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GameUI : MonoBehaviour
{
    /// <summary>
    /// Validates a request to use nCnt items from inventory slot nSlotNo, then dispatches on the
    /// item's type. Some types send the request as is, some first cap the amount, and some open a
    /// popup or confirm dialog instead of sending.
    /// </summary>
    private void OnUseHeroItem(int nSlotNo, int nCnt)
    {
        Debug.Log("OnUseHeroItem:" + nSlotNo + ":" + nCnt);

        InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == nSlotNo);
        if (invenSlot == null) return;
        // Returns silently when the slot is missing or too small. Example: a stack of 3 with nCnt
        // 4 stops here, so no branch below has to recheck the stack size.
        if (invenSlot.Count < nCnt) return;

        HeroItem heroItem = invenSlot.SlotItem as HeroItem;
        int count = 0;
        // bDel is true when the whole stack is used up and the slot will empty. Only the unique
        // gear ticket branch reads it, to count that slot as freed.
        bool bDel = invenSlot.Count == nCnt;
        switch (heroItem.Item.ItemType)
        {
            case HeroItem.Type.Potion: //포션
                {
                    // The manual HP potion has a cooldown measured from _controller.HpPotionTimer
                    // in real time since startup. Only the slot is sent, so nCnt does not apply
                    // here.
                    if ((Time.realtimeSinceStartup - _controller.HpPotionTimer) >= Config.instance.GameConfig.ManualHpPotionCoolTime)
                    {
                        _controller.SendUseHPPotion(nSlotNo);
                    }
                    else
                    {
                        DisplayToastMessage(Config.instance.Dic["A03_TXT_270"]);
                    }
                }
                break;
            case HeroItem.Type.MarbleBig:
                {
                    // Marbles cap the amount by GetAvailableUsedMarbleCount rather than by the
                    // per-type remaining count that the other capped branches use.
                    count = GetAvailableUsedMarbleCount(heroItem.ItemId);
                    // Example: nCnt 5 with count 7 sends 5, with count 3 sends the reduced 3, and
                    // with count 0 shows the toast and sends nothing.
                    if (count >= nCnt)
                    {
                        _controller.SendUseMarble(nSlotNo, nCnt);
                    }
                    else if (count == 0)
                    {
                        DisplayToastMessage(Config.instance.Dic["A02_TXT_082"]); //구슬을 더 이상 사용할 수 없습니다
                    }
                    else
                    {
                        _controller.SendUseMarble(nSlotNo, count);
                    }
                }
                break;
            case HeroItem.Type.GoldBar: //골드바
                {
                    // Same three-way cap as the marble branch, using the per-type remaining count
                    // from Config: use all nCnt, use only what remains, or refuse when nothing
                    // remains.
                    count = Config.instance.GetItemTypeRemainCount(heroItem.Item.ItemType);
                    if (count >= nCnt)
                    {
                        _controller.SendUseGoldBar(nSlotNo, nCnt);
                    }
                    else if (count == 0)
                    {
                        DisplayToastMessage(Config.instance.Dic["A02_TXT_081"]); //보유한도를 초과 했습니다.
                    }
                    else
                    {
                        _controller.SendUseGoldBar(nSlotNo, count);
                    }
                }
                break;
            case HeroItem.Type.GoldPocket: //소액의 골드 자루
                {
                    // Sent with the full nCnt and no local cap, as are the other single-call
                    // branches below.
                    _controller.SendUseGoldPocket(nSlotNo, nCnt);
                }
                break;
            case HeroItem.Type.AchieveSeal: //작은 모험 보물상자
                {
                    count = Config.instance.GetItemTypeRemainCount(heroItem.Item.ItemType);
                    if (count >= nCnt)
                    {
                        _controller.SendUseAchieveSeal(nSlotNo, nCnt);
                    }
                    else if (count == 0)
                    {
                        DisplayToastMessage(Config.instance.Dic["A02_TXT_081"]); //보유한도를 초과 했습니다.
                    }
                    else
                    {
                        _controller.SendUseAchieveSeal(nSlotNo, count);
                    }
                }
                break;
            case HeroItem.Type.FameSeal: //작은 명성의 두루마리
                {
                    count = Config.instance.GetItemTypeRemainCount(heroItem.Item.ItemType);
                    if (count >= nCnt)
                    {
                        _controller.SendUseFameSeal(nSlotNo, nCnt);
                    }
                    else if (count == 0)
                    {
                        DisplayToastMessage(Config.instance.Dic["A02_TXT_081"]); //보유한도를 초과 했습니다.
                    }
                    else
                    {
                        _controller.SendUseFameSeal(nSlotNo, count);
                    }
                }
                break;
            case HeroItem.Type.MagicPowderBundle: //흙먼지가 묻어있는 마법서 뭉치
                {
                    _controller.SendUseMagicPowderBundle(nSlotNo, nCnt);
                }
                break;
            case HeroItem.Type.ExpTicket: //경험치 티켓
                {
                    _controller.SendUseExpTicket(nSlotNo, nCnt);
                }
                break;
            case HeroItem.Type.OwnDia: //불분명한 보석
                {
                    _controller.SendUseOwnDiaPocket(nSlotNo, nCnt);
                }
                break;
            case HeroItem.Type.Elixir: //엘릭서
                {
                    // Only elixirs whose Value1 is 5 are checked, against the ElixirList entry at
                    // index 4. Other elixirs are sent straight away.
                    if (heroItem.Item.Value1 == 5)
                    {
                        // The confirm appears only when that entry is still running (EndTime set
                        // and later than the current real time) and its Value differs from the new
                        // item's Value2. Declining sends nothing, since the cancel callback is
                        // null.
                        if (Config.instance.SelectedPlayCharacter.ElixirList[4].EndTime > 0f &&
                            Config.instance.SelectedPlayCharacter.ElixirList[4].EndTime > Time.realtimeSinceStartup &&
                            Config.instance.SelectedPlayCharacter.ElixirList[4].Value != heroItem.Item.Value2)
                        {
                            Confirm(Config.instance.Dic["A02_TXT_185"], Config.instance.Dic["A03_BTN_011"], Config.instance.Dic["A03_BTN_012"],
                                () => { _controller.SendUseElixir(nSlotNo, nCnt); },
                                null
                                );
                        }
                        else
                        {
                            _controller.SendUseElixir(nSlotNo, nCnt);
                        }
                    }
                    else
                    {
                        _controller.SendUseElixir(nSlotNo, nCnt);
                    }
                }
                break;
            case HeroItem.Type.Illustbook: //삽화종결자
                {
                    // Menu activation 36 gates this item. The early return skips the break, which
                    // has the same effect here.
                    if (!IsMenuActivated(36))
                    {
                        DisplayToastMessage(Config.instance.Dic["A03_TXT_280"]);
                        return;
                    }
                    // The character popup closes before the illustration popup opens. The gacha
                    // branches below do the reverse: they open their popup first, then close the
                    // character popup.
                    OnCloseCharacterPopup();
                    OpenIllustedPopup();
                }
               
                break;
            case HeroItem.Type.GachaItem: //뽑기 티켓
                {
                    OpenGachaMarketPopup();
                    OnCloseCharacterPopup();
                }
                break;
            case HeroItem.Type.FpPotion: //FP 포션
                {
                    _controller.SendUseFPPotion(nSlotNo, nCnt);
                }
                break;
            case HeroItem.Type.StarEssensePocket: //별빛 방울 주머니
                {
                    _controller.SendUseStarEssensePocket(nSlotNo, nCnt);
                }
                break;
            case HeroItem.Type.HighAchieveSeal: //고급 모험 보물상자
                {
                    _controller.SendUseHighRankAchieveSeal(nSlotNo, nCnt);
                }
                break;
            case HeroItem.Type.HighFameSeal: //고급 명성의 두루마리
                {
                    _controller.SendUseHighRankFameSeal(nSlotNo, nCnt);
                }
                break;
            case HeroItem.Type.GachaSelection: // 콜렉션 선택 상자
                {
                    // Activation 35 gates this box. The toast text is formatted with the
                    // RequiredMainQuestId of that activation entry.
                    if (IsMenuActivated(35))
                    {
                        OpenGachaMarketPopup();
                        OnCloseCharacterPopup();
                    }
                    else
                    {
                        DisplayToastMessage(string.Format(Config.instance.Dic["A03_TXT_391"], Config.instance.MenuActivationList.Find(ma => ma.ActivationNo == 35).RequiredMainQuestId));
                        return;
                    }
                }
                
                break;
            case HeroItem.Type.BeadPocket: //은은한 구슬
                {
                    count = Config.instance.GetItemTypeRemainCount(heroItem.Item.ItemType);
                    if (count >= nCnt)
                    {
                        _controller.SendUseBeadPocket(nSlotNo, nCnt);
                    }
                    else if (count == 0)
                    {
                        DisplayToastMessage(Config.instance.Dic["A02_TXT_081"]); //보유한도를 초과 했습니다.
                    }
                    else
                    {
                        _controller.SendUseBeadPocket(nSlotNo, count);
                    }
                }
                break;
            case HeroItem.Type.AtonePotion: //수련의 물약
                {
                    count = Config.instance.GetItemTypeRemainCount(heroItem.Item.ItemType);
                    if (count >= nCnt)
                    {
                        _controller.SendUseAtonePotion(nSlotNo, nCnt);
                    }
                    else if (count == 0)
                    {
                        DisplayToastMessage(Config.instance.Dic["A02_TXT_081"]); //보유한도를 초과 했습니다.
                    }
                    else
                    {
                        _controller.SendUseAtonePotion(nSlotNo, count);
                    }
                }
                break;
            case HeroItem.Type.BeadPowder: //구슬 분말
                {
                    _controller.SendUseBeadPowder(nSlotNo, nCnt);
                }
                break;
            case HeroItem.Type.GuildPoint: //길드 포인트
                {
                    _controller.SendUseGuildPoint(nSlotNo, nCnt);
                }
                break;
            case HeroItem.Type.Heart: //심장
                {
                    _controller.SendUseHeart(nSlotNo, nCnt);
                }
                break;
            case HeroItem.Type.UniqueGearSelectiveTicket: //유니크 장비 선택권
                {
                    // Each ticket adds Value1 items, so the check projects the inventory count
                    // after use. Example: with 48 used slots, Value1 3 and InventorySlotCount 50,
                    // bDel true gives 50 and the request goes out, while bDel false gives 51 and
                    // the toast shows.
                    if (Config.instance.SelectedPlayCharacter.InventoryList.Count + heroItem.Item.Value1 - (bDel ? 1 : 0) > Config.instance.SelectedPlayCharacter.InventorySlotCount)
                    {
                        DisplayToastMessage(Config.instance.Dic["A03_TXT_390"]);
                        return;
                    }
                    _controller.SendUseUniqueGearTicket(nSlotNo, nCnt);
                }
                break;
            case HeroItem.Type.ExchangeTicket:
                {
                    _controller.SendUseExchangeTicket(nSlotNo, nCnt);
                }
                break;
            case HeroItem.Type.BonusDia:
                {
                    _controller.SendUseBonusDiaPocket(nSlotNo, nCnt);
                }
                break;
            case HeroItem.Type.PatternScroll:
                {
                    // A PatternId of 0 or less counts as no pattern set. Replacing a different
                    // existing pattern needs confirmation; the same pattern or no pattern sends at
                    // once. The count is always 1, whatever nCnt is.
                    if (Config.instance.SelectedPlayCharacter.PatternId > 0 && Config.instance.SelectedPlayCharacter.PatternId != heroItem.Item.Value1)
                    {
                        // Confirm takes a parameterless callback, so the slot is parked in
                        // m_nTempSlotNo for SendUsePatternScroll to read when the player accepts.
                        m_nTempSlotNo = nSlotNo;
                        Confirm(Config.instance.Dic["A03_TXT_402"], Config.instance.Dic["A03_BTN_034"], Config.instance.Dic["A03_BTN_035"], SendUsePatternScroll, null);
                    }
                    else
                    {
                        _controller.SendUsePatternScroll(nSlotNo, 1);
                    }
                }
                break;
            case HeroItem.Type.CostumeTicket: //코스튬 티켓 (일반)
                {
                    // Looks the slot up again by nSlotNo and compares each owned costume's type
                    // with the ticket's Value1. Owning a costume of that type blocks the use. The
                    // ticket is used one at a time.
                    HeroCostume heroCostume = Config.instance.SelectedPlayCharacter.HeroCostumeList.Find(
                        a => a.Costume.CostumeType.Type == ((HeroItem)Config.instance.SelectedPlayCharacter.InventoryList.Find(b => b.SlotNo == nSlotNo).SlotItem).Item.Value1
                        );
                    if (heroCostume != null)
                    {
                        DisplayToastMessage(Config.instance.Dic["A03_TXT_405"]);
                        return;
                    }
                    _controller.SendUseCostumeTicket(nSlotNo, 1);
                }
                break;
            case HeroItem.Type.NormalFpPotion: // 보통 FP 포션
                {
                    _controller.SendUseNormalFPPotion(nSlotNo, nCnt);
                }
                break;
            case HeroItem.Type.NormalStarEssensePocket: // 별빛 방울 주머니
                {
                    count = Config.instance.GetItemTypeRemainCount(heroItem.Item.ItemType);
                    if (count >= nCnt)
                    {
                        _controller.SendUseNormalStarEssensePocket(nSlotNo, nCnt);
                    }
                    else if (count == 0)
                    {
                        DisplayToastMessage(Config.instance.Dic["A02_TXT_081"]);
                    }
                    else
                    {
                        _controller.SendUseNormalStarEssensePocket(nSlotNo, count);
                    }
                }
                break;
            case HeroItem.Type.HeroSurnameGraphText:
                {
                    // Only allowed while the player location is Town or Region. The popup is given
                    // the slot number instead of a request being sent here.
                    if (InGameController.Inst.Location != PlayerLocation.Town && InGameController.Inst.Location != PlayerLocation.Region)
                    {
                        DisplayToastMessage(Config.instance.Dic["A03_TXT_445"]);
                        return;
                    }
                    OpenChangeHeroNamePopup(nSlotNo);
                }

                break;
            case HeroItem.Type.CostumeCollectionDesignationTicket: //코스튬 콜렉션 칭호 티켓    
                {
                    // When the costume collection is already active, the player confirms first,
                    // with m_nTempSlotNo used the same way as for the pattern scroll. Otherwise
                    // the ticket is sent with only the slot number.
                    if (Config.instance.SelectedPlayCharacter.CostumeCollectionActivated)
                    {
                        m_nTempSlotNo = nSlotNo;
                        Confirm(Config.instance.Dic["A41_TXT_022"], Config.instance.Dic["A37_BTN_006"], Config.instance.Dic["A37_BTN_007"], SendUseCostumeCollectionDesignationTicket, null);
                    }
                    else
                    {
                        _controller.SendUseCostumeCollectionDesignationTicket(nSlotNo);
                    }
                }
                break;
               
        }
    }

    /// <summary>
    /// Confirm callback for the pattern scroll: sends one use from the slot that OnUseHeroItem
    /// stored in m_nTempSlotNo, so that field must be set before the dialog is shown.
    /// </summary>
    public void SendUsePatternScroll()
    {
        _controller.SendUsePatternScroll(m_nTempSlotNo, 1);
    }

    /// <summary>
    /// Refreshes the used slot in the character popup when it is open. The warehouse popup is not
    /// refreshed for this item.
    /// </summary>
    public void UpdateUseCostumeTicket(int nSlotNo)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
        }
    }

    /// <summary>
    /// Besides the slot, redraws the pattern scroll view of the character popup. Nothing happens
    /// when that popup is closed.
    /// </summary>
    public void UpdateUsePatternScroll(int nSlotNo)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
            m_popCharcCtrl.UpdatePatternScroll();
        }
    }

    /// <summary>
    /// The Update* handlers below share one shape: each refreshes the used slot in the character
    /// popup and in the warehouse popup when either is open. Both are checked for null, since
    /// either may be closed. Items that change currency, like this one, also call UpdateResources
    /// on the character popup.
    /// </summary>
    public void UpdateUseBonusDiaPocket(int nSlotNo)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
            m_popCharcCtrl.UpdateResources();
        }
        if (m_popWarehouseCtrl != null)
        {
            m_popWarehouseCtrl.UpdateInventorySlot(nSlotNo);
        }
    }

    public void UpdateUseBeadPowder(int nSlotNo)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
        }
        if (m_popWarehouseCtrl != null)
        {
            m_popWarehouseCtrl.UpdateInventorySlot(nSlotNo);
        }
    }

    public void UpdateUseGuildPoint(int nSlotNo)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
        }
        if (m_popWarehouseCtrl != null)
        {
            m_popWarehouseCtrl.UpdateInventorySlot(nSlotNo);
        }
    }

    public void UpdateUseHeart(int nSlotNo)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
        }
        if (m_popWarehouseCtrl != null)
        {
            m_popWarehouseCtrl.UpdateInventorySlot(nSlotNo);
        }
    }

    /// <summary>
    /// Unlike the other slot refreshes, this one also updates the player HUD, even when no popup is
    /// open.
    /// </summary>
    public void UpdateUseAtonePotion(int nSlotNo)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
        }
        if (m_popWarehouseCtrl != null)
        {
            m_popWarehouseCtrl.UpdateInventorySlot(nSlotNo);
        }
        UpdatePlayerHUD();
    }

    public void UpdateUseBeadPocket(int nSlotNo)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
        }
        if (m_popWarehouseCtrl != null)
        {
            m_popWarehouseCtrl.UpdateInventorySlot(nSlotNo);
        }
    }

    public void UpdateUseHighRankFameSeal(int nSlotNo)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
        }
        if (m_popWarehouseCtrl != null)
        {
            m_popWarehouseCtrl.UpdateInventorySlot(nSlotNo);
        }
    }

    public void UpdateUseHighRankAchieveSeal(int nSlotNo)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
        }
        if (m_popWarehouseCtrl != null)
        {
            m_popWarehouseCtrl.UpdateInventorySlot(nSlotNo);
        }
    }

    public void UpdateUseStarEssensePocket(int nSlotNo)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
        }
        if (m_popWarehouseCtrl != null)
        {
            m_popWarehouseCtrl.UpdateInventorySlot(nSlotNo);
        }
    }

    /// <summary>
    /// Sets FP before the popup refresh, so the new value is applied whichever popups are open.
    /// </summary>
    public void UpdateUseFPPotion(int nSlotNo)
    {
        SetFP();
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
        }
        if (m_popWarehouseCtrl != null)
        {
            m_popWarehouseCtrl.UpdateInventorySlot(nSlotNo);
        }
    }

    /// <summary>
    /// After the HP and slot refresh, the potion slots are rebuilt from the character's automatic
    /// and manual HP potion IDs, so they reflect the stack after use.
    /// </summary>
    public void UpdateUseHPPotion(int nSlotNo)
    {
        SetHP();
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
        }
        if (m_popWarehouseCtrl != null)
        {
            m_popWarehouseCtrl.UpdateInventorySlot(nSlotNo);
        }
        SetHpPotionSlot(
            Config.instance.SelectedPlayCharacter.AutomaticHpPotionId,
            Config.instance.SelectedPlayCharacter.ManualHpPotionId
            );
    }

    /// <summary>
    /// Marbles affect stats, so UpdateSetBuff runs first with DisplayToastMessage and false. Battle
    /// power and HP are then redrawn before the popups.
    /// </summary>
    public void UpdateUseMarble(int nSlotNo)
    {
        Config.instance.SelectedPlayCharacter.UpdateSetBuff(DisplayToastMessage, false);
        DisplayBattlePower();
        SetBattlePower();
        SetHP();

        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
            m_popCharcCtrl.Display1BattlePoint();
            m_popCharcCtrl.UpdateCurrentDiaplay();
            
        }

        if (m_popWarehouseCtrl != null) {
            m_popWarehouseCtrl.UpdateInventorySlot(nSlotNo);
        }
    }

    public void UpdateUseGoldBar(int nSlotNo)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
            m_popCharcCtrl.UpdateResources();
        }
        if (m_popWarehouseCtrl != null)
        {
            m_popWarehouseCtrl.UpdateInventorySlot(nSlotNo);
        }
    }

    public void UpdateUseGoldPocket(int nSlotNo)
    {
        if(m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
            m_popCharcCtrl.UpdateResources();
        }
        if (m_popWarehouseCtrl != null)
        {
            m_popWarehouseCtrl.UpdateInventorySlot(nSlotNo);
        }
    }

    /// <summary>
    /// Refreshes only the character popup; the warehouse popup is left as is.
    /// </summary>
    public void UpdateUseAchieveSeal(int nSlotNo)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
        }
    }

    public void UpdateUseFameSeal(int nSlotNo)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
        }
        if(m_popWarehouseCtrl != null)
        {
            m_popWarehouseCtrl.UpdateInventorySlot(nSlotNo);
        }
    }

    public void UpdateUseMagicPowderBundle(int nSlotNo)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
        }
        if(m_popWarehouseCtrl != null) {
            m_popWarehouseCtrl.UpdateInventorySlot(nSlotNo);
        }
    }

    public void UpdateUseExpTicket(int nSlotNo)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
        }
        if (m_popWarehouseCtrl != null) {
            m_popWarehouseCtrl.UpdateInventorySlot(nSlotNo);
        }
    }

    public void UpdateUseOwnDiaPocket(int nSlotNo)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
            m_popCharcCtrl.UpdateResources();
        }
        if (m_popWarehouseCtrl != null) {
            m_popWarehouseCtrl.UpdateInventorySlot(nSlotNo);
        }
    }

    /// <summary>
    /// Buffs and skills update first. HP and FP are set only inside the character popup check, so
    /// they are set only when that popup is open.
    /// </summary>
    public void UpdateUseElixir(int nSlotNo)
    {
        UpdateBuffs();
        UpdateHeroSkills();

        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
            m_popCharcCtrl.Display1BattlePoint();
            SetHP();
            SetFP();
            m_popCharcCtrl.UpdateCurrentDiaplay();
        }

        if (m_popWarehouseCtrl != null)
        {
            m_popWarehouseCtrl.UpdateInventorySlot(nSlotNo);
        }
    }

    public void UpdateUseUniqueGearTicket(int nSlotNo)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
        }
    }

    /// <summary>
    /// After refreshing the slot, opens the marble popup when MarbleInventorySlotList has entries
    /// and the gear popup when the controller's GearInventorySlotList has entries. Both may open.
    /// </summary>
    public void UpdateUseExchangeTicket(int nSlotNo)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
        }
        //옥 획득시 
        if (MarbleInventorySlotList.Count > 0)
        {
            OpenMarblePopup();
        }
        //장비 선택 티켓 사용시
        if (_controller.GearInventorySlotList.Count > 0)
        {
            OpenGearPopup();
        }
    }

    /// <summary>
    /// Same redraw as UpdateUseMarble, without the set buff recompute.
    /// </summary>
    public void UpdateUseCostumeCollectionDesignationTicket(int nSlotNo)
    {
        DisplayBattlePower();
        SetBattlePower();
        SetHP();

        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
            m_popCharcCtrl.Display1BattlePoint();
            m_popCharcCtrl.UpdateCurrentDiaplay();

        }

        if (m_popWarehouseCtrl != null) {
            m_popWarehouseCtrl.UpdateInventorySlot(nSlotNo);
        }
    }

    /// <summary>
    /// Requires menu activation 19, and a missing entry counts as locked. The null-conditional
    /// keeps string.Format from throwing, leaving the quest placeholder empty. When unlocked,
    /// closes the character popup and calls ShortCutRefinery with 41 and an empty string.
    /// </summary>
    public void OnAcquireMarble()
    {
        Debug.Log("OnAcquireOrb");

        MenuActivation menuActivation = Config.instance.MenuActivationList.Find(a => a.ActivationNo == 19);
        if(menuActivation == null || !menuActivation.IsMenuActivated)
        {
            DisplayToastMessage(string.Format(Config.instance.Dic["A05_TXT_201"], menuActivation?.RequiredMainQuestId)); //메인 퀘스트 ?에 도달하면 개방됩니다.
            return;
        }

        OnCloseCharacterPopup();
        ShortCutRefinery(41, string.Empty);
    }

    /// <summary>
    /// Sends the identify request as is; UpdateIdentifyGear refreshes that slot in the character
    /// popup.
    /// </summary>
    public void OnIdentifyGear(int nSlotNo)
    {
        _controller.SendIdentifyGear(nSlotNo);
    }

    public void UpdateIdentifyGear(int nSlotNo)
    {
        if (m_popCharcCtrl != null)
        {
            m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
        }
    }

    /// <summary>
    /// Selling does no local checks; the slot and count go straight to the controller.
    /// </summary>
    private void OnSellHeroItem(int nSlotNo, int nCnt)
    {
        Debug.Log("OnSellHeroItem:" + nSlotNo + ":" + nCnt);
        _controller.SendSellInventoryItem(nSlotNo, nCnt);
    }

    /// <summary>
    /// Refreshes the character button, then the sold slot and the resources shown in the character
    /// popup.
    /// </summary>
    public void UpdateSellInventoryItem(int nSlotNo)
    {
        UpdateCharacterButton();
        m_popCharcCtrl.UpdateInventorySlot(nSlotNo);
        m_popCharcCtrl.UpdateResources();
    }

    /// <summary>
    /// Splitting needs at least two items and a split amount below the stack size, so the original
    /// slot keeps at least one. Example: a stack of 5 splits for nCnt 1 to 4; nCnt 5 sends nothing.
    /// </summary>
    private void OnSplitHeroItem(int nSlotNo, int nCnt)
    {
        Debug.Log("OnSplitHeroItem:" + nSlotNo + ":" + nCnt);

        InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == nSlotNo);
        if (invenSlot.Count > 1 && nCnt < invenSlot.Count)
        {
            _controller.SendDivideInventoryItem(nSlotNo, nCnt);
        }
    }

    /// <summary>
    /// Both the source and the new slot are redrawn. The marble popup then opens when
    /// MarbleInventorySlotList has entries.
    /// </summary>
    public void UpdateDivideInventoryItem(int nOldSlot, int nNewSlot)
    {
        m_popCharcCtrl.UpdateInventorySlot(nOldSlot);
        m_popCharcCtrl.UpdateInventorySlot(nNewSlot);

        if (MarbleInventorySlotList.Count > 0)
        {
            OpenMarblePopup();
        }
    }

    /// <summary>
    /// Computes the dia cost of extending the inventory up to slot nSlotNo and sends the request
    /// only when the character has enough dia. nDv is stored in m_nDv so UpdateExtendInventorySlot
    /// knows which popup to refresh.
    /// </summary>
    private void OnExtendSlots(int nDv, int nSlotNo)
    {
        Debug.Log("OnExtendSlots:" + nSlotNo);
        m_nDv = nDv;

        // Accrued extension time in seconds: InventoryExtendLoginDuration plus the real time
        // elapsed since RealtimeSinceStartup was recorded. UpdateExtendInventorySlot resets that
        // mark.
        int extendTime = (int)(Config.instance.SelectedPlayCharacter.InventoryExtendLoginDuration + (Time.realtimeSinceStartup - Config.instance.SelectedPlayCharacter.RealtimeSinceStartup));

        int iTime = 0;
        int iDia = 0;
        int iOnceMinute = 0;
        int iOnceDia = 0;
        // Recipes are keyed by slot count, and the one for the current count prices the next step.
        // At 50 slots its values are used whole; otherwise the step is the difference from the
        // recipe for one count lower.
        InventorySlotExtendRecipe nextSlotRecipe = Config.instance.InventorySlotExtendRecipeList.Find(a => a.SlotNo == Config.instance.SelectedPlayCharacter.InventorySlotCount);
        if(Config.instance.SelectedPlayCharacter.InventorySlotCount == 50) {
            iTime = nextSlotRecipe.RequiredTime;
            iOnceDia = nextSlotRecipe.UnOwnDia;
        }
        else {
            InventorySlotExtendRecipe curSlotRecipe = Config.instance.InventorySlotExtendRecipeList.Find(a => a.SlotNo == Config.instance.SelectedPlayCharacter.InventorySlotCount - 1);
            iTime = nextSlotRecipe.RequiredTime - curSlotRecipe.RequiredTime;
            iOnceDia = nextSlotRecipe.UnOwnDia - curSlotRecipe.UnOwnDia;
        }

        // iOnceMinute is the time bought by each 5 dia. Example: iTime 3600 and iOnceDia 10 give
        // (3600 / 10) * 5 = 1800. With extendTime 600, sumtime is 3000 and Ceil(3000 / 1800) = 2,
        // so iDia = 10. When accrued time covers iTime, the cost is 0.
        iOnceMinute = (iTime / iOnceDia) * 5;
        int sumtime = iTime - extendTime;

        if (sumtime > 0)
        {
            iDia = (int)Mathf.Ceil(sumtime * 1.0f / iOnceMinute) * 5;
        }
        else
        {
            iDia = 0;
        }

        // Extending more than one slot past the current count adds, on top of the time-based cost,
        // the recipe dia difference between the target slot and the next one.
        if((nSlotNo - Config.instance.SelectedPlayCharacter.InventorySlotCount) >= 1) {
            InventorySlotExtendRecipe slot = Config.instance.InventorySlotExtendRecipeList.Find(a => a.SlotNo == nSlotNo);
            iDia += slot.UnOwnDia - nextSlotRecipe.UnOwnDia;
        }

        // On a shortage, a get-way popup opens with a close callback for the first open popup,
        // checked in the order character, deal, warehouse. With none open nothing is shown, and
        // nothing is sent either way.
        if (iDia > Config.instance.SelectedPlayCharacter.Dia)
        {
            if (m_popCharcCtrl != null)
            {
                OpenGetWayPopup(ShortageItem.Dia, CloseCharacterPopup);
            }
            else if (m_popDealCtrl != null)
            {
                OpenGetWayPopup(ShortageItem.Dia, ClosePlayerTrading);
            }
            else if(m_popWarehouseCtrl != null)
            {
                OpenGetWayPopup(ShortageItem.Dia, CloseWarehousePopup);
            }
            return;
        }
        else
        {
            _controller.SendExtendInventorySlot(nSlotNo);
        }
    }

    /// <summary>
    /// Resets the accrual mark so extension time counts from now. Here m_nDv maps 0 to the
    /// character popup, 1 to warehouse, 2 to gacha shop and 3 to deal; other values refresh
    /// nothing.
    /// </summary>
    public void UpdateExtendInventorySlot()
    {
        Config.instance.SelectedPlayCharacter.RealtimeSinceStartup = Time.realtimeSinceStartup;
        if (m_nDv == 0)
        {
            m_popCharcCtrl.UpdateExtendInventorySlot();
        }
        else if (m_nDv == 1)
        {
            m_popWarehouseCtrl.UpdateExtendWarehouseInvenSlot();
        }
        else if(m_nDv == 2)
        {
            m_popGachaShopCtrl.UpdateExtendInventorySlot();
        }
        else if(m_nDv == 3)
        {
            m_popDealCtrl.UpdateExtendInvenSlot();
        }
    }

    /// <summary>
    /// Same pricing as OnExtendSlots, using the warehouse recipes and accrual fields, with 60 as
    /// the count whose recipe is used whole. There is no surcharge for multiple slots, and a
    /// shortage always uses the warehouse close callback.
    /// </summary>
    private void OnExtendWarehouseSlots(int nSlotNo)
    {
        Debug.Log("OnExtendWarehouseSlot" + nSlotNo);

        int extendTime = (int)(Config.instance.SelectedPlayCharacter.WarehouseExtendLoginDuration + (Time.realtimeSinceStartup - Config.instance.SelectedPlayCharacter.WarehouseRealtimeSinceStartup));

        int iTime = 0;
        int iOnceMinute = 0;
        int iDia = 0;
        int iHour = 0;
        int iMin = 0;
        int iOnceDia = 0;

        WarehouseSlotExtendRecipe nextSlotRecipe = Config.instance.WarehouseSlotExtendRecipeList.Find(a => a.SlotNo == Config.instance.SelectedPlayCharacter.WarehouseSlotCount);
        if(Config.instance.SelectedPlayCharacter.WarehouseSlotCount == 60) {
            iTime = nextSlotRecipe.RequiredTime;
            iOnceDia = nextSlotRecipe.UnOwnDia;
        }
        else {
            WarehouseSlotExtendRecipe curSlotRecipe = Config.instance.WarehouseSlotExtendRecipeList.Find(a => a.SlotNo == Config.instance.SelectedPlayCharacter.WarehouseSlotCount - 1);
            iTime = nextSlotRecipe.RequiredTime - curSlotRecipe.RequiredTime;
            iOnceDia = nextSlotRecipe.UnOwnDia - curSlotRecipe.UnOwnDia;
        }
        iOnceMinute = (iTime / iOnceDia) * 5;
        int sumtime = iTime - extendTime;

        if (sumtime > 0)
        {
            iDia = (int)Mathf.Ceil(sumtime * 1.0f / iOnceMinute) * 5;

            // Splits the remaining sumtime, taken as seconds, into hours, minutes and seconds.
            // Example: 3725 gives iHour 1, iMin 2 and 5 left in sumtime.
            iHour = sumtime / 3600;

            sumtime = sumtime % 3600;
            iMin = sumtime / 60;
            sumtime = sumtime % 60;
        }
        else
        {
            iDia = 0;
        }

        if (iDia > Config.instance.SelectedPlayCharacter.Dia)
        {
            OpenGetWayPopup(ShortageItem.Dia, CloseWarehousePopup);
            return;
        }
        else
        {
            _controller.SendExtendWarehouseSlot(nSlotNo);
        }
    }

    /// <summary>
    /// Resets the warehouse accrual mark that OnExtendWarehouseSlots measures from, then refreshes
    /// the warehouse popup.
    /// </summary>
    public void UpdateExtendWarehouseSlot()
    {
        Config.instance.SelectedPlayCharacter.WarehouseRealtimeSinceStartup = Time.realtimeSinceStartup;
        m_popWarehouseCtrl.UpdateExtendWarehouseSlot();
    }

    /// <summary>
    /// Stores nDv so UpdateInventorySlotAll refreshes the popup that asked for the arrange.
    /// </summary>
    private void OnArrangeInventory(int nDv)
    {
        m_nDv = nDv;
        _controller.SendArrangeInventory();
    }

    /// <summary>
    /// Passes the changed slot numbers to the character popup only, when it is open.
    /// </summary>
    public void RefreshInventory(List<int> changedSlotNoList)
    {
        if(m_popCharcCtrl != null)
        {
            m_popCharcCtrl.RefreshInventory(changedSlotNoList);
        }
    }

    /// <summary>
    /// Here m_nDv maps 1 to character, 2 to warehouse, 3 to exchange shop, 4 to deal and 5 to gacha
    /// shop. This numbering differs from the one UpdateExtendInventorySlot reads from the same
    /// field; 0 and other values refresh nothing.
    /// </summary>
    public void UpdateInventorySlotAll()
    {
        switch (m_nDv)
        {
            case 1:
                if (m_popCharcCtrl != null)
                {
                    m_popCharcCtrl.UpdateInventorySlotAll();
                }
                break;
            case 2:
                if (m_popWarehouseCtrl != null)
                {
                    m_popWarehouseCtrl.UpdateInventorySlotAll();
                }
                break;
            case 3:
                if (m_popExchangeShopCtrl != null)
                {
                    m_popExchangeShopCtrl.UpdateInventorySlotAll();
                }
                break;
            case 4:
                if (m_popDealCtrl != null)
                {
                    m_popDealCtrl.UpdateInventorySlotAll();
                }
                break;
            case 5:
                if (m_popGachaShopCtrl != null)
                {
                    m_popGachaShopCtrl.UpdateInventorySlotAll();
                }
                break;
        }
    }

    /// <summary>
    /// Thin alias that opens the daily exchange market popup.
    /// </summary>
    public void OpenExchangePopup()
    {
        OpenDailyExchangeMarketPopup();
    }

    /// <summary>
    /// Thin alias that opens the gacha market popup.
    /// </summary>
    public void OpenSelectionPopup()
    {
        OpenGachaMarketPopup();
    }

    /// <summary>
    /// Returns the lowest VIP level from 1 to Count - 1 whose entry has RemoteWarehouseEnabled, or
    /// -1 if there is none. Example: with 6 entries where levels 3 and 5 enable it, the result is
    /// 3. Level 0 is never checked.
    /// </summary>
    private int GetRemoteWarehouseEnabledVIPLevel()
    {
        for (int i = 1; i < Config.instance.VIPLevelList.Count; ++i)
        {
            if (Config.instance.VIPLevelList.Find(vip => vip.VipLevel == i).RemoteWarehouseEnabled)
            {
                return i;
            }
        }

        return -1;
    }
}
