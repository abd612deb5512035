/*
 * Client-side handlers for gear refinement, crafting, fame and skill commands, written as
 * send/response pairs. Each Send method copies its arguments into a command body and passes it to
 * SendGenericCommand. The matching Response method writes the server's values onto
 * Config.instance.SelectedPlayCharacter and refreshes _view. Some sends store an id or count in a
 * field: m_sTempAccountHeroGearId, sComposeGearId, sExtractionGearId, sInheritGearId, m_nCnt or
 * m_nSkillId. The response reads that field back later, so a second send of the same kind before
 * the first response arrives overwrites the value the first response will use.
 */
using System;
using UnityEngine;

using ClientCommon;
using ClientCommon.CommandBody;

public partial class GameUIController
{
    #region 초월화

    /// <summary>
    /// 초월화
    /// </summary>
    /// <param name="ultimateGearNormalEnchantResponseBody"></param>
    public void ResponseUltimateGearNormalEnchant(UltimateGearNormalEnchantResponseBody ultimateGearNormalEnchantResponseBody)
    {
        // The loop applies the server's changed slots by slot number. A None slot is removed; an
        // Item slot has its count, type and number overwritten in place while its SlotItem object
        // is kept; slots of any other type, such as Equip, are not touched here.
        ClientCommon.PacketData.PDInventorySlot pdInvenSlot;

        for (int i = 0; i < ultimateGearNormalEnchantResponseBody.changedInventorySlots.Length; i++)
        {
            pdInvenSlot = ultimateGearNormalEnchantResponseBody.changedInventorySlots[i];

            if (pdInvenSlot.inventoryItemType == (int)InventoryItemType.None)
            {
                // RemoveAll deletes every slot with this number, so duplicate entries for one slot
                // number are all cleared at once.
                Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll(slot => slot.SlotNo == pdInvenSlot.slotNo);
            }
            else if (pdInvenSlot.inventoryItemType == (int)InventoryItemType.Item)
            {
                // The slot is looked up by number only, so an Item entry updates whatever slot
                // currently holds that number.
                InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(slot => slot.SlotNo == pdInvenSlot.slotNo);

                invenSlot.Count = pdInvenSlot.cm_count;
                invenSlot.SlotItemType = pdInvenSlot.inventoryItemType;
                invenSlot.SlotNo = pdInvenSlot.slotNo;
            }
        }

        // Both gold balances are replaced wholesale by the server's totals rather than adjusted by
        // a cost, so the client never computes the spend itself.
        Config.instance.SelectedPlayCharacter.Gold = ultimateGearNormalEnchantResponseBody.gold;
        Config.instance.SelectedPlayCharacter.OwnGold = ultimateGearNormalEnchantResponseBody.ownGold;

        // The view gets the changed gear first. Stats are then recomputed from the equipped gear
        // list, set buffs are re-evaluated (they may raise a toast through the passed callback),
        // and the battle power is shown last so it reflects the new stats.
        _view.UpdateUltimateGearNormalEnchant(ultimateGearNormalEnchantResponseBody.accountHeroGear);
        Config.instance.SelectedPlayCharacter.UpdateCharacterStat(Config.instance.SelectedPlayCharacter.EquippedHeroGearList);
        Config.instance.SelectedPlayCharacter.UpdateSetBuff(_view.DisplayToastMessage);
        _view.DisplayBattlePower();
        _view.SetBattlePower();
        // The gear is found by comparing AccountHeroGearId with m_sTempAccountHeroGearId, which
        // within this file only SendUltimateAwakeGear assigns. The cast to HeroGear relies on
        // Equip-type slots holding HeroGear items.
        InventorySlot invenSlot_EnchantGear = Config.instance.SelectedPlayCharacter.InventoryList.Find(i => i.SlotItemType == (int)InventoryItemType.Equip && ((HeroGear)i.SlotItem).AccountHeroGearId == m_sTempAccountHeroGearId);
        if (invenSlot_EnchantGear != null)
        {
            // GearInventorySlotList is replaced with this one slot only when the hero's total
            // level meets the gear's requirement. The popup opens either way. For example, with
            // RequiredHeroLevel 60 and TotalLevel 55 the list keeps its previous contents and the
            // popup still opens.
            if (((HeroGear)invenSlot_EnchantGear.SlotItem).RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel)
            {
                GearInventorySlotList.Clear();
                GearInventorySlotList.Add(invenSlot_EnchantGear);
            }
            _view.OpenGearPopup();
        }
    }

    public void UltimateEnchantFailMessage()
    {
        // Shows a toast whose text comes from the localized dictionary; this method changes no
        // state.
        _view.DisplayToastMessage(Config.instance.Dic["A03_TXT_504"]);
    }

    public void SendUltimateAwakeGear(string sGearAccountId, bool bOwnFirstUse, int nAssistantItemId)
    {
        // The id string is parsed before anything is stored, so a malformed id throws here and
        // leaves m_sTempAccountHeroGearId unchanged.
        Guid accountHeroGearId = new Guid(sGearAccountId);
        // The string form is kept so a later response can find this gear in the inventory by
        // AccountHeroGearId.
        m_sTempAccountHeroGearId = sGearAccountId;
        UltimateGearAwakeCommandBody ultimateGearAwakeCommandBody = new UltimateGearAwakeCommandBody();
        ultimateGearAwakeCommandBody.accountHeroGearId = accountHeroGearId;
        ultimateGearAwakeCommandBody.ownFirstUse = bOwnFirstUse;
        // The chosen assistant item id is sent as the rate-increase item; the server decides how
        // it is applied.
        ultimateGearAwakeCommandBody.rateIncreaseItemId = nAssistantItemId;

        SendGenericCommand(ultimateGearAwakeCommandBody, ClientCommandName.UltimateGearAwake);
    }

    public void ResponseUltimateAwakeGear(UltimateGearAwakeResponseBody ultimateGearAwakeResponseBody)
    {
        // Same slot-application loop as in the normal enchant response: None slots are removed,
        // Item slots are overwritten in place, and other types are skipped.
        ClientCommon.PacketData.PDInventorySlot pdInvenSlot;

        for (int i = 0; i < ultimateGearAwakeResponseBody.changedInventorySlots.Length; i++)
        {
            pdInvenSlot = ultimateGearAwakeResponseBody.changedInventorySlots[i];

            if (pdInvenSlot.inventoryItemType == (int)InventoryItemType.None)
            {
                Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll(slot => slot.SlotNo == pdInvenSlot.slotNo);
            }
            else if (pdInvenSlot.inventoryItemType == (int)InventoryItemType.Item)
            {
                InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(slot => slot.SlotNo == pdInvenSlot.slotNo);

                invenSlot.Count = pdInvenSlot.cm_count;
                invenSlot.SlotItemType = pdInvenSlot.inventoryItemType;
                invenSlot.SlotNo = pdInvenSlot.slotNo;
            }
        }

        // Gold totals come straight from the server, as in the other refinement responses.
        Config.instance.SelectedPlayCharacter.Gold = ultimateGearAwakeResponseBody.gold;
        Config.instance.SelectedPlayCharacter.OwnGold = ultimateGearAwakeResponseBody.ownGold;

        // 장비 초월화 레벨 수정
        _view.UpdateUltimateAwakeGear(ultimateGearAwakeResponseBody.gearUltimateAwakeningLevel, ultimateGearAwakeResponseBody.gearOwned, ultimateGearAwakeResponseBody.success);
        // Unlike the normal enchant response, character stats are not recomputed here before set
        // buffs and battle power are refreshed, and no gear popup is opened afterwards.
        Config.instance.SelectedPlayCharacter.UpdateSetBuff(_view.DisplayToastMessage);
        _view.DisplayBattlePower();
        _view.SetBattlePower();
    }
    #endregion

    #region 장비합성

    /// <summary>
    /// 장비 합성
    /// </summary>
    /// <param name="sMainGearId">합성할 장비</param>
    /// <param name="sSubGearId1">합성에 사용할 장비1</param>
    /// <param name="sSubGearId2">합성에 사용할 장비2</param>
    public void SendComposeGear(string sMainGearId, string sSubGearId1, string sSubGearId2, bool bOwnFirstUse, int assistantItemId)
    {
        // All three gear ids are parsed before sComposeGearId is assigned, so one malformed id
        // throws before any state changes.
        ComposeGearCommandBody body = new ComposeGearCommandBody();
        Guid mainGearId = new Guid(sMainGearId);
        body.mainGearId = mainGearId;

        Guid subGearId1 = new Guid(sSubGearId1);
        body.firstSubGearId = subGearId1;

        Guid subGearId2 = new Guid(sSubGearId2);
        body.secondSubGearId = subGearId2;

        // The main gear id is stored as a string; ResponseComposeGear uses it to find the
        // resulting gear slot. SendUltimateComposeGear writes the same field.
        sComposeGearId = sMainGearId;
        body.assistantItemId = assistantItemId;
        body.ownFirstUse = bOwnFirstUse;

        SendGenericCommand(body, ClientCommandName.ComposeGear);
    }

    /// <summary>
    /// 장비 합성 응답
    /// </summary>
    /// <param name="composeGearResponseBody"></param>
    public void ResponseComposeGear(ComposeGearResponseBody composeGearResponseBody)
    {
        // Slot changes go through the shared UpdateInventorySlots helper instead of an inline
        // loop; null is passed as its second argument.
        UpdateInventorySlots(composeGearResponseBody.changedInventorySlots, null); // 인벤토리 정리 및 아이템 사용처리

        // Magic powder is overwritten with the server's total. Gold is not touched by this
        // response.
        Config.instance.SelectedPlayCharacter.MagicPowder = composeGearResponseBody.magicPowder;

        // The compose counter is incremented on every compose response; this method does not check
        // any success value first.
        Config.instance.SelectedPlayCharacter.AddComposeSuccessCount();

        _view.UpdateComposeGear(composeGearResponseBody.gearId, composeGearResponseBody.gearOwned, composeGearResponseBody.changedGearAttributes);

        // Finds the main gear named at send time. It may no longer exist once the changed slots
        // have been applied, in which case nothing more happens.
        InventorySlot invenSlot_EnchantGear = Config.instance.SelectedPlayCharacter.InventoryList.Find(i => i.SlotItemType == (int)InventoryItemType.Equip && ((HeroGear)i.SlotItem).AccountHeroGearId == sComposeGearId);
        if (invenSlot_EnchantGear != null)
        {
            // The slot list is replaced only when the level requirement is met, as in the enchant
            // handlers.
            if (((HeroGear)invenSlot_EnchantGear.SlotItem).RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel)
            {
                GearInventorySlotList.Clear();
                GearInventorySlotList.Add(invenSlot_EnchantGear);
            }
            ((HeroGear)invenSlot_EnchantGear.SlotItem).EquipRequirementIgnored = composeGearResponseBody.equipRequirementIgnored;
            _view.OpenGearPopup();
        }
    }

    /// <summary>
    /// 장비 초월합성
    /// </summary>
    /// <param name="sMainGearId"></param>
    /// <param name="sSubGearId1"></param>
    /// <param name="sSubGearId2"></param>
    /// <param name="bOwnFirstUse"></param>
    /// <param name="assistantItemId"></param>
    public void SendUltimateComposeGear(string sMainGearId, string sSubGearId1, string sSubGearId2, bool bOwnFirstUse, int assistantItemId, bool isProtectionUse)
    {
        // Built like SendComposeGear, but on an ultimate compose body that also carries the
        // protection flag. The own-first flag is set through bOwnFirstUse instead of ownFirstUse.
        UltimateGearComposeCommandBody body = new UltimateGearComposeCommandBody();
        Guid mainGearId = new Guid(sMainGearId);
        body.mainGearId = mainGearId;

        Guid subGearId1 = new Guid(sSubGearId1);
        body.firstSubGearId = subGearId1;

        Guid subGearId2 = new Guid(sSubGearId2);
        body.secondSubGearId = subGearId2;

        // Shares sComposeGearId with the normal compose path, so a pending normal compose response
        // would read this id instead.
        sComposeGearId = sMainGearId;
        body.assistantItemId = assistantItemId;
        body.bOwnFirstUse = bOwnFirstUse;
        body.isProtection = isProtectionUse;

        SendGenericCommand(body, ClientCommandName.UltimateGearCompose);
    }

    /// <summary>
    /// 장비 합성 응답
    /// </summary>
    /// <param name="ultimateComposeGearResponseBody"></param>
    public void ResponseUltimateComposeGear(UltimateGearComposeResponseBody ultimateComposeGearResponseBody)
    {
        Debug.Log("ResponseUltimateComposeGear");
        // Inventory and magic powder are updated, and the compose counter is incremented, before
        // the success flag is consulted.
        UpdateInventorySlots(ultimateComposeGearResponseBody.changedInventorySlots, null); // 인벤토리 정리 및 아이템 사용처리
        Config.instance.SelectedPlayCharacter.MagicPowder = ultimateComposeGearResponseBody.magicPowder;
        Config.instance.SelectedPlayCharacter.AddComposeSuccessCount();

        // Grade, awaken level and the success flag go to the view together, so it can show a
        // failed attempt as well as a changed gear.
        _view.UpdateUltimateComposeGear(ultimateComposeGearResponseBody.gearId, ultimateComposeGearResponseBody.gearGrade, ultimateComposeGearResponseBody.awakeLevel,
            ultimateComposeGearResponseBody.gearOwned, ultimateComposeGearResponseBody.changedGearAttributes, ultimateComposeGearResponseBody.isSuccess);

        InventorySlot invenSlot_EnchantGear = Config.instance.SelectedPlayCharacter.InventoryList.Find(i => i.SlotItemType == (int)InventoryItemType.Equip && ((HeroGear)i.SlotItem).AccountHeroGearId == sComposeGearId);
        if (invenSlot_EnchantGear != null)
        {
            // GearInventorySlotList is still replaced when the attempt failed, as long as the
            // level requirement holds.
            if (((HeroGear)invenSlot_EnchantGear.SlotItem).RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel)
            {
                GearInventorySlotList.Clear();
                GearInventorySlotList.Add(invenSlot_EnchantGear);
            }
            ((HeroGear)invenSlot_EnchantGear.SlotItem).EquipRequirementIgnored = ultimateComposeGearResponseBody.equipRequirementIgnored;
            // Only a successful ultimate compose opens the gear popup. A failure leaves the popup
            // closed even though the list and flag were updated.
            if (ultimateComposeGearResponseBody.isSuccess == true)
            {
                _view.OpenGearPopup();
            }
        }
    }
    #endregion

    #region 영웅장비 강화재사용

    /// <summary>
    /// 강화레벨 상속
    /// </summary>
    /// <param name="sExtractionGearId"></param>
    /// <param name="sInheritGearId"></param>
    /// <param name="bOwned"></param>
    /// <param name="bUseDia"></param>
    public void SendInheritGearEnchantLevel(string sExtractionGearId, string sInheritGearId, bool bOwned, bool bUseDia)
    {
        // Both ids are parsed before either string is stored, so a malformed id leaves the
        // previously stored pair intact.
        Guid extractionGearId = new Guid(sExtractionGearId);
        Guid inheritGearId = new Guid(sInheritGearId);

        // The string ids are kept for CheckOpenGearPopup, which looks both gears up again after
        // the response.
        this.sExtractionGearId = sExtractionGearId;
        this.sInheritGearId = sInheritGearId;

        // The diamond variant is a separate command whose body has no own-first flag, so bOwned is
        // ignored when bUseDia is true.
        if (bUseDia == true)
        {
            ClientCommon.CommandBody.InheritGearEnchantLevelbyDiaCommandBody body = new ClientCommon.CommandBody.InheritGearEnchantLevelbyDiaCommandBody();
            body.extractionGearId = extractionGearId;
            body.inheritGearId = inheritGearId;
            SendGenericCommand(body, ClientCommandName.InheritGearEnchantLevelbyDia);
        }
        else
        {
            ClientCommon.CommandBody.InheritGearEnchantLevelCommandBody body = new ClientCommon.CommandBody.InheritGearEnchantLevelCommandBody();
            body.extractionGearId = extractionGearId;
            body.inheritGearId = inheritGearId;
            body.ownFirstUse = bOwned;
            SendGenericCommand(body, ClientCommandName.InheritGearEnchantLevel);
        }
    }

    public void ResponseInheritGearEnchantLevel(ClientCommon.CommandBody.InheritGearEnchantLevelResponseBody inheritGearEnchantLevelResponseBody)
    {
        // The gold-paid variant resets both gold balances from the response. The diamond overload
        // below updates diamonds instead.
        Config.instance.SelectedPlayCharacter.Gold = inheritGearEnchantLevelResponseBody.gold;
        Config.instance.SelectedPlayCharacter.OwnGold = inheritGearEnchantLevelResponseBody.ownGold;

        // Enchant and awakening levels for both gears go to the view together with the server's
        // success flag and the inheriting gear's owned flag.
        _view.UpdateInheritGearEnchantLevel(inheritGearEnchantLevelResponseBody.extractionGearEnchantLevel, inheritGearEnchantLevelResponseBody.extractionGearAwakeningLevel,
            inheritGearEnchantLevelResponseBody.inheritGearEnchantLevel, inheritGearEnchantLevelResponseBody.inheritGearAwakeningLevel, inheritGearEnchantLevelResponseBody.intheritGearOwned, inheritGearEnchantLevelResponseBody.success);
        // Stats are recomputed before battle power and set buffs, because inherited levels can
        // change equipped gear values.
        Config.instance.SelectedPlayCharacter.UpdateCharacterStat(Config.instance.SelectedPlayCharacter.EquippedHeroGearList);
        Config.instance.SelectedPlayCharacter.UpdateBattlePower();
        Config.instance.SelectedPlayCharacter.UpdateSetBuff(_view.DisplayToastMessage);

        CheckOpenGearPopup();
    }

    /// <summary>
    /// Overload for the diamond-paid response. It sets diamonds through SetDia and passes a
    /// constant true as the success flag, since this body supplies none.
    /// </summary>
    public void ResponseInheritGearEnchantLevel(ClientCommon.CommandBody.InheritGearEnchantLevelbyDiaResponseBody body)
    {
        Config.instance.SelectedPlayCharacter.SetDia(body.dia);
        _view.UpdateInheritGearEnchantLevel(body.extractionGearEnchantLevel, body.extractionGearAwakeningLevel,
            body.inheritGearEnchantLevel, body.inheritGearAwakeningLevel, body.intheritGearOwned, true);
        Config.instance.SelectedPlayCharacter.UpdateCharacterStat(Config.instance.SelectedPlayCharacter.EquippedHeroGearList);
        Config.instance.SelectedPlayCharacter.UpdateBattlePower();
        Config.instance.SelectedPlayCharacter.UpdateSetBuff(_view.DisplayToastMessage);

        CheckOpenGearPopup();
    }
    /// <summary>
    /// 속성강화 레벨 상속
    /// </summary>
    /// <param name="sExtractionGearId"></param>
    /// <param name="sInheritGearId"></param>
    /// <param name="bOwned"></param>
    /// <param name="bUseDia"></param>
    public void SendInheritGearAttrEnchantLevel(string sExtractionGearId, string sInheritGearId, bool bOwned, bool bUseDia)
    {
        // Same send pattern as SendInheritGearEnchantLevel: both ids are parsed, stored for
        // CheckOpenGearPopup, and routed to the diamond or gold command.
        Guid extractionGearId = new Guid(sExtractionGearId);
        Guid inheritGearId = new Guid(sInheritGearId);

        this.sExtractionGearId = sExtractionGearId;
        this.sInheritGearId = sInheritGearId;

        // With bUseDia true the own-first flag is not sent.
        if (bUseDia == true)
        {
            ClientCommon.CommandBody.InheritGearAttrEnchantLevelbyDiaCommandBody body = new ClientCommon.CommandBody.InheritGearAttrEnchantLevelbyDiaCommandBody();
            body.extractionGearId = extractionGearId;
            body.inheritGearId = inheritGearId;
            SendGenericCommand(body, ClientCommandName.InheritGearAttrEnchantLevelbyDia);
        }
        else
        {
            ClientCommon.CommandBody.InheritGearAttrEnchantLevelCommandBody body = new ClientCommon.CommandBody.InheritGearAttrEnchantLevelCommandBody();
            body.extractionGearId = extractionGearId;
            body.inheritGearId = inheritGearId;
            body.ownFirstUse = bOwned;
            SendGenericCommand(body, ClientCommandName.InheritGearAttrEnchantLevel);
        }
    }

    public void ResponseInheritGearAttrEnchantLevel(ClientCommon.CommandBody.InheritGearAttrEnchantLevelResponseBody inheritGearAttrEnchantLevelResponseBody)
    {
        // Only currency and the view are updated. Unlike enchant-level inheritance, stats, battle
        // power and set buffs are not recomputed here.
        Config.instance.SelectedPlayCharacter.Gold = inheritGearAttrEnchantLevelResponseBody.gold;
        Config.instance.SelectedPlayCharacter.OwnGold = inheritGearAttrEnchantLevelResponseBody.ownGold;

        _view.UpdateInheritGearAttrEnchantLevel(inheritGearAttrEnchantLevelResponseBody.extractionGearAttrEnchantLevel, inheritGearAttrEnchantLevelResponseBody.inheritGearAttrEnchantLevel,
            inheritGearAttrEnchantLevelResponseBody.inheritGearOwned, inheritGearAttrEnchantLevelResponseBody.success);

        CheckOpenGearPopup();
    }

    public void ResponseInheritGearAttrEnchantLevel(ClientCommon.CommandBody.InheritGearAttrEnchantLevelbyDiaResponseBody body)
    {
        Config.instance.SelectedPlayCharacter.SetDia(body.dia);
        // The diamond overload passes true as the success flag, as the other diamond responses do.
        _view.UpdateInheritGearAttrEnchantLevel(body.extractionGearAttrEnchantLevel, body.inheritGearAttrEnchantLevel, body.inheritGearOwned, true);

        CheckOpenGearPopup();
    }

    /// <summary>
    /// 룬 상속
    /// </summary>
    /// <param name="sExtractionGearId"></param>
    /// <param name="sInheritGearId"></param>
    /// <param name="bOwned"></param>
    /// <param name="bUseDia"></param>
    public void SendInheritGearRune(string sExtractionGearId, string sInheritGearId, bool bOwned, bool bUseDia)
    {
        // Third copy of the inheritance send pattern, this time for runes; the stored ids feed
        // CheckOpenGearPopup.
        Guid extractionGearId = new Guid(sExtractionGearId);
        Guid inheritGearId = new Guid(sInheritGearId);

        this.sExtractionGearId = sExtractionGearId;
        this.sInheritGearId = sInheritGearId;

        if (bUseDia == true)
        {
            ClientCommon.CommandBody.InheritGearRunebyDiaCommandBody body = new ClientCommon.CommandBody.InheritGearRunebyDiaCommandBody();
            body.extractionGearId = extractionGearId;
            body.inheritGearId = inheritGearId;
            SendGenericCommand(body, ClientCommandName.InheritGearRunebyDia);
        }
        else
        {
            ClientCommon.CommandBody.InheritGearRuneCommandBody body = new ClientCommon.CommandBody.InheritGearRuneCommandBody();
            body.extractionGearId = extractionGearId;
            body.inheritGearId = inheritGearId;
            body.ownFirstUse = bOwned;
            SendGenericCommand(body, ClientCommandName.InheritGearRune);
        }
    }

    public void ResponseInheritGearRune(ClientCommon.CommandBody.InheritGearRuneResponseBody inheritGearRuneResponseBody)
    {
        // The gold-paid rune response, followed by the same popup check as the level inheritance
        // responses.
        Config.instance.SelectedPlayCharacter.Gold = inheritGearRuneResponseBody.gold;
        Config.instance.SelectedPlayCharacter.OwnGold = inheritGearRuneResponseBody.ownGold;

        // The rune collections of both gears are handed to the view as received; no local rune
        // state is changed in this method.
        _view.UpdateInheritGearRune(inheritGearRuneResponseBody.extractionGearRunes, inheritGearRuneResponseBody.inheritGearRunes, inheritGearRuneResponseBody.inheritGearOwned, inheritGearRuneResponseBody.success);

        CheckOpenGearPopup();
    }

    /// <summary>
    /// Looks up the extraction gear and then the inheriting gear by the ids stored at send time,
    /// and opens the gear popup once for each gear it finds. If both gears are found and both meet
    /// the level requirement, the popup opens twice and the list ends up holding the inheriting
    /// gear. If only the extraction gear qualifies, the list keeps the extraction gear.
    /// </summary>
    private void CheckOpenGearPopup()
    {
        // The cast assumes every Equip-type slot holds a HeroGear.
        InventorySlot invenSlot_ExtractGear = Config.instance.SelectedPlayCharacter.InventoryList.Find(i => i.SlotItemType == (int)InventoryItemType.Equip && ((HeroGear)i.SlotItem).AccountHeroGearId == sExtractionGearId);
        if (invenSlot_ExtractGear != null)
        {
            if (((HeroGear)invenSlot_ExtractGear.SlotItem).RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel)
            {
                GearInventorySlotList.Clear();
                GearInventorySlotList.Add(invenSlot_ExtractGear);
            }
            _view.OpenGearPopup();
        }

        // Despite its name, this variable holds the inheriting gear's slot, matched against
        // sInheritGearId.
        InventorySlot invenSlot_ExtractGearEnchantLevel = Config.instance.SelectedPlayCharacter.InventoryList.Find(i => i.SlotItemType == (int)InventoryItemType.Equip && ((HeroGear)i.SlotItem).AccountHeroGearId == sInheritGearId);
        if (invenSlot_ExtractGearEnchantLevel != null)
        {
            if (((HeroGear)invenSlot_ExtractGearEnchantLevel.SlotItem).RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel)
            {
                GearInventorySlotList.Clear();
                GearInventorySlotList.Add(invenSlot_ExtractGearEnchantLevel);
            }
            _view.OpenGearPopup();
        }
    }

    public void ResponseInheritGearRune(ClientCommon.CommandBody.InheritGearRunebyDiaResponseBody body)
    {
        // Diamond-paid rune response; success is passed as true and the same popup check follows.
        Config.instance.SelectedPlayCharacter.SetDia(body.dia);
        _view.UpdateInheritGearRune(body.extractionGearRunes, body.inheritGearRunes, body.inheritGearOwned, true);

        CheckOpenGearPopup();
    }
    #endregion

    #region 성물강화재 제작
    /// <summary>
    /// 보석조각
    /// </summary>
    /// <param name="nItemId"></param>
    /// <param name="bOwned"></param>
    public void SendCreateJewel(int nItemId, bool bOwned)
    {
        // The item to craft is chosen by id, and the own-first flag goes with it. Currency and
        // inventory results come back in the response.
        ClientCommon.CommandBody.CreateJewelCommandBody body = new ClientCommon.CommandBody.CreateJewelCommandBody();
        body.createItemId = nItemId;
        body.ownFirstUse = bOwned;
        SendGenericCommand(body, ClientCommandName.CreateJewel);
    }

    public void ResponseCreateJewel(ClientCommon.CommandBody.CreateJewelResponseBody createJewelResponseBody)
    {
        ClientCommon.PacketData.PDInventorySlot pdInvenSlot;

        // Each Item entry is applied by removing any existing slot with that number and appending
        // a freshly built slot with a new HeroItem. Item slots therefore move to the end of
        // InventoryList, and the old slot object is discarded.
        for (int i = 0; i < createJewelResponseBody.changedInventorySlots.Length; i++)
        {
            pdInvenSlot = createJewelResponseBody.changedInventorySlots[i];

            // None entries delete every slot with that number.
            if (pdInvenSlot.inventoryItemType == (int)InventoryItemType.None)
            {
                Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll(slot => slot.SlotNo == pdInvenSlot.slotNo);
            }
            else if (pdInvenSlot.inventoryItemType == (int)InventoryItemType.Item)
            {
                InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(slot => slot.SlotNo == pdInvenSlot.slotNo);

                // The null check allows the server to report a slot number the client did not have
                // yet; it is then simply added.
                if (invenSlot != null)
                {
                    Config.instance.SelectedPlayCharacter.InventoryList.Remove(invenSlot);
                }

                HeroItem heroItem = new HeroItem();
                heroItem.ItemId = pdInvenSlot.cm_itemId;
                heroItem.Owned = pdInvenSlot.cm_owned;

                invenSlot = new InventorySlot();
                invenSlot.SlotItem = heroItem;
                invenSlot.SlotNo = pdInvenSlot.slotNo;
                invenSlot.SlotItemType = pdInvenSlot.inventoryItemType;
                invenSlot.Count = pdInvenSlot.cm_count;

                Config.instance.SelectedPlayCharacter.InventoryList.Add(invenSlot);
            }
        }

        // Gold totals are replaced from the response before the view refresh, so the view reads
        // the new balances.
        Config.instance.SelectedPlayCharacter.Gold = createJewelResponseBody.gold;
        Config.instance.SelectedPlayCharacter.OwnGold = createJewelResponseBody.ownGold;

        _view.UpdateCreateJewel();
    }

    /// <summary>
    /// 찬란한 오리칼쿰
    /// </summary>
    /// <param name="bOwned"></param>
    public void SendCreateShiningOrichalcume(bool bOwned)
    {
        // The body carries only the own-first flag; what is consumed and produced is decided by
        // the server.
        ClientCommon.CommandBody.CreateShiningOrichalcumCommandBody body = new ClientCommon.CommandBody.CreateShiningOrichalcumCommandBody();
        body.ownFirstUse = bOwned;
        SendGenericCommand(body, ClientCommandName.CreateShiningOrichalcum);
    }

    public void ResponseCreateShiningOrichalcum(ClientCommon.CommandBody.CreateShiningOrichalcumResponseBody createShiningOrichalcumResponseBody)
    {
        ClientCommon.PacketData.PDInventorySlot pdInvenSlot;

        // Unlike the jewel response, an existing Item slot is updated in place and keeps its list
        // position. Only an unknown slot number is appended. In both cases a new HeroItem replaces
        // the slot's item.
        for (int i = 0; i < createShiningOrichalcumResponseBody.changedInventorySlots.Length; i++)
        {
            pdInvenSlot = createShiningOrichalcumResponseBody.changedInventorySlots[i];

            if (pdInvenSlot.inventoryItemType == (int)InventoryItemType.None)
            {
                Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll(slot => slot.SlotNo == pdInvenSlot.slotNo);
            }
            else if (pdInvenSlot.inventoryItemType == (int)InventoryItemType.Item)
            {
                InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(slot => slot.SlotNo == pdInvenSlot.slotNo);

                // A missing slot is created with the server's item id, owned flag, type and count,
                // then appended to InventoryList.
                if (invenSlot == null)
                {
                    invenSlot = new InventorySlot();
                    HeroItem heroItem = new HeroItem();
                    heroItem.ItemId = pdInvenSlot.cm_itemId;
                    heroItem.Owned = pdInvenSlot.cm_owned;

                    invenSlot.SlotItem = heroItem;
                    invenSlot.SlotNo = pdInvenSlot.slotNo;
                    invenSlot.SlotItemType = pdInvenSlot.inventoryItemType;
                    invenSlot.Count = pdInvenSlot.cm_count;
                    Config.instance.SelectedPlayCharacter.InventoryList.Add(invenSlot);
                }
                else
                {
                    // The existing slot object is reused, so other lists already holding a
                    // reference to it see the new item and count.
                    HeroItem heroItem = new HeroItem();
                    heroItem.ItemId = pdInvenSlot.cm_itemId;
                    heroItem.Owned = pdInvenSlot.cm_owned;

                    invenSlot.SlotItem = heroItem;
                    invenSlot.SlotNo = pdInvenSlot.slotNo;
                    invenSlot.SlotItemType = pdInvenSlot.inventoryItemType;
                    invenSlot.Count = pdInvenSlot.cm_count;
                }
            }
        }

        // Gold totals are overwritten before the view refresh.
        Config.instance.SelectedPlayCharacter.Gold = createShiningOrichalcumResponseBody.gold;
        Config.instance.SelectedPlayCharacter.OwnGold = createShiningOrichalcumResponseBody.ownGold;

        _view.UpdateCreateShiningOrichalcum();
    }

    /// <summary>
    /// 화룡의 구슬
    /// </summary>
    /// <param name="bUseOwned"></param>
    public void SendCreateMarble(bool bUseOwned)
    {
        // Only the own-first flag is sent; the server's success flag comes back in the response.
        ClientCommon.CommandBody.CreateMarbleCommandBody body = new ClientCommon.CommandBody.CreateMarbleCommandBody();
        body.ownFirstUse = bUseOwned;
        SendGenericCommand(body, ClientCommandName.CreateMarble);
    }

    public void ResponseCreateMarble(ClientCommon.CommandBody.CreateMarbleResponseBody createMarbleResponseBody)
    {
        ClientCommon.PacketData.PDInventorySlot pdInvenSlot;
        // MarbleInventorySlotList is cleared on every response, so it holds only slots whose count
        // rose in this response and whose item type passes IsItemUsePopup.
        MarbleInventorySlotList.Clear();
        for (int i = 0; i < createMarbleResponseBody.changedInventorySlots.Length; i++)
        {
            pdInvenSlot = createMarbleResponseBody.changedInventorySlots[i];

            if (pdInvenSlot.inventoryItemType == (int)InventoryItemType.None)
            {
                Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll(slot => slot.SlotNo == pdInvenSlot.slotNo);
            }
            else if (pdInvenSlot.inventoryItemType == (int)InventoryItemType.Item)
            {
                // The previous count starts at 0, so a slot new to the client counts its whole
                // amount as gained.
                int nPreCount = 0;
                InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(slot => slot.SlotNo == pdInvenSlot.slotNo);

                if (invenSlot != null)
                {
                    // The old count is read before the slot is removed and rebuilt; the difference
                    // is what the toast reports.
                    nPreCount = invenSlot.Count;
                    Config.instance.SelectedPlayCharacter.InventoryList.Remove(invenSlot);
                }


                HeroItem heroItem = new HeroItem();
                heroItem.ItemId = pdInvenSlot.cm_itemId;
                heroItem.Owned = pdInvenSlot.cm_owned;

                invenSlot = new InventorySlot();
                invenSlot.SlotItem = heroItem;
                invenSlot.SlotNo = pdInvenSlot.slotNo;
                invenSlot.SlotItemType = pdInvenSlot.inventoryItemType;
                invenSlot.Count = pdInvenSlot.cm_count;


                // As in the jewel response, the rebuilt slot is appended at the end of
                // InventoryList.
                Config.instance.SelectedPlayCharacter.InventoryList.Add(invenSlot);

                // A toast appears only when the count grew. For example, going from 3 to 5 shows
                // the item name with 2, while a count that stays at 3 or drops shows nothing.
                if (nPreCount < invenSlot.Count)
                {
                    _view.DisplayToastMessage(string.Format(Config.instance.Dic["A10_TXT_144"], heroItem.Item.Name, invenSlot.Count - nPreCount));
                    Debug.Log(heroItem.Item.ItemType + ":" + heroItem.Item.Name);
                    if(IsItemUsePopup(heroItem.Item.ItemType) == true)
                    {
                        MarbleInventorySlotList.Add(invenSlot);
                    }
                }

                // These two item ids trigger a refresh of the character button whether or not the
                // count changed.
                if (heroItem.ItemId == 27001 || heroItem.ItemId == 27002)
                {
                    _view.UpdateCharacterButton();
                }
            }
        }

        Config.instance.SelectedPlayCharacter.Gold = createMarbleResponseBody.gold;
        Config.instance.SelectedPlayCharacter.OwnGold = createMarbleResponseBody.ownGold;

        // The view receives the server's success flag after inventory and gold are applied.
        _view.UpdateCreateMarble(createMarbleResponseBody.success);
    }
    #endregion

    #region 명예의 전당 칭호 보상 받기
    public void SendAcquireFame()
    {
        // The command body is sent with no fields set.
        AcquireFameCommandBody body = new AcquireFameCommandBody();
        SendGenericCommand(body, ClientCommandName.AcquireFame);
    }

    public void ResponseAcquireFame(ClientCommon.CommandBody.AcquireFameResponseBody acquireFameResponseBody)
    {
        // Fame id and title key are written to the character before the tracking event and the
        // view refresh.
        Config.instance.SelectedPlayCharacter.UpdateFame(acquireFameResponseBody.fameId, acquireFameResponseBody.fameTitleKey);

        Config.instance.SendTapjoyTracking("Honor Titles", true);
        _view.UpdateAcquireFame();
    }
    #endregion

    #region FameTrophy

    public void SendFameTrophyEnchant(int nEnchantItemUseCount)
    {
        // The use count is not put in the body. It is kept in m_nCnt and used only when the
        // response arrives, to add to the daily item-type use count.
        m_nCnt = nEnchantItemUseCount;
        ClientCommon.CommandBody.EnchantFameTrophyCommandBody body = new ClientCommon.CommandBody.EnchantFameTrophyCommandBody();
        SendGenericCommand(body, ClientCommandName.EnchantFameTrophy);
    }

    public void ResponseEnchantFameTrophy(ClientCommon.CommandBody.EnchantFameTrophyResponseBody enchantFameTrophyResponseBody)
    {
        // Diamonds and the total trophy enchant count are replaced from the response.
        Config.instance.SelectedPlayCharacter.SetDia(enchantFameTrophyResponseBody.dia);
        Config.instance.SelectedPlayCharacter.TotalEnchantCountFameTrophy = enchantFameTrophyResponseBody.enchantCount;

        // The character's activation record for this trophy is updated with the new switch and
        // entry ids, or created if the trophy had none yet.
        ActivateFameTrophy activateFameTrophy = Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Find(a => a.FameTrophyId == enchantFameTrophyResponseBody.trophyId);
        if (activateFameTrophy != null)
        {
            activateFameTrophy.FameTrophyId = enchantFameTrophyResponseBody.trophyId;
            activateFameTrophy.FameTrophySwitchId = enchantFameTrophyResponseBody.switchId;
            activateFameTrophy.FameTrophySwitchEntryId = enchantFameTrophyResponseBody.entryId;
        }
        else
        {
            Config.instance.SelectedPlayCharacter.ActivateFameTrophy.Add(new ActivateFameTrophy(enchantFameTrophyResponseBody.trophyId, enchantFameTrophyResponseBody.switchId, enchantFameTrophyResponseBody.entryId));
        }

        // Walks the catalog from trophy to switch to entry by the response ids and marks that
        // entry active. These lookups assume all three ids exist in
        // Config.instance.FameTrophyList.
        FameTrophy fameTrophy = Config.instance.FameTrophyList.Find(a => a.TrophyId == enchantFameTrophyResponseBody.trophyId);
        FameTrophySwitch fameTrophySwitch = fameTrophy.TrophySwitchList.Find(a => a.SwitchId == enchantFameTrophyResponseBody.switchId);
        FameTrophySwitchEntry fameTrophySwitchEntry = fameTrophySwitch.SwitchEntryList.Find(a => a.EntryId == enchantFameTrophyResponseBody.entryId);
        fameTrophySwitchEntry.IsActivate = true;

        // Adds m_nCnt uses for item type 72 against the response date.
        var date = Config.instance.AddItemTypeUseCount(enchantFameTrophyResponseBody.date, 72, m_nCnt);

        // The code treats switchId as a 1-based index into TrophySwitchList and entryId as a count
        // of entries. When entryId equals the switch's entry count, the last entry is done and the
        // switch is marked active. For example, 5 entries and entryId 5 sets IsActive.
        if (fameTrophy.TrophySwitchList[enchantFameTrophyResponseBody.switchId - 1].SwitchEntryList.Count == enchantFameTrophyResponseBody.entryId)
        {
            fameTrophy.TrophySwitchList[enchantFameTrophyResponseBody.switchId - 1].IsActive = true;
        }

        // When the final entry of the final switch is reached, the view moves on to the next
        // trophy; otherwise it only updates the image. For example, with 3 switches, switchId 3
        // and entryId 5 of 5 takes the first branch. The image update receives trophyId - 1.
        if (fameTrophy.TrophySwitchList.Count == enchantFameTrophyResponseBody.switchId && fameTrophy.TrophySwitchList[enchantFameTrophyResponseBody.switchId - 1].SwitchEntryList.Count == enchantFameTrophyResponseBody.entryId)
        {
            _view.NextFameTrophyActivate(enchantFameTrophyResponseBody.trophyId, enchantFameTrophyResponseBody.switchId, enchantFameTrophyResponseBody.entryId);
        }
        else
        {
            _view.UpdateFameTrophyImage(enchantFameTrophyResponseBody.trophyId - 1, enchantFameTrophyResponseBody.switchId, enchantFameTrophyResponseBody.entryId);
        }

        _view.ResponseEnchantFameTrophy();

        // The single changed slot goes through the view's inventory update with null and true as
        // its other arguments, before the enchant item count display is refreshed.
        _view.UpdateInventorySlots(enchantFameTrophyResponseBody.changedInventorySlot, null, true);
        _view.ChangeEnchantItemCount();
    }
    #endregion

    #region 스킬레벨 강화
    /// <summary>
    /// 스킬강화
    /// </summary>
    /// <param name="nSkillId"></param>
    public void SendLevelUpSkill(int nSkillId)
    {
        // The skill id is stored so the response, whose body does not name the skill, can find it
        // again.
        m_nSkillId = nSkillId;

        // Only the target skill id is sent; costs are charged by the server.
        ClientCommon.CommandBody.LevelUpSkillCommandBody body = new ClientCommon.CommandBody.LevelUpSkillCommandBody();

        body.targetSkillId = nSkillId;

        SendGenericCommand(body, ClientCommandName.LevelUpSkill);
    }

    public void ResponseLevelUpSkill(ClientCommon.CommandBody.LevelUpSkillResponseBody levelUpSkillResponseBody)
    {
        // Gold, owned gold and magic powder are all overwritten with the server's totals.
        Config.instance.SelectedPlayCharacter.Gold = levelUpSkillResponseBody.gold;
        Config.instance.SelectedPlayCharacter.OwnGold = levelUpSkillResponseBody.ownGold;
        Config.instance.SelectedPlayCharacter.MagicPowder = levelUpSkillResponseBody.magicPowder;

        // Finds the skill by the id stored at send time; if another SendLevelUpSkill ran in
        // between, the later id is used.
        AccountHeroSkill accountHeroSkill = Config.instance.SelectedPlayCharacter.AccountHeroSkillList.Find(a => a.HeroSkillId == m_nSkillId);
        // The new level and degree and the next level's requirements (hero level, gold, magic
        // powder, skill degree) are written onto the skill before the view shows it.
        accountHeroSkill.Update(levelUpSkillResponseBody.skillLevel,
             levelUpSkillResponseBody.skillDegree,
             levelUpSkillResponseBody.requiredHeroLevel,
             levelUpSkillResponseBody.requiredGold,
             levelUpSkillResponseBody.requiredMagicPowder,
             levelUpSkillResponseBody.requiredSkillDegree);

        _view.UpdateLevelUpSkill(accountHeroSkill);
    }
    #endregion
}
