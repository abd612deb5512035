/*
 * Sends mount, event, review and costume commands to the server and applies the replies to the
 * client-side state held in Config.instance. Each Send method fills a command body and passes it
 * to SendGenericCommand under a command name. Each Response method writes the server's values into
 * the matching config entry, then tells _view what to redraw. The only state kept between a send
 * and its reply is m_nTempSlotNo, which the designation-ticket reply uses to find its slot. The
 * costume purchase reply also refills MarbleInventorySlotList from scratch.
 */
using System;
using System.Collections.Generic;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.PacketData;
using ClientCommon.ServerEventBody;
using LitJson;
using UnityEngine;

public partial class GameUIController {

    /// <summary>
    /// The reply is handled by ResponseMountBreathEnchant, which finds the breath again by the
    /// breathId the server echoes back.
    /// </summary>
    public void SendMountBreathEnchant(int nBreathId)
    {
        MountBreathEnchantCommandBody commandBody = new MountBreathEnchantCommandBody();
        commandBody.breathId = nBreathId;
        SendGenericCommand(commandBody, ClientCommandName.MountBreathEnchant, true);
    }

    public void ResponseMountBreathEnchant(MountBreathEnchantResponseBody response)
    {
        // If no configured breath has this id, level and tier are not stored, but the inventory
        // and view updates below still run.
        MountBreath breath = Config.instance.MountBreathList.Find((MountBreath id) =>
        {
            return id.BreathId == response.breathId;
        });
        if (breath != null)
        {
            breath.CurrentLevel = response.level;
            breath.CurrentTier = response.tier;
        }

        // Inventory changes are applied before the view is told which breath changed.
        UpdateInventorySlots(response.changedInventorySlots);
        _view.UpdateMountBreathEnchant(response.breathId);
    }

    public void SendMountBreathEvolve(int nBreathId)
    {
        MountBreathEvolveCommandBody commandBody = new MountBreathEvolveCommandBody();
        commandBody.breathId = nBreathId;
        SendGenericCommand(commandBody, ClientCommandName.MountBreathEvolve, true);
    }

    public void ResponseMountBreathEvolve(MountBreathEvolveResponseBody response)
    {
        // Same lookup and level/tier update as the enchant reply. The difference is that battle
        // power is redrawn afterwards.
        MountBreath breath = Config.instance.MountBreathList.Find((MountBreath id) =>
        {
            return id.BreathId == response.breathId;
        });
        if (breath != null)
        {
            breath.CurrentLevel = response.level;
            breath.CurrentTier = response.tier;
        }

        // DisplayBattlePower runs before SetBattlePower, in the same order used by the additional
        // enchant reply.
        _view.DisplayBattlePower();
        _view.SetBattlePower();

        UpdateInventorySlots(response.changedInventorySlots);
        _view.UpdateMountBreathEvolve(response.breathId);
    }

    public void SendMountAdditionalEnchant(int nEnchantId)
    {
        MountAdditionalEnchantCommandBody commandBody = new MountAdditionalEnchantCommandBody();
        commandBody.enchantId = nEnchantId;
        SendGenericCommand(commandBody, ClientCommandName.MountAdditionalEnchant, true);
    }

    public void ResponseMountAdditionalEnchant(MountAdditionalEnchantResponseBody response)
    {
        // Only CurrentEntry is replaced with the server's entry id. Level and tier do not apply to
        // additional enchants.
        MountAdditionalEnchant additionalEnchant = Config.instance.MountAdditionalEnchantList.Find((MountAdditionalEnchant id) =>
        {
            return id.EnchantId == response.enchantId;
        });
        if (additionalEnchant != null)
        {
            additionalEnchant.CurrentEntry = response.entryId;
        }

        // Gold and OwnGold are overwritten with the server's totals rather than reduced locally by
        // a cost.
        Config.instance.SelectedPlayCharacter.Gold = response.gold;
        Config.instance.SelectedPlayCharacter.OwnGold = response.ownGold;
        _view.DisplayBattlePower();
        _view.SetBattlePower();

        UpdateInventorySlots(response.changedInventorySlots);
        _view.UpdateMountAdditionalEnchant(response.enchantId);
    }

    public void SendActivateNewServerEvent()
    {
        // The activate command carries no fields; the server decides the dates and the VIP level.
        NewServerEventActivateCommandBody commandBody = new NewServerEventActivateCommandBody();
        SendGenericCommand(commandBody, ClientCommandName.NewServerEventActivate, true);
    }

    public void ResponseActivateNewServerEvent(NewServerEventActivateResponseBody response)
    {
        Debug.Log("response.startDate ::: " + response.startDate);
        Debug.Log("response.endDate ::: " + response.endDate);
        Debug.Log("response.ActivateVipLevel ::: " + response.activateVipLevel);
        // Dates are stored exactly as the server sent them, and day 1 is added to the
        // reward-receive days as soon as the event activates.
        Config.instance.NewServerEvent.NewServerEventStartDate = response.startDate;
        Config.instance.NewServerEvent.NewServerEventEndDate = response.endDate;
        Config.instance.NewServerEvent.NewServerEventRewardReceiveDays.Add(1);
        Config.instance.NewServerEvent.ActivateVipLevel = response.activateVipLevel;

        // State is stored either way, but the view only changes when the VIP level reaches the
        // configured minimum. For example, with a minimum of 3, level 2 stores the dates and shows
        // nothing.
        if (Config.instance.NewServerEvent.ActivateVipLevel >= Config.instance.GameConfig.NewServerEventMinimumVipLevel)
        {
            _view.SetVisibleNewServerEventRewardable();
            _view.ResponseAtivateNewServerEvent();
        }
    }

    public void SendNewServerEventRewardReceive(int nDay)
    {
        NewServerEventRewardReceiveCommandBody commandBody = new NewServerEventRewardReceiveCommandBody();
        commandBody.day = nDay;
        SendGenericCommand(commandBody, ClientCommandName.NewServerEventRewardReceive, true);
    }

    public void ResponseNewServerEventRewardReceive(NewServerEventRewardReceiveResponseBody response)
    {
        // The response body's fields are not read here; the view handles the result on its own.
        _view.ResponseNewServerEventRewardReceive();
    }

    public void OpenFyberOfferWall()
    {
        Debug.Log("OpenFyberOfferWall");
        FyberOfferWallNACommand fyberOfferWallCommand = new FyberOfferWallNACommand();
        // Finished is subscribed before Run, so the handler is attached by the time the command
        // can complete.
        fyberOfferWallCommand.Finished += FyberOfferWallNACommand_Finished;
        fyberOfferWallCommand.Run();
    }

    /// <summary>
    /// Failure is checked at two levels, first the command and then its response. Either one logs
    /// the trace and shows an alert whose Close callback is Application.Quit. On success nothing
    /// further happens.
    /// </summary>
    private void FyberOfferWallNACommand_Finished(object sender, EventArgs e)
    {
        FyberOfferWallNACommand command = (FyberOfferWallNACommand)sender;
        if (!command.isOK)
        {
            Util.LogError(command.Trace());
            _view.Alert(command.Trace(), "Close", Application.Quit);
            return;
        }

        FyberOfferWallNAResponse response = (FyberOfferWallNAResponse)command.response;
        if (!response.isOK)
        {
            Util.LogError(response.Trace());
            _view.Alert(response.Trace(), "Close", Application.Quit);
            return;
        }
    }

    public void SendReviewRegister(int nSatisfaction)
    {
        ReviewRegisterCommandBody commandBody = new ReviewRegisterCommandBody();
        // The satisfaction value is sent as given, with no range check on the client.
        commandBody.satisfaction = nSatisfaction;
        SendGenericCommand(commandBody, ClientCommandName.ReviewRegister, true);
    }


    public void SendCostumeProductBuy(int nMasterId, int nProductId)
    {
        CostumeProductBuyCommandBody commandBody = new CostumeProductBuyCommandBody();
        commandBody.masterId = nMasterId;
        commandBody.productId = nProductId;
        SendGenericCommand(commandBody, ClientCommandName.CostumeProductBuy, true);
    }

    public void ResponseCostumeProductBuy(ClientCommon.CommandBody.CostumeProductBuyResponseBody response)
    {
        // buyCount stays 0 when the slot was emptied, or when a costume slot finds no matching
        // gear.
        int buyCount = 0;

        Config.instance.SelectedPlayCharacter.SetDia(response.dia);

        PDInventorySlot slot = response.changedInventorySlot;

        // Cleared on every purchase, so afterwards it holds only the slot from this purchase, and
        // only if that item needs the use popup.
        MarbleInventorySlotList.Clear();

        // A NONE item type means the server emptied this slot number, so the local slot with that
        // number is removed.
        if (slot.inventoryItemType == (int)INVENTORY_ITEM_TYPE.NONE)
        {
            Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll((InventorySlot item) => { return item.SlotNo == slot.slotNo; });
        }
        else if (slot.inventoryItemType == (int)INVENTORY_ITEM_TYPE.CostumeHeroGear)
        {
            // The new costume gear slot reuses the HeroGear object of an existing costume slot
            // with the same account gear id. When none exists, no slot is added.
            buyCount = slot.cm_count;
            InventorySlot gearSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(delegate (InventorySlot a)
            {
                return a.SlotItemType == (int)INVENTORY_ITEM_TYPE.CostumeHeroGear && ((HeroGear)a.SlotItem).AccountHeroGearId == slot.eq_accountHeroGearId.ToString();
            });
            if (gearSlot != null)
            {
                Config.instance.SelectedPlayCharacter.InventoryList.Add(new InventorySlot()
                {
                    Count = slot.cm_count,
                    SlotNo = slot.slotNo,
                    SlotItemType = slot.inventoryItemType,
                    SlotItem = gearSlot.SlotItem as HeroGear
                });
            }
        }
        else
        {
            // Ordinary items are matched by slot number alone.
            InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find((InventorySlot a) => { return a.SlotNo == slot.slotNo; });

            if (invenSlot == null)
            {
                // For a new slot, the whole count counts as bought.
                buyCount = slot.cm_count;
                invenSlot = new InventorySlot() { SlotNo = slot.slotNo, SlotItemType = slot.inventoryItemType, SlotItem = new HeroItem() { ItemId = slot.cm_itemId, Owned = slot.cm_owned }, Count = slot.cm_count };
                Config.instance.SelectedPlayCharacter.InventoryList.Add(invenSlot);
            }
            else
            {
                // For an existing slot, the bought amount is the difference. For example, a local
                // count of 3 and a server count of 5 gives 2. The count is replaced only if the
                // slot still holds the same type and item id.
                buyCount = slot.cm_count - invenSlot.Count;

                if (invenSlot.SlotItemType == slot.inventoryItemType && ((HeroItem)invenSlot.SlotItem).ItemId == slot.cm_itemId)
                {
                    invenSlot.Count = slot.cm_count;
                }
            }

            HeroItem slotItem = invenSlot.SlotItem as HeroItem;

            // Slots whose item type calls for the use popup are queued in MarbleInventorySlotList
            // for the view.
            if (IsItemUsePopup(slotItem.Item.ItemType))
            {
                MarbleInventorySlotList.Add(invenSlot);
            }
        }

        // The toast's item name comes from cm_itemId in every branch, including the removal and
        // costume branches.
        string itemName = Config.instance.ItemList.Find(delegate (Item a)
        {
            return a.ItemId == slot.cm_itemId;
        }).Name;

        _view.DisplayToastMessage(string.Format(Config.instance.Dic["A21_TXT_030"], itemName, buyCount), 0, ToastPosition.Center);

    }

    public void SendUseCostumeCollectionDesignationTicket(int nSlotNo)
    {
        // The reply locates the used slot by this stored number, so it must keep its value until
        // ResponseUseCostumeCollectionDesignationTicket runs.
        m_nTempSlotNo = nSlotNo;
        UseCostumeCollectionDesignationTicketCommandBody commandBody = new UseCostumeCollectionDesignationTicketCommandBody();
        commandBody.slotNo = nSlotNo;
        SendGenericCommand(commandBody, ClientCommandName.UseCostumeCollectionDesignationTicket, true);
    }

    public void ResponseUseCostumeCollectionDesignationTicket(ClientCommon.CommandBody.UseCostumeCollectionDesignationTicketResponseBody response)
    {
        InventorySlot invenSlot =Config.instance.SelectedPlayCharacter.InventoryList.Find((InventorySlot a) => { return a.SlotNo == m_nTempSlotNo; });
        // One ticket is consumed locally. The name is read before the slot may be removed below.
        invenSlot.Count--;

        string itemName = Config.instance.ItemList.Find(delegate (Item a)
        {
            return a.ItemId == invenSlot.SlotItemId;
        }).Name;

        _view.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_087"], itemName), 0, ToastPosition.Center);

        if (invenSlot.Count == 0)
        {
            Config.instance.SelectedPlayCharacter.InventoryList.Remove(invenSlot);
        }

        // The new collection id comes from the server, and the collection starts out not
        // activated.
        Config.instance.SelectedPlayCharacter.CostumeCollectionActivated = false;
        Config.instance.SelectedPlayCharacter.CostumeCollectionId = response.costumeCollectionId;

        _view.UpdateUseCostumeCollectionDesignationTicket(m_nTempSlotNo);
    }
}
