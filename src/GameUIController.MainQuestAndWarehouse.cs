/*
 * Applies server replies for main quest completion, warehouse item and gold transfers, warehouse
 * arrangement and gear enchanting to the character held in Config.instance.SelectedPlayCharacter,
 * then refreshes the view. Each Send method fills a command body and hands it to
 * SendGenericCommand, and the matching Response method runs later with the reply. The item deposit
 * and withdraw sends store the slot number and count in m_nTmpSlotNo and m_nTmpCnt, and both
 * enchant sends store the gear id in m_sTempAccountHeroGearId. The responses read those fields
 * back, so each reply is matched to the most recent request of its kind. Quest completion rebuilds
 * inventory slots, pets, daily and suppression quests, chapter counters and the next main quest
 * from the reply.
 */
using System;
using System.Collections.Generic;
using ClientCommon;
using ClientCommon.PacketData;
using ClientCommon.CommandBody;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using LitJson;



public partial class GameUIController {

	/// <summary>
	/// Steps run in a fixed order: reward gears are built before the slot loop that looks them up,
	/// and task entries are checked while MainQuest still holds the quest just finished, before it
	/// is replaced near the end.
	/// </summary>
	public void ResponseCompleteMainQuest(CompleteMainQuestResponseBody response)
	{
		// Cleared on every call; only the branch where the next quest is in a different chapter
		// sets it back to true.
		m_bChapterComplete = false;

		// Out-Game Character Update.

		// Reward Gear
		List<HeroGear> lstRewardHeroGear = new List<HeroGear>();
		// Converts every reward gear up front so that the gear branch of the slot loop below can
		// find the matching HeroGear by AccountHeroGearId.
		for (int i = 0; i < response.rewardGears.Length; i++)
		{
			PDAccountHeroGearEx pdRewardGear = response.rewardGears[i];
			HeroGear heroGear = MakeHeroGear(pdRewardGear);
			lstRewardHeroGear.Add(heroGear);
		}

		// Update Task Info.
		for (int i = 0; i < Config.instance.TaskEntryList.Count; i++)
		{
			// Entries that already have an OpenDate are skipped; only unopened entries can receive
			// the response date.
			if (Config.instance.TaskEntryList[i].OpenDate != null)
				continue;

			MenuActivation menuActivation = Config.instance.MenuActivationList.Find(a => a.ActivationNo == Config.instance.TaskEntryList[i].ActivationNo);

			// An entry opens when its activation's required main quest id equals the character's
			// MainQuestId at this point.
			if (menuActivation != null && menuActivation.RequiredMainQuestId == Config.instance.SelectedPlayCharacter.MainQuestId)
			{
				Config.instance.TaskEntryList[i].OpenDate = response.date;
			}
		}

		// 퀘스트 완료 토스트 메시지용
		if (response.changedInventorySlots.Length == 0 && response.rewardPet == null)
		{
			// Reached only when the reply changed no inventory slot and gave no pet. The toast
			// shows only if the current quest has a reward entry carrying its own id.
			if (Config.instance.SelectedPlayCharacter.MainQuest.MainQuestRewardList.Find(a => a.MainQuestId == Config.instance.SelectedPlayCharacter.MainQuestId) != null)
			{
				_view.DisplayToastMessage(Config.instance.Dic["A07_TXT_122"], 0, ToastPosition.Center);
			}
		}

		// Item Slot Update.
		for (int i = 0; i < response.changedInventorySlots.Length; i++)
		{
			PDInventorySlot pdInventorySlot = response.changedInventorySlots[i];

			// A NULL item type means the server emptied the slot, so every local entry with that
			// slot number is dropped.
			if (pdInventorySlot.inventoryItemType == Constants.INVENTORYSLOT_ITEM_NULL)
			{
				Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll(a => a.SlotNo == pdInventorySlot.slotNo);
			}
			else if (pdInventorySlot.inventoryItemType == Constants.INVENTORYSLOT_ITEM_GEAR)
			{
				// The gear is matched by comparing the slot's gear id, turned into a string, with
				// the ids of the gears built above.
				HeroGear rewardGear = lstRewardHeroGear.Find(a => a.AccountHeroGearId == pdInventorySlot.eq_accountHeroGearId.ToString());
				InventorySlot itemSlot = new InventorySlot() 
				{
					SlotNo = pdInventorySlot.slotNo,
					SlotItemType = Constants.INVENTORYSLOT_ITEM_GEAR,
					SlotItem = rewardGear,
					Count = 1,
				};
				Config.instance.SelectedPlayCharacter.InventoryList.Add(itemSlot);
				// Every reward gear goes into InventoryList, but GearInventorySlotList only gets
				// gear whose RequiredHeroLevel is at or below TotalLevel.
				if(rewardGear.RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel)
				{
					GearInventorySlotList.Add(itemSlot);
				}


				// get gear
				_view.DisplayToastMessage(string.Format(Config.instance.Dic["A08_TXT_033"], rewardGear.ItemName, 1), 1, ToastPosition.Top);
			}
			else if (pdInventorySlot.inventoryItemType == Constants.INVENTORYSLOT_ITEM_CONSUMABLE)
			{
				int getCount = 0;
				InventorySlot slot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == pdInventorySlot.slotNo);
				if (slot != null)
				{
					// cm_count is the new total, so the amount gained is the difference: a slot
					// holding 3 that comes back with 5 gives getCount 2, and the toast shows 2.
					getCount += pdInventorySlot.cm_count - slot.Count;
					slot.Count = (pdInventorySlot.cm_count);
				}
				else
				{
					UnityEngine.Debug.Log("ITEM : " + pdInventorySlot.cm_itemId + " COUNT:" + pdInventorySlot.cm_count);
					slot = new InventorySlot() 
					{
						SlotNo = pdInventorySlot.slotNo,
						SlotItemType = pdInventorySlot.inventoryItemType,
						SlotItem = new HeroItem() { ItemId = pdInventorySlot.cm_itemId, Owned = pdInventorySlot.cm_owned},
						Count = pdInventorySlot.cm_count,
					};
					Config.instance.SelectedPlayCharacter.InventoryList.Add(slot);
					// A slot that did not exist locally counts its whole cm_count as gained.
					getCount += pdInventorySlot.cm_count;
				}

				// get item
				Item item = Config.instance.ItemList.Find(a => a.ItemId == pdInventorySlot.cm_itemId);
				_view.DisplayToastMessage(string.Format(Config.instance.Dic["A08_TXT_034"], item.Name, getCount), 1, ToastPosition.Top);

				// The item id is turned into a string and its first two characters are compared
				// with "13". On a match, UpdateIllustButton runs on the view 5 seconds later
				// through Invoke.
				if(pdInventorySlot.cm_itemId.ToString().Substring(0,2) == "13") //Story Data
				{
					_view.Invoke("UpdateIllustButton", 5f);
				}


				// Item types accepted by IsItemUsePopup put the slot into MarbleInventorySlotList.
				if (IsItemUsePopup(item.ItemType))
				{
					MarbleInventorySlotList.Add(slot);
				}
				// These two item ids also refresh the character button.
				if(item.ItemId == 27001 || item.ItemId == 27002)
				{
					_view.UpdateCharacterButton();
				}
			}
		}

		// Mount Tier Update
		if (response.mountTier > 0)
		{
			// The four mount values are overwritten only when the reply carries a positive tier;
			// with zero the current values stay.
			Config.instance.SelectedPlayCharacter.MountTierId = response.mountTier;
			Config.instance.SelectedPlayCharacter.MountTierExp = response.mountTierExp;
			Config.instance.SelectedPlayCharacter.MountLevel = response.mountLevel;
			Config.instance.SelectedPlayCharacter.MountLevelExp = response.mountLevelExp;
		}

		// PET Inventory Update
		if (response.rewardPet != null && Config.instance.PetList.Find(p => p.PetId == response.rewardPet.petId) != null)
		{
			// The pet is added only when the reply has one and its petId exists in PetList; an
			// unknown petId is ignored.
			HeroPet heroPet = new HeroPet(Config.instance.SelectedPlayCharacter.CharacterAccountId, 
				response.rewardPet.accountHeroPetId.ToString(),
				response.rewardPet.petId, 
				response.rewardPet.level, 
				response.rewardPet.owned,
				response.rewardPet.optDodge, 
				response.rewardPet.optDamageReflection,
				response.rewardPet.optHPAmp, 
				response.rewardPet.optHpPerHit,
				response.rewardPet.optAddDamage, 
				response.rewardPet.optDamageReduction,
				response.rewardPet.optMaxHP, 
				response.rewardPet.optAccuracy,
				response.rewardPet.optPhysicalOffenseAmp, 
				response.rewardPet.optMagicalOffenseAmp,
				response.rewardPet.optPhysicalDefenseAmp, 
				response.rewardPet.optMagicalDefenseAmp);
		
			PetInventorySlot slot = new PetInventorySlot(response.rewardPet.inventorySlotNo, heroPet);
			Config.instance.SelectedPlayCharacter.PetInventorySlotList.Add(slot);

			// With no equipped pet, the new pet's id is stored in m_sAccountHeroPetId and an equip
			// request is sent for it.
			if (Config.instance.SelectedPlayCharacter.EquippedPetList.Count <= 0)
			{
				m_sAccountHeroPetId = heroPet.AccountHeroPetId;
				SendEquipPet(heroPet.AccountHeroPetId);
			}
		}

		Config.instance.SelectedPlayCharacter.Date = response.date;

		// A null dailyQuest keeps the current one, but UpdateDailyQuest below runs either way.
		if (response.dailyQuest != null)
		{
			Debug.Log("dailyQuestdailyQuestdailyQuestdailyQuestdailyQuestdailyQuest");
			Config.instance.SelectedPlayCharacter.DailyQuest = new DailyQuest(response.dailyQuest.chapterId,
				response.dailyQuest.completed,
				response.dailyQuest.rewardId,
				response.dailyQuest.rewardItemGroupId);

			// A missing round clears CurrentRound instead of keeping the previous round.
			if (response.dailyQuest.currentRound == null)
			{
				Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound = null;
			}
			else
			{
				Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound = new DailyQuestRound(response.dailyQuest.currentRound.no,
					response.dailyQuest.currentRound.monsterId,
					response.dailyQuest.currentRound.monsterCount,
					response.dailyQuest.currentRound.monsterKillCount,
					response.dailyQuest.currentRound.rewardId,
					response.dailyQuest.currentRound.rewardItemGroupId,
					response.dailyQuest.currentRound.starGrade,
					response.dailyQuest.currentRound.isStarGradeUp);
			}
		}
		_view.UpdateDailyQuest();

		// Same pattern as the daily quest: null keeps the current suppression quest, and the view
		// update still runs.
		if (response.suppressionQuest != null)
		{
			Config.instance.SelectedPlayCharacter.SuppressionQuest = new SuppressionQuest(response.suppressionQuest.chapterId,
				response.suppressionQuest.completed);

			if (response.suppressionQuest.currentRound == null)
			{
				Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound = null;
			}
			else
			{
				Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound = new SuppressionQuestRound(response.suppressionQuest.currentRound.no,
					response.suppressionQuest.currentRound.monsterId,
					response.suppressionQuest.currentRound.monsterCount,
					response.suppressionQuest.currentRound.monsterKillCount,
					response.suppressionQuest.currentRound.rewardId);
			}
		}
		_view.UpdateSupressionQuest();

		// End Last Main Quest

		Config.instance.SendTrackEvent("Qst_" + Config.instance.SelectedPlayCharacter.MainQuestId, null);

		// No next quest means the last main quest is done. The chapter's count goes up, the
		// chapter is recorded as completed, MainQuest becomes null and SetQuest1 refreshes the
		// quest UI.
		if (response.nextMainQuest == null)
		{
			Chapter chapter = Config.instance.ChapterList.Find(a => a.ChapterId == Config.instance.SelectedPlayCharacter.MainQuest.ChapterId);
			++chapter.CompletedCount;

			// The old value is kept so a newly unlocked chapter can be detected. With an old value
			// of 3 and a finished chapter of 4, the popup opens; with an old value of 4 and a
			// finished chapter of 4, it does not.
			int prevLastCompletedMainChapterId = Config.instance.SelectedPlayCharacter.LastCompletedMainChapterId;
			Config.instance.SelectedPlayCharacter.UpdateChapter(Config.instance.SelectedPlayCharacter.MainQuest.ChapterId);
			Config.instance.SelectedPlayCharacter.LastCompletedMainChapterId = Config.instance.SelectedPlayCharacter.MainQuest.ChapterId;

			Config.instance.SelectedPlayCharacter.MainQuest = null;

			// 새로운 챕터가 잠금해제 되었다면, 챕터 오픈 UI 출력
			if ( Config.instance.SelectedPlayCharacter.LastCompletedMainChapterId > prevLastCompletedMainChapterId )
			{
				_view.OpenChapterOpenPopup(chapter);
			}

			_view.SetQuest1();
		}
		else
		{
			// 이전 챕터와 같다.
			if (Config.instance.SelectedPlayCharacter.MainQuest.ChapterId == response.nextMainQuest.mainChapterId)
			{
				// The next quest is in the same chapter, so only that chapter's CompletedCount
				// goes up.
				Chapter chapter = Config.instance.ChapterList.Find(a => a.ChapterId == Config.instance.SelectedPlayCharacter.MainQuest.ChapterId);
				++chapter.CompletedCount;
			}
			else	// 이전 퀘스트와 챕터가 달라졌다
			{
				Debug.Log("챕터 완료");
				// Marks the chapter as finished for code that reads m_bChapterComplete after this
				// response.
				m_bChapterComplete = true;

				int prevLastCompletedMainChapterId = Config.instance.SelectedPlayCharacter.LastCompletedMainChapterId;
				Config.instance.SelectedPlayCharacter.UpdateChapter(Config.instance.SelectedPlayCharacter.MainQuest.ChapterId);
				Config.instance.SelectedPlayCharacter.LastCompletedMainChapterId = Config.instance.SelectedPlayCharacter.MainQuest.ChapterId;

				// FindLast picks the last continent in list order, other than ContinentId 8, whose
				// EnterRequiredMainChapterId is below the chapter just finished.
				Continent continent = Config.instance.ContinentList.FindLast(a => a.ContinentId != 8 && 
																					a.EnterRequiredMainChapterId < Config.instance.SelectedPlayCharacter.MainQuest.ChapterId);
				EssenceExchangeRound currentEssenceExchangeRound = continent.GetCurrentEssenceExchangeRound();
				// When that continent has no current essence exchange round, round 1 is made
				// current.
				if (currentEssenceExchangeRound == null)
				{
					continent.EssenceExchangeRoundList.Find(a => a.Round == 1).IsCurrent = true;
				}
			}

			// The finished quest is kept in PrevMainQuest before MainQuest is overwritten with the
			// next one.
			Config.instance.SelectedPlayCharacter.PrevMainQuest = Config.instance.SelectedPlayCharacter.MainQuest;

			// 다음 퀘스트
			Config.instance.SelectedPlayCharacter.MainQuest = new MainQuest(
				response.nextMainQuest.id,
				response.nextMainQuest.mainChapterId,
				false,
				false,
				0,
				response.nextMainQuest.nameKey,
				response.nextMainQuest.nameKey,
				response.nextMainQuest.targetGuideKey,
				response.nextMainQuest.targetGuideKey,
				response.nextMainQuest.completeGuideKey,
				response.nextMainQuest.completeGuideKey,
				response.nextMainQuest.npcId,
				response.nextMainQuest.type,
				response.nextMainQuest.itemId,
				response.nextMainQuest.itemCount,
				response.nextMainQuest.monsterId,
				response.nextMainQuest.monsterCount,
				response.nextMainQuest.completeNpcId,
				response.nextMainQuest.completeDialogueKey,
				response.nextMainQuest.completeDialogueKey,
				response.nextMainQuest.exp,
				response.nextMainQuest.gold,
				response.nextMainQuest.targetContinentId,
				response.nextMainQuest.targetPosition.x,
				response.nextMainQuest.targetPosition.y,
				response.nextMainQuest.targetPosition.z,
				response.nextMainQuest.radius,
				response.nextMainQuest.nextMainQuestId,
				0,
				response.nextMainQuest.requiredHeroLevel,
				response.nextMainQuest.moveType );	
			// Each dialogue of the next quest is appended to the new MainQuest, with dialogueKey
			// passed twice as the constructor expects.
			for (int i = 0; i < response.nextMainQuest.dialogues.Length; i++)
			{
				PDMainQuestDialogue pdMainQuestDialogue = response.nextMainQuest.dialogues[i];

				Config.instance.SelectedPlayCharacter.MainQuest.MainQuestDialogueList.Add(new MainQuestDialogue(pdMainQuestDialogue.mainQuestId,
						pdMainQuestDialogue.id,
						pdMainQuestDialogue.npcId,
						pdMainQuestDialogue.dialogueKey,
						pdMainQuestDialogue.dialogueKey
					)
				);
			}

			// Each reward may carry a gear instance and a pet instance, both optional. A missing
			// pet instance is passed as id 0, and a missing gear instance as null.
			for (int i = 0; i < response.nextMainQuest.rewards.Length; i++)
			{
				PDMainQuestReward pdMainQuestReward = response.nextMainQuest.rewards[i];

				GearInstance gearInstance = null;
				if (pdMainQuestReward.gearInstance != null)
				{
					gearInstance = new GearInstance(pdMainQuestReward.gearInstance.id,
																pdMainQuestReward.gearInstance.grade,
																pdMainQuestReward.gearInstance.owned,
																pdMainQuestReward.gearInstance.enchantLevel,
																pdMainQuestReward.gearInstance.elemental,
																pdMainQuestReward.gearInstance.elementalLevel,
																pdMainQuestReward.gearInstance.socketCount);

					for (int j = 0; j < pdMainQuestReward.gearInstance.attributes.Length; j++)
					{
						gearInstance.GearInstanceAttrList.Add(new GearInstanceAttr(
							pdMainQuestReward.gearInstance.attributes[j].type,
							pdMainQuestReward.gearInstance.attributes[j].id,
							pdMainQuestReward.gearInstance.attributes[j].value));
					}
				}

				PetInstance petInstance = null;
				if (pdMainQuestReward.petInstance != null)
				{
					petInstance = new PetInstance(pdMainQuestReward.petInstance.id, pdMainQuestReward.petInstance.level);
					for (int index = 0; index < pdMainQuestReward.petInstance.attributes.Length; index++)
					{
						petInstance.PetInstanceAttrList.Add(new PetInstanceAttr(pdMainQuestReward.petInstance.attributes[index].petInstanceId, 
							pdMainQuestReward.petInstance.attributes[index].id, 
							pdMainQuestReward.petInstance.attributes[index].value));
					}
				}

				Config.instance.SelectedPlayCharacter.MainQuest.MainQuestRewardList.Add(new MainQuestReward(pdMainQuestReward.mainQuestId,
					pdMainQuestReward.id,
					pdMainQuestReward.type,
					pdMainQuestReward.gearId,
					pdMainQuestReward.itemId,
					pdMainQuestReward.count,
					pdMainQuestReward.petId,
					pdMainQuestReward.petInstance == null ? 0 : pdMainQuestReward.petInstance.id,
					gearInstance
				));
			}

			// The account hero update, the quest view refresh and help message 2 happen only when
			// a next quest exists.
			UpdateAccountHero(response.accountHero);
			_view.UpdateCompleteMainQuest();
			_view.StartHelpMessage(2);
		}

		// Runs on both branches, after all character state above has been updated.
		Config.instance.PlayerInfo(true);
	}

	/// <summary>
	/// Returns true for a fixed set of twelve item type codes and false for anything else. Callers
	/// use it to decide whether a slot joins MarbleInventorySlotList.
	/// </summary>
	public bool IsItemUsePopup(int nItemType)
	{
		if (nItemType == 16 ||
			nItemType == 18 ||
			nItemType == 25 ||
			nItemType == 28 ||
			nItemType == 29 ||
			nItemType == 30 ||
			nItemType == 34 ||
			nItemType == 35 ||
			nItemType == 36 ||
			nItemType == 40 ||
			nItemType == 41 ||
			nItemType == 43)
		{
			return true;
		}

		return false;
	}

	// Warehouse 관련
	public void SendWarehouseDepositItem(int nItemCnt, int nSlotNo)
	{
		// Send Message
		WarehouseDepositItemCommandBody body = new WarehouseDepositItemCommandBody();
		// The response carries no slot number or count of its own, so these fields tell
		// ResponseWarehouseDepositItem which inventory slot to reduce and by how much.
		m_nTmpSlotNo = nSlotNo;
		m_nTmpCnt = nItemCnt;
		body.depositCount = nItemCnt;
		body.depositInventorySlotNo = nSlotNo;

		SendGenericCommand(body, ClientCommandName.WarehouseDepositItem);
		return;
	}

	/// <summary>
	/// A null body is treated as a failed deposit: the view is told with true and no local state
	/// changes.
	/// </summary>
	public void ResponseWarehouseDepositItem(WarehouseDepositItemResponseBody warehouseDepositItemResponseBody)
	{
		// Response Exception
		if (warehouseDepositItemResponseBody == null)
		{
			_view.UpdateWarehouseDepositItem(true);
			return;
		}

		// Response OK
		// 인벤토리창에서 제거
		// 인벤토리에 있는 기어의 갯수에 정보를 삭제하고, Count > 1일 때 Count가 동일한 값일 경우 탐색 후 인벤에서 삭제
		InventorySlot slot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == m_nTmpSlotNo);

		// 슬롯이 기어 타입일때
		if (slot.SlotItemType == Constants.INVENTORYSLOT_ITEM_GEAR)
		{
			// Gear slots hold one gear, so a gear deposit removes the slot outright.
			Config.instance.SelectedPlayCharacter.InventoryList.Remove(slot);
		}
		else if (slot.Count > 1 && Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == m_nTmpSlotNo).Count != m_nTmpCnt)
		{
			// A partial deposit from a stack subtracts the deposited amount: 10 in the slot with 4
			// deposited leaves 6. Depositing all 10, or any deposit from a stack of 1, falls to
			// the removal below.
			Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == m_nTmpSlotNo).Count -= m_nTmpCnt;
		}
		else
		{
			Config.instance.SelectedPlayCharacter.InventoryList.Remove(slot);
		}
		//배틀 포션 넣으면 슬롯갱신해주기
		if(slot.SlotItemId == Config.instance.SelectedPlayCharacter.ManualHpPotionId || slot.SlotItemId == Config.instance.SelectedPlayCharacter.AutomaticHpPotionId)
		{
			// The removed slot object is still read here. If it held either potion id, the potion
			// slots are redrawn.
			_view.SetHpPotionSlot(Config.instance.SelectedPlayCharacter.AutomaticHpPotionId, Config.instance.SelectedPlayCharacter.ManualHpPotionId);
		}
		// 창고에 넣기
		for (int i = 0; i < warehouseDepositItemResponseBody.changedWarehouseSlots.Length; i++) 
		{
			// Each changed warehouse slot either gets a new entry that reuses the deposited
			// SlotItem object, or has its count set to the server's cm_count.
			int nSlotNo = warehouseDepositItemResponseBody.changedWarehouseSlots[i].slotNo;
			// 창고에 들어갈 슬롯이 비었을 경우
			if (Config.instance.SelectedPlayCharacter.WarehouseList.Find(a => a.SlotNo == nSlotNo) == null)
			{
				Config.instance.SelectedPlayCharacter.WarehouseList.Add(new InventorySlot() 
					{
						SlotNo = nSlotNo,
						SlotItem = slot.SlotItem,
						SlotItemType = slot.SlotItemType,
						Count = warehouseDepositItemResponseBody.changedWarehouseSlots[i].cm_count,
					}
				);
			}
			else
			{
				Config.instance.SelectedPlayCharacter.WarehouseList.Find(a => a.SlotNo == nSlotNo).Count = warehouseDepositItemResponseBody.changedWarehouseSlots[i].cm_count;
			}

			_view.UpdateWarehouseSlot(nSlotNo);
		}
		// Redraws the inventory slot the item left, using the stored slot number.
		_view.UpdateWarehouseInvenSlot(m_nTmpSlotNo);
	}

	public void SendWarehouseWithdrawItem(int nItemCnt, int nSlotNo)
	{
		// Send Message
		WarehouseWithdrawItemCommandBody body = new WarehouseWithdrawItemCommandBody();
		// These fields tell ResponseWarehouseWithdrawItem which warehouse slot to reduce and by
		// how much.
		m_nTmpSlotNo = nSlotNo;
		m_nTmpCnt = nItemCnt;
		body.withdrawCount = nItemCnt;
		body.withdrawWarehouseSlotNo = nSlotNo;
		SendGenericCommand(body, ClientCommandName.WarehouseWithdrawItem);
	}

	/// <summary>
	/// This mirrors the deposit handler in the other direction, and it first empties
	/// MarbleInventorySlotList so that only slots gained by this withdrawal can be added.
	/// </summary>
	public void ResponseWarehouseWithdrawItem(WarehouseWithdrawItemResponseBody warehouseWithdrawItemResponseBody)
	{
		// Response Exception
		if (warehouseWithdrawItemResponseBody == null)
		{
			// Response Exception : Not Enough or not Exist Error
			_view.UpdateWarehouseWithdrawItem(true);
			// A null body means the withdrawal failed; the view is told with true and nothing else
			// changes.
			return;
		}

		// Response OK
		// 창고에서 제거
		// 아이템 마블 값 세팅
		MarbleInventorySlotList.Clear();
		// 인벤토리에 있는 기어의 갯수에 정보를 삭제하고, Count > 1일 때 Count가 동일한 값일 경우 탐색 후 인벤에서 삭제
		InventorySlot slot = Config.instance.SelectedPlayCharacter.WarehouseList.Find(a => a.SlotNo == m_nTmpSlotNo);
		// Uses the same rule as deposit: gear is removed, a partial stack is reduced by m_nTmpCnt,
		// and anything else is removed.
		if (slot.SlotItemType == Constants.INVENTORYSLOT_ITEM_GEAR)
		{
			Config.instance.SelectedPlayCharacter.WarehouseList.Remove(slot);
		}
		else if (slot.Count > 1 && Config.instance.SelectedPlayCharacter.WarehouseList.Find(a => a.SlotNo == m_nTmpSlotNo).Count != m_nTmpCnt)
		{
			Config.instance.SelectedPlayCharacter.WarehouseList.Find(a => a.SlotNo == m_nTmpSlotNo).Count -= m_nTmpCnt;
		}
		else
		{
			Config.instance.SelectedPlayCharacter.WarehouseList.Remove(slot);
		}

		_view.UpdateWarehouseSlot(m_nTmpSlotNo);

		// 인벤토리에 넣기
		for (int i = 0; i < warehouseWithdrawItemResponseBody.changedInventorySlots.Length; i++) 
		{		
			int nSlotNo = warehouseWithdrawItemResponseBody.changedInventorySlots[i].slotNo;
			// The server's changed slots decide where the item lands; a slot number not yet in
			// InventoryList gets a new entry that reuses the warehouse SlotItem object.
			InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotNo == nSlotNo);

			// 인벤토리에 들어갈 슬롯이 비어있는 경우
			if (invenSlot == null)
			{
				invenSlot = new InventorySlot() 
				{
					SlotNo = nSlotNo,
					SlotItem = slot.SlotItem,
					SlotItemType = slot.SlotItemType,
					Count = warehouseWithdrawItemResponseBody.changedInventorySlots[i].cm_count
				};
				Config.instance.SelectedPlayCharacter.InventoryList.Add(invenSlot);
				
				// Only consumable slots are checked, through the HeroItem's Item.ItemType, for the
				// marble popup.
				if (invenSlot.SlotItemType == Constants.INVENTORYSLOT_ITEM_CONSUMABLE) // Item임
				{
					HeroItem item = invenSlot.SlotItem as HeroItem;
					if (IsItemUsePopup(item.Item.ItemType))
					{
						MarbleInventorySlotList.Add(invenSlot);
					}
				}
			}
			// 넣어야하는 슬롯이 있는 경우
			else
			{
				// An existing slot takes the server's count as the new total rather than adding to
				// it.
				invenSlot.Count = warehouseWithdrawItemResponseBody.changedInventorySlots[i].cm_count;

				if (invenSlot.SlotItemType == Constants.INVENTORYSLOT_ITEM_CONSUMABLE) // Item임
				{
					HeroItem item = invenSlot.SlotItem as HeroItem;
					if (IsItemUsePopup(item.Item.ItemType))
					{
						MarbleInventorySlotList.Add(invenSlot);
					}
				}
			}
			_view.UpdateWarehouseInvenSlot(nSlotNo);
	
			// This check sits inside the loop, so OpenMarblePopup is called after each changed
			// slot once the list holds an entry.
			if (MarbleInventorySlotList.Count > 0)
			{
				_view.OpenMarblePopup();
			}
			//배틀 포션 넣으면 슬롯갱신해주기
			if(slot.SlotItemId == Config.instance.SelectedPlayCharacter.ManualHpPotionId || slot.SlotItemId == Config.instance.SelectedPlayCharacter.AutomaticHpPotionId)
			{
				_view.SetHpPotionSlot(Config.instance.SelectedPlayCharacter.AutomaticHpPotionId, Config.instance.SelectedPlayCharacter.ManualHpPotionId);
			}
		}
	}

	public void SendWarehouseDepositGold(long nCost, bool isOwnGold)
	{
		// Send Message
		WarehouseDepositGoldCommandBody body = new WarehouseDepositGoldCommandBody();
		body.count = nCost;
		body.isOwnGold = isOwnGold;
		// The amount and isOwnGold are sent as given; the reply carries the resulting balances.
		SendGenericCommand(body, ClientCommandName.WarehouseDepositGold);
	}

	public void ResponseWarehouseDepositGold(WarehouseDepositGoldResponseBody warehouseDepositGoldResponseBody)
	{
		// All four balances are taken from the server reply instead of being adjusted locally by
		// the deposited amount.
		Config.instance.SelectedPlayCharacter.Gold = warehouseDepositGoldResponseBody.gold;
		Config.instance.SelectedPlayCharacter.OwnGold = warehouseDepositGoldResponseBody.ownGold;
		Config.instance.SelectedPlayCharacter.WarehouseGold = warehouseDepositGoldResponseBody.warehouseGold;
		Config.instance.SelectedPlayCharacter.WarehouseOwnGold = warehouseDepositGoldResponseBody.warehouseOwnGold;
		_view.UpdateWarehouseDepositGold();
	}

	public void SendWarehouseWithdrawGold(long nCost, bool isOwnGold)
	{
		// Send Message
		WarehouseWithdrawGoldCommandBody body = new WarehouseWithdrawGoldCommandBody();
		body.count = nCost;
		body.isOwnGold = isOwnGold;
		SendGenericCommand(body, ClientCommandName.WarehouseWithdrawGold);
	}

	public void ResponseWarehouseWithdrawGold(WarehouseWithdrawGoldResponseBody warehouseWithdrawGoldResponseBody)
	{
		// As with deposit, the server's four balances replace the local ones.
		Config.instance.SelectedPlayCharacter.Gold = warehouseWithdrawGoldResponseBody.gold;
		Config.instance.SelectedPlayCharacter.OwnGold = warehouseWithdrawGoldResponseBody.ownGold;
		Config.instance.SelectedPlayCharacter.WarehouseGold = warehouseWithdrawGoldResponseBody.warehouseGold;
		Config.instance.SelectedPlayCharacter.WarehouseOwnGold = warehouseWithdrawGoldResponseBody.warehouseOwnGold;
		_view.UpdateWarehouseWithdrawGold();
	}

	public void SendArrangeWarehouse()
	{
		// Send Message
		ArrangeWarehouseCommandBody body = new ArrangeWarehouseCommandBody();
		// The command body has no fields to set; the server returns the whole arranged warehouse.
		SendGenericCommand(body, ClientCommandName.ArrangeWarehouse);
	}

	public void ResponseArrangeWarehouse(ArrangeWarehouseResponseBody arrangeWarehouseResponseBody)
	{
		// Slots with SlotNo above -1 are copied before the list is cleared. The reply identifies
		// gear only by id, so the existing HeroGear objects must be recovered from this copy.
		List<InventorySlot> warehouselist = Config.instance.SelectedPlayCharacter.WarehouseList.FindAll(a => a.SlotNo > -1);
		Config.instance.SelectedPlayCharacter.WarehouseList.Clear();

		foreach (PDWarehouseSlot updatedSlot in arrangeWarehouseResponseBody.warehouseSlots) 
		{
			if (updatedSlot.warehouseItemType == Constants.INVENTORYSLOT_ITEM_GEAR) // Gear임
			{
				// Gear is found in the copy by type and by comparing its AccountHeroGearId with
				// the reply's gear id turned into a string.
				HeroGear heroGear = (HeroGear)warehouselist.Find(a =>a.SlotItemType == Constants.INVENTORYSLOT_ITEM_GEAR &&
					((HeroGear)a.SlotItem).AccountHeroGearId == updatedSlot.eq_accountHeroGearId.ToString()).SlotItem;
				Config.instance.SelectedPlayCharacter.WarehouseList.Add(new InventorySlot() 
					{ 
						SlotNo = updatedSlot.slotNo, 
						SlotItemType = Constants.INVENTORYSLOT_ITEM_GEAR, 
						SlotItem = heroGear,
						Count = 1,
					}
				);
			}
			else // Item임
			{
				// Non-gear slots are rebuilt as new HeroItem objects carrying only ItemId and
				// Owned, with the count from the reply.
				Config.instance.SelectedPlayCharacter.WarehouseList.Add(new InventorySlot() 
					{ 
						SlotNo = updatedSlot.slotNo, 
						SlotItemType = updatedSlot.warehouseItemType, 
						SlotItem = new HeroItem() { ItemId = updatedSlot.cm_itemId, Owned = updatedSlot.cm_owned},
						Count = updatedSlot.cm_count,
					}
				);
			}
		}
		_view.UpdateArrangeWarehouse();
	}

	// Enchant관련
	public void SendEnchantGear(string sGearAccountId, bool bOwnFirstUse, bool bIsProtection, int nAssistantItemId)
	{
		string sAccountGearID = sGearAccountId;
		// new Guid throws on a string that is not a GUID, so a bad id stops the call before
		// m_sTempAccountHeroGearId is stored or anything is sent.
		Guid accountHeroGearId = new Guid(sAccountGearID);

		// 강화시도 토스트메시지용
		m_sTempAccountHeroGearId = sGearAccountId;

		EnchantGearCommandBody body = new EnchantGearCommandBody();
		body.accountHeroGearId = accountHeroGearId;
		body.ownFirstUse = bOwnFirstUse;
		body.isProtection = bIsProtection;
		body.assistantItemId = nAssistantItemId;

		SendGenericCommand(body, ClientCommandName.EnchantGear);
	}

	public void SendUltimateGearNoramlEnchant(string sTargetGearId, string sMaterialGearId, int nSubMaterialItemId, bool bUseOwn)
	{
		// The target id is stored the same way as in SendEnchantGear, for the response handler
		// that locates the gear by m_sTempAccountHeroGearId.
		m_sTempAccountHeroGearId = sTargetGearId;

		UltimateGearNormalEnchantCommandBody body = new UltimateGearNormalEnchantCommandBody();
		body.targetGearId = new Guid(sTargetGearId);
		body.materialGearId = new Guid(sMaterialGearId);
		body.subMaterialItemId = nSubMaterialItemId;
		body.bOwnFirstUse = bUseOwn;

		SendGenericCommand(body, ClientCommandName.UltimateGearNormalEnchant);
	}

	/// <summary>
	/// Applies the changed inventory slots, replaces gold, refreshes stats and battle power, then
	/// reopens the gear popup for the gear whose id was stored when the enchant was sent.
	/// </summary>
	public void ResponseEnchantGear(EnchantGearResponseBody enchantGearResponseBody)
	{
		for (int i = 0; i < enchantGearResponseBody.changedInventorySlots.Length; i++)
		{
			PDInventorySlot pdInvenSlot = enchantGearResponseBody.changedInventorySlots[i];

			// NULL slots are removed and consumable slots are updated in place; slots of other
			// types in the reply are ignored here.
			if (pdInvenSlot.inventoryItemType == Constants.INVENTORYSLOT_ITEM_NULL)
			{
				Config.instance.SelectedPlayCharacter.InventoryList.RemoveAll( slot => slot.SlotNo == pdInvenSlot.slotNo);			
			}
			else if (pdInvenSlot.inventoryItemType == Constants.INVENTORYSLOT_ITEM_CONSUMABLE) // 아이템일때
			{
				// The consumable slot is expected to exist already; only its count, type and
				// number are overwritten.
				InventorySlot curInvenSlotData = Config.instance.SelectedPlayCharacter.InventoryList.Find(slot => slot.SlotNo == pdInvenSlot.slotNo);
				curInvenSlotData.Count = pdInvenSlot.cm_count;
				curInvenSlotData.SlotItemType = pdInvenSlot.inventoryItemType;
				curInvenSlotData.SlotNo = pdInvenSlot.slotNo;
			}
		}

		#region 강화 손실된 골드 계산.
		// Gold and OwnGold come straight from the reply instead of subtracting an enchant cost
		// locally.
		Config.instance.SelectedPlayCharacter.Gold = enchantGearResponseBody.gold;
		Config.instance.SelectedPlayCharacter.OwnGold = enchantGearResponseBody.ownGold;

		#endregion
		#region 강화 옵션 업데이트
		// The enchant result is shown first, then stats are recomputed from the equipped gear, set
		// buffs are refreshed with toast output, and battle power is redrawn.
		_view.UpdateEnchantGear(enchantGearResponseBody.gearEnchantLevel, enchantGearResponseBody.gearOwned, enchantGearResponseBody.success);
		Config.instance.SelectedPlayCharacter.UpdateCharacterStat(Config.instance.SelectedPlayCharacter.EquippedHeroGearList); // 세트옵션 추가 업데이트
		Config.instance.SelectedPlayCharacter.UpdateSetBuff(_view.DisplayToastMessage, false);
		_view.DisplayBattlePower();	// 강화 값 업데이트

		#endregion

		#region 강화중인 기어
		// 강화 배틀파워 값 업데이트
		_view.SetBattlePower ();

		// UI 바로 출력
		InventorySlot inventorySlotGear = Config.instance.SelectedPlayCharacter.InventoryList.Find(i => i.SlotItemType == Constants.INVENTORYSLOT_ITEM_GEAR
			&& ((HeroGear)i.SlotItem).AccountHeroGearId == m_sTempAccountHeroGearId);

		// The popup opens only if the enchanted gear is found in InventoryList.
		// GearInventorySlotList is replaced by that single slot only when the gear's level
		// requirement is met.
		if (inventorySlotGear != null)
		{
			HeroGear gear = (HeroGear)inventorySlotGear.SlotItem;
			if(gear.RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel)
			{
				GearInventorySlotList.Clear();
				GearInventorySlotList.Add(inventorySlotGear);
			}
			// 강화 결과창 나오면 기어창 나오도록하기.
			_view.OpenGearPopup();
		}
		#endregion
	}

	

}
