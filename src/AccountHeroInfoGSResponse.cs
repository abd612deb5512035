/*
 * Parses the game server's account hero reply: only when the result code is zero, it decodes a
 * Base64 payload and spreads its many arrays over a newly built Character and the shared
 * Config.instance. All the work happens in one long pass in HandleBody, where parent objects are
 * built before the rows that look them up by id: gear before its sockets and runes, stores before
 * categories before products, reward headers before their items. Character receives the hero's own
 * gear, items, skills, quest, pets and beads. Config.instance receives progress, store, reward and
 * login state; some of its lists are replaced outright and others are cleared or reset in place
 * and then refilled. Equipped gear stats are folded into the character only after that gear's
 * sockets and runes are attached, and the inventory, warehouse and pick product lists are sorted
 * by slot number once filled.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using WebCommon;

/// <summary>
/// Response type for the account hero request. It reads the inherited m_joContent body and writes
/// the inherited m_nResult code. Its results are the two read-only properties below plus everything
/// HandleBody writes into Config.instance, so callers should read them only after a reply with
/// result zero has been handled.
/// </summary>
public class AccountHeroInfoGSResponse : GameServerResponse
{
    /// <summary>
    /// Decoded payload from the last successful parse. It is assigned only inside the zero-result
    /// branch of HandleBody, so it stays null until such a reply arrives. Every array copied below
    /// is read from this one object.
    /// </summary>
    private WPDAccountHeroInfo m_accountHeroInfo;

	#region properties

	/// <summary>
	/// Replaced by a newly constructed Character on each successful parse and then filled with
	/// gear, items, skills, pets and beads. The private setter means only HandleBody assigns it,
	/// and a nonzero result leaves the previous value in place.
	/// </summary>
	public Character Character { get; private set; }

    /// <summary>
    /// Gives callers the decoded payload in its wire form, next to the Character built from it. It
    /// is null until a zero result has been handled.
    /// </summary>
    public WPDAccountHeroInfo AccountHeroInfo
    {
        get { return m_accountHeroInfo; }
    }

	#endregion

	#region override functions

	/// <summary>
	/// Runs the base handling, reads the result code and, on zero only, rebuilds the character and
	/// the shared Config.instance state from the payload. The order of the loops matters: many
	/// later loops find objects made by earlier ones by id. Moving a child loop above its parent
	/// loop would leave it either nothing to attach to or a lookup result it uses directly.
	/// </summary>
	protected override void HandleBody ()
	{
		base.HandleBody ();

		// The code is kept in the inherited field, so callers can inspect it even when nothing
		// below runs.
		m_nResult = LitJsonUtil.GetIntProperty(m_joContent, "result");
		
		// Any nonzero code skips all parsing. Character, AccountHeroInfo and Config.instance then
		// keep whatever they held before this call.
		if (m_nResult == 0)
		{
            // The hero data sits in this JSON property as one Base64 string, not as nested JSON.
            // That is why the payload type decodes it itself rather than going through LitJson.
            string accountHeroInfoInfo = LitJsonUtil.GetStringProperty(m_joContent, "accountHeroInfo");
            // A fresh payload object on each call keeps arrays from an earlier reply from mixing
            // with this one.
            m_accountHeroInfo = new WPDAccountHeroInfo();
            m_accountHeroInfo.DeserializeFromBase64String(accountHeroInfoInfo);
            WPDAccountHero accountHero = m_accountHeroInfo.accountHero;

            // The account id is written to the global config as well as being part of the hero
            // data, so code that reads Config.instance sees this account from here on.
            Config.instance.AccountId = accountHero.accountId;
            // Arguments are passed by position and many neighbours share a type, so a swapped pair
            // would still compile. The order here must track the Character constructor exactly.
            // Attack and move speed are cast to float to fit its parameters.
            this.Character = new Character(
                                           accountHero.accountHeroId,
                                           accountHero.heroId, accountHero.faceId, accountHero.name, accountHero.level, accountHero.exp, accountHero.achievePoint, 
                                           accountHero.famePoint, accountHero.tradition, accountHero.gold, accountHero.ownGold, 
                                           accountHero.inventorySlotCount, 
                                           accountHero.hp, accountHero.fp, accountHero.hpUpdateTime, accountHero.mpUpdateTime, 
                                           accountHero.strength, accountHero.stamina, accountHero.agility, accountHero.intelligence,
                                           accountHero.maxHp, accountHero.maxMp, accountHero.hpRecovery, accountHero.mpRecovery, 
                                           accountHero.physicalOffense, accountHero.magicalOffense, accountHero.physicalDefense, 
                                           accountHero.magicalDefense, accountHero.accuracy, accountHero.dodge, accountHero.critical, 
                                           accountHero.block, (float)accountHero.attackSpeed, (float)accountHero.moveSpeed, 
                                           accountHero.statStrength, accountHero.statStamina, accountHero.statAgility, accountHero.statIntelligence, 
                                           accountHero.statPoint, accountHero.statAutoDistribution, 
                                           accountHero.magicPowder, accountHero.fameId, accountHero.fameTitleKey, accountHero.achieveId, accountHero.achieveTitleKey, 
                                           accountHero.warehouseSlotCount, accountHero.warehouseGold, accountHero.warehouseOwnGold,
                                           accountHero.lastCompletedMainChapterId, accountHero.openedContinentId, 
                                           accountHero.monsterKillCount, accountHero.bossMonsterKillCount, accountHero.composeSuccessCount, accountHero.transcendSuccessCount, 
                                           accountHero.difficulty1DungeonClearCount, accountHero.difficulty2DungeonClearCount, accountHero.difficulty3DungeonClearCount, 
                                           accountHero.hpPotionAutoRate, accountHero.freeItemPickTime, accountHero.pickPoint, accountHero.receivedCheerCount,
                                           accountHero.isLootGearGrade1, accountHero.isLootGearGrade2, accountHero.isLootGearGrade3, accountHero.isLootGearGrade4, 
                                           accountHero.isLootGearGrade5, accountHero.isLootJewel, accountHero.isLootPotion, 
                                           accountHero.isLootGold, accountHero.isLootMonsterEssense, accountHero.isLootEtc, 
                                           accountHero.partyInviteRefused, accountHero.whisperRefused, accountHero.tradeRequestRefused, accountHero.dualRequestRefused,
                                           accountHero.pushEnabled, accountHero.trainingTimePushEnabled, accountHero.fieldOfHonorRankingChangePushEnabled, 
                                           accountHero.receiveMailPushEnabled, 
                                           accountHero.fieldOfHonorRanking, 
                                           accountHero.currentFieldOfHonorSuccessiveVictories, accountHero.bestFieldOfHonorSuccessiveVictories,
                                           accountHero.fieldOfHonorRankingRewardTime,
                                           accountHero.starEssense, accountHero.heart, accountHero.activatedAccountHeroPetId, accountHero.ownDia, accountHero.beadPowder,
                                           accountHero.freePetPickTime, accountHero.pkPoint, accountHero.vipLevel, accountHero.dia, accountHero.totalPurchasedDia,
                                           accountHero.petEquipSlotCount, accountHero.beadSocketCount
                                          );
            // These two durations aren't constructor parameters, so they are set on the new object
            // right after it is built.
            this.Character.InventoryExtendLoginDuration = accountHero.inventoryExtendLoginDuration;
            this.Character.WarehouseExtendLoginDuration = accountHero.warehouseExtendLoginDuration;
            // Both fields take Unity's realtimeSinceStartup, the seconds since the app started,
            // which ignores time scale. The two reads are back to back, so the character and
            // warehouse clocks start from practically the same moment.
            this.Character.RealtimeSinceStartup = Time.realtimeSinceStartup;
            this.Character.WarehouseRealtimeSinceStartup = Time.realtimeSinceStartup;

			// Clearing first means the equipped list holds only this reply's gear, whatever the
			// Character constructor may have put there.
			this.Character.EquippedHeroGearList.Clear();

			// Each equipped row becomes an EquippedHeroGear keyed by its slot id, holding a
			// HeroGear with base, option, bless, ultimate and gem stats. The same field mapping
			// recurs for inventory and warehouse gear, so a new gear stat has to be added to each
			// copy, or some lists will silently miss it.
			WPDEquipedGear[] equipedGears = m_accountHeroInfo.equipedGears;
			for (int i = 0; i < equipedGears.Length; i++){
                this.Character.EquippedHeroGearList.Add(new EquippedHeroGear()
                {
                    SlotId = equipedGears[i].slotId,
                    HeroGear = new HeroGear()
                    {
                        AccountHeroGearId = equipedGears[i].accountHeroGearId,
                        GearId = equipedGears[i].gearId,
                        Grade = equipedGears[i].grade,
                        Owned = equipedGears[i].owned,
                        Identified = equipedGears[i].identified,
                        EnchantLevel = equipedGears[i].enchantLevel,
						ElementalId = equipedGears[i].elemental,
						ElementalLevel = equipedGears[i].elementalLevel,
						SocketCount = equipedGears[i].socketCount,
                        Strength = equipedGears[i].strength,
                        Agility = equipedGears[i].agility,
                        Stamina = equipedGears[i].stamina,
                        Intelligence = equipedGears[i].intelligence,
                        MaxHp = equipedGears[i].maxHp,
                        MaxMp = equipedGears[i].maxMp,
                        PhysicalOffense = equipedGears[i].physicalOffense,
                        MagicalOffense = equipedGears[i].magicalOffense,
                        PhysicalDefense = equipedGears[i].physicalDefense,
                        MagicalDefense = equipedGears[i].magicalDefense,
                        Accuracy = equipedGears[i].accuracy,
                        Dodge = equipedGears[i].dodge,
                        Critical = equipedGears[i].critical,
                        Block = equipedGears[i].block,
                        AttackSpeed = (float)equipedGears[i].attackSpeed,
                        MoveSpeed = (float)equipedGears[i].moveSpeed,
                        PhysicalOffenseAmp = equipedGears[i].physicalOffenseAmp,
                        MagicalOffenseAmp = equipedGears[i].magicalOffenseAmp,
                        PhysicalDefenseAmp = equipedGears[i].physicalDefenseAmp,
                        MagicalDefenseAmp = equipedGears[i].magicalDefenseAmp,
                        HpAmp = equipedGears[i].hpAmp,
                        OptStrength = equipedGears[i].opt_strength,
                        OptAgility = equipedGears[i].opt_agility,
                        OptIntelligence = equipedGears[i].opt_intelligence,
                        OptStamina = equipedGears[i].opt_stamina,
                        OptMaxHp = equipedGears[i].opt_maxHp,
                        OptMaxMp = equipedGears[i].opt_maxMp,
                        OptPhysicalOffense = equipedGears[i].opt_physicalOffense,
                        OptMagicalOffense = equipedGears[i].opt_magicalOffense,
                        OptPhysicalDefense = equipedGears[i].opt_physicalDefense,
                        OptMagicalDefense = equipedGears[i].opt_magicalDefense,
                        OptAccuracy = equipedGears[i].opt_accuracy,
                        OptDodge = equipedGears[i].opt_dodge,
                        OptCritical = equipedGears[i].opt_critical,
                        OptBlock = equipedGears[i].opt_block,
                        OptAttackSpeed = (float)equipedGears[i].opt_attackSpeed,
                        OptMoveSpeed = (float)equipedGears[i].opt_moveSpeed,
                        OptPhysicalOffenseAmp = equipedGears[i].opt_physicalOffenseAmp,
                        OptMagicalOffenseAmp = equipedGears[i].opt_magicalOffenseAmp,
                        OptHpAmp = equipedGears[i].opt_hpAmp,
                        OptMpAmp = equipedGears[i].opt_mpAmp,
                        OptHpPerSecond = equipedGears[i].opt_hpPerSecond,
                        OptMpPerSecond = equipedGears[i].opt_mpPerSecond,
                        OptHpPerHit = equipedGears[i].opt_hpPerHit,
                        OptMpPerHit = equipedGears[i].opt_mpPerHit,
                        OptAddDamage = equipedGears[i].opt_addDamage,
                        OptDamageReduction = equipedGears[i].opt_damageReduction,
                        OptDamageReflex = equipedGears[i].opt_damageReflex,
                        OptAllStat = equipedGears[i].opt_allStat,
                        OptPhysicalDefenseAmp = equipedGears[i].opt_physicalDefenseAmp,
                        OptMagicalDefenseAmp = equipedGears[i].opt_magicalDefenseAmp,
						BlessStrength = equipedGears[i].bless_strength,
						BlessAgility = equipedGears[i].bless_agility,
						BlessIntelligence = equipedGears[i].bless_intelligence,
						BlessStamina = equipedGears[i].bless_stamina,
						BlessCritical = equipedGears[i].bless_critical,
						SkillDegree = equipedGears[i].skillDegree,
                        EquipRequirementIgnored = equipedGears[i].equipRequirementIgnored,
						AttrEnchantLevel = equipedGears[i].attrEnchantLevel,
                        AwakeningLevel = equipedGears[i].awakeningLevel,

                        UltimateAccuracy = equipedGears[i].ult_accuracy,
                        UltimateAddDamage = equipedGears[i].ult_addDamage,
                        UltimateDamageReduction = equipedGears[i].ult_damageReduction,
                        UltimateDamageReflex = equipedGears[i].ult_damageReflex,
                        UltimateDodge = equipedGears[i].ult_dodge,
                        UltimateHpAmp = equipedGears[i].ult_hpAmp,
                        UltimateHpPerHit = equipedGears[i].ult_hpPerHit,
                        UltimateMaxHp = equipedGears[i].ult_maxHp,
                        UltimatePhysicalOffence = equipedGears[i].ult_physicalOffense,
                        UltimatePhysicalOffenceAmp = equipedGears[i].ult_physicalOffenseAmp,
                        UltimateMagicalOffence = equipedGears[i].ult_magicalOffense,
                        UltimateMagicalOffenceAmp = equipedGears[i].ult_magicalOffenseAmp,
                        UltimatePhysicalDefense = equipedGears[i].ult_physicalDefense,
                        UltimatePhysicalDefenseAmp = equipedGears[i].ult_physicalDefenseAmp,
                        UltimateMagicalDefense = equipedGears[i].ult_magicalDefense,
                        UltimateMagicalDefenseAmp = equipedGears[i].ult_magicalDefenseAmp,

                        GemAccuracy = equipedGears[i].gem_accuracy,
                        GemAddDamage = equipedGears[i].gem_addDamage,
                        GemBlock = equipedGears[i].gem_block,
                        GemDamageReduction = equipedGears[i].gem_damageReduction,
                        GemDamageReflex = equipedGears[i].gem_damageReflex,
                        GemDodge = equipedGears[i].gem_dodge,
                        GemHpPerHit = equipedGears[i].gem_hpPerHit,
                        GemMaxHp = equipedGears[i].gem_maxHp
                    }
                });
            }

			// Sockets come as their own array, keyed by account gear id, and are attached only
			// after the equipped list exists, so the lookup has gear to find. A row whose gear id
			// isn't found is skipped without error.
			WPDEquippedGearSocket[] equippedGearSockets = m_accountHeroInfo.equippedGearSockets;
			for( int i = 0; i < equippedGearSockets.Length; i++ ){
				string accountHeroGearId = equippedGearSockets[i].accountHeroGearId;
				HeroGear heroGear = this.Character.GetEquippedHeroGear(accountHeroGearId);
				if(
					heroGear != null
				){
					// Sockets keep payload row order. For example, two rows for one gear with
					// socket numbers 2 and 1 are stored as 2 then 1, because nothing sorts them
					// here.
					heroGear.HeroGearSocketList.Add (
							new HeroGearSocket (
							equippedGearSockets[i].socketNo
							, equippedGearSockets[i].itemId
						)
					);
				}
			}

			// Runes follow the socket pattern: they are looked up through the equipped gear
			// accessor, and unmatched rows are skipped.
			WPDEquippedGearRune[] equippedGearRunes = m_accountHeroInfo.equippedGearRunes;
			for( int i = 0; i < equippedGearRunes.Length; i++ ){
				string accountHeroGearId = equippedGearRunes[i].accountHeroGearId;
				HeroGear heroGear = this.Character.GetEquippedHeroGear(accountHeroGearId);
				if(
					heroGear != null
				){
					// The rune stores its gear id alongside the rune id, and its value is cast to
					// float for the HeroGearRune constructor.
					heroGear.HeroGearRuneList.Add (
						new HeroGearRune (
							accountHeroGearId
							, equippedGearRunes[i].runeId
							, (float)equippedGearRunes[i].value
						)
					);
				}
			}


            // Runs after sockets and runes are attached, so whatever it reads from the equipped
            // gear already includes them. It is handed only the equipped list, and inventory gear
            // hasn't been loaded yet at this point.
            this.Character.UpdateCharacterStat(this.Character.EquippedHeroGearList);

			// Plain items become slots holding a HeroItem with id and owned flag, plus a count.
			// The slot type comes from the row here, whereas gear slots below always use 1.
			WPDInventory[] inventories = m_accountHeroInfo.inventories;
			for (int i = 0; i < inventories.Length; i++){
				this.Character.InventoryList.Add (
					new InventorySlot(){
						SlotNo = inventories[i].slotNo,
						SlotItemType = inventories[i].inventoryType,
						SlotItem = new HeroItem(){ItemId= inventories[i].cm_ItemId, Owned = inventories[i].cm_Owned},
						Count = inventories[i].cm_Count
					}
				);
			}

			// Inventory gear rows carry their own slot number, and rows with a negative one are
			// skipped. For example, a row with slot -1 never reaches the inventory, while a row
			// with slot 0 does. Each gear slot gets type 1 and count 1, so one gear piece fills
			// one slot.
			WPDAccountHeroGear[] accountHeroGears = m_accountHeroInfo.accountHeroGears;
			for (int i = 0; i < accountHeroGears.Length; i++){
				int slotNo = accountHeroGears[i].slotNo;
				if(
					slotNo > -1
				){
					this.Character.InventoryList.Add(
						new InventorySlot(){
							SlotNo = slotNo,
							SlotItemType = 1,
							SlotItem = new HeroGear(){
								AccountHeroGearId= accountHeroGears[i].accountHeroGearId,
								GearId = accountHeroGears[i].gearId,
								Grade = accountHeroGears[i].grade,
								Owned = accountHeroGears[i].owned,
								Identified = accountHeroGears[i].identified,
								EnchantLevel = accountHeroGears[i].enchantLevel,
								ElementalId = accountHeroGears[i].elemental,
								ElementalLevel = accountHeroGears[i].elementalLevel,
								SocketCount = accountHeroGears[i].socketCount,
								Strength = accountHeroGears[i].strength,
								Agility = accountHeroGears[i].agility,
								Stamina = accountHeroGears[i].stamina,
								Intelligence = accountHeroGears[i].intelligence,
								MaxHp = accountHeroGears[i].maxHp,
								MaxMp = accountHeroGears[i].maxMp,
								PhysicalOffense = accountHeroGears[i].physicalOffense,
								MagicalOffense = accountHeroGears[i].magicalOffense,
								PhysicalDefense = accountHeroGears[i].physicalDefense,
								MagicalDefense = accountHeroGears[i].magicalDefense,
								Accuracy = accountHeroGears[i].accuracy,
								Dodge = accountHeroGears[i].dodge,
								Critical = accountHeroGears[i].critical,
								Block = accountHeroGears[i].block,
								AttackSpeed = (float)accountHeroGears[i].attackSpeed,
								MoveSpeed = (float)accountHeroGears[i].moveSpeed,
								PhysicalOffenseAmp = accountHeroGears[i].physicalOffenseAmp,
								MagicalOffenseAmp = accountHeroGears[i].magicalOffenseAmp,
								PhysicalDefenseAmp = accountHeroGears[i].physicalDefenseAmp,
								MagicalDefenseAmp = accountHeroGears[i].magicalDefenseAmp,
								HpAmp = accountHeroGears[i].hpAmp,
								OptStrength = accountHeroGears[i].opt_strength,
								OptAgility = accountHeroGears[i].opt_agility,
								OptIntelligence = accountHeroGears[i].opt_intelligence,
								OptStamina = accountHeroGears[i].opt_stamina,
								OptMaxHp = accountHeroGears[i].opt_maxHp,
								OptMaxMp = accountHeroGears[i].opt_maxMp,
								OptPhysicalOffense = accountHeroGears[i].opt_physicalOffense,
								OptMagicalOffense = accountHeroGears[i].opt_magicalOffense,
								OptPhysicalDefense = accountHeroGears[i].opt_physicalDefense,
								OptMagicalDefense = accountHeroGears[i].opt_magicalDefense,
								OptAccuracy = accountHeroGears[i].opt_accuracy,
								OptDodge = accountHeroGears[i].opt_dodge,
								OptCritical = accountHeroGears[i].opt_critical,
								OptBlock = accountHeroGears[i].opt_block,
								OptAttackSpeed = (float)accountHeroGears[i].opt_attackSpeed,
								OptMoveSpeed = (float)accountHeroGears[i].opt_moveSpeed,
								OptPhysicalOffenseAmp = accountHeroGears[i].opt_physicalOffenseAmp,
								OptMagicalOffenseAmp = accountHeroGears[i].opt_magicalOffenseAmp,
								OptHpAmp = accountHeroGears[i].opt_hpAmp,
								OptMpAmp = accountHeroGears[i].opt_mpAmp,
								OptHpPerSecond = accountHeroGears[i].opt_hpPerSecond,
								OptMpPerSecond = accountHeroGears[i].opt_mpPerSecond,
								OptHpPerHit = accountHeroGears[i].opt_hpPerHit,
								OptMpPerHit = accountHeroGears[i].opt_mpPerHit,
								OptAddDamage = accountHeroGears[i].opt_addDamage,
								OptDamageReduction = accountHeroGears[i].opt_damageReduction,
								OptDamageReflex = accountHeroGears[i].opt_damageReflex,
								OptAllStat = accountHeroGears[i].opt_allStat,
								OptPhysicalDefenseAmp = accountHeroGears[i].opt_physicalDefenseAmp,
								OptMagicalDefenseAmp = accountHeroGears[i].opt_magicalDefenseAmp,
								BlessStrength = accountHeroGears[i].bless_strength,
								BlessAgility = accountHeroGears[i].bless_agility,
								BlessIntelligence = accountHeroGears[i].bless_intelligence,
								BlessStamina = accountHeroGears[i].bless_stamina,
								BlessCritical = accountHeroGears[i].bless_critical,
								SkillDegree = accountHeroGears[i].skillDegree,
                                EquipRequirementIgnored = accountHeroGears[i].equipRequirementIgnored,
								AttrEnchantLevel = accountHeroGears[i].attrEnchantLevel,
                                AwakeningLevel = accountHeroGears[i].awakeningLevel,

                                UltimateAccuracy = accountHeroGears[i].ult_accuracy,
                                UltimateAddDamage = accountHeroGears[i].ult_addDamage,
                                UltimateDamageReduction = accountHeroGears[i].ult_damageReduction,
                                UltimateDamageReflex = accountHeroGears[i].ult_damageReflex,
                                UltimateDodge = accountHeroGears[i].ult_dodge,
                                UltimateHpAmp = accountHeroGears[i].ult_hpAmp,
                                UltimateHpPerHit = accountHeroGears[i].ult_hpPerHit,
                                UltimateMaxHp = accountHeroGears[i].ult_maxHp,
                                UltimatePhysicalOffence = accountHeroGears[i].ult_physicalOffense,
                                UltimatePhysicalOffenceAmp = accountHeroGears[i].ult_physicalOffenseAmp,
                                UltimateMagicalOffence = accountHeroGears[i].ult_magicalOffense,
                                UltimateMagicalOffenceAmp = accountHeroGears[i].ult_magicalOffenseAmp,
                                UltimatePhysicalDefense = accountHeroGears[i].ult_physicalDefense,
                                UltimatePhysicalDefenseAmp = accountHeroGears[i].ult_physicalDefenseAmp,
                                UltimateMagicalDefense = accountHeroGears[i].ult_magicalDefense,
                                UltimateMagicalDefenseAmp = accountHeroGears[i].ult_magicalDefenseAmp,

                                GemAccuracy = accountHeroGears[i].gem_accuracy,
                                GemAddDamage = accountHeroGears[i].gem_addDamage,
                                GemBlock = accountHeroGears[i].gem_block,
                                GemDamageReduction = accountHeroGears[i].gem_damageReduction,
                                GemDamageReflex = accountHeroGears[i].gem_damageReflex,
                                GemDodge = accountHeroGears[i].gem_dodge,
                                GemHpPerHit = accountHeroGears[i].gem_hpPerHit,
                                GemMaxHp = accountHeroGears[i].gem_maxHp
							},
							Count = 1
						}
						);
				}
			}

			// Items and gear are appended in two batches, so this sort merges them by slot number.
			// For example, items at slots 0 and 5 plus gear at slot 2 end up ordered 0, 2, 5.
			// List.Sort isn't stable, so two slots with the same number may come out in either
			// order.
			this.Character.InventoryList.Sort(delegate(InventorySlot a, InventorySlot b) { return a.SlotNo.CompareTo(b.SlotNo); } );

			// Sockets for inventory gear are attached only after the inventory list is filled, and
			// the lookup goes through the inventory accessor. Socket rows for equipped gear have
			// their own array above. A row whose gear isn't found is skipped.
			WPDSocket[] sockets = m_accountHeroInfo.sockets;
			for (int i = 0; i < sockets.Length; i++){
				string accountHeroGearId = sockets[i].accountHeroGearId;
				HeroGear heroGear = this.Character.GetInventoryHeroGear(accountHeroGearId);
				if(
					heroGear != null
				){
					heroGear.HeroGearSocketList.Add (
							new HeroGearSocket (
							sockets[i].socketNo
							, sockets[i].itemId
						)
					);
				}
			}
			
			// Runes on inventory gear, attached the same way as the inventory sockets: found by
			// account gear id, skipped when there is no match, value cast to float.
			WPDInventorySlotGearRune[] inventorySlotGearRunes = m_accountHeroInfo.inventorySlotGearRunes;
			for( int i = 0; i < inventorySlotGearRunes.Length; i++ ){
				string accountHeroGearId = inventorySlotGearRunes[i].accountHeroGearId;
				HeroGear heroGear = this.Character.GetInventoryHeroGear(accountHeroGearId);
				if(
					heroGear != null
				){
					heroGear.HeroGearRuneList.Add (
						new HeroGearRune (
							accountHeroGearId
							, inventorySlotGearRunes[i].runeId
							, (float)inventorySlotGearRunes[i].value
						)
					);
				}
			}

            // Each skill carries its current level, degree and slot, plus the requirements and cap
            // for raising it. All are passed to AccountHeroSkill by position.
            WPDAccountHeroSkill[] accountHeroSkills = m_accountHeroInfo.accountHeroSkills;
            for (int i = 0; i < accountHeroSkills.Length; i++)
            {
                this.Character.AccountHeroSkillList.Add(
                    new AccountHeroSkill(
                        accountHeroSkills[i].heroSkillId,
                        accountHeroSkills[i].level,
                        accountHeroSkills[i].skillDegree,
                        accountHeroSkills[i].slotId,
                        accountHeroSkills[i].requiredHeroLevel,
                        accountHeroSkills[i].requiredGold,
                        accountHeroSkills[i].requiredMagicPowder,
                        accountHeroSkills[i].requiredSkillDegree,
                        accountHeroSkills[i].maxHeroSkillLevel
                        ));
            }

            // Sorts ascending by HeroSkillId through explicit 1, -1 and 0 returns. For example,
            // ids 12, 3 and 7 come out as 3, 7, 12. Equal ids compare as 0 and may land in either
            // order.
            this.Character.AccountHeroSkillList.Sort(delegate(AccountHeroSkill a, AccountHeroSkill b)
            {
                if (a.HeroSkillId > b.HeroSkillId)
                    return 1;
                else if (a.HeroSkillId < b.HeroSkillId)
                    return -1;

                return 0;
            });

            // Main quest completion is written to the shared chapter list in Config.instance, not
            // to Character. The chapter with this id must already be in that list, because the
            // found chapter is used directly.
            WPDMainQuestComplete mainQuestComplete = m_accountHeroInfo.mainQuestComplete;
            int chapterId = mainQuestComplete.chapterId;
            int completedCount = mainQuestComplete.mainQuestCompletedCount;
            Chapter chapter = Config.instance.ChapterList.Find(delegate(Chapter a) { return a.ChapterId == chapterId; });
            chapter.CompletedCount = completedCount;

            WPDMainQuest mainQuest = m_accountHeroInfo.mainQuest;
            // The current main quest may be absent from the payload. When present, it becomes
            // Character.MainQuest and receives its dialogues. Otherwise MainQuest stays as the
            // Character constructor left it.
            if (mainQuest != null)
            {
                // Target position and radius are cast to float. Every other field goes into the
                // MainQuest constructor in its declared order, so this argument list must follow
                // that signature.
                this.Character.MainQuest = new MainQuest(
                    mainQuest.mainQuestId, mainQuest.chapterId, mainQuest.objectiveCompleted, mainQuest.completed,
                    mainQuest.monsterKilledCount, mainQuest.name, mainQuest.nameKey, mainQuest.targetGuide, mainQuest.targetGuideKey,
                    mainQuest.completeGuide, mainQuest.completeGuideKey,
                    mainQuest.npcId, mainQuest.type, mainQuest.itemId, mainQuest.itemCount, mainQuest.monsterId, mainQuest.monsterCount,
                    mainQuest.completeNpcId,
                    mainQuest.completeDialogue, mainQuest.completeDialogueKey, mainQuest.exp, mainQuest.gold, mainQuest.targetContinentId,
                    (float)mainQuest.targetXPosition, (float)mainQuest.targetYPosition, (float)mainQuest.targetZPosition, (float)mainQuest.radius, mainQuest.nextMainQuestId,
                    mainQuest.holdItemCount, mainQuest.requiredHeroLevel, mainQuest.moveType
                    );

                // Dialogues are read only inside this branch because they attach to the quest just
                // built. Every row is added, whatever mainQuestId it carries.
                WPDMainQuestDialogue[] mainQuestDialogues = m_accountHeroInfo.mainQuestDialogues;
                for (int i = 0; i < mainQuestDialogues.Length; i++)
                {
                    this.Character.MainQuest.MainQuestDialogueList.Add(
                        new MainQuestDialogue(
                            mainQuestDialogues[i].mainQuestId,
                            mainQuestDialogues[i].dialogueId,
                            mainQuestDialogues[i].npcId,
                            mainQuestDialogues[i].dialogue, mainQuestDialogues[i].dialogueKey
                            )
                        );
                }

            }


            // Gear instances are gathered in a local list, not on Character or Config. They are
            // used only to receive the attribute rows below and to be handed to main quest
            // rewards.
            List<GearInstance> allGearInstanceList = new List<GearInstance>();

            WPDGearInstance[] gearInstances = m_accountHeroInfo.gearInstances;
            for (int i = 0; i < gearInstances.Length; i++)
            {
                GearInstance gearInstance = new GearInstance(
                    gearInstances[i].gearInstanceId,
                    gearInstances[i].grade,
                    gearInstances[i].owned,
                    gearInstances[i].enchantLevel,
                    gearInstances[i].elemental,
                    gearInstances[i].elementalLevel,
                    gearInstances[i].socketCount);
                // RewardId isn't a constructor parameter, so it is set afterwards. Together with
                // the instance id it forms the key that the attribute and reward loops search on.
                gearInstance.RewardId = gearInstances[i].rewardId;
                
                allGearInstanceList.Add(gearInstance);
            }

            // Attributes match on both instance id and reward id. For example, a row with instance
            // 5 and reward 2 attaches only to the instance built from (5, 2), never to (5, 1). The
            // matching instance must exist, because the found object is used directly.
            WPDGearInstanceAttr[] gearInstanceAttrs = m_accountHeroInfo.gearInstanceAttrs;
            for (int i = 0; i < gearInstanceAttrs.Length; i++)
            {
                int nGearInstanceId = gearInstanceAttrs[i].gearInstanceId;
                int nRewardId = gearInstanceAttrs[i].rewardId;
                GearInstance targetGearInstance = allGearInstanceList.Find(delegate(GearInstance a) {
                    return a.GearInstanceId == nGearInstanceId && a.RewardId == nRewardId;
                    });

                // The attribute value is cast to float. The type and attribute id are stored as
                // given.
                targetGearInstance.GearInstanceAttrList.Add(new GearInstanceAttr(gearInstanceAttrs[i].type, gearInstanceAttrs[i].attrId, (float)gearInstanceAttrs[i].value));
            }
            
            
            // The shared list is replaced, not cleared, so any code still holding the old list
            // object keeps seeing the old contents.
            Config.instance.PetInstanceList = new List<PetInstance>();

            WPDPetInstance[] petInstances = m_accountHeroInfo.petInstances;
            for (int i = 0; i < petInstances.Length; i++)
            {
                Config.instance.PetInstanceList.Add(
                    new PetInstance(
                        petInstances[i].petInstanceId,
                        petInstances[i].level
                    )
                );
            }

            // Each attribute row attaches to the pet instance with the same id, built just above.
            WPDPetInstanceAttr[] petInstanceAttrs = m_accountHeroInfo.petInstanceAttrs;
            for (int i = 0; i < petInstanceAttrs.Length; i++)
            {
                int nPetInstanceId = petInstanceAttrs[i].petInstanceId;
                // If no instance matches, Find returns null and the Add below throws
                // NullReferenceException. The catch logs the pet instance id and attribute id and
                // carries on with the next row, so one unmatched row doesn't abort the rest of the
                // parse.
                try
                {
                    PetInstance targetPetInstance = Config.instance.PetInstanceList.Find(delegate (PetInstance a) {
                        return a.PetInstanceId == nPetInstanceId;
                    });

                    targetPetInstance.PetInstanceAttrList.Add(new PetInstanceAttr(nPetInstanceId, petInstanceAttrs[i].attrId, (float)petInstanceAttrs[i].value));
                    
                }
                catch (System.NullReferenceException)
                {
                    Debug.LogError("nPetInstanceId : " + nPetInstanceId);
                    Debug.LogError("petInstanceAttrs[i].attrId : " + petInstanceAttrs[i].attrId);
                }
            }



            // Main quest rewards are added to Character.MainQuest, built earlier in this method.
            // Each reward also receives the gear instance found by the same two-part key the
            // attribute loop uses.
            WPDMainQuestReward[] mainQuestRewards = m_accountHeroInfo.mainQuestRewards;
            for (int i = 0; i < mainQuestRewards.Length; i++)
            {
                int nGearInstanceId = mainQuestRewards[i].gearInstanceId;
                int nRewardId = mainQuestRewards[i].rewardId;
                // Matched on both instance id and reward id, as the attributes above are, since the
                // same gear instance id can appear under different rewards. A null result is passed
                // through as is.
                GearInstance targetGearInstance = allGearInstanceList.Find(delegate (GearInstance a) {
                    return a.GearInstanceId == nGearInstanceId && a.RewardId == nRewardId;
                });

                this.Character.MainQuest.MainQuestRewardList.Add(
                    new MainQuestReward(
                        mainQuestRewards[i].mainQuestId, 
                        mainQuestRewards[i].rewardId, 
                        mainQuestRewards[i].itemType,
                        mainQuestRewards[i].gearId,
                        mainQuestRewards[i].itemId, 
                        mainQuestRewards[i].count,
                        mainQuestRewards[i].petId,
                        mainQuestRewards[i].petInstanceId,
                        targetGearInstance
                    )
                );
            }

            // Achievement entries are stored on the shared achievement masters. Each master's list
            // is cleared first, so a second reply replaces the entries rather than appending to
            // them.
            WPDAccountHeroAchieveEntry[] accountHeroAchieveEntries = m_accountHeroInfo.accountHeroAchieveEntries;
            for (int i = 0; i < Config.instance.AchieveMasterList.Count; i++)
            {
                Config.instance.AchieveMasterList[i].AccountHeroAchieveEntryList.Clear();
            }

            // Each entry attaches to the master whose id matches its achieveMasterId. That master
            // must be in the list, because the found master is used directly.
            for (int i = 0; i < accountHeroAchieveEntries.Length; i++)
            {
                int achieveMasterId = accountHeroAchieveEntries[i].achieveMasterId;
                AchieveMaster achieveMaster = Config.instance.AchieveMasterList.Find(delegate(AchieveMaster a) { return a.AchieveMasterId == achieveMasterId; });
                achieveMaster.AccountHeroAchieveEntryList.Add(
                    new AccountHeroAchieveEntry(
                        accountHeroAchieveEntries[i].achieveEntryId, 
                        achieveMasterId, 
                        accountHeroAchieveEntries[i].title, 
                        accountHeroAchieveEntries[i].titleKey, 
                        accountHeroAchieveEntries[i].description, 
                        accountHeroAchieveEntries[i].descriptionKey, 
                        accountHeroAchieveEntries[i].count, 
                        accountHeroAchieveEntries[i].ownDia,
                        accountHeroAchieveEntries[i].achievePoint, 
                        accountHeroAchieveEntries[i].completed, 
                        accountHeroAchieveEntries[i].type, 
                        accountHeroAchieveEntries[i].value
                        )
                 );
            }
            
            // Monster book entries live on the shared continents, so every continent's book list
            // is emptied before refilling, as with the achievement lists.
            WPDAccountHeroMonsterBook[] accountHeroMonsterBooks = m_accountHeroInfo.accountHeroMonsterBooks;

            for (int i = 0; i < Config.instance.ContinentList.Count; i++)
            {
                Config.instance.ContinentList[i].MonsterBookList.Clear();
            }


            for (int i = 0; i < accountHeroMonsterBooks.Length; i++)
            {
                // Rows whose continent id isn't in the list are dropped without error. The rest
                // become MonsterBook entries on their continent.
                int continentId = accountHeroMonsterBooks[i].continentId;
                Continent continent = Config.instance.ContinentList.Find(delegate(Continent a) { return a.ContinentId == continentId; });
                if (continent != null)
                {
                    continent.MonsterBookList.Add(
                        new MonsterBook(
                            accountHeroMonsterBooks[i].monsterCharacterId,
                            continentId,
                            accountHeroMonsterBooks[i].essenceItemId,
                            accountHeroMonsterBooks[i].essenceCount,
                            accountHeroMonsterBooks[i].count,
                            accountHeroMonsterBooks[i].name, accountHeroMonsterBooks[i].nameKey
                        )
                    );
                }
            }

            // Each buff goes to the book with the same monster character id on the same continent,
            // so the book loop above must run first. Rows for an unknown continent are skipped.
            // Within a known continent the book itself must exist, because the found book is used
            // directly.
            WPDMonsterBookBuff[] monsterBookBuffs = m_accountHeroInfo.monsterBookBuffs;
            for (int i = 0; i < monsterBookBuffs.Length; i++)
            {
                int continentId = monsterBookBuffs[i].continentId;
                Continent continent = Config.instance.ContinentList.Find(delegate (Continent a) { return a.ContinentId == continentId; });
                if (continent != null)
                {
                    int monsterCharacterId = monsterBookBuffs[i].monsterCharacterId;
                    MonsterBook monsterBook = continent.MonsterBookList.Find(delegate (MonsterBook a) { return a.MonsterCharacterId == monsterCharacterId; });
                    monsterBook.MonsterBookBuffList.Add(
                        new MonsterBookBuff(
                            monsterCharacterId,
                            monsterBookBuffs[i].attrId,
                            (float)monsterBookBuffs[i].value
                        )
                    );
                }
            }


            // Warehouse items mirror the inventory item loop. The slot type comes from the row's
            // slotType, and the slots go to WarehouseList.
            WPDWarehouseSlotItem[] warehouseSlotItems = m_accountHeroInfo.warehouseSlotItems;
			for (int i = 0; i < warehouseSlotItems.Length; i++){
				this.Character.WarehouseList.Add (
					new InventorySlot(){
						SlotNo = warehouseSlotItems[i].slotNo,
						SlotItemType = warehouseSlotItems[i].slotType,
						SlotItem = new HeroItem(){ItemId= warehouseSlotItems[i].cm_ItemId, Owned = warehouseSlotItems[i].cm_Owned},
						Count = warehouseSlotItems[i].cm_Count
					}
				);
			}

			// Unlike inventory gear, warehouse gear isn't filtered on slot number: every row is
			// added with type 1 and count 1. The full stat mapping, ultimate and gem fields
			// included, matches the inventory copy.
			WPDWarehouseSlotGear[] warehouseSlotGears = m_accountHeroInfo.warehouseSlotGears;
			for (int i = 0; i < warehouseSlotGears.Length; i++){
				this.Character.WarehouseList.Add(
					new InventorySlot(){
						SlotNo = warehouseSlotGears[i].slotNo,
						SlotItemType = 1,
						SlotItem = new HeroGear(){
							AccountHeroGearId= warehouseSlotGears[i].accountHeroGearId,
							GearId = warehouseSlotGears[i].gearId,
							Grade = warehouseSlotGears[i].grade,
							Owned = warehouseSlotGears[i].owned,
							Identified = warehouseSlotGears[i].identified,
							EnchantLevel = warehouseSlotGears[i].enchantLevel,
							ElementalId = warehouseSlotGears[i].elemental,
							ElementalLevel = warehouseSlotGears[i].elementalLevel,
							SocketCount = warehouseSlotGears[i].socketCount,
							Strength = warehouseSlotGears[i].strength,
							Agility = warehouseSlotGears[i].agility,
							Stamina = warehouseSlotGears[i].stamina,
							Intelligence = warehouseSlotGears[i].intelligence,
							MaxHp = warehouseSlotGears[i].maxHp,
							MaxMp = warehouseSlotGears[i].maxMp,
							PhysicalOffense = warehouseSlotGears[i].physicalOffense,
							MagicalOffense = warehouseSlotGears[i].magicalOffense,
							PhysicalDefense = warehouseSlotGears[i].physicalDefense,
							MagicalDefense = warehouseSlotGears[i].magicalDefense,
							Accuracy = warehouseSlotGears[i].accuracy,
							Dodge = warehouseSlotGears[i].dodge,
							Critical = warehouseSlotGears[i].critical,
							Block = warehouseSlotGears[i].block,
							AttackSpeed = (float)warehouseSlotGears[i].attackSpeed,
							MoveSpeed = (float)warehouseSlotGears[i].moveSpeed,
							PhysicalOffenseAmp = warehouseSlotGears[i].physicalOffenseAmp,
							MagicalOffenseAmp = warehouseSlotGears[i].magicalOffenseAmp,
							PhysicalDefenseAmp = warehouseSlotGears[i].physicalDefenseAmp,
							MagicalDefenseAmp = warehouseSlotGears[i].magicalDefenseAmp,
							HpAmp = warehouseSlotGears[i].hpAmp,
							OptStrength = warehouseSlotGears[i].opt_strength,
							OptAgility = warehouseSlotGears[i].opt_agility,
							OptIntelligence = warehouseSlotGears[i].opt_intelligence,
							OptStamina = warehouseSlotGears[i].opt_stamina,
							OptMaxHp = warehouseSlotGears[i].opt_maxHp,
							OptMaxMp = warehouseSlotGears[i].opt_maxMp,
							OptPhysicalOffense = warehouseSlotGears[i].opt_physicalOffense,
							OptMagicalOffense = warehouseSlotGears[i].opt_magicalOffense,
							OptPhysicalDefense = warehouseSlotGears[i].opt_physicalDefense,
							OptMagicalDefense = warehouseSlotGears[i].opt_magicalDefense,
							OptAccuracy = warehouseSlotGears[i].opt_accuracy,
							OptDodge = warehouseSlotGears[i].opt_dodge,
							OptCritical = warehouseSlotGears[i].opt_critical,
							OptBlock = warehouseSlotGears[i].opt_block,
							OptAttackSpeed = (float)warehouseSlotGears[i].opt_attackSpeed,
							OptMoveSpeed = (float)warehouseSlotGears[i].opt_moveSpeed,
							OptPhysicalOffenseAmp = warehouseSlotGears[i].opt_physicalOffenseAmp,
							OptMagicalOffenseAmp = warehouseSlotGears[i].opt_magicalOffenseAmp,
							OptHpAmp = warehouseSlotGears[i].opt_hpAmp,
							OptMpAmp = warehouseSlotGears[i].opt_mpAmp,
							OptHpPerSecond = warehouseSlotGears[i].opt_hpPerSecond,
							OptMpPerSecond = warehouseSlotGears[i].opt_mpPerSecond,
							OptHpPerHit = warehouseSlotGears[i].opt_hpPerHit,
							OptMpPerHit = warehouseSlotGears[i].opt_mpPerHit,
							OptAddDamage = warehouseSlotGears[i].opt_addDamage,
							OptDamageReduction = warehouseSlotGears[i].opt_damageReduction,
							OptDamageReflex = warehouseSlotGears[i].opt_damageReflex,
							OptAllStat = warehouseSlotGears[i].opt_allStat,
							OptPhysicalDefenseAmp = warehouseSlotGears[i].opt_physicalDefenseAmp,
							OptMagicalDefenseAmp = warehouseSlotGears[i].opt_magicalDefenseAmp,
							BlessStrength = warehouseSlotGears[i].bless_strength,
							BlessAgility = warehouseSlotGears[i].bless_agility,
							BlessIntelligence = warehouseSlotGears[i].bless_intelligence,
							BlessStamina = warehouseSlotGears[i].bless_stamina,
							BlessCritical = warehouseSlotGears[i].bless_critical,
							SkillDegree = warehouseSlotGears[i].skillDegree,
                            EquipRequirementIgnored = warehouseSlotGears[i].equipRequirementIgnored,
							AttrEnchantLevel = warehouseSlotGears[i].attrEnchantLevel,
                            AwakeningLevel = warehouseSlotGears[i].awakeningLevel,

                            UltimateAccuracy = warehouseSlotGears[i].ult_accuracy,
                            UltimateAddDamage = warehouseSlotGears[i].ult_addDamage,
                            UltimateDamageReduction = warehouseSlotGears[i].ult_damageReduction,
                            UltimateDamageReflex = warehouseSlotGears[i].ult_damageReflex,
                            UltimateDodge = warehouseSlotGears[i].ult_dodge,
                            UltimateHpAmp = warehouseSlotGears[i].ult_hpAmp,
                            UltimateHpPerHit = warehouseSlotGears[i].ult_hpPerHit,
                            UltimateMaxHp = warehouseSlotGears[i].ult_maxHp,
                            UltimatePhysicalOffence = warehouseSlotGears[i].ult_physicalOffense,
                            UltimatePhysicalOffenceAmp = warehouseSlotGears[i].ult_physicalOffenseAmp,
                            UltimateMagicalOffence = warehouseSlotGears[i].ult_magicalOffense,
                            UltimateMagicalOffenceAmp = warehouseSlotGears[i].ult_magicalOffenseAmp,
                            UltimatePhysicalDefense = warehouseSlotGears[i].ult_physicalDefense,
                            UltimatePhysicalDefenseAmp = warehouseSlotGears[i].ult_physicalDefenseAmp,
                            UltimateMagicalDefense = warehouseSlotGears[i].ult_magicalDefense,
                            UltimateMagicalDefenseAmp = warehouseSlotGears[i].ult_magicalDefenseAmp,

                            GemAccuracy = warehouseSlotGears[i].gem_accuracy,
                            GemAddDamage = warehouseSlotGears[i].gem_addDamage,
                            GemBlock = warehouseSlotGears[i].gem_block,
                            GemDamageReduction = warehouseSlotGears[i].gem_damageReduction,
                            GemDamageReflex = warehouseSlotGears[i].gem_damageReflex,
                            GemDodge = warehouseSlotGears[i].gem_dodge,
                            GemHpPerHit = warehouseSlotGears[i].gem_hpPerHit,
                            GemMaxHp = warehouseSlotGears[i].gem_maxHp
						},
						Count = 1
					}
				);
			}

			// Sorted by slot number so items and gear form one ordered list. For example, items at
			// 1 and 4 plus gear at 3 become 1, 3, 4.
			this.Character.WarehouseList.Sort(delegate(InventorySlot a, InventorySlot b) { return a.SlotNo.CompareTo(b.SlotNo); } );

			// Warehouse sockets are looked up through the warehouse accessor after the warehouse
			// list is filled. Rows whose gear isn't found are skipped.
			WPDWarehouseSlotGearSocket[] warehouseSlotGearSockets = m_accountHeroInfo.warehouseSlotGearSockets;
			for (int i = 0; i < warehouseSlotGearSockets.Length; i++){
				string accountHeroGearId = warehouseSlotGearSockets[i].accountHeroGearId;
				HeroGear heroGear = this.Character.GetWarehouseHeroGear(accountHeroGearId);
				if(
					heroGear != null
				){
					heroGear.HeroGearSocketList.Add (
						new HeroGearSocket (
						warehouseSlotGearSockets[i].socketNo
						, warehouseSlotGearSockets[i].itemId
						)
					);
				}
			}

			// Warehouse runes follow the socket pattern above. The value is cast to float, and
			// unmatched rows are skipped.
			WPDWarehouseSlotGearRune[] warehouseSlotGearRunes = m_accountHeroInfo.warehouseSlotGearRunes;
			for (int i = 0; i < warehouseSlotGearRunes.Length; i++){
				string accountHeroGearId = warehouseSlotGearRunes[i].accountHeroGearId;
				HeroGear heroGear = this.Character.GetWarehouseHeroGear(accountHeroGearId);
				if(
					heroGear != null
				){
					heroGear.HeroGearRuneList.Add (
						new HeroGearRune (
							accountHeroGearId
							, warehouseSlotGearRunes[i].runeId
							, (float)warehouseSlotGearRunes[i].value
						)
					);
				}
			}

			// Story dungeons are stored per continent, so each row searches every continent's
			// dungeon list for the id. The inner break leaves the dungeon loop at the first match,
			// and the check after it then leaves the continent loop.
			WPDAHStoryDungeonDifficulty[] storyDungeonDifficulties = m_accountHeroInfo.storyDungeonDifficulties;
			for (int i = 0; i < storyDungeonDifficulties.Length; i++){
				int nStoryDungeonId = storyDungeonDifficulties[i].storyDungeonId;
				int nDifficulty = storyDungeonDifficulties[i].difficulty;
				// Starts as null so the outer loop can tell whether the inner loop found anything.
				StoryDungeon storyDungeon = null;
				for(
					int j = 0;
					j < Config.instance.ContinentList.Count;
					j++
				){
					for(
						int k = 0;
						k < Config.instance.ContinentList[j].StoryDungeonList.Count;
						k++
					){
						if(
							Config.instance.ContinentList[j].StoryDungeonList[k].StoryDungeonId == nStoryDungeonId
						){
							storyDungeon = Config.instance.ContinentList[j].StoryDungeonList[k];
							break;
						}
					}
					if(
						storyDungeon != null
					){
						break;
					}
				}
				
				// Inside the found dungeon, the difficulty is matched by its number. Both the
				// dungeon and the difficulty must exist, since neither result is checked before
				// use.
				StoryDungeonDifficulty storyDungeonDifficulty = storyDungeon.StoryDungeonDifficultyList.Find(delegate (StoryDungeonDifficulty a) {
					return a.Difficulty == nDifficulty;
				});
				// Clear grade and best play time are written through setters rather than assigned
				// directly.
				storyDungeonDifficulty.SetDungeonClearGradeId(storyDungeonDifficulties[i].storyDungeonClearGradeId);
				storyDungeonDifficulty.SetBestPlayTime(storyDungeonDifficulties[i].bestPlayTime);
			}

			// Exp dungeon difficulties are keyed by tradition, not by a difficulty number, and
			// only the best play time is recorded for them.
			WPDAHExpDungeonDifficulty[] expDungeonDifficulties = m_accountHeroInfo.expDungeonDifficulties;
			for (int i = 0; i < expDungeonDifficulties.Length; i++){
				int nExpDungeonId = expDungeonDifficulties[i].expDungeonId;
				int nTradition = expDungeonDifficulties[i].tradition;
				// The exp dungeon is found in the shared list by id. Its difficulty is then found
				// by tradition, and both must be present because the results are used directly.
				ExpDungeon expDungeon = Config.instance.ExpDungeonList.Find(delegate(ExpDungeon a) { return a.ExpDungeonId == nExpDungeonId; });
				ExpDungeonDifficulty expDungeonDifficulty = expDungeon.ExpDungeonDifficultyList.Find(delegate(ExpDungeonDifficulty a) {
					return a.Tradition == nTradition;
				});
				expDungeonDifficulty.SetBestPlayTime(expDungeonDifficulties[i].bestPlayTime);
			}

			// The store list is replaced on every successful parse, so stores from an earlier
			// reply don't linger.
			Config.instance.StoreList = new List<Store>();
			
			WPDStore[] stores = m_accountHeroInfo.stores;
			for (int i = 0; i < stores.Length; i++){
				Config.instance.StoreList.Add(
					new Store(
						stores[i].storeId, stores[i].name, stores[i].nameKey, 
						stores[i].defaultCategoryId
					)
				);
			}

			// Categories attach to the store with the same id, which must already be in the list
			// built just above.
			WPDStoreCategory[] storeCategories = m_accountHeroInfo.storeCategories;
			for (int i = 0; i < storeCategories.Length; i++){
				int nStoreId = storeCategories[i].storeId;
				Store store = Config.instance.StoreList.Find(delegate (Store a) { return a.StoreId == nStoreId; });


				store.StoreCategoryList.Add(
					new StoreCategory(
						nStoreId, storeCategories[i].categoryId, storeCategories[i].name, storeCategories[i].nameKey, storeCategories[i].descriptionKey, storeCategories[i].contentKey, storeCategories[i].paymentMoneyType,
							storeCategories[i].sortNo
					)
				);
			}

			// Each store's categories are sorted by SortNo, with CategoryId breaking ties. For
			// example, (sort 1, id 7), (sort 1, id 3) and (sort 0, id 9) end up as (0, 9), (1, 3),
			// (1, 7).
			for( int i = 0; i < Config.instance.StoreList.Count; i++ ){
				Config.instance.StoreList[i].StoreCategoryList.Sort(
					delegate(StoreCategory a, StoreCategory b){
						if(
							a.SortNo > b.SortNo
						){
							return 1;
						}
						else if(
							a.SortNo < b.SortNo
						){
							return -1;
						}
						
						if(
							a.CategoryId > b.CategoryId
						){
							return 1;
						}
						else if(
							a.CategoryId < b.CategoryId
						){
							return -1;
						}
						
						return 0;
					}
				);
			}
			
			// Each product is placed through two lookups, its store and then the category within
			// that store, so stores and categories must already be built. Products aren't sorted
			// here and keep their row order within a category.
			WPDProduct[] products = m_accountHeroInfo.products;
			for (int i = 0; i < products.Length; i++){
				int nStoreId = products[i].storeId;
				Store store = Config.instance.StoreList.Find(delegate (Store a) { return a.StoreId == nStoreId; });
				int nCategoryId = products[i].categoryId;
				StoreCategory storeCategory = store.StoreCategoryList.Find(delegate (StoreCategory a) { return a.CategoryId == nCategoryId; });
				

				
				storeCategory.ProductList.Add(
					new Product(
						products[i].productId,
						nStoreId, 
						nCategoryId, 
						products[i].itemId, 
						products[i].isItemOwned,
						products[i].originalPrice, 
						products[i].price, 
						products[i].discountRate, 
						products[i].sortNo, 
						products[i].startTime, 
						products[i].endTime,
						products[i].tagType
					)
				);
			}

			// Pick pet products go into a replaced shared list and aren't attached to any store
			// object. Each keeps its store and category ids as plain fields.
			Config.instance.PickPetAvailableProductList = new List<PickPetAvailableProduct>();

			WPDPickPetAvailableProduct[] pickPetAvailableProducts = m_accountHeroInfo.pickPetAvailableProducts;
			for (int i = 0; i < pickPetAvailableProducts.Length; i++){
				Config.instance.PickPetAvailableProductList.Add(
					new PickPetAvailableProduct(
						pickPetAvailableProducts[i].storeId,
						pickPetAvailableProducts[i].categoryId, 
						pickPetAvailableProducts[i].productNo, 
						pickPetAvailableProducts[i].petId, 
						pickPetAvailableProducts[i].sortNo,
						pickPetAvailableProducts[i].petInstanceId
					)
				);
			}

			// Daily exchange products are stored flat with their limit and exchanged counts, and
			// the target rows below attach to them.
			Config.instance.DailyExchangeProductList = new List<DailyExchangeProduct>();

			WPDDailyExchangeProduct[] dailyExchangeProducts = m_accountHeroInfo.dailyExchangeProducts;
			for (int i = 0; i < dailyExchangeProducts.Length; i++){
				Config.instance.DailyExchangeProductList.Add(
					new DailyExchangeProduct(
						dailyExchangeProducts[i].productId,
						dailyExchangeProducts[i].storeId, 
						dailyExchangeProducts[i].categoryId, 
						dailyExchangeProducts[i].sourceMoneyType,
						dailyExchangeProducts[i].sourceMoneyAmount,
						dailyExchangeProducts[i].limitCount,
						dailyExchangeProducts[i].exchangedCount
					)
				);
			}

			// Each target attaches to the daily exchange product with the same product id, which
			// must be in the list built just above.
			WPDDailyExchangeProductTarget[] dailyExchangeProductTargets = m_accountHeroInfo.dailyExchangeProductTargets;
			for (int i = 0; i < dailyExchangeProductTargets.Length; i++){
				int nProductId = dailyExchangeProductTargets[i].productId;
				DailyExchangeProduct dailyExchangeProduct = Config.instance.DailyExchangeProductList.Find(delegate(DailyExchangeProduct a) { return a.ProductId == nProductId; });
				dailyExchangeProduct.DailyExchangeProductTargetList.Add(
					new DailyExchangeProductTarget(
						nProductId,
						dailyExchangeProductTargets[i].tradition, 
						dailyExchangeProductTargets[i].exp,
						dailyExchangeProductTargets[i].ownGold,
						dailyExchangeProductTargets[i].starEssense,
						dailyExchangeProductTargets[i].heart
					)
				);
			}

			// Magic powder exchange products are replaced wholesale and stored with their limit
			// and exchanged counts. Gear and item ids are passed through as given.
			Config.instance.MagicPowderExchangeProductList = new List<MagicPowderExchangeProduct>();
			
			WPDMagicPowderExchangeProduct[] magicPowderExchangeProducts = m_accountHeroInfo.magicPowderExchangeProducts;
			for (int i = 0; i < magicPowderExchangeProducts.Length; i++){
				Config.instance.MagicPowderExchangeProductList.Add(
					new MagicPowderExchangeProduct(
						magicPowderExchangeProducts[i].productId,
						magicPowderExchangeProducts[i].storeId, 
						magicPowderExchangeProducts[i].categoryId, 
						magicPowderExchangeProducts[i].division,
						magicPowderExchangeProducts[i].price,
						magicPowderExchangeProducts[i].type,
						magicPowderExchangeProducts[i].gearId,
						magicPowderExchangeProducts[i].itemId,
						magicPowderExchangeProducts[i].itemCount,
						magicPowderExchangeProducts[i].limitCount,
						magicPowderExchangeProducts[i].sortNo,
						magicPowderExchangeProducts[i].exchangedCount
					)
				);
			}

			// Pick products are replaced wholesale. The gear rows below attach to them by product
			// number.
			Config.instance.PickAvailableProductList = new List<PickAvailableProduct>();

			WPDPickAvailableProduct[] pickAvailableProducts = m_accountHeroInfo.pickAvailableProducts;
			for (int i = 0; i < pickAvailableProducts.Length; i++){
				Config.instance.PickAvailableProductList.Add(
					new PickAvailableProduct(
						pickAvailableProducts[i].storeId,
						pickAvailableProducts[i].categoryId,
						pickAvailableProducts[i].itemId,
						pickAvailableProducts[i].sortNo,
						pickAvailableProducts[i].productNo,
						pickAvailableProducts[i].type,
						pickAvailableProducts[i].gearId,
						pickAvailableProducts[i].gearGrade
					)
				);
			}

			// A gear row attaches only to the product with the same product number whose Type is
			// 1. A product with another type is never matched, even if its number agrees.
			WPDPickAvailableProductGear[] pickAvailableProductGears = m_accountHeroInfo.pickAvailableProductGears;
			for (int i = 0; i < pickAvailableProductGears.Length; i++){
				int nProductNo = pickAvailableProductGears[i].productNo;
				PickAvailableProduct pickAvailableProduct
				 = Config.instance.PickAvailableProductList.Find(
					delegate(PickAvailableProduct a){
						return
							a.ProductNo == nProductNo
							 && a.Type == 1 
							;
					}
				);
				// Each row replaces the product's HeroGear, so two rows for one product leave only
				// the later one. This copy sets base, option and bless stats but not skill degree,
				// awakening, ultimate or gem stats, which keep HeroGear's defaults. The account
				// gear id is left empty.
				pickAvailableProduct.HeroGear = new HeroGear(){
					AccountHeroGearId= string.Empty,
					GearId = pickAvailableProductGears[i].gearId,
					Grade = pickAvailableProductGears[i].grade,
					Owned = pickAvailableProductGears[i].owned,
					Identified = pickAvailableProductGears[i].identified,
					EnchantLevel = pickAvailableProductGears[i].enchantLevel,
					ElementalId = pickAvailableProductGears[i].elemental,
					ElementalLevel = pickAvailableProductGears[i].elementalLevel,
					SocketCount = pickAvailableProductGears[i].socketCount,
					Strength = pickAvailableProductGears[i].strength,
					Agility = pickAvailableProductGears[i].agility,
					Stamina = pickAvailableProductGears[i].stamina,
					Intelligence = pickAvailableProductGears[i].intelligence,
					MaxHp = pickAvailableProductGears[i].maxHp,
					MaxMp = pickAvailableProductGears[i].maxMp,
					PhysicalOffense = pickAvailableProductGears[i].physicalOffense,
					MagicalOffense = pickAvailableProductGears[i].magicalOffense,
					PhysicalDefense = pickAvailableProductGears[i].physicalDefense,
					MagicalDefense = pickAvailableProductGears[i].magicalDefense,
					Accuracy = pickAvailableProductGears[i].accuracy,
					Dodge = pickAvailableProductGears[i].dodge,
					Critical = pickAvailableProductGears[i].critical,
					Block = pickAvailableProductGears[i].block,
					AttackSpeed = (float)pickAvailableProductGears[i].attackSpeed,
					MoveSpeed = (float)pickAvailableProductGears[i].moveSpeed,
					EquipRequirementIgnored = pickAvailableProductGears[i].equipRequirementIgnored,
					PhysicalOffenseAmp = pickAvailableProductGears[i].physicalOffenseAmp,
					MagicalOffenseAmp = pickAvailableProductGears[i].magicalOffenseAmp,
					PhysicalDefenseAmp = pickAvailableProductGears[i].physicalDefenseAmp,
					MagicalDefenseAmp = pickAvailableProductGears[i].magicalDefenseAmp,
					HpAmp = pickAvailableProductGears[i].hpAmp,
					OptStrength = pickAvailableProductGears[i].opt_strength,
					OptAgility = pickAvailableProductGears[i].opt_agility,
					OptIntelligence = pickAvailableProductGears[i].opt_intelligence,
					OptStamina = pickAvailableProductGears[i].opt_stamina,
					OptMaxHp = pickAvailableProductGears[i].opt_maxHp,
					OptMaxMp = pickAvailableProductGears[i].opt_maxMp,
					OptPhysicalOffense = pickAvailableProductGears[i].opt_physicalOffense,
					OptMagicalOffense = pickAvailableProductGears[i].opt_magicalOffense,
					OptPhysicalDefense = pickAvailableProductGears[i].opt_physicalDefense,
					OptMagicalDefense = pickAvailableProductGears[i].opt_magicalDefense,
					OptAccuracy = pickAvailableProductGears[i].opt_accuracy,
					OptDodge = pickAvailableProductGears[i].opt_dodge,
					OptCritical = pickAvailableProductGears[i].opt_critical,
					OptBlock = pickAvailableProductGears[i].opt_block,
					OptAttackSpeed = (float)pickAvailableProductGears[i].opt_attackSpeed,
					OptMoveSpeed = (float)pickAvailableProductGears[i].opt_moveSpeed,
					OptPhysicalOffenseAmp = pickAvailableProductGears[i].opt_physicalOffenseAmp,
					OptMagicalOffenseAmp = pickAvailableProductGears[i].opt_magicalOffenseAmp,
					OptHpAmp = pickAvailableProductGears[i].opt_hpAmp,
					OptMpAmp = pickAvailableProductGears[i].opt_mpAmp,
					OptHpPerSecond = pickAvailableProductGears[i].opt_hpPerSecond,
					OptMpPerSecond = pickAvailableProductGears[i].opt_mpPerSecond,
					OptHpPerHit = pickAvailableProductGears[i].opt_hpPerHit,
					OptMpPerHit = pickAvailableProductGears[i].opt_mpPerHit,
					OptAddDamage = pickAvailableProductGears[i].opt_addDamage,
					OptDamageReduction = pickAvailableProductGears[i].opt_damageReduction,
					OptDamageReflex = pickAvailableProductGears[i].opt_damageReflex,
					OptAllStat = pickAvailableProductGears[i].opt_allStat,
					OptPhysicalDefenseAmp = pickAvailableProductGears[i].opt_physicalDefenseAmp,
					OptMagicalDefenseAmp = pickAvailableProductGears[i].opt_magicalDefenseAmp,
					BlessStrength = pickAvailableProductGears[i].bless_strength,
					BlessAgility = pickAvailableProductGears[i].bless_agility,
					BlessIntelligence = pickAvailableProductGears[i].bless_intelligence,
					BlessStamina = pickAvailableProductGears[i].bless_stamina,
					BlessCritical = pickAvailableProductGears[i].bless_critical,
					AttrEnchantLevel = pickAvailableProductGears[i].attrEnchantLevel
				};
			}

            // Pick point exchange products are replaced wholesale and carry their own limit and
            // exchanged counts, in the same shape as the magic powder list.
            Config.instance.PickPointExchangeProductList = new List<PickPointExchangeProduct>();

            WPDPickPointExchangeProduct[] pickPointExchangeProducts = m_accountHeroInfo.pickPointExchangeProducts;
            for (int i = 0; i < pickPointExchangeProducts.Length; i++)
            {
                Config.instance.PickPointExchangeProductList.Add(
                    new PickPointExchangeProduct(
                        pickPointExchangeProducts[i].productId,
                        pickPointExchangeProducts[i].storeId,
                        pickPointExchangeProducts[i].categoryId,
                        pickPointExchangeProducts[i].division,
                        pickPointExchangeProducts[i].pickPoint,
                        pickPointExchangeProducts[i].type,
                        pickPointExchangeProducts[i].gearId,
                        pickPointExchangeProducts[i].itemId,
                        pickPointExchangeProducts[i].itemCount,
                        pickPointExchangeProducts[i].limitCount,
                        pickPointExchangeProducts[i].sortNo,
                        pickPointExchangeProducts[i].exchangedCount
                    )
                );
            }

			// Pick product warehouse items follow the inventory item loop, but go to
			// PickProductList with the row's slot type.
			WPDPickProductWarehouseSlotItem[] pickProductWarehouseSlotItems = m_accountHeroInfo.pickProductWarehouseSlotItems;
			for (int i = 0; i < pickProductWarehouseSlotItems.Length; i++){
				this.Character.PickProductList.Add (
					new InventorySlot(){
						SlotNo = pickProductWarehouseSlotItems[i].slotNo,
						SlotItemType = pickProductWarehouseSlotItems[i].slotType,
						SlotItem = new HeroItem(){ItemId= pickProductWarehouseSlotItems[i].cm_ItemId, Owned = pickProductWarehouseSlotItems[i].cm_Owned},
						Count = pickProductWarehouseSlotItems[i].cm_Count
					}
				);
			}
			
			// Gear here gets the inventory's filter: rows with a negative slot number are skipped,
			// so for example slot -1 is dropped while slot 0 is kept.
			WPDPickProductWarehouseSlotGear[] pickProductWarehouseSlotGears = m_accountHeroInfo.pickProductWarehouseSlotGears;
			for (int i = 0; i < pickProductWarehouseSlotGears.Length; i++){
				int slotNo = pickProductWarehouseSlotGears[i].slotNo;
				if(
					slotNo > -1
				){
					// As with pick product gear, skill degree, awakening, ultimate and gem stats
					// aren't copied, so they keep HeroGear's defaults.
					this.Character.PickProductList.Add(
						new InventorySlot(){
							SlotNo = slotNo,
							SlotItemType = 1,
							SlotItem = new HeroGear(){
								AccountHeroGearId= pickProductWarehouseSlotGears[i].accountHeroGearId,
								GearId = pickProductWarehouseSlotGears[i].gearId,
								Grade = pickProductWarehouseSlotGears[i].grade,
								Owned = pickProductWarehouseSlotGears[i].owned,
								Identified = pickProductWarehouseSlotGears[i].identified,
								EnchantLevel = pickProductWarehouseSlotGears[i].enchantLevel,
								ElementalId = pickProductWarehouseSlotGears[i].elemental,
								ElementalLevel = pickProductWarehouseSlotGears[i].elementalLevel,
								SocketCount = pickProductWarehouseSlotGears[i].socketCount,
								Strength = pickProductWarehouseSlotGears[i].strength,
								Agility = pickProductWarehouseSlotGears[i].agility,
								Stamina = pickProductWarehouseSlotGears[i].stamina,
								Intelligence = pickProductWarehouseSlotGears[i].intelligence,
								MaxHp = pickProductWarehouseSlotGears[i].maxHp,
								MaxMp = pickProductWarehouseSlotGears[i].maxMp,
								PhysicalOffense = pickProductWarehouseSlotGears[i].physicalOffense,
								MagicalOffense = pickProductWarehouseSlotGears[i].magicalOffense,
								PhysicalDefense = pickProductWarehouseSlotGears[i].physicalDefense,
								MagicalDefense = pickProductWarehouseSlotGears[i].magicalDefense,
								Accuracy = pickProductWarehouseSlotGears[i].accuracy,
								Dodge = pickProductWarehouseSlotGears[i].dodge,
								Critical = pickProductWarehouseSlotGears[i].critical,
								Block = pickProductWarehouseSlotGears[i].block,
								AttackSpeed = (float)pickProductWarehouseSlotGears[i].attackSpeed,
								MoveSpeed = (float)pickProductWarehouseSlotGears[i].moveSpeed,
								PhysicalOffenseAmp = pickProductWarehouseSlotGears[i].physicalOffenseAmp,
								MagicalOffenseAmp = pickProductWarehouseSlotGears[i].magicalOffenseAmp,
								PhysicalDefenseAmp = pickProductWarehouseSlotGears[i].physicalDefenseAmp,
								MagicalDefenseAmp = pickProductWarehouseSlotGears[i].magicalDefenseAmp,
								HpAmp = pickProductWarehouseSlotGears[i].hpAmp,
								OptStrength = pickProductWarehouseSlotGears[i].opt_strength,
								OptAgility = pickProductWarehouseSlotGears[i].opt_agility,
								OptIntelligence = pickProductWarehouseSlotGears[i].opt_intelligence,
								OptStamina = pickProductWarehouseSlotGears[i].opt_stamina,
								OptMaxHp = pickProductWarehouseSlotGears[i].opt_maxHp,
								OptMaxMp = pickProductWarehouseSlotGears[i].opt_maxMp,
								OptPhysicalOffense = pickProductWarehouseSlotGears[i].opt_physicalOffense,
								OptMagicalOffense = pickProductWarehouseSlotGears[i].opt_magicalOffense,
								OptPhysicalDefense = pickProductWarehouseSlotGears[i].opt_physicalDefense,
								OptMagicalDefense = pickProductWarehouseSlotGears[i].opt_magicalDefense,
								OptAccuracy = pickProductWarehouseSlotGears[i].opt_accuracy,
								OptDodge = pickProductWarehouseSlotGears[i].opt_dodge,
								OptCritical = pickProductWarehouseSlotGears[i].opt_critical,
								OptBlock = pickProductWarehouseSlotGears[i].opt_block,
								OptAttackSpeed = (float)pickProductWarehouseSlotGears[i].opt_attackSpeed,
								OptMoveSpeed = (float)pickProductWarehouseSlotGears[i].opt_moveSpeed,
								OptPhysicalOffenseAmp = pickProductWarehouseSlotGears[i].opt_physicalOffenseAmp,
								OptMagicalOffenseAmp = pickProductWarehouseSlotGears[i].opt_magicalOffenseAmp,
								OptHpAmp = pickProductWarehouseSlotGears[i].opt_hpAmp,
								OptMpAmp = pickProductWarehouseSlotGears[i].opt_mpAmp,
								OptHpPerSecond = pickProductWarehouseSlotGears[i].opt_hpPerSecond,
								OptMpPerSecond = pickProductWarehouseSlotGears[i].opt_mpPerSecond,
								OptHpPerHit = pickProductWarehouseSlotGears[i].opt_hpPerHit,
								OptMpPerHit = pickProductWarehouseSlotGears[i].opt_mpPerHit,
								OptAddDamage = pickProductWarehouseSlotGears[i].opt_addDamage,
								OptDamageReduction = pickProductWarehouseSlotGears[i].opt_damageReduction,
								OptDamageReflex = pickProductWarehouseSlotGears[i].opt_damageReflex,
								OptAllStat = pickProductWarehouseSlotGears[i].opt_allStat,
								OptPhysicalDefenseAmp = pickProductWarehouseSlotGears[i].opt_physicalDefenseAmp,
								OptMagicalDefenseAmp = pickProductWarehouseSlotGears[i].opt_magicalDefenseAmp,
								BlessStrength = pickProductWarehouseSlotGears[i].bless_strength,
								BlessAgility = pickProductWarehouseSlotGears[i].bless_agility,
								BlessIntelligence = pickProductWarehouseSlotGears[i].bless_intelligence,
								BlessStamina = pickProductWarehouseSlotGears[i].bless_stamina,
								BlessCritical = pickProductWarehouseSlotGears[i].bless_critical,
								EquipRequirementIgnored = pickProductWarehouseSlotGears[i].equipRequirementIgnored,
								AttrEnchantLevel = pickProductWarehouseSlotGears[i].attrEnchantLevel
							},
							Count = 1
						}
					);
				}
			}
			
			// Items and gear are merged into slot order, just as for the inventory and warehouse.
			this.Character.PickProductList.Sort(delegate(InventorySlot a, InventorySlot b) { return a.SlotNo.CompareTo(b.SlotNo); } );

            // Ankou tomb records hold a best point per tradition. The difficulty with that
            // tradition must be in the shared list, because the found object is used directly.
            WPDAHAnkouTombDifficulty[] ankouTombDifficulties = m_accountHeroInfo.ankouTombDifficulties;
            for (int i = 0; i < ankouTombDifficulties.Length; i++){
                int nTradition = ankouTombDifficulties[i].tradition;
                AnkouTombDifficulty ankouTombDifficulty = Config.instance.AnkouTomb.AnkouTombDifficultyList.Find(
                    delegate(AnkouTombDifficulty a) { 
                        return a.Tradition == nTradition; 
                    }
                );
                ankouTombDifficulty.SetBestPoint(ankouTombDifficulties[i].point);
            }

            // Boss annihilation records hold the best damage per tradition and are looked up in
            // the same way as the tomb records.
            WPDAHBossAnnihilationDifficulty[] bossAnnihilationDifficulties = m_accountHeroInfo.bossAnnihilationDifficulties;
            for (int i = 0; i < bossAnnihilationDifficulties.Length; i++){
                int nTradition = bossAnnihilationDifficulties[i].tradition;
                BossAnnihilationDifficulty bossAnnihilationDifficulty = Config.instance.BossAnnihilation.BossAnnihilationDifficultyList.Find(
                    delegate(BossAnnihilationDifficulty a) { 
                        return a.Tradition == nTradition; 
                    }
                );
                bossAnnihilationDifficulty.SetBestDamage(bossAnnihilationDifficulties[i].damage);
            }

            // Trade ship records hold the best point per tradition and are looked up in the same
            // way.
            WPDAHTradeShipDifficulty[] tradeShipDifficulties = m_accountHeroInfo.tradeShipDifficulties;
            for (int i = 0; i < tradeShipDifficulties.Length; i++){
                int nTradition = tradeShipDifficulties[i].tradition;
                TradeShipDifficulty tradeShipDifficulty = Config.instance.TradeShip.TradeShipDifficultyList.Find(
                    delegate(TradeShipDifficulty a) { 
                        return a.Tradition == nTradition; 
                    }
                );
                tradeShipDifficulty.SetBestPoint(tradeShipDifficulties[i].point);
            }

            // The task entry list is replaced before filling. The three reward loops below and the
            // menu activation loop near the end all search it.
            Config.instance.TaskEntryList = new List<TaskEntry>();

            WPDTaskEntry[] taskEntries = m_accountHeroInfo.taskEntries;
            for (int i = 0; i < taskEntries.Length; i++){
                Config.instance.TaskEntryList.Add(
                    new TaskEntry(
                        taskEntries[i].entryId,
                        taskEntries[i].name,
                        taskEntries[i].nameKey,
                        taskEntries[i].isLastTask,
                        taskEntries[i].lastTaskRewardType,
                        taskEntries[i].rewardDiv1,
                        taskEntries[i].rewardDiv2,
                        taskEntries[i].rewardDiv3,
                        taskEntries[i].receivedEntryId,
                        taskEntries[i].date,
                        taskEntries[i].activationNo
                    )
                );
            }


            // Tradition rewards attach to the task entry with the same id. Rows whose entry isn't
            // found are skipped.
            WPDTaskTraditionReward[] taskTraditionRewards = m_accountHeroInfo.taskTraditionRewards;
            for (int i = 0; i < taskTraditionRewards.Length; i++){
                int nEntryId = taskTraditionRewards[i].entryId;
                TaskEntry taskEntry = Config.instance.TaskEntryList.Find(
                    delegate(TaskEntry a) { 
                        return a.EntryId == nEntryId; 
                    }
                );
                if(
                    taskEntry != null
                ){
                    taskEntry.TaskTraditionRewardList.Add(
                        new TaskTraditionReward(
                            nEntryId,
                            taskTraditionRewards[i].tradition,
                            taskTraditionRewards[i].exp,
                            taskTraditionRewards[i].ownGold,
                            taskTraditionRewards[i].famePoint,
                            taskTraditionRewards[i].achievePoint,
                            taskTraditionRewards[i].totalGoldPerCount,
                            taskTraditionRewards[i].unOwnDiaPerCount,
                            taskTraditionRewards[i].ownDia,
                            taskTraditionRewards[i].beadPowder,
                            taskTraditionRewards[i].magicPowder,
                            taskTraditionRewards[i].starEssence
                        )
                    );
                }
            }


            // Main chapter rewards attach in the same way, and rows for an unknown entry are
            // skipped.
            WPDTaskMainChapterReward[] taskMainChapterRewards = m_accountHeroInfo.taskMainChapterRewards;
            for (int i = 0; i < taskMainChapterRewards.Length; i++){
                int nEntryId = taskMainChapterRewards[i].entryId;
                TaskEntry taskEntry = Config.instance.TaskEntryList.Find(
                    delegate(TaskEntry a) { 
                        return a.EntryId == nEntryId; 
                    }
                );
                if(
                    taskEntry != null
                ){
                    taskEntry.TaskMainChapterRewardList.Add(
                        new TaskMainChapterReward(
                            nEntryId,
                            taskMainChapterRewards[i].mainChapterId,
                            taskMainChapterRewards[i].exp,
                            taskMainChapterRewards[i].ownGold,
                            taskMainChapterRewards[i].ownDia,
                            taskMainChapterRewards[i].totalGoldPerCount,
                            taskMainChapterRewards[i].unOwnDiaPerCount
                        )
                    );
                }
            }

            // Unlike the two loops above, this one has no null check, so every item row's entry id
            // is expected among the task entries built above.
            WPDTaskRewardItem[] taskRewardItems = m_accountHeroInfo.taskRewardItems;
            for (int i = 0; i < taskRewardItems.Length; i++){
                int nEntryId = taskRewardItems[i].entryId;
                TaskEntry taskEntry = Config.instance.TaskEntryList.Find(
                    delegate(TaskEntry a) { 
                        return a.EntryId == nEntryId; 
                    }
                );
                taskEntry.TaskRewardItemList.Add(
                    new TaskRewardItem(
                        nEntryId,
                        taskRewardItems[i].itemId,
                        taskRewardItems[i].count
                    )
                );
            }

            // Daily active entries are replaced wholesale and carry current and target object
            // counts. They have no child rows.
            Config.instance.DailyActiveEntryList = new List<DailyActiveEntry>();
            
            WPDDailyActiveEntry[] dailyActiveEntries = m_accountHeroInfo.dailyActiveEntries;
            for (int i = 0; i < dailyActiveEntries.Length; i++){
                Config.instance.DailyActiveEntryList.Add(
                    new DailyActiveEntry(
                        dailyActiveEntries[i].entryId,
                        dailyActiveEntries[i].name,
                        dailyActiveEntries[i].nameKey,
                        dailyActiveEntries[i].objectType,
                        dailyActiveEntries[i].objectValue,
                        dailyActiveEntries[i].activePoint,
                        dailyActiveEntries[i].currentObjectCount,
                        dailyActiveEntries[i].objectCount
                    )
                );
            }

            // Daily active rewards are replaced wholesale, keyed by rewardNo. The item rows below
            // attach to them.
            Config.instance.DailyActiveRewardList = new List<DailyActiveReward>();

            WPDDailyActiveReward[] dailyActiveRewards = m_accountHeroInfo.dailyActiveRewards;
            for (int i = 0; i < dailyActiveRewards.Length; i++){
                Config.instance.DailyActiveRewardList.Add(
                    new DailyActiveReward(
                        dailyActiveRewards[i].rewardNo,
                        dailyActiveRewards[i].activePoint,
                        dailyActiveRewards[i].ownGold,
                        dailyActiveRewards[i].magicPowder,
                        dailyActiveRewards[i].receivedRewardNo,
						dailyActiveRewards[i].vipPoint,
                        dailyActiveRewards[i].date
                    )
                );
            }

            // Each item attaches to the reward with the same rewardNo, which must be in the list
            // just built.
            WPDDailyActiveRewardItem[] dailyActiveRewardItems = m_accountHeroInfo.dailyActiveRewardItems;
            for (int i = 0; i < dailyActiveRewardItems.Length; i++){
                int nRewardNo = dailyActiveRewardItems[i].rewardNo;
                DailyActiveReward dailyActiveReward = Config.instance.DailyActiveRewardList.Find(
                    delegate(DailyActiveReward a) { 
                        return a.RewardNo == nRewardNo; 
                    }
                );
                dailyActiveReward.DailyActiveRewardItemList.Add(
                    new DailyActiveRewardItem(
                        dailyActiveRewardItems[i].rewardNo,
                        dailyActiveRewardItems[i].itemId,
                        dailyActiveRewardItems[i].count
                    )
                );
            }

            // Hero level rewards are replaced wholesale, keyed by rewardNo. Their items attach
            // below.
            Config.instance.HeroLevelRewardList = new List<HeroLevelReward>();
            WPDHeroLevelReward[] heroLevelRewards = m_accountHeroInfo.heroLevelRewards;
            for (int i = 0; i < heroLevelRewards.Length; i++){
                Config.instance.HeroLevelRewardList.Add(
                    new HeroLevelReward(
                        heroLevelRewards[i].rewardNo,
                        heroLevelRewards[i].heroLevel,
                        heroLevelRewards[i].ownGold,
                        heroLevelRewards[i].magicPowder,
                        heroLevelRewards[i].receivedRewardNo
                    )
                );
            }

            // Items attach by rewardNo. For example, an item row with rewardNo 3 goes to the level
            // reward built with rewardNo 3.
            WPDHeroLevelRewardItem[] heroLevelRewardItems = m_accountHeroInfo.heroLevelRewardItems;
            for (int i = 0; i < heroLevelRewardItems.Length; i++){
                int nRewardNo = heroLevelRewardItems[i].rewardNo;
                HeroLevelReward heroLevelReward = Config.instance.HeroLevelRewardList.Find(
                    delegate(HeroLevelReward a) { 
                        return a.RewardNo == nRewardNo; 
                    }
                );
                heroLevelReward.HeroLevelRewardItemList.Add(
                    new HeroLevelRewardItem(
                        nRewardNo,
                        heroLevelRewardItems[i].itemId,
                        heroLevelRewardItems[i].count
                    )
                );
            }

            // Continuation login reward items form a flat replaced list. Each row carries its own
            // login count, reward number and received marker.
            Config.instance.ContinuationLoginRewardItemList = new List<ContinuationLoginRewardItem>();
            WPDContinuationLoginRewardItem[] continuationLoginRewardItems = m_accountHeroInfo.continuationLoginRewardItems;
            for (int i = 0; i < continuationLoginRewardItems.Length; i++){
                Config.instance.ContinuationLoginRewardItemList.Add(
                    new ContinuationLoginRewardItem(
                        continuationLoginRewardItems[i].loginCount,
                        continuationLoginRewardItems[i].rewardNo,
                        continuationLoginRewardItems[i].itemId,
                        continuationLoginRewardItems[i].count,
                        continuationLoginRewardItems[i].receivedRewardNo,
                        continuationLoginRewardItems[i].date
                    )
                );
            }

            // Accumulated login rewards are keyed by login count, and the items below attach to
            // them through that count.
            Config.instance.AccumulateLoginRewardList = new List<AccumulateLoginReward>();
            WPDAccumulateLoginReward[] accumulateLoginRewards = m_accountHeroInfo.accumulateLoginRewards;
            for (int i = 0; i < accumulateLoginRewards.Length; i++){
                Config.instance.AccumulateLoginRewardList.Add(
                    new AccumulateLoginReward(
                        accumulateLoginRewards[i].loginCount,
                        accumulateLoginRewards[i].magicPowder,
                        accumulateLoginRewards[i].receivedLoginCount
                    )
                );
            }

            // Each item attaches to the reward with the same login count. For example, an item for
            // login count 7 goes to the reward built with login count 7, which must exist.
            WPDAccumulateLoginRewardItem[] accumulateLoginRewardItems = m_accountHeroInfo.accumulateLoginRewardItems;
            for (int i = 0; i < accumulateLoginRewardItems.Length; i++){
                int nLoginCount = accumulateLoginRewardItems[i].loginCount;
                AccumulateLoginReward accumulateLoginReward = Config.instance.AccumulateLoginRewardList.Find(
                    delegate(AccumulateLoginReward a) { 
                        return a.LoginCount == nLoginCount; 
                    }
                );
                accumulateLoginReward.AccumulateLoginRewardItemList.Add(
                    new AccumulateLoginRewardItem(
                        nLoginCount,
                        accumulateLoginRewardItems[i].rewardNo,
                        accumulateLoginRewardItems[i].type,
                        accumulateLoginRewardItems[i].heroId,
                        accumulateLoginRewardItems[i].gearId,
                        accumulateLoginRewardItems[i].gearGrade,
                        accumulateLoginRewardItems[i].itemId, 
                        accumulateLoginRewardItems[i].itemCount
                    )
                );
            }

            // Daily access rewards form a flat replaced list, each with its access time and
            // received marker.
            Config.instance.DailyAccessRewardList = new List<DailyAccessReward>();
            WPDDailyAccessReward[] dailyAccessRewards = m_accountHeroInfo.dailyAccessRewards;
            for (int i = 0; i < dailyAccessRewards.Length; i++){
                Config.instance.DailyAccessRewardList.Add(
                    new DailyAccessReward(
                        dailyAccessRewards[i].rewardNo,
                        dailyAccessRewards[i].accessTime,
                        dailyAccessRewards[i].itemId,
                        dailyAccessRewards[i].count,
                        dailyAccessRewards[i].receivedRewardNo,
                        dailyAccessRewards[i].date
                    )
                );
            }

            // Every constellation is reset before the step entries are applied, so state from an
            // earlier reply doesn't carry over to steps missing from this one.
            for (int i = 0; i < Config.instance.ConstellationList.Count; i++)
            {
                Config.instance.ConstellationList[i].Reset();
            }

            // Each row walks four levels, constellation, step, cycle and entry, matching each by
            // its own number. All four must exist, because every lookup result is used directly.
            WPDAHConstellationStepEntry[] constellationStepEntries = m_accountHeroInfo.constellationStepEntries;
            for (int i = 0; i < constellationStepEntries.Length; i++)
            {
                int nConstellationId = constellationStepEntries[i].constellationId;
                int nStep = constellationStepEntries[i].step;
                int nCycle = constellationStepEntries[i].cycle;
                int nEntryId = constellationStepEntries[i].entryId;
                Constellation targetConstellation = Config.instance.ConstellationList.Find(
                    delegate(Constellation a) { return a.ConstellationId == nConstellationId; }
                    );
                ConstellationStep targetStep = targetConstellation.ConstellationStepList.Find(
                    delegate (ConstellationStep a) { return a.Step == nStep; }
                    );
                ConstellationCycle targetCycle = targetStep.ConstellationCycleList.Find(
                    delegate (ConstellationCycle cycle) { return cycle.Cycle == nCycle; }
                    );
                ConstellationStepEntry targetStepEntry = targetCycle.ConstellationStepEntryList.Find(
                    delegate (ConstellationStepEntry a) { return a.EntryId == nEntryId; }
                    );

                // A step is marked active whenever any row for it appears, whatever that row's own
                // activated flag. The entry then copies the flag and the fail point.
                targetStep.IsActivated = true;
                targetStepEntry.Activated = constellationStepEntries[i].activated;
                targetStepEntry.CurrentFailPoint = constellationStepEntries[i].failPoint;
                // For example, an activated row in cycle 2 with entry 3 calls InitMaxCycleEntry(2,
                // 3). An unactivated row with entry 1 in cycle 2 calls InitMaxCycleEntry(2, 0). An
                // unactivated row with entry 4 makes no call.
                if(targetStepEntry.Activated){
                    targetStep.InitMaxCycleEntry(nCycle, nEntryId); 
                }
                else if (nEntryId == 1)
                {
                    targetStep.InitMaxCycleEntry(nCycle, 0);
                }
            }

            // Pets are built in three places with one HeroPet shape: inventory slots by slot
            // number, equipped pets by slot id, and the pick pet warehouse by slot number.
            WPDPetInventorySlot[] petInventorySlots = m_accountHeroInfo.petInventorySlots;
            for (int i = 0; i < petInventorySlots.Length; i++)
            {
                HeroPet heroPet = new HeroPet(
                    petInventorySlots[i].accountHeroId,
                    petInventorySlots[i].accountHeroPetId,
                    petInventorySlots[i].petId,
                    petInventorySlots[i].level,
                    petInventorySlots[i].owned,
                    petInventorySlots[i].opt_dodge,
                    petInventorySlots[i].opt_damageReflex,
                    petInventorySlots[i].opt_hpAmp,
                    petInventorySlots[i].opt_hpPerHit,
                    petInventorySlots[i].opt_addDamage,
                    petInventorySlots[i].opt_damageReduction,
                    petInventorySlots[i].opt_maxHp,
                    petInventorySlots[i].opt_accuracy,
                    petInventorySlots[i].opt_physicalOffenseAmp,
                    petInventorySlots[i].opt_magicalOffenseAmp,
                    petInventorySlots[i].opt_physicalDefenseAmp,
                    petInventorySlots[i].opt_magicalDefenseAmp
                );
                this.Character.PetInventorySlotList.Add(new PetInventorySlot(petInventorySlots[i].slotNo, heroPet));
            }

            WPDEquippedPet[] equippedPets = m_accountHeroInfo.equippedPets;
            for (int i = 0; i < equippedPets.Length; i++)
            {
                HeroPet heroPet = new HeroPet(
                    equippedPets[i].accountHeroId,
                    equippedPets[i].accountHeroPetId,
                    equippedPets[i].petId,
                    equippedPets[i].level,
                    equippedPets[i].owned,
                    equippedPets[i].opt_dodge,
                    equippedPets[i].opt_damageReflex,
                    equippedPets[i].opt_hpAmp,
                    equippedPets[i].opt_hpPerHit,
                    equippedPets[i].opt_addDamage,
                    equippedPets[i].opt_damageReduction,
                    equippedPets[i].opt_maxHp,
                    equippedPets[i].opt_accuracy,
                    equippedPets[i].opt_physicalOffenseAmp,
                    equippedPets[i].opt_magicalOffenseAmp,
                    equippedPets[i].opt_physicalDefenseAmp,
                    equippedPets[i].opt_magicalDefenseAmp
                );
                // Equipped pets are keyed by slotId rather than slot number, and none of the lists
                // are sorted here.
                this.Character.EquippedPetList.Add(new EquippedPet(equippedPets[i].slotId, heroPet));
            }

            WPDPickPetWarehouseSlot[] pickPetWarehouseSlots = m_accountHeroInfo.pickPetWarehouseSlots;
            for (int i = 0; i < pickPetWarehouseSlots.Length; i++)
            {
                HeroPet heroPet = new HeroPet(
                    pickPetWarehouseSlots[i].accountHeroId,
                    pickPetWarehouseSlots[i].accountHeroPetId,
                    pickPetWarehouseSlots[i].petId,
                    pickPetWarehouseSlots[i].level,
                    pickPetWarehouseSlots[i].owned,
                    pickPetWarehouseSlots[i].opt_dodge,
                    pickPetWarehouseSlots[i].opt_damageReflex,
                    pickPetWarehouseSlots[i].opt_hpAmp,
                    pickPetWarehouseSlots[i].opt_hpPerHit,
                    pickPetWarehouseSlots[i].opt_addDamage,
                    pickPetWarehouseSlots[i].opt_damageReduction,
                    pickPetWarehouseSlots[i].opt_maxHp,
                    pickPetWarehouseSlots[i].opt_accuracy,
                    pickPetWarehouseSlots[i].opt_physicalOffenseAmp,
                    pickPetWarehouseSlots[i].opt_magicalOffenseAmp,
                    pickPetWarehouseSlots[i].opt_physicalDefenseAmp,
                    pickPetWarehouseSlots[i].opt_magicalDefenseAmp
                );
                // Pick pet warehouse slots reuse the PetInventorySlot type and go to their own
                // list on Character.
                this.Character.PickPetWarehouseSlotList.Add(new PetInventorySlot(pickPetWarehouseSlots[i].slotNo, heroPet));
            }

            // Beads held in the inventory and beads placed in sockets share the HeroBead shape.
            // They differ only in the slot number or socket id and the target list.
            WPDBeadInventorySlot[] beadInventorySlots = m_accountHeroInfo.beadInventorySlots;
            for (int i = 0; i < beadInventorySlots.Length; i++)
            {
                this.Character.BeadInventoryList.Add(new BeadInventorySlot(beadInventorySlots[i].slotNo, new HeroBead(beadInventorySlots[i].accountHeroBeadId, beadInventorySlots[i].exp, beadInventorySlots[i].level, beadInventorySlots[i].beadId, beadInventorySlots[i].beadRankId)));
            }

            WPDBeadSocket[] beadSockets = m_accountHeroInfo.beadSockets;
            for (int i = 0; i < beadSockets.Length; i++)
            {
                this.Character.BeadSocketList.Add(new BeadSocket(beadSockets[i].socketId, new HeroBead(beadSockets[i].accountHeroBeadId, beadSockets[i].exp, beadSockets[i].level, beadSockets[i].beadId, beadSockets[i].beadRankId)));
            }

            // Menu activations give an open date to every task entry that shares the activation
            // number. For example, if three entries have activation number 2, all three get the
            // same OpenDate. With no match, the time is still parsed but nothing is set.
            WPDAccountHeroMenuActivation[] accountHeroMenuActivations = m_accountHeroInfo.accountHeroMenuActivations;
            for (int i = 0; i < accountHeroMenuActivations.Length; i++)
            {
                int nActivationNo = accountHeroMenuActivations[i].activationNo;
                List<TaskEntry> taskEntryList = Config.instance.TaskEntryList.FindAll(
                    delegate(TaskEntry a){ 
                        return a.ActivationNo == nActivationNo; 
                    }
                );
				
				// The open time must match the pattern exactly, offset included (for example
				// +00:00). Otherwise ParseExact throws FormatException. Taking .DateTime keeps the
				// clock time as written and drops the offset.
				System.DateTime dateTime = System.DateTimeOffset.ParseExact(accountHeroMenuActivations[i].openTime, "yyyy-MM-dd HH:mm:ss zzz", null).DateTime;
                for (int j = 0; j < taskEntryList.Count; j++)
                {
                    taskEntryList[j].OpenDate = dateTime;
                }
            }
            
            // Each VIP level listed in this array is marked not rewardable. Levels absent from the
            // array keep their previous Rewardable value, and rows for unknown levels are ignored.
            WPDAccountHeroVipLevelReward[] accountHeroVipLevelRewards
			 = m_accountHeroInfo.accountHeroVipLevelRewards;
            for (int i = 0; i < accountHeroVipLevelRewards.Length; i++){
                int nVipLevel = accountHeroVipLevelRewards[i].vipLevel;
                VIPLevel vipLevel = Config.instance.VIPLevelList.Find(
                    delegate(VIPLevel a) { 
                        return a.VipLevel == nVipLevel; 
                    }
                );

                if(
                	vipLevel != null
				){
                	vipLevel.Rewardable = false;
				}
            }
        }
    }

	#endregion
}
