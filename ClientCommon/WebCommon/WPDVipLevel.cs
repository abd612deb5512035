/*
 * One VIP level's row: the requiredTotalVipPoint it needs, its magic powder and star essence
 * rewards, bool flags that switch features on, and int fields that give extra counts or rates at
 * this level, such as additionalEnchantSuccessRate, resurrectionCount and the exchange and entry
 * counts.
 */
namespace WebCommon
{
	public class WPDVipLevel
	{
		public int vipLevel;
		public int requiredTotalVipPoint;
		public int rewardMagicPowder;
		public bool teleportEnabled;
		public bool remoteWarehouseEnabled;
		public bool dailyQuestCompleteEnabled;
		public bool fieldOfHonorWaitingTimeRemoved;
		public int additionalEnchantSuccessRate;
		public int resurrectionCount;
		public int additionalUseGoldCount;
		public int additionalActivePoint;
		public int fieldOfHonorBuyLimitCount;
		public bool training2xExpEnabled;
		public bool training4xExpEnabled;
		public int additionalTombEnterCount;
		public int additionalTradeShipEnterCount;
		public int additionalExchangeGoldCount;
		public int additionalExchangeOwnGoldCount;
		public int additionalExchangeDiaCount;
		public int additionalExchangeOwnDiaCount;
		public bool vipBossDungeonEnabled;
		public bool vipGoldDungeonEnabled;
		public int rewardStarEssence;
		public bool remotePotionShopEnabled;
	}
}
