/*
 * Declares the nested types of the partial GameUI: a table of popup identifiers, small enums, a
 * per-party damage record, a HUD text entry, callback delegate signatures and a lazily resolved
 * hero name. HeroName is the only member here with logic; it resolves a name on read through
 * InGameController, falling back to BossAnnihilationController and then to a localized
 * placeholder.
 */
using UnityEngine;
using System;

public partial class GameUI : MonoBehaviour
{
	/// <summary>
	/// Values come in blocks of one hundred per family, and sub-screens sit just above their base;
	/// for example, Refinery is 1900 and Reinforcement, Enchant, Inherit and Making start at 1911,
	/// 1921, 1931 and 1941.
	/// </summary>
	public enum Popup
	{
		Character      = 100,
		Inventory      = 101,
		Skill          = 103,
		Tradition      = 104,
		Flight         = 105,
		Constellation  = 106,

		AchievementTitle = 200,
		AchievementAll   = 201,

		FameTitle       = 300,

		Friend          = 400,
		FriendBlock     = 401,

		RankingBattlePower = 500,
		RankingLevel       = 501,
		RankingGold        = 502,
		RankingFieldOfHonor = 503,
		RankingAbyssTower  = 504,

		Illustration   = 600,
		ExchangeEssence = 610,

		LuxuryMarket            = 700,
		LuxuryMarketOwnDia      = 701,
		LuxuryMarketConsumables = 702,
		LuxuryMarketDaily       = 703,
		LuxuryMarketFreeCharge  = 704,
		LuxuryMarketCharge      = 708,
		LuxuryMarketLimit       = 709,

		QuestMain        = 800,
		QuestDaily       = 801,
		QuestSuppress    = 802,

		PetGuard     = 900,
		PetBead      = 901,

		GameSetting = 1000,

		DungeonStory = 1100,
		DungeonDaily = 1101,
		DungeonParty = 1102,
		SkyDungeon   = 1103,

		Training        = 1200,
		TrainingChoral  = 1201,
		TrainingSpecial = 1202,
		TrainingCloud   = 1203,
		TrainingFOH     = 1204,
		TrainingAbyss   = 1205,

		ExchangeShop        = 1300,
		ExchangeShopSell    = 1301,
		ExchangeShopHistory = 1302,

		GachaMarket = 1400,
		GachMarketWarehouse = 1401,
		GachMarketPetWarehouse  = 1402,

		EventChargeBonus = 1500,
		EventPlusCard    = 1501,
		EventDailyActivity = 1502,
		EventLevel       = 1503,
		EventLogin       = 1504,
		EventAccLoing    = 1505,
		EventEverydayConn= 1506,
		EventExchangeCoupon = 1507,

		Growth           = 1600,
		GrowthSet        = 1601,
		
		Assignment       = 1700,
		AssignmentPast   = 1701,

		ExchangeDaily    = 1800,
		ExchangeMagicPowder = 1801,

		Refinery              = 1900,
		Reinforcement         = 1911,
		ReinforcementElement  = 1912,
		ReinforcementElementChange = 1913,
		Enchant               = 1921,
		EnchantTranscend      = 1922,
		Inherit               = 1931,
		InheritElement        = 1932,
		InheritRune           = 1933,
		Making                = 1941,
		MakingRuneMount       = 1942,
		MakingRuneRemove      = 1943,
		MakingMarble          = 1944,

		Shop = 2000,
		ShopVariety = 2100,
		ShopVarietyGold = 2101,

		Guild       = 2200,
		GuildTown   = 2300,
		GuildManagement = 2310,
		GuildHouse  = 2320,
		GuildDungeon = 2330,
		GuildShop   = 2340,

		Chatting = 2500,

		SpecialEvent = 2600,

		NewServer = 2610,
		Package = 2620,
		Banner = 2630,
				
		UltimateRefinery = 2700,

		UltimateEnchant = 2711,
		UltimateAwake = 2721,
		UltimateReinforcement = 2722,
		UltimateEnchantGem = 2723,
		UltimateExtractGem = 2731,
		UltimateMakeGem = 2732,

		AdvanceQuest = 2800,

		Collection = 2900,

		ServiceRelocation = 3000,

		ServiceTransfer = 3100,

		NewServerEvent = 3200,

        Appraisal = 3300,
    }   // public enum Popup

	/// <summary>
	/// One party's damage entry, with every property settable after construction.
	/// </summary>
	public class PartyDamageRanking
	{
		public PartyDamageRanking(long partyInstanceId, int damage, DateTime lastDamageTime)
		{
			PartyInstanceId = partyInstanceId;
			Damage = damage;
			LastDamageTime = lastDamageTime;
		}   // public PartyDamageRanking(long partyInstanceId, int damage, DateTime lastDamageTime)

		public long PartyInstanceId { get; set; }
		/// <summary>
		/// Damage is an int, so a total above int.MaxValue cannot be held.
		/// </summary>
		public int Damage { get; set; }
		public DateTime LastDamageTime { get; set; }
	}   // public class PartyDamageRanking

    /// <summary>
    /// No member is zero, so a default-initialized StatueType field holds 0 rather than NONE.
    /// </summary>
    public enum StatueType
    {
        ARENA = 1,
        GUILD = 2,
        NONE = 3,
    }

	private enum ContentsNotice
	{
		Character = 0,
		Achieve = 1,
		Illust = 2,
		Honor = 3,
		Pet = 4,
		Guild = 5,
		Refinery = 6,
		/// <summary>
		/// Count equals the number of members before it, so it can size an array indexed by the
		/// other values.
		/// </summary>
		Count = 7,
	}

	public enum EnSubQuestType
	{
		None = 0,
		Daily = 1,
		Supression = 2,
	}

    /// <summary>
    /// A value type, so assigning or passing it copies the position and both strings.
    /// </summary>
    private struct HUDText
	{
		public Vector3 position;
		public string Type;
		public string Text;
		public HUDText(Vector3 position, string sType, string sText)
		{
			this.position = position;
			Type = sType;
			Text = sText;
		}
	}

	public delegate void UpdateQuestNpcDelegate(int nNpcId, bool bVisible);
	public delegate void UpdateQuestPanelDelegate();

	public delegate void UpdateBattleFieldNoticeDelegate(bool bTeamBattleField);
	public delegate void UpdateMissionNoticeDelegate(bool bSpecialMission, bool bGouthanMine);

	public delegate void SceneChangeDelegate();

	public partial class HeroDamageRanking
	{
		/// <summary>
		/// Recomputed on every read while the cached name is null, empty or the placeholder text,
		/// so an unresolved hero is looked up again each time.
		/// </summary>
		public string HeroName
		{
			get
			{
				if(string.IsNullOrEmpty(m_sHeroName) || m_sHeroName.Equals(Config.instance.Dic["A10_TXT_153"]))
				{
					// A live hero is tried first, then stored hero data. Only inside
					// BossAnnihilation is the attacker dictionary consulted.
					if (InGameController.Inst.FindHero(AccountHeroId) != null)
					{
						m_sHeroName = InGameController.Inst.FindHero(AccountHeroId).AccountHeroData.Name;
					}
					else if (InGameController.Inst.FindHeroData(AccountHeroId) != null)
					{
						m_sHeroName = InGameController.Inst.FindHeroData(AccountHeroId).Name;
					}
					else if (InGameController.Inst.Location == PlayerLocation.BossAnnihilation)
					{
						if( BossAnnihilationController.Inst.AttackerDic.ContainsKey(AccountHeroId) )
							m_sHeroName = BossAnnihilationController.Inst.AttackerDic[AccountHeroId];
						else	m_sHeroName = Config.instance.Dic["A10_TXT_153"];
					}
					else
					{
						m_sHeroName = Config.instance.Dic["A10_TXT_153"];
					}
				}
				// Once a real name is cached, it is returned without any further lookup.
				return m_sHeroName;
			}
		}
	}
}
