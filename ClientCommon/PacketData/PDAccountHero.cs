using System;

namespace ClientCommon.PacketData
{
	public class PDAccountHero
	{
		public PDAbnormalStateEffect[] abnormalStateEffects;
		public int accountHeroId;
		public int heroId;
		public int faceId;
		public string name;
		public int level;
		public long exp;
		public int achievePoint;
		public int famePoint;
		public int tradition;
		public long gold;
		public int owndGold;
		public int hp;
		public int mp;
		public int strength;
		public int stamina;
		public int agility;
		public int intelligence;
		public int maxHP;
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
		public float attackSpeed;
		public float moveSpeed;
		public int statStrength;
		public int statStamina;
		public int statAgility;
		public int statIntelligence;
		public int statPoint;
		public int statAutoDistribution;
		public long magicPowder;
		public int fameId;
		public string fameTitleKey;
		public int achieveId;
		public string achieveTitleKey;
		public int starEssense;
		public int ownDia;
		public long beadPowder;
		public int pkPoint;
		public int heart;
		public int fp;
		public PDVector3 position;
		public PDAccountHeroGear[] equippedGears;
		public float rotationY;
		public int realMaxHP;
		public int realMaxMP;
		public bool isFlying;
		public int participatePetId;
		public bool isRiding;
		public int takingOffAndLanding;
		public Guid guildId;
		public string guildName;
		public bool isGM;
		public int costumeId;
		public bool costumeVisible;
		public int mountTier;
		public bool partyDungeonReady;
		public int battlePower;
		public PDAccountHeroGearEx[] equippedGearExs;
		public long gouthanMineMiningMineralInstId;
	}
}
