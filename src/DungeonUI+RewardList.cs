/*
 * Sends reward-card pick requests for the card-reward dungeons and applies the server's reply to
 * the character's diamonds and inventory. SendRewardPick chooses a single-pick or pick-all command
 * by dungeon type. UpdateRewardPick stores the picked entry in PickedIndex, which releases the
 * wait in OpenRewardCardAnim, and UpdateRewardPickAll handles the pick-all reply. Both update
 * paths merge changed slots by slot number: they raise counts in existing item slots and append
 * new slots, showing a toast per item and notifying the game UI.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.CommandBody;

public partial class DungeonUI : MonoBehaviour
{
    /// <summary>
    /// Only CursedDock, ExpDungeon, FallenCity, StoryDungeon and SkyDungeon have commands; any
    /// other type sends nothing. Every command body is created empty, and every call passes the
    /// same true and false flags to SendGenericCommand.
    /// </summary>
    private void SendRewardPick(DungeonType type, bool bPickAll = false)
    {
        if (bPickAll)
        {
            switch (type)
            {
                case DungeonType.CursedDock:
                    InGameController.Inst.SendGenericCommand(new CursedDockRewardPickAllCommandBody(), ClientCommandName.CursedDockRewardPickAll, true, false);
                    break;
                case DungeonType.ExpDungeon:
                    InGameController.Inst.SendGenericCommand(new ExpDungeonClearRewardPickAllCommandBody(), ClientCommandName.ExpDungeonClearRewardPickAll, true, false);
                    break;
                case DungeonType.FallenCity:
                    InGameController.Inst.SendGenericCommand(new FallenCityRewardPickAllCommandBody(), ClientCommandName.FallenCityRewardPickAll, true, false);
                    break;
                case DungeonType.StoryDungeon:
                    InGameController.Inst.SendGenericCommand(new StoryDungeonClearRewardPickAllCommandBody(), ClientCommandName.StoryDungeonClearRewardPickAll, true, false);
                    break;
                case DungeonType.SkyDungeon:
                    InGameController.Inst.SendGenericCommand(new SkyDungeonClearRewardPickAllCommandBody(), ClientCommandName.SkyDungeonClearRewardPickAll, true, false);
                    break;
            }
        }
        else
        {
            switch (type)
            {
                case DungeonType.CursedDock:
                    InGameController.Inst.SendGenericCommand(new CursedDockRewardPickCommandBody(), ClientCommandName.CursedDockRewardPick, true, false);
                    break;
                case DungeonType.ExpDungeon:
                    InGameController.Inst.SendGenericCommand(new ExpDungeonClearRewardPickCommandBody(), ClientCommandName.ExpDungeonClearRewardPick, true, false);
                    break;
                case DungeonType.FallenCity:
                    InGameController.Inst.SendGenericCommand(new FallenCityRewardPickCommandBody(), ClientCommandName.FallenCityRewardPick, true, false);
                    break;
                case DungeonType.StoryDungeon:
                    InGameController.Inst.SendGenericCommand(new StoryDungeonClearRewardPickCommandBody(), ClientCommandName.StoryDungeonClearRewardPick, true, false);
                    break;
                case DungeonType.SkyDungeon:
                    InGameController.Inst.SendGenericCommand(new SkyDungeonClearRewardPickCommandBody(), ClientCommandName.SkyDungeonClearRewardPick, true, false);
                    break;
            }
        }
    }

    /// <summary>
    /// Handles a single-pick reply. Diamonds are set from the server value, and PickedIndex takes
    /// the 1-based entry id that OpenRewardCardAnim uses to index its items. An existing slot
    /// changes only when it holds an item (type 2). A new slot is built as gear (type 1) or as an
    /// item (type 2) and appended. A null slot array changes only diamonds and PickedIndex.
    /// </summary>
    public void UpdateRewardPick(PDInventorySlot[] changedInventorySlots, int dia, int pickedPickEntryId, PDAccountHeroGearEx heroGearEx)
    {
        Config.instance.SelectedPlayCharacter.SetDia(dia);

        PickedIndex = pickedPickEntryId;

        if (changedInventorySlots != null)
        {
            for (int i = 0; i < changedInventorySlots.Length; i++)
            {
                PDInventorySlot changedInven = changedInventorySlots[i];
                InventorySlot slot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == changedInven.slotNo);

                if (slot != null)
                {
                    // The toast shows the increase, computed before Count is overwritten: a slot
                    // holding 3 that now holds 5 shows 2.
                    if (changedInventorySlots[i].inventoryItemType == 2)
                    {
                        Item item = Config.instance.ItemList.Find((a) => (a.ItemId == changedInven.cm_itemId));
                        ((InGame)InGameController.Inst.ControlledView).gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A19_TXT_054"], item.Name, changedInven.cm_count - slot.Count), 1, ToastPosition.Top);
                        slot.Count = changedInven.cm_count;
                        // Items whose type IsItemUsePopup accepts are queued in
                        // MarbleInventorySlotList; ITimeDungeonReward later calls OpenMarblePopup.
                        if (((InGame)InGameController.Inst.ControlledView).gameUI.IsItemUsePopup(item.ItemType))
                        {
                            ((InGame)InGameController.Inst.ControlledView).gameUI.MarbleInventorySlotList.Add(slot);
                        }

                        // Item ids 27001 and 27002 also refresh the character button.
                        if (item.ItemId == 27001 || item.ItemId == 27002)
                        {
                            ((InGame)InGameController.Inst.ControlledView).gameUI.UpdateCharacterButton();
                        }
                    }
                }
                else
                {
                    // Every new gear slot in this reply is built from the same heroGearEx.
                    if (changedInven.inventoryItemType == 1)
                    {
                        slot = new InventorySlot
                        {
                            SlotNo = changedInven.slotNo,
                            SlotItemType = changedInven.inventoryItemType,
                            SlotItem = new HeroGear(heroGearEx),
                            Count = changedInven.cm_count
                        };
                    }
                    else if (changedInven.inventoryItemType == 2)
                    {
                        slot = new InventorySlot
                        {
                            SlotNo = changedInven.slotNo,
                            SlotItemType = changedInven.inventoryItemType,
                            SlotItem = new HeroItem
                            {
                                ItemId = changedInven.cm_itemId,
                                Owned = changedInven.cm_owned
                            },
                            Count = changedInven.cm_count
                        };
                    }

                    // The slot is appended whatever its type. The toast and queue below apply only
                    // to items, and the toast shows the full count because the slot is new.
                    Config.instance.SelectedPlayCharacter.InventoryList.Add(slot);

                    if (changedInven.inventoryItemType == 2)
                    {
                        Item item = Config.instance.ItemList.Find((a) => (a.ItemId == changedInven.cm_itemId));
                        ((InGame)InGameController.Inst.ControlledView).gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A19_TXT_054"], item.Name, changedInven.cm_count), 1, ToastPosition.Top);
                        if (((InGame)InGameController.Inst.ControlledView).gameUI.IsItemUsePopup(item.ItemType))
                        {
                            ((InGame)InGameController.Inst.ControlledView).gameUI.MarbleInventorySlotList.Add(slot);
                        }

                        if (item.ItemId == 27001 || item.ItemId == 27002)
                        {
                            ((InGame)InGameController.Inst.ControlledView).gameUI.UpdateCharacterButton();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handles the pick-all reply. All gear in heroGearExs is converted first so that new gear
    /// slots can be matched by account gear id. Otherwise the merge is the same as in
    /// UpdateRewardPick, and PickedIndex is not touched.
    /// </summary>
    public void UpdateRewardPickAll(PDInventorySlot[] changedInventorySlots, int dia, PDAccountHeroGearEx[] heroGearExs)
    {
        Config.instance.SelectedPlayCharacter.SetDia(dia);

        List<HeroGear> listHeroGear = new List<HeroGear>();

        // The null check in the loop condition makes a null array behave like an empty one.
        for (int i = 0; heroGearExs != null && i < heroGearExs.Length; i++)
        {
            listHeroGear.Add(new HeroGear(heroGearExs[i]));
        }

        if (changedInventorySlots != null)
        {
            for (int i = 0; i < changedInventorySlots.Length; i++)
            {
                PDInventorySlot changedInven = changedInventorySlots[i];
                InventorySlot slot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == changedInven.slotNo);

                if (slot != null)
                {
                    if (changedInventorySlots[i].inventoryItemType == 2)
                    {
                        Item item = Config.instance.ItemList.Find((a) => (a.ItemId == changedInven.cm_itemId));
                        ((InGame)InGameController.Inst.ControlledView).gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A19_TXT_054"], item.Name, changedInven.cm_count - slot.Count), 1, ToastPosition.Top);
                        slot.Count = changedInven.cm_count;
                        if (((InGame)InGameController.Inst.ControlledView).gameUI.IsItemUsePopup(item.ItemType))
                        {
                            ((InGame)InGameController.Inst.ControlledView).gameUI.MarbleInventorySlotList.Add(slot);
                        }

                        if (item.ItemId == 27001 || item.ItemId == 27002)
                        {
                            ((InGame)InGameController.Inst.ControlledView).gameUI.UpdateCharacterButton();
                        }
                    }
                }
                else
                {
                    if (changedInven.inventoryItemType == 1)
                    {
                        slot = new InventorySlot
                        {
                            SlotNo = changedInven.slotNo,
                            SlotItemType = changedInven.inventoryItemType,
                            SlotItem = listHeroGear.Find(gear => gear.AccountHeroGearId == changedInven.eq_accountHeroGearId.ToString()),
                            Count = changedInven.cm_count
                        };
                    }
                    else if (changedInven.inventoryItemType == 2)
                    {
                        slot = new InventorySlot
                        {
                            SlotNo = changedInven.slotNo,
                            SlotItemType = changedInven.inventoryItemType,
                            SlotItem = new HeroItem
                            {
                                ItemId = changedInven.cm_itemId,
                                Owned = changedInven.cm_owned
                            },
                            Count = changedInven.cm_count
                        };
                    }

                    Config.instance.SelectedPlayCharacter.InventoryList.Add(slot);

                    if (changedInven.inventoryItemType == 2)
                    {
                        Item item = Config.instance.ItemList.Find((a) => (a.ItemId == changedInven.cm_itemId));
                        ((InGame)InGameController.Inst.ControlledView).gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A19_TXT_054"], item.Name, changedInven.cm_count), 1, ToastPosition.Top);
                        if (((InGame)InGameController.Inst.ControlledView).gameUI.IsItemUsePopup(item.ItemType))
                        {
                            ((InGame)InGameController.Inst.ControlledView).gameUI.MarbleInventorySlotList.Add(slot);
                        }

                        if (item.ItemId == 27001 || item.ItemId == 27002)
                        {
                            ((InGame)InGameController.Inst.ControlledView).gameUI.UpdateCharacterButton();
                        }
                    }
                }
            }
        }
    }
}
