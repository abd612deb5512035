/*
 * Pairs client requests with the handlers that apply their results, for character stats, gear,
 * chat, inventory, achievement trophies, training rewards, dungeon info and sweeps, and the Cursed
 * Dock party dungeon. Each Send method fills a command or event body and passes it to
 * SendGenericCommand or SendGenericEvent, and the matching Response or Event method updates the
 * model under Config.instance, usually SelectedPlayCharacter, and then refreshes _view. Some
 * request parameters are kept in fields (m_bAuto, m_nTempSlotId, m_sTempAccountHeroGearId,
 * m_nRequiredBattlePower) so that the response handler can read them. For that to work, the
 * matching Send must run first, and no second send of the same kind may overwrite the field before
 * the response arrives.
 */
using System;
using System.Collections.Generic;

public partial class GameUIController
{
	/// <summary>
	/// Sends an InitStat command with an empty body and leaves the local stats unchanged; new
	/// values are written only when a handler such as UpdateCharacterStats runs.
	/// </summary>
	public void SendInitStat()
	{
		UnityEngine.Debug.Log("SendInit");

		ClientCommon.CommandBody.InitStatCommandBody commandBody = new ClientCommon.CommandBody.InitStatCommandBody();
		
		SendGenericCommand(
			commandBody,
			ClientCommon.ClientCommandName.InitStat,
			!ONLY_TEST);
	}

	/// <summary>
	/// Overwrites the four stats and the remaining stat points with the given absolute values, then
	/// refreshes the stat view. Any nDia of -1 or below leaves the diamond balance alone, so
	/// passing -1 updates the stats only.
	/// </summary>
	public void UpdateCharacterStats(int nStrength, int nAgility, int nStemina, int nIntelligence, int nRemainStat, int nDia)
	{
		Character pc = Config.instance.SelectedPlayCharacter;
		pc.StatStrength = nStrength;
		pc.StatAgility = nAgility;
		pc.StatStamina = nStemina;
		pc.StatIntelligence = nIntelligence;
		pc.StatPoint = nRemainStat;
		if (nDia > -1)
		{
			Config.instance.SelectedPlayCharacter.SetDia(nDia);
		}
		_view.UpdateStats();
	}

	/// <summary>
	/// The requested flag is kept in m_bAuto because the local character changes only later, when
	/// UpdateStatAutoDistribution copies it across.
	/// </summary>
	public void SendSetStatAutoDistribution(bool bAuto)
	{
		UnityEngine.Debug.Log("SetStatAutoDistribution");
		m_bAuto = bAuto;

		ClientCommon.CommandBody.SetStatAutoDistributionCommandBody commandBody = new ClientCommon.CommandBody.SetStatAutoDistributionCommandBody();
		commandBody.statAutoDistribution = bAuto;

		SendGenericCommand(
			commandBody,
			ClientCommon.ClientCommandName.SetStatAutoDistribution,
			!ONLY_TEST);
	}

	/// <summary>
	/// Applies the value last passed to SendSetStatAutoDistribution, not a value read from a
	/// response. If two requests are sent back to back, the later flag is the one applied.
	/// </summary>
	public void UpdateStatAutoDistribution()
	{
		Config.instance.SelectedPlayCharacter.StatAutoDistribution = m_bAuto;
		_view.UpdateStatAutoDistribution();
	}

	/// <summary>
	/// The four values are amounts to add (they fill the ...ToAdd fields), not new totals. Local
	/// stats stay unchanged until new totals arrive through UpdateCharacterStats.
	/// </summary>
	public void SendSetStat(int nStrength, int nAgility, int nStemian, int nIntelligence)
	{
		UnityEngine.Debug.Log("SetStat");

		ClientCommon.CommandBody.SetStatCommandBody commandBody = new ClientCommon.CommandBody.SetStatCommandBody();
		commandBody.strengthToAdd = nStrength;
		commandBody.agilityToAdd = nAgility;
		commandBody.staminaToAdd = nStemian;
		commandBody.intelligenceToAdd = nIntelligence;

		SendGenericCommand(
			commandBody,
			ClientCommon.ClientCommandName.SetStat,
			!ONLY_TEST);
	}

	/// <summary>
	/// Records the target slot and the gear id before sending, for ResponseEquipGear to use. Both
	/// fields are set before the Guid is parsed, so a malformed id string stops the send at new
	/// Guid but leaves the fields set.
	/// </summary>
	public void SendEquipGear(int nSlotId, string sAccountHeroGearId)
	{
		m_nTempSlotId = nSlotId;

		m_sTempAccountHeroGearId = sAccountHeroGearId;
		ClientCommon.CommandBody.EquipGearCommandBody commandBody = new ClientCommon.CommandBody.EquipGearCommandBody();
		commandBody.gearSlotId = nSlotId;
		commandBody.accountHeroGearId = new Guid(sAccountHeroGearId);
		SendGenericCommand(commandBody, ClientCommon.ClientCommandName.EquipGear, !ONLY_TEST);
	}

	/// <summary>
	/// nArrInvenSlot holds the inventory slot numbers, in order, for the gear that comes off the
	/// character. The equipped item moves out of the inventory and into slot m_nTempSlotId, any
	/// gear it displaces goes back to the inventory, and the stats and view are then recomputed.
	/// </summary>
	public void ResponseEquipGear(int[] nArrInvenSlot)
	{
		// Next unused entry of nArrInvenSlot. Example: replacing a weapon with a two-hand weapon
		// while slot 7 is filled gives the old weapon entry [0] and the slot 7 item entry [1].
		int nArrInvenSlotIdx = 0;
		bool isUnequipLeftHand = false;

		UnityEngine.Debug.Log(m_sTempAccountHeroGearId + ":" + nArrInvenSlot.Length);
		// Gear entries are inventory slots with SlotItemType 1, since the predicate casts their
		// items to HeroGear. The match is a string comparison against the id that SendEquipGear
		// stored.
		InventorySlot invenSlot =
			Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotItemType == 1 && (a.SlotItem as HeroGear).AccountHeroGearId == m_sTempAccountHeroGearId);

		HeroGear invenHeroGear = invenSlot.SlotItem as HeroGear;

		// Null when the target slot is empty, which selects the add branch below; otherwise the
		// existing entry is reused and its gear swapped.
		EquippedHeroGear tEquippedHeroGear =
			Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a => a.SlotId == m_nTempSlotId);

		EquippedHeroGear leftEquippedHeroGear = null;

		// 현재 m_nTempSlotId에 해당하는 Gear가 존재하지 않는다면..
		if(tEquippedHeroGear == null)
		{
			// EquippedHeroGear를 추가 한다..
			Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Add(new EquippedHeroGear()
			{
				SlotId = m_nTempSlotId,
				HeroGear = invenHeroGear
			});

			// invenSlot is still held after removal because its SlotNo is passed to the view at
			// the end of this method.
			Config.instance.SelectedPlayCharacter.InventoryList.Remove(invenSlot);

			// 무기를 장착했는데 방패를 장착했을 경우..
			EquippedHeroGear leftHandEquippedGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a => a.SlotId == 6);
			// Equipping a slot-7 item while slot 6 holds a two-hand item sends the slot-6 item
			// back to the inventory. This happens only in the add branch, where no index has been
			// used yet, so entry [0] is free.
			if (leftHandEquippedGear != null && leftHandEquippedGear.HeroGear.TwoHand && invenHeroGear.EquippedSlotId == 7)
			{
				HeroGear leftHandGear = leftHandEquippedGear.HeroGear;
				Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Remove(leftHandEquippedGear);
				Config.instance.SelectedPlayCharacter.InventoryList.Add(new InventorySlot()
				{
					SlotNo = nArrInvenSlot[0],
					SlotItemType = 1,
					SlotItem = leftHandGear,
					Count = 1
				});
				// Tells the view that slot 6 is now empty and which inventory slot received its
				// item.
				_view.UpdateUnequipGear(6, nArrInvenSlot[0]);
			}
		}
		else
		{
			// 현재 m_nTempSlotId에 해당하는 Gear가 존재한다면 Replace 시킨다..
			HeroGear currHeroGear = tEquippedHeroGear.HeroGear;
			// Swaps the gear inside the existing EquippedHeroGear object, so the list keeps the
			// same entry for this slot.
			tEquippedHeroGear.HeroGear = invenHeroGear;
        
			Config.instance.SelectedPlayCharacter.InventoryList.Remove(invenSlot);
			// The gear taken off goes to the first server-given inventory slot, which advances the
			// index for the two-hand check below.
			Config.instance.SelectedPlayCharacter.InventoryList.Add(new InventorySlot()
			{
				SlotNo = nArrInvenSlot[nArrInvenSlotIdx++],
				SlotItemType = 1,
				SlotItem = currHeroGear,
				Count = 1
			});
		}

		// 양손 장비일 경우, 좌측에 장착된 장비도 제거..
		if (invenHeroGear.EquippedSlotId == 6 && invenHeroGear.TwoHand)
		{
			// Equipping a two-hand slot-6 item also clears slot 7. This runs after either branch,
			// so the slot 7 item takes entry [0] after an add or entry [1] after a replace.
			leftEquippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a => a.SlotId == 7);
			if (leftEquippedHeroGear != null)
			{
				HeroGear heroGear = leftEquippedHeroGear.HeroGear;
				Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Remove(leftEquippedHeroGear);
				Config.instance.SelectedPlayCharacter.InventoryList.Add(new InventorySlot()
				{
					SlotNo = nArrInvenSlot[nArrInvenSlotIdx++],
					SlotItemType = 1,
					SlotItem = heroGear,
					Count = 1
				});

				// Passed to the view so it can also clear the slot-7 display.
				isUnequipLeftHand = true;
			}
		}

		_view.OnRefineryRefresh();

		// Recomputed only after all changes to the equipped list, so the stats include both the
		// new gear and any removed off-hand item.
		Config.instance.SelectedPlayCharacter.UpdateCharacterStat(Config.instance.SelectedPlayCharacter.EquippedHeroGearList);
        
		// invenSlot.SlotNo is the inventory slot that the newly equipped gear has just left.
		_view.UpdateEquipGear(m_nTempSlotId, isUnequipLeftHand, invenSlot.SlotNo, nArrInvenSlot);

		// -1 and null mark that no equip request is pending.
		m_nTempSlotId = -1;
		m_sTempAccountHeroGearId = null;

		// In GouthanMine, the weapon and shield models are hidden again after every gear change.
		if (InGameController.Inst.Location == PlayerLocation.GouthanMine)
		{
			InGameController.Inst.FindPlayer().GetComponent<SwitchEquipment>().SetVisibleWeapon(false);
			InGameController.Inst.FindPlayer().GetComponent<SwitchEquipment>().SetVisibleShield(false);
		}
	}

	/// <summary>
	/// Stores the slot so that ResponseUnequipGear knows which equipped entry to remove.
	/// </summary>
	public void SendUnequipGear(int nSlotId)
	{
		UnityEngine.Debug.Log("SendUnequipGear");
		m_nTempSlotId = nSlotId;
		ClientCommon.CommandBody.UnequipGearCommandBody commandBody = new ClientCommon.CommandBody.UnequipGearCommandBody();
		commandBody.gearSlotId = nSlotId;
		SendGenericCommand(commandBody, ClientCommon.ClientCommandName.UnequipGear, !ONLY_TEST);
	}

	/// <summary>
	/// nSlotNo is the inventory slot that receives the removed gear. The equipped entry is found
	/// through m_nTempSlotId, so this needs the SendUnequipGear that came before it.
	/// </summary>
	public void ResponseUnequipGear(int nSlotNo)
	{
		EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a => a.SlotId == m_nTempSlotId);
		HeroGear heroGear = equippedHeroGear.HeroGear;

		Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Remove(equippedHeroGear);
		Config.instance.SelectedPlayCharacter.InventoryList.Add(new InventorySlot()
		{
			SlotNo = nSlotNo,
			SlotItemType = 1,
			SlotItem = heroGear,
			Count = 1
		});

		Config.instance.SelectedPlayCharacter.UpdateCharacterStat(Config.instance.SelectedPlayCharacter.EquippedHeroGearList);
		_view.UpdateUnequipGear(m_nTempSlotId, nSlotNo);
		m_nTempSlotId = -1;

		if (InGameController.Inst.Location == PlayerLocation.GouthanMine)
		{
			InGameController.Inst.FindPlayer().GetComponent<SwitchEquipment>().SetVisibleWeapon(false);
			InGameController.Inst.FindPlayer().GetComponent<SwitchEquipment>().SetVisibleShield(false);
		}
	}


	/// <summary>
	/// Chat goes out as an event through SendGenericEvent rather than as a command. The message is
	/// not added to the local history here; that happens when EventChat delivers it.
	/// </summary>
	public void SendChat(byte chatType, string sMsg, ClientCommon.PacketData.PDChatItem[] chatItemList)
	{
		ClientCommon.ClientEventBody.CEBChatEventBody eventBody = new ClientCommon.ClientEventBody.CEBChatEventBody();
		eventBody.chatType = chatType;
		eventBody.message = sMsg;
		eventBody.chatItemList = chatItemList;

		SendGenericEvent(
			eventBody,
			ClientCommon.ClientEventName.Chat,
			!ONLY_TEST);
	}

	/// <summary>
	/// Keeps the history bounded. When the count reaches 500, the oldest 100 are dropped, so adding
	/// the 500th message leaves 400, the new one included. The view receives every chat either way.
	/// </summary>
	public void EventChat(Chat chat)
	{
		m_chatList.Add(chat);
		if (m_chatList.Count >= 500)
		{
			for (int i = 0; i < 100; i++)
			{
				m_chatList.RemoveAt(0);
			}
		}
		_view.EventChat(chat);
	}

	/// <summary>
	/// Replays the stored history into the chat popup, oldest first.
	/// </summary>
	public void InitializePopChat()
	{
		for (int i = 0; i < m_chatList.Count; i++)
		{
			_view.UpdateChattingMessage(m_chatList[i]);
		}
	}

	/// <summary>
	/// The id string is parsed to a Guid before the body is built, so a malformed id stops the
	/// request before anything is sent.
	/// </summary>
	public void SendAccountHeroGearInfo(int nAccountHeroId, string sAccountHeroGearId)
	{
		Guid tmp = new Guid(sAccountHeroGearId);
		ClientCommon.CommandBody.AccountHeroGearInfoCommandBody commandBody = new ClientCommon.CommandBody.AccountHeroGearInfoCommandBody();
		commandBody.accountHeroId = nAccountHeroId;
		commandBody.accountHeroGearId = tmp;
		SendGenericCommand(commandBody, ClientCommon.ClientCommandName.AccountHeroGearInfo, !ONLY_TEST);
	}

	/// <summary>
	/// Converts the returned gear with MakeHeroGear for display only; the local inventory is not
	/// touched.
	/// </summary>
	public void ResponseAccountHeroGearInfo(ClientCommon.CommandBody.AccountHeroGearInfoResponseBody accountHeroGearInfoResponseBody)
	{
		ClientCommon.PacketData.PDAccountHeroGearEx heroGear = accountHeroGearInfoResponseBody.targetAccountHeroGear;

		HeroGear tHeroGear = MakeHeroGear(heroGear);
		
		_view.UpdateAccountHeroGearInfo(tHeroGear);
	}

	public void NotFoundCharacter()
	{
		_view.NotFoundCharacter();

	}

	public void NotFoundGear()
	{
		_view.NotFoundGear();
	}

	public void EventNewMail()
	{
		UnityEngine.Debug.Log("EventNewMail");
		_view.TurnPostButton(true);
	}

	/// <summary>
	/// sAccountHeroGears is a backtick-separated list of gear ids, for example "x`y" yields two
	/// Guids. The whole string is kept for ResponseDisassembleGear, which splits it again.
	/// </summary>
	public void SendDisassembleGear(string sAccountHeroGears)
	{
		m_sTempAccountHeroGearId = sAccountHeroGears;

		string[] strAHGs = sAccountHeroGears.Split('`');
		Guid[] gAHGs = new Guid[strAHGs.Length];
		for (int i = 0; i < strAHGs.Length; ++i)
		{
			gAHGs[i] = new Guid(strAHGs[i]);
		}

		ClientCommon.CommandBody.DisassembleGearCommandBody commandBody = new ClientCommon.CommandBody.DisassembleGearCommandBody();
		commandBody.accountHeroGears = gAHGs;
		SendGenericCommand(commandBody, ClientCommon.ClientCommandName.DisassembleGear, !ONLY_TEST);
	}

	/// <summary>
	/// Removes each disassembled gear from the inventory, adds the magic powder, then applies the
	/// server's slot list. A missing slot is created as a HeroItem slot, and an existing slot of
	/// the same type and item id has its count replaced.
	/// </summary>
	public void ResponseDisassembleGear(int nMagicCnt, ClientCommon.PacketData.PDGearDisassembleResultItem[] items
		, ClientCommon.PacketData.PDInventorySlot[] invenSlots)
	{
		// Depends on the ids stored by SendDisassembleGear; the response itself does not list
		// which gear was consumed.
		string[] strAHGs = m_sTempAccountHeroGearId.Split('`');

		foreach (string sAccountHeroGear in strAHGs)
		{
			InventorySlot invenSlot =
				Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotItemType == 1 && (a.SlotItem as HeroGear).AccountHeroGearId == sAccountHeroGear);
			Config.instance.SelectedPlayCharacter.InventoryList.Remove(invenSlot);

			// Only the SlotNo of the removed slot is needed, to tell the view to redraw it.
			_view.UpdateInventorySlot(invenSlot.SlotNo);
		}

		// nMagicCnt is added to the current amount, not assigned.
		Config.instance.SelectedPlayCharacter.MagicPowder += nMagicCnt;

		for (int i = 0; i < invenSlots.Length; ++i)
		{
			InventorySlot invenSlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(
				a => { return (a.SlotNo == invenSlots[i].slotNo); }
			);

			if (invenSlot == null)
			{
				Config.instance.SelectedPlayCharacter.InventoryList.Add(new InventorySlot()
				{
					SlotNo = invenSlots[i].slotNo,
					SlotItemType = invenSlots[i].inventoryItemType,
					SlotItem = new HeroItem() { ItemId = invenSlots[i].cm_itemId, Owned = invenSlots[i].cm_owned },
					Count = invenSlots[i].cm_count
				});
			}
			else if (invenSlot.SlotItemType == invenSlots[i].inventoryItemType
					&& (invenSlot.SlotItem as HeroItem).ItemId == invenSlots[i].cm_itemId)
			{
				// Sets the server's total rather than adding to it: a local count of 10 with
				// cm_count 12 becomes 12. An existing slot holding a different item keeps its
				// content, but the view is still refreshed.
				invenSlot.Count = invenSlots[i].cm_count;
			}

			_view.UpdateInventorySlot(invenSlots[i].slotNo);
		}

		_view.OpenDisassembleGearResult(nMagicCnt, items);

		// Reset to an empty string here, while the equip path resets the same field to null.
		m_sTempAccountHeroGearId = string.Empty;
	}

	/// <summary>
	/// The target is sent both as an account hero id and as a nickname.
	/// </summary>
	public void SendWhisperChat(int nTargetAccountHeroId, string sTargetNickname, string sMessage, ClientCommon.PacketData.PDChatItem[] chatItemList)
	{
		ClientCommon.CommandBody.WhisperChatCommandBody commandBody = new ClientCommon.CommandBody.WhisperChatCommandBody();
		commandBody.targetAccountHeroId = nTargetAccountHeroId;
		commandBody.targetNicName = sTargetNickname;
		commandBody.message = sMessage;
		commandBody.chatItemList = chatItemList;
		SendGenericCommand(commandBody, ClientCommon.ClientCommandName.WhisperChat, !ONLY_TEST);
	}

	/// <summary>
	/// Only return code 101 shows an alert; any other code does nothing here.
	/// </summary>
	public void ResponseWhisperChat(int nRetCd)
	{
		if (nRetCd == 101)
		{
			_view.Alert(Config.instance.Dic["A04_TXT_007"], Config.instance.Dic["A04_BTN_016"], null);
		}
	}

	public void SendArrangeInventory()
	{
		ClientCommon.CommandBody.ArrangeInventoryCommandBody commandBody = new ClientCommon.CommandBody.ArrangeInventoryCommandBody();
		
		SendGenericCommand(commandBody, ClientCommon.ClientCommandName.ArrangeInventory, !ONLY_TEST);
	}

	/// <summary>
	/// Rebuilds the inventory in the server's new slot order. Gear keeps its existing HeroGear
	/// objects, found by id in a copy, while non-gear slots get new HeroItem objects.
	/// </summary>
	public void ResponseArrangeInventory(ClientCommon.PacketData.PDInventorySlot[] invenSlots)
	{
		// The copy is needed because the live list is cleared on the next line and the gear
		// objects must still be found afterwards.
		List<InventorySlot> tmpSlotList = new List<InventorySlot>(Config.instance.SelectedPlayCharacter.InventoryList);
		Config.instance.SelectedPlayCharacter.InventoryList.Clear();

		for (int i = 0; i < invenSlots.Length; ++i)
		{
			if (invenSlots[i].inventoryItemType == 1)
			{
				// Compares Guid.ToString() with the stored string id, so stored ids must be in the
				// same text form for a match.
				HeroGear hg = tmpSlotList.Find(a => 
					a.SlotItemType == 1 && (a.SlotItem as HeroGear).AccountHeroGearId == invenSlots[i].eq_accountHeroGearId.ToString()
				).SlotItem as HeroGear;
				Config.instance.SelectedPlayCharacter.InventoryList.Add(new InventorySlot()
				{
					SlotNo = invenSlots[i].slotNo,
					SlotItemType = 1,
					SlotItem = hg,
					Count = 1
				});
			}
			else
			{
				Config.instance.SelectedPlayCharacter.InventoryList.Add(new InventorySlot()
				{
					SlotNo = invenSlots[i].slotNo,
					SlotItemType = invenSlots[i].inventoryItemType,
					SlotItem = new HeroItem() { ItemId = invenSlots[i].cm_itemId, Owned = invenSlots[i].cm_owned },
					Count = invenSlots[i].cm_count
				});
			}
		}

		_view.UpdateInventorySlotAll();
	}

	public void SendAcquireAchieve()
	{
		ClientCommon.CommandBody.AcquireAchieveCommandBody commandBody = new ClientCommon.CommandBody.AcquireAchieveCommandBody();
		SendGenericCommand(commandBody, ClientCommon.ClientCommandName.AcquireAchieve, !ONLY_TEST);
	}

	/// <summary>
	/// Records the achieve id, title key and points on the character, sends a tracking event, and
	/// refreshes the achievement view.
	/// </summary>
	public void ResponseAcquireAchieve(ClientCommon.CommandBody.AcquireAchieveResponseBody acquireAchieveResponseBody)
	{
		Config.instance.SelectedPlayCharacter.UpdateAchieve(
			acquireAchieveResponseBody.achieveId,
			acquireAchieveResponseBody.achieveTitleKey,
			acquireAchieveResponseBody.achievePoint);
		Config.instance.SendTapjoyTracking("Achievement Titles", true);
		_view.UpdateAcquireAchieve();
	}

	public void SendAchieveTrophyEnchant()
	{
		ClientCommon.CommandBody.EnchantAchieveTrophyCommandBody commandBody = new ClientCommon.CommandBody.EnchantAchieveTrophyCommandBody();
		SendGenericCommand(commandBody, ClientCommon.ClientCommandName.EnchantAchieveTrophy, !ONLY_TEST);
	}

	/// <summary>
	/// Updates diamonds, achieve points and enchant count, then upserts the active-trophy record
	/// and marks the matching entry active in the trophy tables. Switch and entry ids are treated
	/// as 1-based. Example: with 3 switches of 4 entries each, switch 3 entry 4 calls
	/// NextTrophyActivate, while switch 2 entry 4 activates switch 2 and calls UpdateTrophyImage.
	/// </summary>
	public void ResponseEnchantTrophy(ClientCommon.CommandBody.EnchantAchieveTrophyResponseBody enchantAchieveTrophyResponseBody)
	{
		Config.instance.SelectedPlayCharacter.SetDia(enchantAchieveTrophyResponseBody.dia);
		Config.instance.SelectedPlayCharacter.AchievePoint = enchantAchieveTrophyResponseBody.achievePoint;
		Config.instance.SelectedPlayCharacter.TotalEnchantCountAchieveTrophy = enchantAchieveTrophyResponseBody.enchantCount;
		ActivateAchieveTrophy activateAchieveTrophy = Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Find(a => { return a.AchieveTrophyId == enchantAchieveTrophyResponseBody.trophyId; });

		if (activateAchieveTrophy != null)
		{
			// AchieveTrophyId gets the same value it was found by; only the switch and entry ids
			// actually change.
			activateAchieveTrophy.AchieveTrophyId = enchantAchieveTrophyResponseBody.trophyId;
			activateAchieveTrophy.AchieveTrophySwitchId = enchantAchieveTrophyResponseBody.switchId;
			activateAchieveTrophy.AchieveTrophySwitchEntryId = enchantAchieveTrophyResponseBody.entryId;
		}
		else {
			Config.instance.SelectedPlayCharacter.ActivateAchieveTrophy.Add(new ActivateAchieveTrophy(
				enchantAchieveTrophyResponseBody.trophyId,
				enchantAchieveTrophyResponseBody.switchId,
				enchantAchieveTrophyResponseBody.entryId
				));
		}
		
		// Chained lookups by id through trophy, switch and entry in the shared definition lists.
		AchieveTrophy selectedAchiveTrophy = Config.instance.AchieveTrophyList.Find(a => a.TrophyId == enchantAchieveTrophyResponseBody.trophyId);
		AchieveTrophySwitch selectedAchiveTrophySwitch = selectedAchiveTrophy.TrophySwitchList.Find(a => a.SwitchId == enchantAchieveTrophyResponseBody.switchId);
		AchieveTrophySwitchEntry selectedAchiveTrophySwitchEntry = selectedAchiveTrophySwitch.SwitchEntryList.Find(a => a.EntryId == enchantAchieveTrophyResponseBody.entryId);
		
		selectedAchiveTrophySwitchEntry.IsActivate = true;

		UnityEngine.Debug.Log("TrophyId ::: " + enchantAchieveTrophyResponseBody.trophyId);

		// Trophy 활성화 체크
		if (selectedAchiveTrophy.TrophySwitchList[enchantAchieveTrophyResponseBody.switchId - 1].SwitchEntryList.Count == (enchantAchieveTrophyResponseBody.entryId))
		{
			selectedAchiveTrophy.TrophySwitchList[enchantAchieveTrophyResponseBody.switchId - 1].IsActive = true;
		}

		// The trophy is complete only when the last entry of its last switch was enchanted.
		if (selectedAchiveTrophy.TrophySwitchList.Count == enchantAchieveTrophyResponseBody.switchId &&
			selectedAchiveTrophy.TrophySwitchList[enchantAchieveTrophyResponseBody.switchId - 1].SwitchEntryList.Count == (enchantAchieveTrophyResponseBody.entryId))
		{
			_view.NextTrophyActivate(enchantAchieveTrophyResponseBody.trophyId, enchantAchieveTrophyResponseBody.switchId, enchantAchieveTrophyResponseBody.entryId);
		}
		else {
			// The trophy id is passed as a 0-based index here.
			_view.UpdateTrophyImage(enchantAchieveTrophyResponseBody.trophyId - 1, enchantAchieveTrophyResponseBody.switchId, enchantAchieveTrophyResponseBody.entryId);
		}
		_view.ResponseEnchantAchieveTrophy();
	}

	public void SendStartTraining()
	{
		ClientCommon.CommandBody.StartTrainingCommandBody commandBody = new ClientCommon.CommandBody.StartTrainingCommandBody();
		SendGenericCommand(commandBody, ClientCommon.ClientCommandName.StartTraining, !ONLY_TEST);
	}

	/// <summary>
	/// Start and end share the ResponseActiveTraining view callback; only the character method
	/// differs.
	/// </summary>
	public void ResponseStartTraining()
	{
		Config.instance.SelectedPlayCharacter.StartTraining();
		_view.ResponseActiveTraining();
	}

	public void SendEndTraining()
	{
		ClientCommon.CommandBody.EndTrainingCommandBody commandBody = new ClientCommon.CommandBody.EndTrainingCommandBody();
		SendGenericCommand(commandBody, ClientCommon.ClientCommandName.EndTraining, !ONLY_TEST);
	}

	public void ResponseEndTraining()
	{
		Config.instance.SelectedPlayCharacter.EndTraining();

		_view.ResponseActiveTraining();
	}

	public void SendReceiveTraining()
	{
		ClientCommon.CommandBody.ReceiveTrainingExpCommandBody commandBody = new ClientCommon.CommandBody.ReceiveTrainingExpCommandBody();
		SendGenericCommand(commandBody, ClientCommon.ClientCommandName.ReceiveTrainingExp, !ONLY_TEST);
	}

	/// <summary>
	/// The normal, 2x and 4x reward handlers all apply the returned account hero, reset training
	/// and refresh the same view. Only the 4x handler also sets diamonds from its response.
	/// </summary>
	public void ResponseReceiveTraining(ClientCommon.CommandBody.ReceiveTrainingExpResponseBody receiveTrainingExpResponseBody)
	{
		UpdateAccountHero(receiveTrainingExpResponseBody.accountHero);

		Config.instance.SelectedPlayCharacter.ResetTraining();

		_view.UpdateReceiveTraining();
	}

	public void SendReceiveTraining2x()
	{
		ClientCommon.CommandBody.ReceiveTrainingExp2xCommandBody commandBody = new ClientCommon.CommandBody.ReceiveTrainingExp2xCommandBody();
		SendGenericCommand(commandBody, ClientCommon.ClientCommandName.ReceiveTrainingExp2x, !ONLY_TEST);
	}

	public void ResponseReceiveTraining2x(ClientCommon.CommandBody.ReceiveTrainingExp2xResponseBody receiveTrainingExp2xResponseBody)
	{
		UpdateAccountHero(receiveTrainingExp2xResponseBody.accountHero);

		Config.instance.SelectedPlayCharacter.ResetTraining();

		_view.UpdateReceiveTraining();
	}

	public void SendReceiveTraining4x()
	{
		ClientCommon.CommandBody.ReceiveTrainingExp4xCommandBody commandBody = new ClientCommon.CommandBody.ReceiveTrainingExp4xCommandBody();
		SendGenericCommand(commandBody, ClientCommon.ClientCommandName.ReceiveTrainingExp4x, !ONLY_TEST);
	}

	public void ResponseReceiveTraining4x(ClientCommon.CommandBody.ReceiveTrainingExp4xResponseBody receiveTrainingExp4xResponseBody)
	{
		UpdateAccountHero(receiveTrainingExp4xResponseBody.accountHero);

		Config.instance.SelectedPlayCharacter.SetDia(receiveTrainingExp4xResponseBody.dia);

		Config.instance.SelectedPlayCharacter.ResetTraining();

		_view.UpdateReceiveTraining();
	}

	/// <summary>
	/// Request only; the response body goes to the view unchanged by ResponseStoryDungeonInfo.
	/// </summary>
	public void SendStoryDungeonInfo(int id)
	{
		ClientCommon.CommandBody.StoryDungeonInfoCommandBody commandBody = new ClientCommon.CommandBody.StoryDungeonInfoCommandBody();
		commandBody.storyDungeonId = id;
		SendGenericCommand(commandBody, ClientCommon.ClientCommandName.StoryDungeonInfo, !ONLY_TEST);
	}

	public void ResponseStoryDungeonInfo(ClientCommon.CommandBody.StoryDungeonInfoResponseBody storyDungeonInfoResponseBody)
	{
		_view.UpdateStoryDungeonInfo(storyDungeonInfoResponseBody);
	}

	public void SendExpDungeonInfo()
	{
		ClientCommon.CommandBody.ExpDungeonInfoCommandBody commandBody = new ClientCommon.CommandBody.ExpDungeonInfoCommandBody();
		SendGenericCommand(commandBody, ClientCommon.ClientCommandName.ExpDungeonInfo, !ONLY_TEST);
	}

	public void ResponseExpDungeonInfo(ClientCommon.CommandBody.ExpDungeonInfoResponseBody expDungeonInfoResponseBody)
	{
		_view.UpdateExpDungeonInfo(expDungeonInfoResponseBody);
	}

	public void SendGoldDungeonInfo()
	{
		ClientCommon.CommandBody.GoldDungeonInfoCommandBody commandBody = new ClientCommon.CommandBody.GoldDungeonInfoCommandBody();
		SendGenericCommand(commandBody, ClientCommon.ClientCommandName.GoldDungeonInfo, !ONLY_TEST);
	}

	public void ResponseGoldDungeonInfo(ClientCommon.CommandBody.GoldDungeonInfoResponseBody goldDungeonInfoResponseBody)
	{
		_view.UpdateGoldDungeonInfo(goldDungeonInfoResponseBody);
	}

	/// <summary>
	/// Saves the battle power and stores the difficulty before sending, because
	/// ResponseStoryDungeonSweep reads the difficulty back from InDungeonInfo.
	/// </summary>
	public void SendStoryDungeonSweep(int id, int difficulty)
	{
		_view.SaveCurrentBattlePower();

		Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel = difficulty;

		ClientCommon.CommandBody.StoryDungeonSweepCommandBody commandBody = new ClientCommon.CommandBody.StoryDungeonSweepCommandBody();
		commandBody.storyDungeonId = id;
		commandBody.difficulty = difficulty;
		SendGenericCommand(commandBody, ClientCommon.ClientCommandName.StoryDungeonSweep, !ONLY_TEST);
	}

	public void ResponseStoryDungeonSweep(ClientCommon.CommandBody.StoryDungeonSweepResponseBody storyDungeonSweepResponseBody)
	{
		// Only difficulties 1, 2 and 3 add to a clear count; any other stored value counts
		// nothing.
		switch(Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonDifficultyLevel)
		{
		case 1:
			Config.instance.SelectedPlayCharacter.AddDifficulty1DungeonClearCount();
			break;
		case 2:
			Config.instance.SelectedPlayCharacter.AddDifficulty2DungeonClearCount();
			break;
		case 3:
			Config.instance.SelectedPlayCharacter.AddDifficulty3DungeonClearCount();
			break;
		}

		UpdateAccountHero(storyDungeonSweepResponseBody.accountHero);

		// Acquired gear is converted first, so that UpdateInventorySlots receives the gear objects
		// together with the changed slots.
		List<HeroGear> changedHeroGear = new List<HeroGear>();
		for (int i = 0; i < storyDungeonSweepResponseBody.acquiredGears.Length; i++)
		{
			ClientCommon.PacketData.PDAccountHeroGearEx heroGear = storyDungeonSweepResponseBody.acquiredGears[i];
			HeroGear tHeroGear = MakeHeroGear(heroGear);
			changedHeroGear.Add(tHeroGear);
		}

		UpdateInventorySlots(storyDungeonSweepResponseBody.changedInventorySlots, changedHeroGear, true);

		// A toast is shown when the response reports that items were sent by mail.
		if (storyDungeonSweepResponseBody.mailSended)
		{
			_view.DisplayToastMessage(Config.instance.Dic["A07_TXT_122"], 0, ToastPosition.Center);
		}
        
		_view.UpdateStoryDungeonSweep();
		_view.UpdateDungeonNotice();
	}
	

    public void SendCursedDockEnter(long id)
    {
		ClientCommon.CommandBody.CursedDockEnterCommandBody commandBody = new ClientCommon.CommandBody.CursedDockEnterCommandBody();
		commandBody.instanceId = id;
		SendGenericCommand(commandBody, ClientCommon.ClientCommandName.CursedDockEnter, !ONLY_TEST);
	}

	/// <summary>
	/// Moves the character into the party dungeon state, not ready, and rebuilds the party's member
	/// list. The party is found by InDungeonInfo.PartyInstanceId, which must already be set. The
	/// list holds the other members from the response first and this character last.
	/// </summary>
	public void ResponseCursedDockEnter(ClientCommon.CommandBody.CursedDockEnterResponseBody body)
	{
		Config.instance.SelectedPlayCharacter.PartyDungeonAdvertiseTime = body.lastAdvertisementTime;
		Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.PartyDungeon;
		Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;

		Config.instance.SelectedPlayCharacter.SetPartyDungeonReady(false);

		DungeonParty party = Config.instance.CursedDock.CursedDockDungeonParty.Find(a => 
		{
			return a.InstanceId == Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId;
		});

		party.MemberList.Clear();

		for (int i = 0; i < body.members.Length; i++)
        {
            party.MemberList.Add(body.members[i]);
        }

		party.MemberList.Add(body.myAccountHero);
		party.SetMasterId(body.masterId);

		_view.UpdateCursedDockEnter();
	}

	/// <summary>
	/// Error codes 101 to 103 map to their own texts; any other code shows the generic text.
	/// </summary>
	public void ResponseCursedDockEnterFailed(int ErrorCode)
	{
		switch (ErrorCode)
		{
		case 101:
			_view.DisplayToastMessage(Config.instance.Dic["A07_TXT_109"], 0, ToastPosition.Center);
			break;
		case 102:
			_view.DisplayToastMessage(Config.instance.Dic["A07_TXT_086"], 0, ToastPosition.Center);
			break;
		case 103:
			_view.DisplayToastMessage(Config.instance.Dic["A07_TXT_124"], 0, ToastPosition.Center);
			break;
		default:
			_view.DisplayToastMessage(Config.instance.Dic["A07_TXT_125"], 0, ToastPosition.Center);
			break;
		}
    }

	/// <summary>
	/// True while a create or enter command for any of the four party dungeon types is in
	/// ListSendedCommands. The enum values are cast to short to match the list's element type.
	/// </summary>
	bool CheckPartyDungeonEnterCommandSended()
	{
		// 해당 기능을 수행하는 명령어 전송중 판단 Code
		if (Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.FallenCityCreate) ||
			Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.FallenCityEnter) ||
			Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.CursedDockCreate) ||
			Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.CursedDockEnter) ||
			Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.SecretChamberCreate) ||
			Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.SecretChamberEnter) ||
			Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.SkyDungeonCreate) ||
			Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.SkyDungeonEnter))
		{
			return true;
		}
		return false;
	}

	public void SendCursedDockList()
	{
		// No list refresh is requested while a create or enter is pending.
		if (CheckPartyDungeonEnterCommandSended())
		{
			return;
		}
		ClientCommon.CommandBody.CursedDockListCommandBody commandBody = new ClientCommon.CommandBody.CursedDockListCommandBody();
		SendGenericCommand(commandBody, ClientCommon.ClientCommandName.CursedDockList, !ONLY_TEST);
	}

	/// <summary>
	/// Rebuilds the whole Cursed Dock party list from the response, and gives each party the
	/// configured MaxMemberCount.
	/// </summary>
	public void ResponseCursedDockList(ClientCommon.CommandBody.CursedDockListResponseBody body)
	{
		// 해당 기능을 수행하는 명령어 전송중이면 명령 수행하고 온 메세지를 무시한다
		// 하는이유는 무한 갱신을 하기때문에... 화면을정상적으로 전환하기위해 넣었다.
		if (CheckPartyDungeonEnterCommandSended())
		{
			return;
		}

		// Initializing
		Config.instance.CursedDock.CursedDockDungeonParty.Clear();

		for (int i = 0; i < body.items.Length; i++)
		{
			ClientCommon.PacketData.PDPartyDungeonListItem PartyDungeon = body.items[i];
			Config.instance.CursedDock.CursedDockDungeonParty.Add(new DungeonParty(PartyDungeon.instanceId, PartyDungeon.masterId, PartyDungeon.masterName, PartyDungeon.requiredBattlePower, PartyDungeon.memberCount) { MemberMaxCount = Config.instance.CursedDock.MaxMemberCount });
		}

		_view.UpdateCursedDockList();
	}

	/// <summary>
	/// Keeps the required battle power so that ResponseCursedDockCreate can record it on the new
	/// party.
	/// </summary>
	public void SendCursedDockCreate(bool autoStart, int BattlePower)
	{
		m_nRequiredBattlePower = BattlePower;

		ClientCommon.CommandBody.CursedDockCreateCommandBody commandBody = new ClientCommon.CommandBody.CursedDockCreateCommandBody();
		commandBody.autoStart = autoStart;
		commandBody.requiredBattlePower = BattlePower;
		SendGenericCommand(commandBody, ClientCommon.ClientCommandName.CursedDockCreate, !ONLY_TEST);
	}

	/// <summary>
	/// Adds the new party with this character as master and a member count of 1. Unlike the list
	/// handler, it does not set MemberMaxCount.
	/// </summary>
	public void ResponseCursedDockCreate(ClientCommon.CommandBody.CursedDockCreateResponseBody body)
	{
		Config.instance.SelectedPlayCharacter.PartyDungeonAdvertiseTime = body.lastAdvertisementTime;

		Config.instance.CursedDock.CursedDockDungeonParty.Add(new DungeonParty(body.instanceId, body.myAccountHero.accountHeroId, body.myAccountHero.name, m_nRequiredBattlePower, 1));

		// Finds the party just added, by its instance id, to put this character in its member
		// list.
		Config.instance.CursedDock.CursedDockDungeonParty.Find(a => a.InstanceId == body.instanceId).MemberList.Add(body.myAccountHero);

		_view.UpdateCursedDockCreate(body.instanceId);
	}

	public void SendPartyDungeonMemberChangeReady()
	{
		ClientCommon.CommandBody.PartyDungeonMemberChangeReadyCommandBody commandBody = new ClientCommon.CommandBody.PartyDungeonMemberChangeReadyCommandBody();
		SendGenericCommand(commandBody, ClientCommon.ClientCommandName.PartyDungeonMemberChangeReady, !ONLY_TEST);
	}

	/// <summary>
	/// The ready state comes from the response, not from the request.
	/// </summary>
	public void ResponsePartyDungeonMemberChangeReady(ClientCommon.CommandBody.PartyDungeonMemberChangeReadyResponseBody body)
	{
		Config.instance.SelectedPlayCharacter.SetPartyDungeonReady(body.ready);
		_view.UpdatePartyDungeonMemberChangeReady();
    }

	/// <summary>
	/// Another member's ready change is passed only to the view; the local party model is not
	/// updated here.
	/// </summary>
	public void EventPartyDungeonMemberReadyChanged(int memberId, bool isReady)
	{
		_view.UpdatePartyDungeonMemberChangeReady(memberId, isReady);
    }

	/// <summary>
	/// Sends the member id of the player chosen to become party master.
	/// </summary>
	public void SendPartyDungeonChangeMaster(int memberId)
	{
		ClientCommon.CommandBody.PartyDungeonChangeMasterCommandBody commandBody = new ClientCommon.CommandBody.PartyDungeonChangeMasterCommandBody();
		commandBody.targetMemberId = memberId;
		SendGenericCommand(commandBody, ClientCommon.ClientCommandName.PartyDungeonChangeMaster, !ONLY_TEST);
	}
}
