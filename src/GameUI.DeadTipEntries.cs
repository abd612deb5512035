/*
 * Chooses the tips shown after the selected character dies, reading and updating state held in
 * Config.instance and its SelectedPlayCharacter. For low-level tips, GetDeadTipLowLevelEntryList
 * filters the configured entries by level range, repeat count and menu activation.
 * DisplayDeadTipLowLevelEntry then sorts them by DisplaySeq and tests each with the
 * IsDeadTipLowLevelEntry predicate chosen by its EntryId. It stores the first entry that passes in
 * m_DeadTipLowLevelEntry and raises that entry's CurrentCount. For high-level tips,
 * GetHeroLevelDeadTipHighLevelEntryList returns the entries for the exact total level that have
 * not been displayed, and clears the displayed flags once every one has been used. The
 * IsDeadTipHightLevelEntry helpers compare character progress against a threshold nValue.
 */
using UnityEngine;
using DG.Tweening;

public partial class GameUI : MonoBehaviour
{

	/// <summary>
	/// Returns -1 as soon as any equipped gear's Tier reaches nValue, otherwise the highest tier
	/// seen, or -2 when nothing is equipped. For example, tiers 3 and 5 with nValue 6 give 5, while
	/// tiers 3 and 7 give -1.
	/// </summary>
	private int IsDeadTipHightLevelEntryEquippedGearTier(int nValue)
	{
		int result = -2;
		// For a character that is not advanced, a threshold of 9 is lowered to 8 before comparing,
		// so tier 8 gear already counts as reaching it.
		if (!Config.instance.SelectedPlayCharacter.IsAdvanced && nValue == 9)
			nValue--;
		for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
		{
			int t = Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear.Tier;
			if (t >= nValue)
				return -1;
			else if (result < t)
				result = t;
		}
		return result;
	}

	/// <summary>
	/// True when the gear in slot nSlotId is below tier nValue, and also when the slot is empty.
	/// The same 9-to-8 adjustment for non-advanced characters applies as in the tier scan above.
	/// </summary>
	private bool IsDeadTipHightLevelEntryEquippedGear(int nValue, int nSlotId)
	{
		EquippedHeroGear target = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a => a.SlotId == nSlotId);
		if (!Config.instance.SelectedPlayCharacter.IsAdvanced && nValue == 9)
			nValue--;

		if (target != null)
		{
			if (target.HeroGear.Tier < nValue)
				return true;
			else
				return false;
		}
		else
		{
			return true;
		}

	}

	/// <summary>
	/// Same slot rule as the tier check but compares EnchantLevel, with no threshold adjustment. An
	/// empty slot counts as below the threshold.
	/// </summary>
	private bool IsDeadTipHightLevelEntryEquippedGearEnchant(int nValue, int nSlotId)
	{
		EquippedHeroGear target = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a => a.SlotId == nSlotId);
		if (target != null)
		{
			if (target.HeroGear.EnchantLevel < nValue)
				return true;
			else
				return false;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// Mirrors the tier scan using AttrEnchantLevel: -1 means some equipped gear already reached
	/// nValue, -2 means no gear is equipped, and any other value is the highest level found.
	/// </summary>
	private int IsDeadTipHightLevelEntryEquippedAttrEnchant(int nValue)
	{
		int result = -2;
		for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
		{
			int t = Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear.AttrEnchantLevel;
			if (t >= nValue)
				return -1;
			else if (result < t)
				result = t;
		}
		return result;
	}

	/// <summary>
	/// A character without a mount (MountTier null) yields false here, unlike the gear-slot
	/// helpers, where an empty slot yields true.
	/// </summary>
	private bool IsDeadTipHightLevelEntryMountTier(int nValue)
	{
		if (Config.instance.SelectedPlayCharacter.MountTier != null && Config.instance.SelectedPlayCharacter.MountTier.Tier < nValue)
			return true;
		return false;
	}

	/// <summary>
	/// True when no equipped pet has reached level nValue. With no pets equipped the loop never
	/// runs, so the result is true.
	/// </summary>
	private bool IsDeadTipHightLevelEntryEuippedPet(int nValue)
	{
		for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedPetList.Count; i++)
		{
			if (Config.instance.SelectedPlayCharacter.EquippedPetList[i].HeroPet.Level >= nValue)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Scans every step of every constellation in Config.instance.ConstellationList, not only those
	/// unlocked by level, and uses the same -1 / highest / -2 result scheme on MaxCycle.
	/// </summary>
	private int IsDeadTipHightLevelEntryConstellation(int nValue)
	{
		int result = -2;
		for (int i = 0; i < Config.instance.ConstellationList.Count; i++)
		{
			Constellation c = Config.instance.ConstellationList[i];
			for (int j = 0; j < c.ConstellationStepList.Count; j++)
			{
				if (c.ConstellationStepList[j].MaxCycle >= nValue)
				{
					return -1;
				}
				else
				{
					if (result < c.ConstellationStepList[j].MaxCycle)
						result = c.ConstellationStepList[j].MaxCycle;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// The fame id is compared numerically, so ids are taken as ordered: a FameId below nValue
	/// means that fame has not been reached.
	/// </summary>
	private bool IsDeadTipHightLevelEntryFame(int nValue)
	{
		if (Config.instance.SelectedPlayCharacter.FameId < nValue)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Same numeric comparison as the fame check, applied to AchieveId.
	/// </summary>
	private bool IsDeadTipHightLevelEntryAchieve(int nValue)
	{
		if (Config.instance.SelectedPlayCharacter.AchieveId < nValue)
			return true;
		else
			return false;
	}

	/// <summary>
	/// nValue is a ContinentId. The continent found is used directly, and the result is true only
	/// when none of its monster books is marked IsEnd.
	/// </summary>
	private bool IsDeadTipHightLevelEntryMonsterBook(int nValue)
	{
		Continent c = Config.instance.ContinentList.Find(a => a.ContinentId == nValue);
		for (int i = 0; i < c.MonsterBookList.Count; i++)
		{
			if (c.MonsterBookList[i].IsEnd)
				return false;
		}
		return true;
	}




	/// <summary>
	/// Starts from the entries whose Level equals TotalLevel exactly and drops those whose EntryId
	/// matches a displayed entry in DeadTipHighLevelEntryList. The result is empty only when no
	/// entry exists for this level at all.
	/// </summary>
	private System.Collections.Generic.List<HeroLevelDeadTipHighLevelEntry> GetHeroLevelDeadTipHighLevelEntryList()
	{
		System.Collections.Generic.List<HeroLevelDeadTipHighLevelEntry> result = Config.instance.HeroLevelDeadTipHighLevelEntryList.FindAll(
			(HeroLevelDeadTipHighLevelEntry a) =>
			{
				return a.Level == Config.instance.SelectedPlayCharacter.TotalLevel;
			}
		);

		for (int i = 0; i < Config.instance.DeadTipHighLevelEntryList.Count; i++)
		{
			if (Config.instance.DeadTipHighLevelEntryList[i].IsDiaplayed)
			{
				// RemoveAll runs the predicate immediately, so the captured loop index i still
				// holds the current value while it is read.
				result.RemoveAll(
					(HeroLevelDeadTipHighLevelEntry a) =>
					{
						return a.EntryId == Config.instance.DeadTipHighLevelEntryList[i].EntryId;
					}
				);
			}
		}

		// Once every entry for the level has been shown, the flags are cleared and the full set is
		// returned, so tips cycle. For example, three entries at level 40 that were all displayed
		// come back as three candidates.
		if (result.Count == 0)
		{
			ResetDeadTipHighLevelEntryList();
			result = Config.instance.HeroLevelDeadTipHighLevelEntryList.FindAll(
				(HeroLevelDeadTipHighLevelEntry a) =>
				{
					return a.Level == Config.instance.SelectedPlayCharacter.TotalLevel;
				}
			);
		}

		return result;
	}
	/// <summary>
	/// Clears IsDiaplayed on every high-level entry, including entries for other levels, which
	/// restarts their rotation as well.
	/// </summary>
	private void ResetDeadTipHighLevelEntryList()
	{
		for (int i = 0; i < Config.instance.DeadTipHighLevelEntryList.Count; i++)
		{
			Config.instance.DeadTipHighLevelEntryList[i].IsDiaplayed = false;
		}

	}



	/// <summary>
	/// When no entry passes, m_DeadTipLowLevelEntry is left unchanged by this method. Only the
	/// winning entry's CurrentCount rises, and GetDeadTipLowLevelEntryList compares that count with
	/// RepeatCount on later calls.
	/// </summary>
	private void DisplayDeadTipLowLevelEntry()
	{
		System.Collections.Generic.List<DeadTipLowLevelEntry> list = GetDeadTipLowLevelEntryList();
		// FindAll returns a new list, so sorting by DisplaySeq leaves the order of
		// Config.instance.DeadTipLowLevelEntryList untouched.
		list.Sort(
			(DeadTipLowLevelEntry a, DeadTipLowLevelEntry b) =>
			{
				return a.DisplaySeq.CompareTo(b.DisplaySeq);
			}
		);

		for (int i = 0; i < list.Count; i++)
		{
			bool validationTarget = false;
			switch (list[i].EntryId)
			{
				// Ids 2 to 6 pass slot ids 9, 6, 8, 10 and 11 to the enchant check. That check
				// also records the matching gear in m_sAccountHeroGearIdForDeadTip.
				case 1:
					if (IsDeadTipLowLevelEntryUnequippedHeroGear())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 2:
					if (IsDeadTipLowLevelEntryEnchant(9))
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 3:
					if (IsDeadTipLowLevelEntryEnchant(6))
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 4:
					if (IsDeadTipLowLevelEntryEnchant(8))
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 5:
					if (IsDeadTipLowLevelEntryEnchant(10))
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 6:
					if (IsDeadTipLowLevelEntryEnchant(11))
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 7:
					// Tries slots 1 to 5 in order and stops at the first enchantable one, so
					// CurrentCount rises only once. m_sAccountHeroGearIdForDeadTip ends up naming
					// that slot's gear.
					for (int j = 0; j < 5; j++)
					{
						if (IsDeadTipLowLevelEntryEnchant(j + 1))
						{
							validationTarget = true;
							list[i].CurrentCount++;
							break;
						}
					}
					break;
				case 8:
					if (IsDeadTipLowLevelEntryInherit())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 9:
					if (IsDeadTipLowLevelEntryCompose())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 10:
					if (IsDeadTipLowLevelEntryMountEnchant())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 11:
					if (IsDeadTipLowLevelEntryMountEvolution())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 12:
					if (IsDeadTipLowLevelEntryAttrEnchant())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 13:
					if (IsDeadTipLowLevelEntryRuneEnchant())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 14:
					if (IsDeadTipLowLevelEntrySkillLevelUp())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 15:
					if (IsDeadTipLowLevelEntryFreeCacha())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 16:
					if (IsDeadTipLowLevelEntryFreePet())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 17:
					if (IsDeadTipLowLevelEntryConstellation())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 18:
					if (IsDeadTipLowLevelEntryFame())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 19:
					if (IsDeadTipLowLevelEntryAchieve())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 20:
					if (IsDeadTipLowLevelEntryStat())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 21:
					if (IsDeadTipLowLevelEntryUseMarble())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 22:
					if (IsDeadTipLowLevelEntryMonsterBook())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 23:
					if (IsDeadTipLowLevelEntryPotion())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 24:
					if (IsDeadTipLowLevelEntryStoryDungeon())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 25:
					if (IsDeadTipLowLevelEntrySkyDungeon())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 26:
					if (IsDeadTipLowLevelEntryExchange())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 27:
					if (IsDeadTipLowLevelEntryExpDungeon())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 28:
					if (IsDeadTipLowLevelEntryAnkouTomb())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 29:
					if (IsDeadTipLowLevelEntryTradeShip())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 30:
					if (IsDeadTipLowLevelEntryDailyQuest())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 31:
					if (IsDeadTipLowLevelEntrySuppressionQuest())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 32:
					if (IsDeadTipLowLevelEntryActualTraining())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 33:
					if (IsDeadTipLowLevelEntryBossAnnihilation())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 34:
					if (IsDeadTipLowLevelEntryGouthanMineMining())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 35:
					if (IsDeadTipLowLevelEntryPastAssignment())
					{
						validationTarget = true;
						list[i].CurrentCount += 1;
					}
					break;
				case 36:
					// Id 36 has no condition, so it qualifies whenever the loop reaches it in
					// DisplaySeq order.
					validationTarget = true;
					list[i].CurrentCount += 1;
					break;
				// Unknown entry ids never qualify and are passed over.
				default:
					break;

			}
			// Stopping here leaves later entries untested, so their CurrentCount and predicate
			// side effects stay untouched.
			if (validationTarget)
			{
				m_DeadTipLowLevelEntry = list[i];
				break;
			}

		}
	}
	/// <summary>
	/// Treats the character as having 11 gear slots and returns false when all 11 are filled.
	/// Otherwise it lists the empty slots and checks whether the inventory holds wearable gear for
	/// one of them.
	/// </summary>
	private bool IsDeadTipLowLevelEntryUnequippedHeroGear()
	{
		if (Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count == 11)
			return false;

		System.Collections.Generic.List<int> unequippedSlotList = new System.Collections.Generic.List<int>();
		for (int i = 0; i < 11; i++)
		{
			int nSlotId = i + 1;
			// Slots 3 and 5 are recorded under ids 2 and 4 for the inventory search, while the
			// equipped lookup below still uses the raw id i + 1.
			if (nSlotId == 3 || nSlotId == 5)
				nSlotId -= 1;

			EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a => a.SlotId == i + 1);
			if (equippedHeroGear == null)
			{
				// When slot 2 or 4 is empty, i is advanced past slot 3 or 5, so the pair is added
				// once under 2 or 4. For example, with slot 2 empty, 2 is added and slot 3 is not
				// examined.
				if (i + 1 == 2 || i + 1 == 4)
					i++;

				unequippedSlotList.Add(nSlotId);
			}
			else if (nSlotId == 6)
			{
				// Gear in slot 6 that is TwoHand also causes slot 7 to be skipped.
				if (Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a => a.SlotId == i + 1).HeroGear.TwoHand)
					i++;
			}
		}

		// Only the sign of the kept maximum matters: any wearable candidate with a positive
		// expected battle power makes the result true.
		int expectBattlePower = 0;
		for (int i = 0; i < unequippedSlotList.Count; i++)
		{
			for (int j = 0; j < Config.instance.SelectedPlayCharacter.InventoryList.Count; j++)
			{
				if (Config.instance.SelectedPlayCharacter.InventoryList[j].SlotItemType != (int)INVENTORY_SLOT_ITEM_TYPE.GEAR)
					continue;

				// The cast relies on GEAR-type slots holding a HeroGear, which the type check
				// above filters for.
				HeroGear target = (HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[j].SlotItem;
				if (target.EquippedSlotId != unequippedSlotList[i])
					continue;


				if (Config.instance.SelectedPlayCharacter.IsWearable(target))
				{
					int nExpectBattlePower = Config.instance.SelectedPlayCharacter.GetExpectBattlePower(target);
					if (expectBattlePower < nExpectBattlePower)
					{
						expectBattlePower = nExpectBattlePower;
					}
				}
			}
		}

		if (expectBattlePower > 0)
			return true;

		return false;
	}

	/// <summary>
	/// True when the slot's gear has EnchantLevel 5 or lower, a recipe exists for the next level,
	/// and the held count of item 10001 covers the recipe's OrichalcumCount. For example, level 3
	/// looks up the recipe for level 4, while level 6 returns false without a lookup.
	/// </summary>
	private bool IsDeadTipLowLevelEntryEnchant(int nSlotId)
	{
		EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a => a.SlotId == nSlotId);
		if (equippedHeroGear != null)
		{
			if (equippedHeroGear.HeroGear.EnchantLevel <= 5)
			{
				int nOrichalcumCount = Config.instance.SelectedPlayCharacter.GetItemCount(10001);
				GearEnchantRecipe gearEnchantRecipe = Config.instance.GearEnchantRecipeList.Find(a => a.EnchantLevel == equippedHeroGear.HeroGear.EnchantLevel + 1);
				if (gearEnchantRecipe != null)
				{
					if (gearEnchantRecipe.OrichalcumCount <= nOrichalcumCount)
					{
						// Records which gear the tip refers to, as a side effect of a successful
						// check only.
						m_sAccountHeroGearIdForDeadTip = equippedHeroGear.HeroGear.AccountHeroGearId;
						return true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}
	/// <summary>
	/// For each equipped piece, looks for inventory gear with the same CharacterId and
	/// EquippedSlotId and a higher EnchantLevel. For example, equipped +2 with a +4 copy in the
	/// inventory gives true.
	/// </summary>
	private bool IsDeadTipLowLevelEntryInherit()
	{
		for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
		{
			System.Collections.Generic.List<InventorySlot> result = Config.instance.SelectedPlayCharacter.InventoryList.FindAll(a =>
			a.SlotItemType == (int)INVENTORY_SLOT_ITEM_TYPE.GEAR &&
			((HeroGear)a.SlotItem).CharacterId == Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear.CharacterId &&
			((HeroGear)a.SlotItem).EquippedSlotId == Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear.EquippedSlotId);

			for (int j = 0; j < result.Count; j++)
			{
				HeroGear gear = (HeroGear)result[j].SlotItem;
				if (Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear.EnchantLevel < gear.EnchantLevel)
				{
					return true;
				}
			}

		}

		return false;
	}

	/// <summary>
	/// True when more than one inventory gear slot shares both GearId and Grade with some equipped
	/// piece.
	/// </summary>
	private bool IsDeadTipLowLevelEntryCompose()
	{
		for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
		{
			System.Collections.Generic.List<InventorySlot> result = Config.instance.SelectedPlayCharacter.InventoryList.FindAll(a =>
			a.SlotItemType == (int)INVENTORY_SLOT_ITEM_TYPE.GEAR &&
			((HeroGear)a.SlotItem).GearId == Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear.GearId &&
			((HeroGear)a.SlotItem).Grade == Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear.Grade);

			if (result.Count > 1)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Mount enchant is suggested below MountLevel 10 when enough enchant material is held. At
	/// level 10 only the evolution check below can apply.
	/// </summary>
	private bool IsDeadTipLowLevelEntryMountEnchant()
	{
		if (Config.instance.SelectedPlayCharacter.MountTier != null && Config.instance.SelectedPlayCharacter.MountLevel < 10)
		{
			int nItemCount = Config.instance.SelectedPlayCharacter.GetItemCount(Config.instance.SelectedPlayCharacter.MountTier.EnchantMaterialItemId);
			if (nItemCount >= Config.instance.SelectedPlayCharacter.MountTier.EnchantMaterialItemCount)
				return true;
			else
				return false;
		}
		else
		{
			return false;
		}
	}

	private bool IsDeadTipLowLevelEntryMountEvolution()
	{
		// Requires a mount, a tier below that of the last entry in MountTierList, and MountLevel
		// exactly 10, followed by enough evolution material.
		if (Config.instance.SelectedPlayCharacter.MountTier != null && Config.instance.SelectedPlayCharacter.MountTier.Tier < Config.instance.MountTierList[Config.instance.MountTierList.Count - 1].Tier && Config.instance.SelectedPlayCharacter.MountLevel == 10)
		{
			int nItemCount = Config.instance.SelectedPlayCharacter.GetItemCount(Config.instance.SelectedPlayCharacter.MountTier.EvolutionMaterialItemId);
			if (nItemCount >= Config.instance.SelectedPlayCharacter.MountTier.EvolutionMaterialItemCount)
				return true;
			else
				return false;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// True only when no equipped gear has any attribute enchant. With nothing equipped the result
	/// is also true.
	/// </summary>
	private bool IsDeadTipLowLevelEntryAttrEnchant()
	{
		for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
		{
			HeroGear gear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear;
			if (gear.AttrEnchantLevel > 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True only when no rune on any equipped gear has a Value above zero. Gear without runes does
	/// not affect the result.
	/// </summary>
	private bool IsDeadTipLowLevelEntryRuneEnchant()
	{
		for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
		{
			HeroGear gear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear;

			for (int j = 0; j < gear.HeroGearRuneList.Count; j++)
			{
				if (gear.HeroGearRuneList[j].Value > 0)
				{
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// True when some skill is below its MaxHeroSkillLevel and the character's TotalLevel meets its
	/// RequiredHeroLevel.
	/// </summary>
	private bool IsDeadTipLowLevelEntrySkillLevelUp()
	{
		for (int i = 0; i < Config.instance.SelectedPlayCharacter.AccountHeroSkillList.Count; i++)
		{
			if (Config.instance.SelectedPlayCharacter.AccountHeroSkillList[i].Level < Config.instance.SelectedPlayCharacter.AccountHeroSkillList[i].MaxHeroSkillLevel &&
				Config.instance.SelectedPlayCharacter.TotalLevel >= Config.instance.SelectedPlayCharacter.AccountHeroSkillList[i].RequiredHeroLevel)
				return true;
		}

		return false;
	}

	/// <summary>
	/// True when the free-pick interval has elapsed or item 21001 is held. For example,
	/// PickFreeInterval 600 with CurrentFreeItemPickDuration 600 gives 0, which is true.
	/// </summary>
	private bool IsDeadTipLowLevelEntryFreeCacha()
	{
		float currentFreeItemPickDurationTemp = Config.instance.GameConfig.PickFreeInterval - Config.instance.SelectedPlayCharacter.CurrentFreeItemPickDuration;
		InventorySlot inventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(
			(InventorySlot match) =>
			{
				return match.SlotItem is HeroItem && ((HeroItem)match.SlotItem).ItemId == 21001;
			}
		);

		return currentFreeItemPickDurationTemp <= 0 || inventorySlot != null;
	}
	/// <summary>
	/// Adds a third way to pass: the character's tradition allows more pet equip slots than the
	/// character has. The tradition found is used directly, so a match is expected.
	/// </summary>
	private bool IsDeadTipLowLevelEntryFreePet()
	{
		InventorySlot inventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(
			(InventorySlot match) =>
			{
				return match.SlotItem is HeroItem && ((HeroItem)match.SlotItem).ItemId == 33001;
			}
		);

		float currentFreePetPickDurationTemp = Config.instance.GameConfig.PickPetFreeInterval - Config.instance.SelectedPlayCharacter.CurrentFreePetPickDuration;

		Tradition tradition = Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition);

		return currentFreePetPickDurationTemp <= 0 || inventorySlot != null || tradition.PetEquipSlotCount > Config.instance.SelectedPlayCharacter.PetEquipSlotCount;
	}

	/// <summary>
	/// Only constellations whose RequiredHeroLevel the character meets are scanned. Each step is
	/// priced by its entry at MaxCycle and MaxEntryId, and steps without an entry are passed over.
	/// </summary>
	private bool IsDeadTipLowLevelEntryConstellation()
	{
		for (int i = 0; i < Config.instance.ConstellationList.Count; i++)
		{
			Constellation c = Config.instance.ConstellationList[i];
			if (c.RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel)
			{
				for (int j = 0; j < c.ConstellationStepList.Count; j++)
				{
					ConstellationStep cs = c.ConstellationStepList[j];
					ConstellationStepEntry cse = cs.GetConstellationStepEntry(cs.MaxCycle, cs.MaxEntryId);
					if (cse != null)
					{
						// Lacking gold or star essence ends the scan of this constellation's
						// remaining steps, and the check moves on to the next constellation.
						if (cse.RequiredGold > Config.instance.SelectedPlayCharacter.OwnGold)
							break;
						if (cse.StarEssense > Config.instance.SelectedPlayCharacter.StarEssense)
							break;

						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// If FameId matches no fame, any fame whose Point is within FamePoint qualifies. Otherwise a
	/// higher FameId must also be reached. For example, FameId 3 with 500 points and fame 4 costing
	/// 400 gives true.
	/// </summary>
	private bool IsDeadTipLowLevelEntryFame()
	{
		Fame target = Config.instance.FameList.Find(fame => fame.FameId == Config.instance.SelectedPlayCharacter.FameId);

		if (target == null)
		{
			for (int i = 0; i < Config.instance.FameList.Count; i++)
			{
				if (Config.instance.FameList[i].Point <= Config.instance.SelectedPlayCharacter.FamePoint)
				{
					return true;
				}
			}
		}
		else
		{
			for (int i = 0; i < Config.instance.FameList.Count; i++)
			{
				if (Config.instance.FameList[i].Point <= Config.instance.SelectedPlayCharacter.FamePoint && Config.instance.FameList[i].FameId > target.FameId)
					return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Same rule as the fame check, limited to achievements whose CharacterId matches the selected
	/// character.
	/// </summary>
	private bool IsDeadTipLowLevelEntryAchieve()
	{
		System.Collections.Generic.List<Achieve> list = Config.instance.AchieveList.FindAll(achieve => achieve.CharacterId == Config.instance.SelectedPlayCharacter.CharacterId);
		Achieve target = list.Find(achieve => achieve.AchieveId == Config.instance.SelectedPlayCharacter.AchieveId);

		if (target == null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].Point <= Config.instance.SelectedPlayCharacter.AchievePoint)
				{
					return true;
				}
			}
		}
		else
		{
			for (int i = 0; i < list.Count; i++)
			{

				if (list[i].Point <= Config.instance.SelectedPlayCharacter.AchievePoint && list[i].AchieveId > target.AchieveId)
					return true;
			}
		}

		return false;
	}

	private bool IsDeadTipLowLevelEntryStat()
	{
		if (Config.instance.SelectedPlayCharacter.StatPoint > 0)
			return true;
		return false;
	}
	/// <summary>
	/// Checks four consecutive item ids starting at 18001. It passes when one of them has an
	/// available use count of at least 1 and the character holds at least one of that item.
	/// </summary>
	private bool IsDeadTipLowLevelEntryUseMarble()
	{
		for (int i = 0; i < 4; i++)
		{
			int availableUsedMarbleCount = GetAvailableUsedMarbleCount(18001 + i);
			if (availableUsedMarbleCount >= 1)
			{
				if (Config.instance.SelectedPlayCharacter.GetItemCount(18001 + i) > 0)
					return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Continents with an id above OpenedContinentId are skipped. For each unfinished monster book,
	/// the check passes when the inventory holds that book's EssenceItemId.
	/// </summary>
	private bool IsDeadTipLowLevelEntryMonsterBook()
	{
		for (int b = 0; b < Config.instance.ContinentList.Count; b++)
		{
			var continent = Config.instance.ContinentList[b];
			if(continent.ContinentId > Config.instance.SelectedPlayCharacter.OpenedContinentId)
			{
				continue;
			}

			for (int j = 0; j < continent.MonsterBookList.Count; j++)
			{
				if (continent.MonsterBookList[j].IsEnd)
				{
					continue;
				}

				InventorySlot inventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(
					(InventorySlot a) =>
					{
						// Find runs immediately, so the captured j refers to the book currently
						// being checked.
						return a.SlotItemId == continent.MonsterBookList[j].EssenceItemId;
					}
				);

				if (inventorySlot != null)
				{
					return true;
				}
			}
		}

		return false;
	}
	/// <summary>
	/// The tip fires when item 1003 is absent from the inventory, not when it is present.
	/// </summary>
	private bool IsDeadTipLowLevelEntryPotion()
	{
		InventorySlot inventorySlot = Config.instance.SelectedPlayCharacter.InventoryList.Find(
			(InventorySlot a) =>
			{
				return a.SlotItemId == 1003;
			}
		);

		if (inventorySlot == null)
			return true;

		return false;
	}
	/// <summary>
	/// Sums PlayCount across all story dungeons of every continent and returns false once the total
	/// exceeds 2. For example, counts 1, 1, 1 reach 3 on the third dungeon, which gives false.
	/// </summary>
	private bool IsDeadTipLowLevelEntryStoryDungeon()
	{
		int nPlayCount = 0;
		for (int i = 0; i < Config.instance.ContinentList.Count; i++)
		{
			for (int j = 0; j < Config.instance.ContinentList[i].StoryDungeonList.Count; j++)
			{
				StoryDungeon storyDungeon = Config.instance.ContinentList[i].StoryDungeonList[j];
				nPlayCount += storyDungeon.PlayCount;
				if (nPlayCount > 2)
					return false;
			}
		}

		return true;
	}

	/// <summary>
	/// True if any sky dungeon is Enterable. An empty list gives false.
	/// </summary>
	private bool IsDeadTipLowLevelEntrySkyDungeon()
	{
		for (int i = 0; i < Config.instance.SkyDungeonList.Count; i++)
		{
			if (Config.instance.SkyDungeonList[i].Enterable)
				return true;
		}

		return false;
	}

	/// <summary>
	/// True only when no daily exchange product has ExchangedCount above zero.
	/// </summary>
	private bool IsDeadTipLowLevelEntryExchange()
	{
		for (int i = 0; i < Config.instance.DailyExchangeProductList.Count; i++)
		{
			DailyExchangeProduct dailyExchangeProduct = Config.instance.DailyExchangeProductList[i];
			if (dailyExchangeProduct.ExchangedCount > 0)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Only the first exp dungeon is checked, so ExpDungeonList must contain at least one element.
	/// </summary>
	private bool IsDeadTipLowLevelEntryExpDungeon()
	{
		if (Config.instance.ExpDungeonList[0].EnterCount > Config.instance.ExpDungeonList[0].PlayCount)
			return true;
		else
			return false;
	}

	/// <summary>
	/// The VIP bonus entries are added only when VIPLevel is above 0. For example, EnterCount 2
	/// plus a bonus of 1 gives 3, which is above PlayCount 2, so the result is true.
	/// </summary>
	private bool IsDeadTipLowLevelEntryAnkouTomb()
	{
		int nAdditionalTombEnterCount = 0;
		if (Config.instance.SelectedPlayCharacter.VIPLevel > 0)
		{
			nAdditionalTombEnterCount = Config.instance.SelectedPlayCharacter.GetMyVIPLevel().AdditionalTombEnterCount;
		}

		if ((Config.instance.AnkouTomb.EnterCount + nAdditionalTombEnterCount) > Config.instance.AnkouTomb.PlayCount)
			return true;
		else
			return false;
	}



	/// <summary>
	/// Same rule as the tomb check, using the trade ship counters and the VIP
	/// AdditionalTradeShipEnterCount.
	/// </summary>
	private bool IsDeadTipLowLevelEntryTradeShip()
	{
		int nAdditionalTradeShipEnterCount = 0;
		if (Config.instance.SelectedPlayCharacter.VIPLevel > 0)
		{
			nAdditionalTradeShipEnterCount = Config.instance.SelectedPlayCharacter.GetMyVIPLevel().AdditionalTradeShipEnterCount;
		}

		if ((Config.instance.TradeShip.EnterCount + nAdditionalTradeShipEnterCount) > Config.instance.TradeShip.PlayCount)
			return true;
		else
			return false;
	}

	/// <summary>
	/// A missing quest or round gives false. Otherwise the round count is compared with No - 1. For
	/// example, with DailyQuestRoundCount 10, No 10 gives 9, which is true, while No 11 gives 10,
	/// which is false.
	/// </summary>
	private bool IsDeadTipLowLevelEntryDailyQuest()
	{
		if (Config.instance.SelectedPlayCharacter.DailyQuest == null)
			return false;
		if (Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound == null)
			return false;

		if ((Config.instance.GameConfig.DailyQuestRoundCount) > (Config.instance.SelectedPlayCharacter.DailyQuest.CurrentRound.No - 1))
			return true;
		else
			return false;
	}

	/// <summary>
	/// Same rule as the daily quest check, applied to the suppression quest and
	/// SuppressionQuestRoundCount.
	/// </summary>
	private bool IsDeadTipLowLevelEntrySuppressionQuest()
	{
		if (Config.instance.SelectedPlayCharacter.SuppressionQuest == null)
			return false;
		if (Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound == null)
			return false;

		if ((Config.instance.GameConfig.SuppressionQuestRoundCount) > (Config.instance.SelectedPlayCharacter.SuppressionQuest.CurrentRound.No - 1))
			return true;
		else
			return false;
	}

	/// <summary>
	/// Integer truncation of RemainTime / 60 requires at least 60 units remaining. For example,
	/// 59.9 gives 0, which is false, while 60 gives 1, which is true.
	/// </summary>
	private bool IsDeadTipLowLevelEntryActualTraining()
	{
		if ((int)(Config.instance.ActualTraining.RemainTime / 60f) > 0)
			return true;
		else
			return false;
	}

	/// <summary>
	/// True while plays remain, that is, while MaxPlayCount is above PlayCount.
	/// </summary>
	private bool IsDeadTipLowLevelEntryBossAnnihilation()
	{
		if (Config.instance.BossAnnihilation.MaxPlayCount > Config.instance.BossAnnihilation.PlayCount)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Reads only the GameConfig value, not any per-character progress.
	/// </summary>
	private bool IsDeadTipLowLevelEntryGouthanMineMining()
	{
		if (Config.instance.GameConfig.GouthanMineMiningCount > 0)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Only task entries flagged IsLastTask are counted, and the check passes when any of them
	/// reports a past-assignment count above zero.
	/// </summary>
	private bool IsDeadTipLowLevelEntryPastAssignment()
	{
		for (int i = 0; i < Config.instance.TaskEntryList.Count; i++)
		{
			if (Config.instance.TaskEntryList[i].IsLastTask)
			{
				int nCount = GetPastAssignmentCount(Config.instance.TaskEntryList[i]);
				if (nCount > 0)
					return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Keeps entries whose inclusive level range contains TotalLevel and whose RepeatCount is 0
	/// (unlimited) or above CurrentCount. For example, RepeatCount 2 with CurrentCount 2 is
	/// excluded.
	/// </summary>
	private System.Collections.Generic.List<DeadTipLowLevelEntry> GetDeadTipLowLevelEntryList()
	{
		System.Collections.Generic.List<DeadTipLowLevelEntry> result = Config.instance.DeadTipLowLevelEntryList.FindAll(
			(DeadTipLowLevelEntry a) =>
			{
				return a.MinLevel <= Config.instance.SelectedPlayCharacter.TotalLevel
							&& a.MaxLevel >= Config.instance.SelectedPlayCharacter.TotalLevel
							&& (a.RepeatCount == 0 || a.RepeatCount > a.CurrentCount);
			}

		);

		// Ids are collected first and removed afterwards, so result is not altered while it is
		// being indexed.
		System.Collections.Generic.List<int> removeEntryIdList = new System.Collections.Generic.List<int>();

		for (int i = 0; i < result.Count; i++)
		{
			// Entries with no required menu, or whose MenuActivation is not found, are kept. Only
			// entries linked to an existing but inactive menu are removed.
			if (result[i].RequiredMenuActivationNo == 0)
				continue;

			MenuActivation target = Config.instance.MenuActivationList.Find(a => a.ActivationNo == result[i].RequiredMenuActivationNo);
			if (target != null)
			{
				if (!target.IsMenuActivated)
				{
					removeEntryIdList.Add(result[i].EntryId);
				}

			}
		}


		for (int i = 0; i < removeEntryIdList.Count; i++)
		{
			result.RemoveAll(a => a.EntryId == removeEntryIdList[i]);
		}

		return result;
	}



}
