/*
 * Holds the perks of one VIP level: a point threshold, reward amounts, feature toggles and
 * additional counts, all set once by the constructor. It also holds a buff list and a reward list,
 * which start empty and can be filled or replaced by callers. GetBuffValue reads one attribute's
 * bonus from the buff list. Rewardable is the only scalar that can change after construction,
 * either through its public setter or through SetRewardable.
 */
using System.Collections.Generic;

public class VIPLevel
{
	/// <summary>
	/// The parameter nAdditionalExchangeOnwDiaCount, spelled as it stands, is stored into
	/// AdditionalExchangeOwnDiaCount. Both lists start as new empty lists.
	/// </summary>
	public VIPLevel(int nVipLevel, int nRequiredTotalVipPoint, int nRewardMagicPowder, 
	bool bTeleportEnabled, bool bRemoteWarehouseEnabled, bool bDailyQuestCompleteEnabled,
	bool bFieldOfHonorWaitingTimeRemoved, int nAdditionalEnchantSuccessRate,
	int nResurrectionCount, int nAdditionalUseGoldCount, int nAdditionalActivePoint,
	int nFieldOfHonorBuyLimitCount, bool bTraining2xExpEnabled, bool bTraining4xExpEnabled, 
	int nAdditionalTombEnterCount, int nAdditionalTradeShipEnterCount, 
	int nAdditionalExchangeGoldCount, int nAdditionalExchangeOwnGoldCount,
	int nAdditionalExchangeDiaCount, int nAdditionalExchangeOnwDiaCount,
	bool bVipBossDungeonEnabled, bool bVipGoldDungeonEnabled,
	bool bRewardable, int nRewardStarEssence, bool bRemotePotionShopEnabled)
	{
		VipLevel = nVipLevel;
		RequiredTotalVipPoint = nRequiredTotalVipPoint;
		RewardMagicPowder = nRewardMagicPowder;
		TeleportEnabled = bTeleportEnabled;
		RemoteWarehouseEnabled = bRemoteWarehouseEnabled;
		DailyQuestCompleteEnabled = bDailyQuestCompleteEnabled;
		FieldOfHonorWaitingTimeRemoved = bFieldOfHonorWaitingTimeRemoved;
		AdditionalEnchantSuccessRate = nAdditionalEnchantSuccessRate;
		ResurrectionCount = nResurrectionCount;
		AdditionalUseGoldCount = nAdditionalUseGoldCount;
		AdditionalActivePoint = nAdditionalActivePoint;
		FieldOfHonorBuyLimitCount = nFieldOfHonorBuyLimitCount;
		Training2xExpEnabled = bTraining2xExpEnabled;
		Training4xExpEnabled = bTraining4xExpEnabled;
		AdditionalTombEnterCount = nAdditionalTombEnterCount;
		AdditionalTradeShipEnterCount = nAdditionalTradeShipEnterCount;
		AdditionalExchangeGoldCount = nAdditionalExchangeGoldCount;
		AdditionalExchangeOwnGoldCount = nAdditionalExchangeOwnGoldCount;
		AdditionalExchangeDiaCount = nAdditionalExchangeDiaCount;
		AdditionalExchangeOwnDiaCount = nAdditionalExchangeOnwDiaCount;
		VipBossDungeonEnabled = bVipBossDungeonEnabled;
		VipGoldDungeonEnabled = bVipGoldDungeonEnabled;
		Rewardable = bRewardable;
		RewardStarEssence = nRewardStarEssence;
		RemotePotionShopEnabled = bRemotePotionShopEnabled;
		VipLevelBuffList = new List<BaseBuff>();
		VipLevelRewardList = new List<VipLevelReward>();
	}

	public int VipLevel { get; private set; }

	public int RequiredTotalVipPoint { get; private set; }

	public int RewardMagicPowder { get; private set; }

	public bool TeleportEnabled { get; private set; }

	public bool RemoteWarehouseEnabled { get; private set; }

	public bool DailyQuestCompleteEnabled { get; private set; }

	public bool FieldOfHonorWaitingTimeRemoved { get; private set; }

	public int AdditionalEnchantSuccessRate { get; private set; }

	public int ResurrectionCount { get; private set; }

	public int AdditionalUseGoldCount { get; private set; }

	public int AdditionalActivePoint { get; private set; }

	public int FieldOfHonorBuyLimitCount { get; private set; }

	/// <summary>
	/// These two flags are independent booleans, and nothing in this class chooses between them
	/// when both are true.
	/// </summary>
	public bool Training2xExpEnabled { get; private set; }

	public bool Training4xExpEnabled { get; private set; }

	public int AdditionalTombEnterCount { get; private set; }

	public int AdditionalTradeShipEnterCount { get; private set; }

	public int AdditionalExchangeGoldCount { get; private set; }

	public int AdditionalExchangeOwnGoldCount { get; private set; }

	public int AdditionalExchangeDiaCount { get; private set; }

	public int AdditionalExchangeOwnDiaCount { get; private set; }

	public bool VipBossDungeonEnabled { get; private set; }

	public bool VipGoldDungeonEnabled { get; private set; }

	/// <summary>
	/// This public setter and SetRewardable both assign the same property.
	/// </summary>
	public bool Rewardable { get; set; }

	public int RewardStarEssence { get; private set; }

	public bool RemotePotionShopEnabled { get; private set; }

	/// <summary>
	/// The list is typed as BaseBuff, so it can hold any subclass, but GetBuffValue reads values
	/// only from VipLevelBuff entries.
	/// </summary>
	public List<BaseBuff> VipLevelBuffList { get; set; }

	public List<VipLevelReward> VipLevelRewardList { get; set; }

	/// <summary>
	/// Find stops at the first entry with the attribute id, and the as cast yields null unless that
	/// entry is a VipLevelBuff; either case returns 0. For example, for [BaseBuff attr 3,
	/// VipLevelBuff attr 3 value 5], GetBuffValue(3) gives 0 because the second entry is never
	/// reached.
	/// </summary>
	public float GetBuffValue(int nAttrId)
	{
		float fValue = 0;

		VipLevelBuff vlbAttr = VipLevelBuffList.Find(a => a.AttrId == nAttrId) as VipLevelBuff;
		if (vlbAttr != null)
			fValue = vlbAttr.Value;

		return fValue;
	}

	public void SetRewardable(bool rewardable)
	{
		Rewardable = rewardable;
	}
}
