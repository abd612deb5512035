/*
 * Handles the client side of request and response exchanges for honor ranking rewards, the abyss
 * tower, pets, beads, statue praise, ping logging and PvP mode. Each Send method builds a command
 * body and passes it to SendGenericCommand with the flags true and false. The Response methods
 * copy the server's values into Config.instance.SelectedPlayCharacter and then ask _view to
 * refresh. Some exchanges keep state between the request and its reply: SendLevelUpPet stores the
 * target pet id in m_accountHeroPetId for ResponseLevelUpPet, and a non-empty m_sAccountHeroPetId
 * links ResponseEquipPet to ResponseParticipatePet, which clears it. Inventory changes are applied
 * slot by slot, keyed by slot number: type 0 removes a slot, type 1 is skipped and type 2 replaces
 * a slot.
 */
using UnityEngine;
using System.Collections.Generic;
using ClientCommon.PacketData;
using ClientCommon.CommandBody;

public partial class GameUIController
{
    #region Command

    #region Field Of Honor
    //순위보상 받기
    public void ResponseFieldOfHonorRankingRewardReceive(FieldOfHonorRankingRewardReceiveResponseBody fieldOfHonorRankingRewardReceiveResponseBody)
    {
        // The reward countdown restarts at the configured RankingRewardInterval as soon as a
        // successful claim arrives, before any other field is applied.
        Config.instance.SelectedPlayCharacter.SetFieldOfHonorRewardRemainTime(Config.instance.FOH.RankingRewardInterval);
        // Experience is always taken from the response, but the level-dependent fields below are
        // copied only when the level changed.
        Config.instance.SelectedPlayCharacter.Experience = fieldOfHonorRankingRewardReceiveResponseBody.exp;
        // Stat points and the four stats are overwritten only when the server's level differs from
        // the local one, so the level-up effect and _view.SetLevel run only in that case. For
        // example, a local level of 10 and a response level of 11 copies every stat and plays the
        // effect. A response level of 10 leaves the local stats as they were.
        if (fieldOfHonorRankingRewardReceiveResponseBody.level != Config.instance.SelectedPlayCharacter.Level)
        {
            Config.instance.SelectedPlayCharacter.Level = fieldOfHonorRankingRewardReceiveResponseBody.level;
            Config.instance.SelectedPlayCharacter.StatPoint = fieldOfHonorRankingRewardReceiveResponseBody.statPoint;
            Config.instance.SelectedPlayCharacter.StatStamina = fieldOfHonorRankingRewardReceiveResponseBody.statStamina;
            Config.instance.SelectedPlayCharacter.StatStrength = fieldOfHonorRankingRewardReceiveResponseBody.statStrength;
            Config.instance.SelectedPlayCharacter.StatAgility = fieldOfHonorRankingRewardReceiveResponseBody.statAgility;
            Config.instance.SelectedPlayCharacter.StatIntelligence = fieldOfHonorRankingRewardReceiveResponseBody.statIntelligence;
            InGameController.Inst.PlayLevelupEffect(Config.instance.SelectedPlayCharacter.CharacterAccountId);
            _view.SetLevel();
        }
        // Lists every inventory slot the reward touched; each entry is applied according to its
        // inventoryItemType.
        PDInventorySlot[] changedSlots = fieldOfHonorRankingRewardReceiveResponseBody.changedInventorySlots;

        for (int i = 0; i < changedSlots.Length; i++)
        {
            // Type 0 means the slot was emptied. RemoveAll drops every local slot with that
            // number, so duplicate entries for the slot are removed as well.
            if (changedSlots[i].inventoryItemType == 0)    //아이템 제거
            {
                Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll(item => item.SlotNo == changedSlots[i].slotNo);
            }
            else if (changedSlots[i].inventoryItemType == 1)    //펫
            {
                // Pet entries are skipped, so this handler leaves the pet inventory unchanged.
                continue;
            }
            else if (changedSlots[i].inventoryItemType == 2)    //소지아이템
            {
                // An existing slot is replaced rather than edited in place. The old slot is found
                // and removed, then a new InventorySlot built from the response is appended, so
                // the refreshed slot moves to the end of InventoryList.
                InventorySlot item = Config.instance.SelectedPlayCharacter.InventoryList.Find(slot => slot.SlotNo == changedSlots[i].slotNo);
                if (item != null)
                {
                    Config.instance.SelectedPlayCharacter.InventoryList.Remove(item);
                }

                HeroItem SlotItem = new HeroItem();
                SlotItem.ItemId = changedSlots[i].cm_itemId;
                SlotItem.Owned = changedSlots[i].cm_owned;

                item = new InventorySlot();
                item.SlotItem = SlotItem;
                item.SlotNo = changedSlots[i].slotNo;
                item.SlotItemType = changedSlots[i].inventoryItemType;
                // cm_count is the server's total for the slot, not the amount gained.
                item.Count = changedSlots[i].cm_count;
                Config.instance.SelectedPlayCharacter.InventoryList.Add(item);

                // SlotItem was assigned a HeroItem just above, so this cast returns that same
                // object and Item.ItemType can be read from it.
                HeroItem heroItem = item.SlotItem as HeroItem;

                // When IsItemUsePopup accepts the item type, the new slot is also appended to
                // MarbleInventorySlotList. Nothing in this method removes entries from that list.
                if (IsItemUsePopup(heroItem.Item.ItemType))  //마블용 슬롯 리스트
                {
                    MarbleInventorySlotList.Add(item);
                }

                //캐릭터 기능
                if (SlotItem.ItemId == 27001 || SlotItem.ItemId == 27002)
                {
                    // The character button is refreshed only when the added item id is one of
                    // these two values.
                    _view.UpdateCharacterButton();
                }
                // The toast shows the item name and item.Count, the slot's total after the reward.
                // For example, a slot going from 3 to 5 shows 5.
                _view.DisplayToastMessage(string.Format(Config.instance.Dic["A07_TXT_121"], SlotItem.Item.Name, item.Count), 0, ToastPosition.Center);
            }



        }
        // Runs once after all slots have been applied, whether or not any slot was added.
        _view.OpenMarblePopup();
        _view.UpdateFieldOfHonorRankingRewardReceive();
    }

    #endregion Field Of Honor

    #region Abyss Tower
    /// <summary>
    /// The request body has no fields; the reply carries the top ranking floor.
    /// </summary>
    public void SendAbyssTowerInfo()
    {
        AbyssTowerInfoCommandBody abyssTowerInfoCommandBody = new AbyssTowerInfoCommandBody();
        SendGenericCommand(abyssTowerInfoCommandBody, ClientCommon.ClientCommandName.AbyssTowerInfo
            , true, false);
    }

    public void ResponseAbyssTowerInfo(AbyssTowerInfoResponseBody abyssTowerInfoResponseBody)
    {
        // Only the view receives topRankingFloor; no local character field is written.
        _view.UpdateAbyssTowerInfo(abyssTowerInfoResponseBody.topRankingFloor);
    }

    /// <summary>
    /// The sweep request carries no parameters; the reply's gold, star essence and slot changes are
    /// applied by ResponseAbyssTowerSweep.
    /// </summary>
    public void SendAbyssTowerSweep()
    {
        AbyssTowerSweepCommandBody abyssTowerSweepCommandCommandBody = new AbyssTowerSweepCommandBody();
        SendGenericCommand(abyssTowerSweepCommandCommandBody, ClientCommon.ClientCommandName.AbyssTowerSweep
            , true, false);
    }

    /// <summary>
    /// Each toast amount is computed before the local value is overwritten: the new total minus the
    /// old one. For example, an OwnGold of 1000 and a response of 1500 shows 500 and then stores
    /// 1500. If the assignment came first, the toast would show 0.
    /// </summary>
    public void ResponseAbyssTowerSweep(AbyssTowerSweepResponseBody abyssTowerSweepResponsebody)
    {
        //돈 획득
        _view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_070"], abyssTowerSweepResponsebody.ownGold - Config.instance.SelectedPlayCharacter.OwnGold), 0, ToastPosition.Center);
        //인벤 변경
        Config.instance.SelectedPlayCharacter.OwnGold = abyssTowerSweepResponsebody.ownGold;

        // Star essence follows the same order: the toast shows the difference first, then the new
        // total replaces StarEssense.
        _view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_123"], abyssTowerSweepResponsebody.starEssense - Config.instance.SelectedPlayCharacter.StarEssense), 0, ToastPosition.Center);
        //star
        Config.instance.SelectedPlayCharacter.StarEssense = abyssTowerSweepResponsebody.starEssense;

        // The entry is copied into a local variable on each pass, so the lambdas below capture the
        // entry for this iteration.
        for (int loopCount = 0; loopCount < abyssTowerSweepResponsebody.changedInventorySlots.Length; loopCount++)
        {
            PDInventorySlot pdInventorySlot = abyssTowerSweepResponsebody.changedInventorySlots[loopCount];
            if (pdInventorySlot.inventoryItemType == 0)    //아이템 제거
            {
                // Type 0 clears the slot, removing every local slot with that number.
                Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll(a => a.SlotNo == pdInventorySlot.slotNo);
            }
            else if (pdInventorySlot.inventoryItemType == 1)    //펫
            {
                // Pet entries are not handled by this sweep response.
                continue;
            }
            else if (pdInventorySlot.inventoryItemType == 2)    //소지아이템
            {
                // count holds the slot's previous quantity only when the slot already held the
                // same item id; otherwise it stays 0. This makes the toast below show the gain
                // rather than the total.
                var slot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == pdInventorySlot.slotNo);
                var count = 0;
                if (slot != null)
                {
                    // For example, a slot with 4 of item X and a response of 7 of X gives count 4
                    // and a toast of 3. If the slot held a different item, count stays 0 and the
                    // toast shows 7.
                    if (slot.SlotItemId == pdInventorySlot.cm_itemId)
                    {
                        count = slot.Count;
                    }
                    Config.instance.SelectedPlayCharacter.InventoryList.Remove(slot);
                }
                // The rebuilt slot is appended at the end of InventoryList, as in the ranking
                // reward handler.
                Config.instance.SelectedPlayCharacter.InventoryList.Add(new InventorySlot()
                {
                    SlotNo = pdInventorySlot.slotNo,
                    SlotItemType = pdInventorySlot.inventoryItemType,
                    SlotItem = new HeroItem()
                    {
                        ItemId = pdInventorySlot.cm_itemId,
                        Owned = pdInventorySlot.cm_owned
                    },
                    Count = pdInventorySlot.cm_count
                });
                //캐릭터 기능
                if (pdInventorySlot.cm_itemId == 27001 || pdInventorySlot.cm_itemId == 27002)
                {
                    _view.UpdateCharacterButton();
                }
                // The item name comes from Config.instance.ItemList by cm_itemId, and the amount
                // shown is cm_count minus the previous count worked out above.
                _view.DisplayToastMessage(string.Format(Config.instance.Dic["A07_TXT_121"], (Config.instance.ItemList.Find(a => a.ItemId == pdInventorySlot.cm_itemId).Name).ToString(), pdInventorySlot.cm_count - count), 0, ToastPosition.Center);
            }
        }

        // The sweep counter is increased locally by one for each successful response; it is not
        // read from the server.
        Config.instance.SelectedPlayCharacter.AbyssTowerSweepCount++;
        _view.UpdateAbyssTowerSweep();
    }
    #endregion Abyss Tower

    #region Pet
    public void SendEquipPet(string sAccountHeroPetId)
    {
        EquipPetCommandBody equipPetCommandBody = new EquipPetCommandBody();
        // The pet id arrives as a string and is parsed into a Guid; System.Guid throws
        // FormatException on a malformed string.
        equipPetCommandBody.accountHeroPetId = new System.Guid(sAccountHeroPetId);
        SendGenericCommand(equipPetCommandBody, ClientCommon.ClientCommandName.EquipPet
            , true, false);
    }
    public void ResponseEquipPet(EquipPetResponseBody equipPetResponseBody)
    {
        // The view is updated with the returned slot id first. The auto-equip block below runs
        // only when MainQuestId is 13 and no equipped pet matches ActivatedAccountHeroPetId.
        _view.UpdateEquipPet(equipPetResponseBody.placedPetSlotId);

        if (Config.instance.SelectedPlayCharacter.MainQuestId == 13)
        {
            if (Config.instance.SelectedPlayCharacter.EquippedPetList.Find(ep => ep.HeroPet.AccountHeroPetId == Config.instance.SelectedPlayCharacter.ActivatedAccountHeroPetId) == null)
            {
                // Looks up the inventory slot for m_sAccountHeroPetId; the lookup happens before
                // the emptiness check below.
                PetInventorySlot petInventorySlot1 = Config.instance.SelectedPlayCharacter.PetInventorySlotList.Find(pi => pi.HeroPet.AccountHeroPetId == m_sAccountHeroPetId);
                // With a non-empty m_sAccountHeroPetId, the pet is moved locally from the pet
                // inventory to EquippedPetList at the slot the server returned. A participate
                // request follows, and ResponseParticipatePet later uses and clears the id. With
                // an empty id, only a log line is written.
                if (m_sAccountHeroPetId != string.Empty)
                { 
                    EquippedPet myEP = new EquippedPet(equipPetResponseBody.placedPetSlotId, petInventorySlot1.HeroPet);
                    Config.instance.SelectedPlayCharacter.EquippedPetList.Add(myEP);
                    Config.instance.SelectedPlayCharacter.PetInventorySlotList.Remove(petInventorySlot1);

                    // Chains a participate request for the same slot, so the auto-equipped pet
                    // also becomes the active pet.
                    SendParticipatePet(equipPetResponseBody.placedPetSlotId);
                }
                else
                {
                    Debug.Log("퀘스트 진행중 펫 자동장착이 아닙니다.");
                }
            }
        }
    }

    public void SendUnEquipPet(int nEquippedPetSlotId)
    {
        UnequipPetCommandBody unequipPetCommandBody = new UnequipPetCommandBody();
        // The server identifies the pet to unequip by its equip slot id, not by the pet's Guid.
        unequipPetCommandBody.placedPetSlotId = nEquippedPetSlotId;
        SendGenericCommand(unequipPetCommandBody, ClientCommon.ClientCommandName.UnequipPet
            , true, false);
    }
    public void ResponseUnEquipPet(UnequipPetResponseBody unequipPetResponseBody)
    {
        // The slot is matched by placedPetInventorySlotNo from the response, and that slot is
        // removed from PetInventorySlotList before the view is told the same number.
        PetInventorySlot petInventorySlot = Config.instance.SelectedPlayCharacter.PetInventorySlotList.Find(pi => pi.SlotNo == unequipPetResponseBody.placedPetInventorySlotNo);

        Config.instance.SelectedPlayCharacter.PetInventorySlotList.Remove(petInventorySlot);
        _view.UpdateUnEquipPet(unequipPetResponseBody.placedPetInventorySlotNo);
    }

    public void SendParticipatePet(int nEquippedPetSlotId)
    {
        ParticipatePetCommandBody participatePetCommandBody = new ParticipatePetCommandBody();
        // Participation is requested by equip slot id; ResponseEquipPet also calls this to chain
        // the auto-equip flow.
        participatePetCommandBody.placedPetSlotId = nEquippedPetSlotId;
        SendGenericCommand(participatePetCommandBody, ClientCommon.ClientCommandName.ParticipatePet
            , true, false);
    }

    public void ResponseParticipatePet(ParticipatePetResponseBody participateResponseBody)
    {
        //펫 자동 장착 이후 펫 착용시 모델  바뀌지 않는 현상 수정
        if (m_sAccountHeroPetId != string.Empty)
        {
            InGameController.Inst.UpdatePlayerParticipatePet(m_sAccountHeroPetId);

            m_sAccountHeroPetId = string.Empty;
        }

        _view.UpdateParticipatePet();
    }

    public void SendUnParticipatePet()
    {
        UnparticipatePetCommandBody unparticipatePetCommandBody = new UnparticipatePetCommandBody();
        SendGenericCommand(unparticipatePetCommandBody, ClientCommon.ClientCommandName.UnparticipatePet
            , true, false);
    }
    /// <summary>
    /// Takes no response body: it clears the local player's pet through InGameController and then
    /// refreshes the view.
    /// </summary>
    public void ResponseUnParticipatePet()
    {
        InGameController.Inst.UpdatePlayerUnParticipatePet();
        _view.UpdateUnParticipatePet();
    }

    public void SendDisassemblePet(List<int> disassemblePetList)
    {
        DisassemblePetCommandBody disassemblePetCommandBody = new DisassemblePetCommandBody();
        // Pet inventory slot numbers are turned into pet Guids through PetInventorySlotList. The
        // array keeps the input order and length; for example, slots [3, 7] give two Guids in that
        // order.
        System.Guid[] requestAccountHeroPetIds = new System.Guid[disassemblePetList.Count];
        for (int nCount = 0; nCount < disassemblePetList.Count; nCount++)
        {
            requestAccountHeroPetIds[nCount] = new System.Guid(Config.instance.SelectedPlayCharacter.PetInventorySlotList.Find(pi => pi.SlotNo == disassemblePetList[nCount]).HeroPet.AccountHeroPetId);
        }
        disassemblePetCommandBody.accountHeroPets = requestAccountHeroPetIds;
        SendGenericCommand(disassemblePetCommandBody, ClientCommon.ClientCommandName.DisassemblePet
            , true, false);
    }

    public void ResponseDisassemblePet(DisassemblePetResponseBody disassemblePetResponseBody)
    {
        // Only the heart total is taken from the response; this handler does not edit the pet
        // lists.
        Config.instance.SelectedPlayCharacter.Heart = disassemblePetResponseBody.heart;
        _view.UpdateDisassemblePet();
    }
    public void ResponseDiaDisassemblePet(DisassemblePetDiaResponseBody disassemblePetDiaResponseBody)
    {
        // The dia version also applies the returned dia through SetDia before refreshing the view.
        Config.instance.SelectedPlayCharacter.Heart = disassemblePetDiaResponseBody.heart;
        Config.instance.SelectedPlayCharacter.SetDia(disassemblePetDiaResponseBody.dia);
        _view.UpdateDiaDisassemblePe();
    }

    public void SendDiaDisassemblePet(List<int> disassemblePetList)
    {
        DisassemblePetDiaCommandBody disassemblePetCommandBody = new DisassemblePetDiaCommandBody();
        // Maps slot numbers to Guids in the same way as SendDisassemblePet, but sends the
        // DisassemblePetDia command.
        System.Guid[] requestAccountHeroPetIds = new System.Guid[disassemblePetList.Count];
        for (int nCount = 0; nCount < disassemblePetList.Count; nCount++)
        {
            requestAccountHeroPetIds[nCount] = new System.Guid(Config.instance.SelectedPlayCharacter.PetInventorySlotList.Find(pi => pi.SlotNo == disassemblePetList[nCount]).HeroPet.AccountHeroPetId);
        }
        disassemblePetCommandBody.accountHeroPets = requestAccountHeroPetIds;
        SendGenericCommand(disassemblePetCommandBody, ClientCommon.ClientCommandName.DisassemblePetDia
            , true, false);
    }

    public void SendLevelUpPet(string accountHeroPetId)
    {
        // The target id is stored before sending because ResponseLevelUpPet uses it to find the
        // pet. A second call before the reply overwrites it, and the reply is then applied to the
        // newer id.
        m_accountHeroPetId = accountHeroPetId;
        LevelUpPetCommandBody levelUpPetCommandBody = new LevelUpPetCommandBody();
        levelUpPetCommandBody.targetAccountHeroPetId = new System.Guid(accountHeroPetId);
        SendGenericCommand(levelUpPetCommandBody, ClientCommon.ClientCommandName.LevelUpPet
            , true, false);
    }

    public void ResponseLevelUpPet(LevelUpPetResponseBody levelUpPetResponseBody)
    {
        Config.instance.SelectedPlayCharacter.Heart = levelUpPetResponseBody.heart;
        // Only equipped pets are updated. If the pet is not in EquippedPetList, only the heart
        // total and the view change, and the view still receives the new level.
        EquippedPet equippedPet = Config.instance.SelectedPlayCharacter.EquippedPetList.Find(a => a.HeroPet.AccountHeroPetId == m_accountHeroPetId);
        if (equippedPet != null)
        {
            equippedPet.HeroPet.Owned = levelUpPetResponseBody.owned;
            equippedPet.HeroPet.SetLevel(levelUpPetResponseBody.level);
        }
        _view.UpdateLevelUpPet(levelUpPetResponseBody.level);
    }

    /// <summary>
    /// Covers other heroes: the server event names the hero and pet, and the in-game controller
    /// updates that user's displayed pet.
    /// </summary>
    public void EventParticipatePet(ClientCommon.ServerEventBody.SEBParticipatePetEventBody participatePetEventBody)
    {
        InGameController.Inst.UpdateUserParticipatePet(participatePetEventBody.accountHeroId, participatePetEventBody.petId);
    }

    public void EventUnParticipatePet(ClientCommon.ServerEventBody.SEBUnParticipatePetEventBody unparticipatePetEventBody)
    {
        // Unparticipation reuses the same update call, passing 0 as the pet id.
        InGameController.Inst.UpdateUserParticipatePet(unparticipatePetEventBody.accountHeroId, 0);
    }


    #endregion Pet
    #region Bead
    public void SendBeadMakeOne()
    {
        BeadMakeOneCommandBody beadMakeOneCommandBody = new BeadMakeOneCommandBody();
        SendGenericCommand(beadMakeOneCommandBody, ClientCommon.ClientCommandName.BeadMakeOne
            , true, false);
    }
    public void ResponseBeadMakeOne(BeadMakeOneResponseBody beadMakeOneResponseBody)
    {
        // Bead powder and the next make step come straight from the response.
        Config.instance.SelectedPlayCharacter.BeadPowder = beadMakeOneResponseBody.beadPowder;
        Config.instance.SelectedPlayCharacter.BeadMakeStepId = beadMakeOneResponseBody.NextBeadMakeStepId;

        ClientCommon.PacketData.PDAccountHeroBead accountHeroBead = beadMakeOneResponseBody.accountHeroBead;
        // The bead's Guid is stored as a string; SendBeadEnchant and ResponseBeadArrangeInventory
        // later find beads by comparing these strings.
        HeroBead heroBead = new HeroBead(accountHeroBead.accountHeroBeadId.ToString(), accountHeroBead.exp, accountHeroBead.beadLevel, accountHeroBead.beadId, accountHeroBead.beadRankId);
        Config.instance.SelectedPlayCharacter.BeadInventoryList.Add(new BeadInventorySlot(accountHeroBead.slotNo, heroBead));
        // Each created bead gets a toast with its level name and a fixed count of 1.
        _view.DisplayToastMessage(string.Format(Config.instance.Dic["A31_TXT_066"], heroBead.BeadLevel.Name, 1), 0, ToastPosition.Center);
        _view.UpdateBeadMakeOne(accountHeroBead.slotNo);

    }

    public void SendBeadMakeDozen()
    {
        // A single request; the reply may return several beads, all of which are handled in
        // ResponseBeadMakeDozen.
        BeadMakeDozenCommandBody beadMakeDozenCommandBody = new BeadMakeDozenCommandBody();
        SendGenericCommand(beadMakeDozenCommandBody, ClientCommon.ClientCommandName.BeadMakeDozen
            , true, false);
    }

    public void ResponseBeadMakeDozen(BeadMakeDozenResponseBody beadMakeDozenResponseBody)
    {
        // Collects the slot numbers of the new beads in response order so the view can refresh all
        // of them in one call after the loop.
        List<int> slotList = new List<int>();
        slotList.Clear();
        Config.instance.SelectedPlayCharacter.BeadPowder = beadMakeDozenResponseBody.beadPowder;
        Config.instance.SelectedPlayCharacter.BeadMakeStepId = beadMakeDozenResponseBody.NextBeadMakeStepId;
        for (int nCount = 0; nCount < beadMakeDozenResponseBody.accountHeroBeads.Length; nCount++)
        {
            ClientCommon.PacketData.PDAccountHeroBead accountHeroBead = beadMakeDozenResponseBody.accountHeroBeads[nCount];
            HeroBead heroBead = new HeroBead(accountHeroBead.accountHeroBeadId.ToString(), accountHeroBead.exp, accountHeroBead.beadLevel, accountHeroBead.beadId, accountHeroBead.beadRankId);
            Config.instance.SelectedPlayCharacter.BeadInventoryList.Add(new BeadInventorySlot(accountHeroBead.slotNo, heroBead));
            // One toast is shown for each returned bead, each with a count of 1.
            _view.DisplayToastMessage(string.Format(Config.instance.Dic["A31_TXT_066"], heroBead.BeadLevel.Name, 1), 0, ToastPosition.Center);
            slotList.Add(accountHeroBead.slotNo);
        }
        _view.UpdateBeadMakeDozen(slotList);
    }

    public void SendBeadEquip(int nSlotNo)
    {
        BeadEquipCommandBody beadEquipCommandBody = new BeadEquipCommandBody();
        // Equipping is requested by bead inventory slot number; the reply returns the socket id
        // used.
        beadEquipCommandBody.slotNo = nSlotNo;
        SendGenericCommand(beadEquipCommandBody, ClientCommon.ClientCommandName.BeadEquip
            , true, false);
    }

    public void ResponseBeadEquip(BeadEquipResponseBody beadEquipResponseBody)
    {
        // Only the view is told the socket id; the local bead lists are not changed here.
        _view.UpdateBeadEquip(beadEquipResponseBody.socketId);
    }

    public void SendBeadUnEquip(int nSocketId)
    {
        BeadUnEquipCommandBody beadUnEquipCommandBody = new BeadUnEquipCommandBody();
        beadUnEquipCommandBody.socketId = nSocketId;
        SendGenericCommand(beadUnEquipCommandBody, ClientCommon.ClientCommandName.BeadUnEquip
            , true, false);
    }

    public void ResponseBeadUnEquip(BeadUnEquipResponseBody beadUnEquipResponseBody)
    {
        // The reply gives the inventory slot the unequipped bead went to, and only the view
        // receives it.
        _view.UpdateBeadUnEquip(beadUnEquipResponseBody.slotNo);
    }

    public void SendBeadArrangeInventory()
    {
        BeadArrangeInventoryCommandBody beadArrangeInventoryCommandBody = new BeadArrangeInventoryCommandBody();
        SendGenericCommand(beadArrangeInventoryCommandBody, ClientCommon.ClientCommandName.BeadArrangeInventory
            , true, false);
    }

    public void ResponseBeadArrangeInventory(BeadArrangeInventoryResponseBody beadArrangeInventoryResponseBody)
    {
        // The copy is taken before the list is cleared, so the HeroBead objects can still be found
        // by id during the rebuild. Without it, Find would search an empty list.
        List<BeadInventorySlot> copySlotList = new List<BeadInventorySlot>(Config.instance.SelectedPlayCharacter.BeadInventoryList);

        // The Guids are turned into strings so they can be compared with the string
        // AccountHeroBeadId.
        string[] accountHeroBeadIds = new string[beadArrangeInventoryResponseBody.accountHeroBeadIds.Length];

        for (int nCount = 0; nCount < accountHeroBeadIds.Length; nCount++)
        {
            accountHeroBeadIds[nCount] = beadArrangeInventoryResponseBody.accountHeroBeadIds[nCount].ToString();
        }

        Config.instance.SelectedPlayCharacter.BeadInventoryList.Clear();

        // The inventory is rebuilt so that each bead's slot number equals its position in the
        // server's order. For example, ids [B, A] put B in slot 0 and A in slot 1. Local beads
        // missing from the server's list are not added back.
        for (int nCount = 0; nCount < accountHeroBeadIds.Length; nCount++)
        {
            BeadInventorySlot beadInventorySlot = new BeadInventorySlot(nCount, copySlotList.Find(bi => bi.HeroBead.AccountHeroBeadId == accountHeroBeadIds[nCount]).HeroBead);
            Config.instance.SelectedPlayCharacter.BeadInventoryList.Add(beadInventorySlot);
        }
        _view.UpdateBeadArrangeInventory();
    }

    public void SendBeadMakeStepChange()
    {
        BeadMakeStepChangeCommandBody beadMakeStepChangeCommandBody = new BeadMakeStepChangeCommandBody();
        SendGenericCommand(beadMakeStepChangeCommandBody, ClientCommon.ClientCommandName.BeadMakeStepChange
            , true, false);
    }

    public void ResponseBeadMakeStepChange(BeadMakeStepChangeResponseBody beadMakeStepChangeResponseBody)
    {
        // Changing the make step spends dia; both the dia total and the new step id come from the
        // response.
        Config.instance.SelectedPlayCharacter.SetDia(beadMakeStepChangeResponseBody.dia);
        Config.instance.SelectedPlayCharacter.BeadMakeStepId = beadMakeStepChangeResponseBody.beadMakeStepId;
        _view.UpdateBeadMakeStepChange();
    }

    public void SendBeadEnchant(string accountHeroBeadId, List<int> materialList)
    {
        BeadEnchantCommandBody beadEnchantCommandBody = new BeadEnchantCommandBody();
        // materialList holds bead inventory slot numbers, which are mapped to Guids in order. The
        // target bead is passed separately as its id string.
        System.Guid[] materialBeadIds = new System.Guid[materialList.Count];
        Debug.Log(materialList.Count);
        for (int nCount = 0; nCount < materialList.Count; nCount++)
        {
            materialBeadIds[nCount] = new System.Guid(Config.instance.SelectedPlayCharacter.BeadInventoryList.Find(bi => bi.SlotNo == materialList[nCount]).HeroBead.AccountHeroBeadId);
        }
        beadEnchantCommandBody.beadId = new System.Guid(accountHeroBeadId);
        beadEnchantCommandBody.materialBeadIds = materialBeadIds;

        SendGenericCommand(beadEnchantCommandBody, ClientCommon.ClientCommandName.BeadEnchant
            , true, false);
    }

    public void ResponseBeadEnchant(BeadEnchantResponseBody beadEnchantResponseBody)
    {
        // Only logs and forwards the new exp and level to the view; the local HeroBead is not
        // changed here.
        Debug.Log("Bead Level : " + beadEnchantResponseBody.level + " Bead Exp : " + beadEnchantResponseBody.exp);
        _view.UpdateBeadEnchant(beadEnchantResponseBody.exp, beadEnchantResponseBody.level);
    }

    public void SendPetSlotExtend(int nSlotId)
    {
        PetSlotExtendCommandBody petSlotExtendCommandBody = new PetSlotExtendCommandBody();
        petSlotExtendCommandBody.slotId = nSlotId;
        SendGenericCommand(petSlotExtendCommandBody, ClientCommon.ClientCommandName.PetSlotExtend
            , true, false);
    }

    /// <summary>
    /// Receives the dia total directly. The equip slot count is increased locally by one for each
    /// successful response.
    /// </summary>
    public void ResponsePetSlotExtend(int nDia)
    {
        Config.instance.SelectedPlayCharacter.PetEquipSlotCount++;
        Config.instance.SelectedPlayCharacter.SetDia(nDia);
        _view.UpdatePetSlotExtend();
    }

    public void SendBeadSocketExtend(int nSocketId)
    {
        BeadSocketExtendCommandBody beadSocketExtendCommandBody = new BeadSocketExtendCommandBody();
        beadSocketExtendCommandBody.socketId = nSocketId;
        SendGenericCommand(beadSocketExtendCommandBody, ClientCommon.ClientCommandName.BeadSocketExtend
            , true, false);
    }

    /// <summary>
    /// Same pattern as ResponsePetSlotExtend: the socket count is increased locally by one, and dia
    /// is taken from the server.
    /// </summary>
    public void ResponseBeadSocketExtend(int nDia)
    {
        Config.instance.SelectedPlayCharacter.BeadSocketCount++;
        Config.instance.SelectedPlayCharacter.SetDia(nDia);
        _view.UpdateBeadSocketExtend();
    }
    #endregion Bead


    #region Praise
    public void SendArenaGoldPraise()
    {
        ArenaGoldPraiseCommandBody arenaGoldPraiseCommandBody = new ArenaGoldPraiseCommandBody();

        SendGenericCommand(arenaGoldPraiseCommandBody, ClientCommon.ClientCommandName.ArenaGoldPraise
            , true, false);
    }

    public void ResponseArenaGoldPraise(ArenaGoldPraiseResponseBody response)
    {

        // TotalLevel is read before any field is overwritten, so UpdateMyInfo receives the value
        // from before the praise.
        int nTotalLevel = Config.instance.SelectedPlayCharacter.TotalLevel;

        Config.instance.SelectedPlayCharacter.Experience = response.exp;
        Config.instance.SelectedPlayCharacter.FamePoint = response.famePoint;
        Config.instance.SelectedPlayCharacter.Gold = response.gold;

        AccountHero myAccountHero = Config.instance.SelectedPlayCharacter.MyAccountHero;
        int level = response.level;
        // The level is written to both SelectedPlayCharacter and MyAccountHero so the two stay
        // equal.
        Config.instance.SelectedPlayCharacter.Level = level;
        myAccountHero.Level = level;

        Config.instance.SelectedPlayCharacter.OwnGold = response.ownGold;
        Config.instance.SelectedPlayCharacter.StatAgility = response.statAgility;
        Config.instance.SelectedPlayCharacter.StatIntelligence = response.statIntelligence;
        Config.instance.SelectedPlayCharacter.StatPoint = response.statPoint;
        Config.instance.SelectedPlayCharacter.StatStamina = response.statStamina;
        Config.instance.SelectedPlayCharacter.StatStrength = response.statStrength;
        // Marks the arena praise as used. The guild battlefield handlers clear
        // PossibleGuildBattlefieldStatuePraise instead.
        Config.instance.SelectedPlayCharacter.PossiblePraise = false;

        UpdateMyInfo(nTotalLevel);
        // The view gets the reward amounts (rewardExp and rewardFamePoint), while the totals were
        // stored above.
        _view.UpdateGoldPraise(response.rewardExp, response.rewardFamePoint);

        _view.UpdateTrainingNotice();
    }
    
    public void SendGuildBattlefieldGoldPraise()
    {
        GuildBattlefieldGoldPraiseCommandBody guildBattlefieldGoldPraiseCommandBody = new GuildBattlefieldGoldPraiseCommandBody();

        SendGenericCommand(guildBattlefieldGoldPraiseCommandBody, ClientCommon.ClientCommandName.GuildBattlefieldGoldPraise
            , true, false);
    }

    public void ResponseGuildBattlefieldGoldPraise(GuildBattlefieldGoldPraiseResponseBody response)
    {

        // Same steps as the arena gold praise, except that the guild statue flag is cleared at the
        // end.
        int nTotalLevel = Config.instance.SelectedPlayCharacter.TotalLevel;

        Config.instance.SelectedPlayCharacter.Experience = response.exp;
        Config.instance.SelectedPlayCharacter.FamePoint = response.famePoint;
        Config.instance.SelectedPlayCharacter.Gold = response.gold;

        AccountHero myAccountHero = Config.instance.SelectedPlayCharacter.MyAccountHero;
        int level = response.level;
        Config.instance.SelectedPlayCharacter.Level = level;
        myAccountHero.Level = level;

        Config.instance.SelectedPlayCharacter.OwnGold = response.ownGold;
        Config.instance.SelectedPlayCharacter.StatAgility = response.statAgility;
        Config.instance.SelectedPlayCharacter.StatIntelligence = response.statIntelligence;
        Config.instance.SelectedPlayCharacter.StatPoint = response.statPoint;
        Config.instance.SelectedPlayCharacter.StatStamina = response.statStamina;
        Config.instance.SelectedPlayCharacter.StatStrength = response.statStrength;
        Config.instance.SelectedPlayCharacter.PossibleGuildBattlefieldStatuePraise = false;

        UpdateMyInfo(nTotalLevel);
        _view.UpdateGoldPraise(response.rewardExp, response.rewardFamePoint);

        _view.UpdateTrainingNotice();
    }

    public void SendArenaUnOwnDiaPraise()
    {
        ArenaUnOwnDiaPraiseCommandBody arenaUnOwnDiaPraiseCommandBody = new ArenaUnOwnDiaPraiseCommandBody();

        SendGenericCommand(arenaUnOwnDiaPraiseCommandBody, ClientCommon.ClientCommandName.ArenaUnOwnDiaPraise
            , true, false);
    }

    public void ResponseArenaUnOwnDiaPraise(ArenaUnOwnDiaPraiseResponseBody response)
    {

        // The dia variant applies dia through SetDia and leaves the Gold and OwnGold fields
        // untouched.
        int nTotalLevel = Config.instance.SelectedPlayCharacter.TotalLevel;

        Config.instance.SelectedPlayCharacter.SetDia(response.dia);
        Config.instance.SelectedPlayCharacter.Experience = response.exp;
        Config.instance.SelectedPlayCharacter.FamePoint = response.famePoint;        

        AccountHero myAccountHero = Config.instance.SelectedPlayCharacter.MyAccountHero;
        int level = response.level;
        Config.instance.SelectedPlayCharacter.Level = level;
        myAccountHero.Level = level;

        Config.instance.SelectedPlayCharacter.StatAgility = response.statAgility;
        Config.instance.SelectedPlayCharacter.StatIntelligence = response.statIntelligence;
        Config.instance.SelectedPlayCharacter.StatPoint = response.statPoint;
        Config.instance.SelectedPlayCharacter.StatStamina = response.statStamina;
        Config.instance.SelectedPlayCharacter.StatStrength = response.statStrength;
        // Clears the arena praise flag, as the arena gold praise does.
        Config.instance.SelectedPlayCharacter.PossiblePraise = false;

        UpdateMyInfo(nTotalLevel);
        _view.UpdateUnOwnDiaPraise(response.rewardExp, response.rewardFamePoint);

        _view.UpdateTrainingNotice();
    }
    
    public void SendGuildBattlefieldUnOwnDiaPraise()
    {
        GuildBattlefieldUnOwnDiaPraiseCommandBody guildBattlefieldUnOwnDiaPraiseCommandBody = new GuildBattlefieldUnOwnDiaPraiseCommandBody();

        SendGenericCommand(guildBattlefieldUnOwnDiaPraiseCommandBody, ClientCommon.ClientCommandName.GuildBattlefieldUnOwnDiaPraise
            , true, false);
    }

    public void ResponseGuildBattlefieldUnOwnDiaPraise(GuildBattlefieldUnOwnDiaPraiseResponseBody response)
    {

        // Same as the arena dia praise except for the flag cleared below.
        int nTotalLevel = Config.instance.SelectedPlayCharacter.TotalLevel;

        Config.instance.SelectedPlayCharacter.SetDia(response.dia);
        Config.instance.SelectedPlayCharacter.Experience = response.exp;
        Config.instance.SelectedPlayCharacter.FamePoint = response.famePoint;        

        AccountHero myAccountHero = Config.instance.SelectedPlayCharacter.MyAccountHero;
        int level = response.level;
        Config.instance.SelectedPlayCharacter.Level = level;
        myAccountHero.Level = level;

        Config.instance.SelectedPlayCharacter.StatAgility = response.statAgility;
        Config.instance.SelectedPlayCharacter.StatIntelligence = response.statIntelligence;
        Config.instance.SelectedPlayCharacter.StatPoint = response.statPoint;
        Config.instance.SelectedPlayCharacter.StatStamina = response.statStamina;
        Config.instance.SelectedPlayCharacter.StatStrength = response.statStrength;
        Config.instance.SelectedPlayCharacter.PossibleGuildBattlefieldStatuePraise = false;

        UpdateMyInfo(nTotalLevel);
        _view.UpdateUnOwnDiaPraise(response.rewardExp, response.rewardFamePoint);

        _view.UpdateTrainingNotice();
    }
    #endregion Praise
    
    public void SendPingLogAdd(int nMax, int nMin, float fAvg)
    {
        PingLogAddCommandBody pingLogAddCommandBody = new PingLogAddCommandBody();
        // Sends the caller's maximum, minimum and average ping values as given.
        pingLogAddCommandBody.pingMax = nMax;
        pingLogAddCommandBody.pingMin = nMin;
        pingLogAddCommandBody.pingAvg = fAvg;
        SendGenericCommand(pingLogAddCommandBody, ClientCommon.ClientCommandName.PingLogAdd, true, false);
    }
    public void UpdatePingLogAdd(PingLogAddResponseBody response)
    {
        // The response is only logged.
        Debug.Log("UpdatePingLogAdd");
    }

    public void SendSetPvpMode(int nPvpModeId)
    {
        // The requested mode is stored before sending, so m_nPvpModeId holds it even before any
        // reply arrives.
        m_nPvpModeId = nPvpModeId;
        SetPvpModeCommandBody setPvpModeCommandBody = new SetPvpModeCommandBody();
        setPvpModeCommandBody.pvpModeId = nPvpModeId;
        SendGenericCommand(setPvpModeCommandBody, ClientCommon.ClientCommandName.SetPvpMode,
            true, false);
    }
    #endregion Command
}
