/*
 * Full hero snapshot carried by responses such as trade ship entry and exp ticket use. It groups
 * identity, position and motion, HP, MP and combat stats, currencies, guild, costume and mount
 * display, abnormal state effects and equipped gear.
 */
using System;

namespace ClientCommon.PacketData
{
	public class PDAccountHero
	{
		public int accountHeroId;
		public int achieveId;
		public string achieveTitleKey;
		public float attackSpeed;
		/// <summary>
		/// Short gear form; equippedGearExs further down holds the PDAccountHeroGearEx form in a
		/// separate array.
		/// </summary>
		public PDAccountHeroGear[] equippedGears;
		public int faceId;
		public int fameId;
		public string fameTitleKey;
		public int heroId;
		public int level;
		public float moveSpeed;
		public string name;
		public PDVector3 position;
		public float rotationY;
		public int tradition;
		public int hp;
		public int realMaxHP;
		public int mp;
		public int realMaxMP;
		public bool isFlying;
		public int participatePetId;
		public bool isRiding;
		public int takingOffAndLanding;
		public int pkPoint;
		public Guid guildId;
		public string guildName;
		public bool isGM;
		public int costumeId;
		public bool costumeVisible;
		public int mountTier;
		public int maxHP;
		public int fp;
		public long exp;
		public int achievePoint;
		public int famePoint;
		/// <summary>
		/// gold is long but owndGold is int, so only gold can hold values beyond int range.
		/// </summary>
		public long gold;
		public int owndGold;
		public int strength;
		public int stamina;
		public int agility;
		public int intelligence;
		public int maxMP;
		public int hpRecovery;
		public int mpRecovery;
		public int physicalOffense;
		public int magicalOffense;
		public int physicalDefense;
		public int magicalDefense;
		public int accuracy;
		public int dodge;
		public int critical;
		public int block;
		/// <summary>
		/// statStrength through statIntelligence are separate fields from strength through
		/// intelligence above.
		/// </summary>
		public int statStrength;
		public int statStamina;
		public int statAgility;
		public int statIntelligence;
		public int statPoint;
		public int statAutoDistribution;
		public long magicPowder;
		public int starEssense;
		public int ownDia;
		public long beadPowder;
		public int heart;
		public PDAbnormalStateEffect[] abnormalStateEffects;
		public int battlePower;
		public bool partyDungeonReady;
		public PDAccountHeroGearEx[] equippedGearExs;
		public long gouthanMineMiningMineralInstId;
	}
}
