/*
 * Derives from WebPacketData and bundles an account hero's state into one object built almost
 * entirely from WebCommon record arrays. Only accountHero, mainQuestComplete and mainQuest are
 * single records; every other field is an array. Related data is kept flat rather than nested:
 * equipped gear, its sockets and its runes arrive as separate arrays, and so do the warehouse slot
 * items, gears, sockets and runes. Adding a field here changes the object's shape for every
 * consumer of this class.
 */
namespace WebCommon
{
	public class WPDAccountHeroInfo : WebPacketData
	{
		public WPDAccountHero accountHero;
		public WPDEquipedGear[] equipedGears;
		public WPDEquippedGearSocket[] equippedGearSockets;
		public WPDEquippedGearRune[] equippedGearRunes;
		public WPDInventory[] inventories;
		public WPDAccountHeroGear[] accountHeroGears;
		public WPDSocket[] sockets;
		public WPDInventorySlotGearRune[] inventorySlotGearRunes;
		/// <summary>
		/// Each skill entry holds its current level, degree and slot next to the required hero
		/// level, gold, magic powder and skill degree, plus a max level.
		/// </summary>
		public WPDAccountHeroSkill[] accountHeroSkills;
		public WPDMainQuestComplete mainQuestComplete;
		public WPDMainQuest mainQuest;
		public WPDMainQuestDialogue[] mainQuestDialogues;
		public WPDGearInstance[] gearInstances;
		public WPDGearInstanceAttr[] gearInstanceAttrs;
		public WPDPetInstance[] petInstances;
		public WPDPetInstanceAttr[] petInstanceAttrs;
		public WPDMainQuestReward[] mainQuestRewards;
		/// <summary>
		/// Each achieve entry carries its display text together with Key strings and a completed
		/// flag.
		/// </summary>
		public WPDAccountHeroAchieveEntry[] accountHeroAchieveEntries;
		public WPDAccountHeroMonsterBook[] accountHeroMonsterBooks;
		public WPDMonsterBookBuff[] monsterBookBuffs;
		public WPDWarehouseSlotItem[] warehouseSlotItems;
		public WPDWarehouseSlotGear[] warehouseSlotGears;
		public WPDWarehouseSlotGearSocket[] warehouseSlotGearSockets;
		public WPDWarehouseSlotGearRune[] warehouseSlotGearRunes;
		/// <summary>
		/// The WPDAH difficulty records are per-hero results, such as bestPlayTime, and are
		/// separate from the WPD difficulty definitions such as WPDAnkouTombDifficulty.
		/// </summary>
		public WPDAHStoryDungeonDifficulty[] storyDungeonDifficulties;
		public WPDAHExpDungeonDifficulty[] expDungeonDifficulties;
		public WPDStore[] stores;
		public WPDStoreCategory[] storeCategories;
		public WPDProduct[] products;
		public WPDPickPetAvailableProduct[] pickPetAvailableProducts;
		public WPDDailyExchangeProduct[] dailyExchangeProducts;
		public WPDDailyExchangeProductTarget[] dailyExchangeProductTargets;
		public WPDMagicPowderExchangeProduct[] magicPowderExchangeProducts;
		public WPDPickAvailableProduct[] pickAvailableProducts;
		public WPDPickAvailableProductGear[] pickAvailableProductGears;
		public WPDPickPointExchangeProduct[] pickPointExchangeProducts;
		public WPDPickProductWarehouseSlotItem[] pickProductWarehouseSlotItems;
		public WPDPickProductWarehouseSlotGear[] pickProductWarehouseSlotGears;
		/// <summary>
		/// Ankou tomb and trade ship difficulties both hold tradition and point, while boss
		/// annihilation holds tradition and damage.
		/// </summary>
		public WPDAHAnkouTombDifficulty[] ankouTombDifficulties;
		public WPDAHBossAnnihilationDifficulty[] bossAnnihilationDifficulties;
		public WPDAHTradeShipDifficulty[] tradeShipDifficulties;
		public WPDTaskEntry[] taskEntries;
		public WPDTaskTraditionReward[] taskTraditionRewards;
		public WPDTaskMainChapterReward[] taskMainChapterRewards;
		public WPDTaskRewardItem[] taskRewardItems;
		public WPDDailyActiveEntry[] dailyActiveEntries;
		public WPDDailyActiveReward[] dailyActiveRewards;
		public WPDDailyActiveRewardItem[] dailyActiveRewardItems;
		public WPDHeroLevelReward[] heroLevelRewards;
		public WPDHeroLevelRewardItem[] heroLevelRewardItems;
		public WPDContinuationLoginRewardItem[] continuationLoginRewardItems;
		/// <summary>
		/// Both accumulate login records carry loginCount; item rows add a rewardNo and a type with
		/// hero, gear and item fields.
		/// </summary>
		public WPDAccumulateLoginReward[] accumulateLoginRewards;
		public WPDAccumulateLoginRewardItem[] accumulateLoginRewardItems;
		public WPDDailyAccessReward[] dailyAccessRewards;
		public WPDAHConstellationStepEntry[] constellationStepEntries;
		public WPDPetInventorySlot[] petInventorySlots;
		public WPDEquippedPet[] equippedPets;
		public WPDPickPetWarehouseSlot[] pickPetWarehouseSlots;
		public WPDBeadInventorySlot[] beadInventorySlots;
		public WPDBeadSocket[] beadSockets;
		/// <summary>
		/// Menu activations give openTime as a string, not as a DateTime.
		/// </summary>
		public WPDAccountHeroMenuActivation[] accountHeroMenuActivations;
		public WPDAccountHeroVipLevelReward[] accountHeroVipLevelRewards;
	}
}
