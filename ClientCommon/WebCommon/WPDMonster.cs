namespace WebCommon
{
	/// <summary>
	/// Flat stat record of ints and floats, plus name and nameKey strings, with no behavior.
	/// </summary>
	public class WPDMonster
	{
		public int monsterId;
		public int level;
		public float scale;
		public int monsterCharacterId;
		public string name;
		public string nameKey;
		public int maxHp;
		public int hpRecovery;
		public int physicalOffense;
		public int magicalOffense;
		public int physicalDefense;
		public int magicalDefense;
		public int accuracy;
		public int dodge;
		public int critical;
		public int block;
		/// <summary>
		/// attackSpeed, moveSpeed, attackRange and hitRange are floats, while the combat stats
		/// above them are ints.
		/// </summary>
		public float attackSpeed;
		public float moveSpeed;
		public float attackRange;
		public float hitRange;
		public int hpPerHit;
		public int addDamage;
		public int damageReduction;
		public int damageReflex;
		public int elemental;
		public int elementalLevel;
		/// <summary>
		/// visibilityDistance and activityRange are floats; knockBackImmune between them is an int,
		/// not a bool.
		/// </summary>
		public float visibilityDistance;
		public int monsterSkillId;
		public int knockBackImmune;
		public float activityRange;
	}
}
