/*
 * Handles the server's response to the story dungeon enter command. When a body is present, it
 * applies the changed inventory slot and then resets or updates the daily dungeon counts by
 * comparing the server's date with the client's estimate of server time. It next locates the
 * selected dungeon, calls ReceiveEnterPlayer and sets the first-play and teleport flags. Without a
 * body it returns to the previous scene.
 */
using System;
using System.Collections.Generic;
using ClientCommon;
using ClientCommon.PacketData;
using ExitGames.Client.Photon;
using UnityEngine;

public class EnterDungeonHandler : PhotonOperationHandler
{
	public override byte Code
	{
		get
		{
			return 0;
		}
	}

	public EnterDungeonHandler(DungeonController controller) : base(controller)
	{
	}

	public override void OnHandleResponse(OperationResponse response)
    {
        UnityEngine.Debug.Log("EnterDungeonHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        DungeonController dungeonController = this.Controller as DungeonController;
		if ((byte[])response.Parameters[(byte)ParameterCode.Body] != null)
		{
			// Estimates current server time as the last synced ServerTime plus the real seconds
			// since that sync; a sync at 23:59:30 with 45 seconds elapsed gives 00:00:15 on the
			// next day, so the estimate's Date moves forward.
			TimeSpan elapsed = TimeSpan.FromSeconds((double)(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup));
			DateTime dateTime = Config.instance.GameConfig.ServerTime;
			DateTime serverDate = dateTime + elapsed;
			if (dungeonController != null)
			{
				ClientCommon.CommandBody.StoryDungeonPlayResponseBody body = ClientCommon.Body.DeserializeRaw<ClientCommon.CommandBody.StoryDungeonPlayResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
				StoryDungeon dungeon = null;
				PDInventorySlot inven = body.changedInventorySlot;
				if (inven != null)
				{
					// Item type 0 removes every slot with that slot number, and type 2 replaces
					// the slot with a new one holding the server's item id, owned flag and count;
					// other types change nothing.
					if (inven.inventoryItemType == 0)
					{
						Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll((InventorySlot a) => a.SlotNo == inven.slotNo);
					}
					else if (inven.inventoryItemType == 2)
					{
						InventorySlot slot = Config.instance.SelectedPlayCharacter.InventoryList.Find((InventorySlot a) => a.SlotNo == inven.slotNo);
						int count = -1;
						if (slot != null)
						{
							int itemId = slot.SlotItemId;
							Config.instance.SelectedPlayCharacter.InventoryList.Remove(slot);
							if (itemId == inven.cm_itemId)
							{
								count = inven.cm_count - slot.Count;
							}
							else
							{
								count = inven.cm_count;
							}
						}
						else
						{
							count = inven.cm_count;
						}

						// The new slot takes the server's count as given, so a stack of 3 becomes
						// 5 when the server reports 5.
						slot = new InventorySlot
						{
							SlotNo = inven.slotNo,
							SlotItemType = inven.inventoryItemType,
							SlotItem = new HeroItem
							{
								ItemId = inven.cm_itemId,
								Owned = inven.cm_owned
							},
							Count = inven.cm_count
						};

						Config.instance.SelectedPlayCharacter.InventoryList.Add(slot);
					}
				}
				// A body date that differs from the estimated server date resets all dungeon
				// counts.
				if (body.date != serverDate.Date)
				{
					Config.instance.ResetDungeonCounts();
				}
				for (int i = 0; i < Config.instance.ContinentList.Count; i++)
				{
					for (int j = 0; j < Config.instance.ContinentList[i].StoryDungeonList.Count; j++)
					{
						if (Config.instance.ContinentList[i].StoryDungeonList[j].StoryDungeonId == Config.instance.SelectedPlayCharacter.StoryDungeonId)
						{
							dungeon = Config.instance.ContinentList[i].StoryDungeonList[j];
							// The count updates only when the dates match and MainQuestId is
							// strictly greater than the dungeon's RequiredMainQuestId; equal ids
							// leave it unchanged.
							if (body.date == serverDate.Date && Config.instance.SelectedPlayCharacter.MainQuestId > dungeon.RequiredMainQuestId)
							{
								dungeon.UpdateStoryDungeonCount();
							}
							break;
						}
					}
					if (dungeon != null)
					{
						break;
					}
				}
				// Called with no other heroes and no drop objects, after the count updates above.
				dungeonController.ReceiveEnterPlayer(body.myAccountHero, null, body.monsters, null);
                // The flags below only apply outside the first five tutorial-quest dungeons. When
                // a dungeon or difficulty is not found, it counts as never cleared.
                if (Config.instance.SelectedPlayCharacter.MainQuest == null || Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId != -1 || Config.instance.SelectedPlayCharacter.StoryDungeonId > 5)
                {
                    StoryDungeonDifficulty difficulty = dungeon != null ? dungeon.StoryDungeonDifficultyList.Find((StoryDungeonDifficulty diff) => diff.Difficulty == Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel) : null;
                    bool bIsFirstPlay = difficulty != null && difficulty.BestPlayTime > 0;
                    PlayerControl playerCtrl = dungeonController.FindPlayer().GetComponent<PlayerControl>();

                    // A retry, or a difficulty that already has a best play time, skips the
                    // first-play setup: IsTeleport follows AutoBattleBaseSetting, and IsFirstPlay
                    // is cleared in both cases.
                    if ((Config.instance.SelectedPlayCharacter.IsRetryStoryDungeon == true || bIsFirstPlay == true) && Config.instance.GameConfig.AutoBattleBaseSetting == true)
                    {
                        Config.instance.SelectedPlayCharacter.IsFirstPlay = false;
                        Config.instance.SelectedPlayCharacter.IsTeleport = true;
                        return;
                    }

                    if ((Config.instance.SelectedPlayCharacter.IsRetryStoryDungeon == true || bIsFirstPlay == true) && Config.instance.GameConfig.AutoBattleBaseSetting == false)
                    {
                        Config.instance.SelectedPlayCharacter.IsFirstPlay = false;
                        Config.instance.SelectedPlayCharacter.IsTeleport = false;
                        return;
                    }

                    // Otherwise IsFirstPlay is the opposite of AutoBattleConditionEnabled, and
                    // teleport stays off.
                    if (Config.instance.GameConfig.AutoBattleConditionEnabled)
                    {
                        Config.instance.SelectedPlayCharacter.IsFirstPlay = false;
                    }
                    else
                    {
                        Config.instance.SelectedPlayCharacter.IsFirstPlay = true;
                    }
                    Config.instance.SelectedPlayCharacter.IsTeleport = false;
                }
			}
		}
		else
		{
			dungeonController.MovePrevScene();
		}
	}
}
