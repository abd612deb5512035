namespace WebCommon
{
	/// <summary>
	/// Int stats for each tier and level; moveSpeed is the only float.
	/// </summary>
	public class WPDMountTierLevel
	{
		public int tier;
		public int level;
		public int physicalOffense;
		public int magicalOffense;
		public int physicalDefense;
		public int magicalDefense;
		public int accuracy;
		public int dodge;
		/// <summary>
		/// Spelled maxHP here, unlike maxHp in WPDMonster and WPDPetLevel.
		/// </summary>
		public int maxHP;
		public int hpPerHit;
		public float moveSpeed;
		public int fpConsume;
	}
}
