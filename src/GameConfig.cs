/*
 * Holds game-wide settings as settable properties and keeps the server clock. ServerTime and
 * RealtimeSinceStartup form a pair: the server time received and the Unity real-time seconds at
 * which it was taken. GetCurrentServerTime advances the server time from that pair.
 * UpdatePreviousServerTime stamps the pair after a new ServerTime is set. MaxHeroLevel is worked
 * out from Config.instance.CharacterLevelList on each read rather than stored.
 */
using System;
using UnityEngine;

/// <summary>
/// 게임 설정값. 서버 시간은 받은 시점의 실시간(RealtimeSinceStartup)과 함께 두어 현재 서버 시간을 계산한다.
/// </summary>
public class GameConfig
{
    public int AchieveTrophyEnchantDia { get; set; }
    public int AchieveTrophyFreeEnchantCount { get; set; }
    public bool AutoBattleBaseSetting { get; set; }
    public bool AutoBattleConditionEnabled { get; set; }
    public float AutoCounterAttackTraceDistance { get; set; }
    public bool AutoQuestBaseSetting { get; set; }
    public float AutomaticHpPotionCoolTime { get; set; }
    public int BeadInventorySlotCount { get; set; }
    public int BeadMakeStepChangeUnOwnDia { get; set; }
    public int BeadSocketCount { get; set; }
    public bool BlessScrollEnabled { get; set; }
    public int BuyBackListSettingDay { get; set; }
    public int BuybackListRowsPerPage { get; set; }
    public int BuybackRequiredDia { get; set; }
    public int ChattingDelayTime { get; set; }
    public int DailyQuestClearUnOwnDiaPerRound { get; set; }
    public int DailyQuestRoundClearUnOwnDia { get; set; }
    public int DailyQuestRoundCount { get; set; }
    public int DailyQuestStarGradeUpGold { get; set; }
    public float ElementalLevelWeightingFactor { get; set; }
    public int EssenceExchangeDuration { get; set; }
    public int EssenceExchangeRoundCount { get; set; }
    public int FameTrophyEnchantDia { get; set; }
    public int FameTrophyEnchantItemId { get; set; }
    public int FameTrophyEnchantReplacementItemId { get; set; }
    public int FameTrophyFreeEnchantCount { get; set; }
    public int FlyRequiredMainQuestId { get; set; }
    public int FpRecoveryAmount { get; set; }
    public int FpRecoveryInterval { get; set; }
    public int GearComposeBlessRate1 { get; set; }
    public int GearComposeBlessRate2 { get; set; }
    public int GearComposeBlessRate3 { get; set; }
    public int GearRuneInheritGold { get; set; }
    public int GearRuneInheritGoldRate { get; set; }
    public int GearRuneInheritUnOwnDia { get; set; }
    public int GouthanMineMiningCount { get; set; }
    public int GuildBreakUpDelayTime { get; set; }
    public int GuildBreakUpInformInterval { get; set; }
    public int GuildBuffLevelMax { get; set; }
    public int GuildExecutiveMemberCount { get; set; }
    public int GuildJoinInterval { get; set; }
    public int GuildMakeRequiredHeroLevel { get; set; }
    public int GuildMakeRequiredOwnGold { get; set; }
    public int GuildMemberMaxCount { get; set; }
    /// <summary>
    /// These regex settings are plain pattern strings, and nothing in this class compiles or checks
    /// them.
    /// </summary>
    public string GuildNameRegex { get; set; }
    public int GuildRequiredMainQuestId { get; set; }
    public float HelpDisplayDuration { get; set; }
    public float HelpDisplayInterval { get; set; }
    public int HeroAdvanceActivationLevel { get; set; }
    public int HeroHighLevelMinLevel { get; set; }
    public int InventorySlotMaxCount { get; set; }
    public bool IsTradeAvailable { get; set; }
    public bool LanguageChatEnabled { get; set; }
    public float ManualHpPotionCoolTime { get; set; }
    public float MarketFeeRate { get; set; }
    public int MarketMoneyType { get; set; }
    public bool MarketPetSaleable { get; set; }
    public int MarketPurchaseLimitLevel { get; set; }
    public int MarketRegistLimitCount { get; set; }
    public int MarketRegistLimitLevel { get; set; }
    public int MaxBlockFriendCount { get; set; }
    public int MaxDailyGoldBarUseCount { get; set; }
    public int MaxEnemyFriendCount { get; set; }
    public int MaxFriendCount { get; set; }
    public float MonsterReturnDistance { get; set; }
    public int MountEnchantRequiredMainQuestId { get; set; }
    public string NameRegex { get; set; }
    public int NewServerEventActivationAvailableDay { get; set; }
    public int NewServerEventMinimumVipLevel { get; set; }
    public int PartyDungeonAdInterval { get; set; }
    public int PartyInvitationLifetime { get; set; }
    public bool PartyInvitationPopupDisplayed { get; set; }
    public int PartyMemberMaxCount { get; set; }
    public int PartyRequestReceiveMaxCount { get; set; }
    public int PetEquipSlotCount { get; set; }
    public int PetInventorySlotCount { get; set; }
    public int Pick10xUnOwnDia { get; set; }
    public int Pick1xUnOwnDia { get; set; }
    public int PickCostume10xUnOwnDia { get; set; }
    public int PickCostume1xUnOwnDia { get; set; }
    public int PickFreeInterval { get; set; }
    public int PickGear10xUnOwnDia { get; set; }
    public int PickGear1xUnOwnDia { get; set; }
    public int PickPet10xUnOwnDia { get; set; }
    public int PickPet1xUnOwnDia { get; set; }
    public int PickPetFreeInterval { get; set; }
    public int PickPetWarehouseSlotCount { get; set; }
    public int PickWarehouseSlotCount { get; set; }
    public int PraiseTotalGold { get; set; }
    public int PraiseTotalGoldExp { get; set; }
    public int PraiseTotalGoldFame { get; set; }
    public int PraiseUnOwnDia { get; set; }
    public int PraiseUnOwnDiaExp { get; set; }
    public int PraiseUnOwnDiaFame { get; set; }
    /// <summary>
    /// Real-time seconds since startup at the moment ServerTime was taken, which
    /// GetCurrentServerTime subtracts from the current value. Refresh it whenever ServerTime
    /// changes, or elapsed time is measured from the old moment.
    /// </summary>
    public float RealtimeSinceStartup { get; set; }
    public int RemoteMarketAvailableLevel { get; set; }
    public int ResurrectionUnOwnDia { get; set; }
    public int ReviewTargetLevel { get; set; }
    /// <summary>
    /// The server time as received. It moves only when reassigned; GetCurrentServerTime gives the
    /// running time.
    /// </summary>
    public DateTime ServerTime { get; set; }
    public int ShuffleItemCount { get; set; }
    public int ShuffleItemId { get; set; }
    public int SpecialPackagePopupHeroLevel { get; set; }
    public int SpecialPackagePopupVipLevel { get; set; }
    public int StoreReviewAvailableSatisfaction { get; set; }
    public int StoryDungeonEnterCount { get; set; }
    public int StoryDungeonLimitTime { get; set; }
    public int StoryDungeonRewardDuration { get; set; }
    public string SubGuildNameRegex { get; set; }
    public string SubNameRegex { get; set; }
    public int SuppressionQuestRewardOwnDia { get; set; }
    public int SuppressionQuestRoundCount { get; set; }
    public int SurroundingPartyMaxCount { get; set; }
    public int SurroundingUserMaxCount { get; set; }
    public float TakeoffMotionDuration { get; set; }
    public int TownWaitingPkPointDecAmount { get; set; }
    public int TownWaitingPkPointDecInterval { get; set; }
    public int TradeAvailableLevel { get; set; }
    public int TradeRequestDuration { get; set; }
    public int TradeSlotCount { get; set; }
    public int Training2xExpGold { get; set; }
    public int Training2xExpInterval { get; set; }
    public int Training4xExpInterval { get; set; }
    public int Training4xExpUnOwnDia { get; set; }
    public int TrainingStartDelayTime { get; set; }
    public int TrainingTimeMaxAmount { get; set; }
    public int WarehouseSlotMaxCount { get; set; }

    /// <summary>
    /// 직전에 받은 서버 시간
    /// </summary>
    public DateTime PreviousServerTime { get; private set; }

    /// <summary>
    /// 최대 영웅 레벨
    /// </summary>
    public int MaxHeroLevel
    {
        get
        {
            // Starts at 0, so an empty level list gives 0. Each read walks the whole list, and
            // list order does not matter.
            int nMax = 0;
            foreach (CharacterLevel level in Config.instance.CharacterLevelList)
                nMax = Math.Max(nMax, level.Level);
            return nMax;
        }
    }

    /// <summary>
    /// 받은 서버 시간 + 그 뒤로 흐른 실시간
    /// </summary>
    public DateTime GetCurrentServerTime()
    {
        // With ServerTime 12:00:00, a stored RealtimeSinceStartup of 100.0 and a current
        // realtimeSinceStartup of 175.5, the result is 12:01:15.5. Unity's real time ignores
        // timeScale, so a paused game still advances this clock.
        return ServerTime.AddSeconds(Time.realtimeSinceStartup - RealtimeSinceStartup);
    }

    /// <summary>
    /// 방금 받은 ServerTime을 기준 시각으로 삼는다.
    /// </summary>
    public void UpdatePreviousServerTime()
    {
        // ServerTime must already hold the new value. It is copied to PreviousServerTime,
        // replacing the old one, and the current real time is stamped so later
        // GetCurrentServerTime calls count from now.
        PreviousServerTime = ServerTime;
        RealtimeSinceStartup = Time.realtimeSinceStartup;
    }
}
